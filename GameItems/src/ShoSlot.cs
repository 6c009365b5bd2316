/*
 * Contract for a slot that carries out a purchase through BuyThis.
 */
using UnityEngine;

internal interface ShoSlot {
	void BuyThis();
}
