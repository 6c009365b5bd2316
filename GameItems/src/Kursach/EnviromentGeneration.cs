/*
 * Empty component, also run in edit mode, with no state or behaviour.
 */
using System;
using Random = System.Random;
using UnityEngine;

namespace Kursach
{
	[ExecuteInEditMode]
    public class EnviromentGeneration : MonoBehaviour {
		public EnviromentGeneration() {
		}
	}
}
