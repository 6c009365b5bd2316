/*
 * Delegate signatures for event callbacks: one takes no arguments, and the others each pass a
 * GameObject, Material, bool, float, int or string.
 */
using UnityEngine;
using GameItems;

namespace GameEvents{
public delegate void EmptyHandler();
public delegate void GameObjectHandler(GameObject go);
public delegate void MaterialHandler(Material material);
public delegate void BoolHandler(bool state);
public delegate void FloatHandler(float value);
public delegate void IntHandler(int value);
public delegate void StringHandler(string value);

}
