using UnityEngine;

/// <summary>
/// Keeps this object at a fixed offset from the followed transform, after everything has moved in
/// the frame.
/// </summary>
public class SimpleFollow : MonoBehaviour
{
	public static SimpleFollow instance;

	public Transform m_transform;
	public Vector3 deltaPosition;

	void Awake()
	{
		instance = this;
	}

	void LateUpdate()
	{
		if (m_transform == null)
			return;
		transform.position = m_transform.position + deltaPosition;
	}
}
