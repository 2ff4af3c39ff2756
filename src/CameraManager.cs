/*
 * Follows a target's x and y in LateUpdate, after the target has moved, and keeps the camera's own
 * z.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
	public static CameraManager instance;

	[System.NonSerialized]
	public Transform target;
	public Camera combatCamera;
	public CameraEffectControl effectControl;

	void Awake()
	{
		instance = this;
	}

	void LateUpdate()
	{
		if (target != null)
			transform.position = new Vector3(target.position.x, target.position.y, transform.position.z);
	}
}
