/*
 * Shakes its own local position for a set time and drives the combat camera's orthographic size,
 * which hits push in and time eases back.
 */
using UnityEngine;

public class CameraEffectControl : MonoBehaviour
{
	float shakeX;
	float shakeY;
	float shakeLife;
	float curFov = Config.CAMERA_DEFAULTFOV;
	float lastHitTime = -999f;

	public void StartCameraShake(float x, float y, float duration)
	{
		// A new shake replaces any running one rather than adding to it.
		shakeX = x;
		shakeY = y;
		shakeLife = duration;
	}

	// Each hit zooms the camera in a step; it eases back once no hit came for a while.
	public void HitRoleScale()
	{
		curFov = Mathf.Max(Config.CAMERA_HITROLESCALE_MIN, curFov - Config.CAMERA_HITROLESCALE_INTERVALE);
		lastHitTime = Time.time;
	}

	void Update()
	{
		if (shakeLife > 0f)
		{
			shakeLife -= Time.deltaTime;
			// On the last frame of a shake the offset snaps back to zero.
			transform.localPosition = shakeLife > 0f ? new Vector3(Random.Range(-shakeX, shakeX), Random.Range(-shakeY, shakeY), 0f) : Vector3.zero;
		}
		if (Time.time - lastHitTime > Config.CAMERA_HITROLESCALE_DELAY)
			curFov = Mathf.MoveTowards(curFov, Config.CAMERA_DEFAULTFOV, Time.deltaTime);
		if (CameraManager.instance != null && CameraManager.instance.combatCamera != null)
			CameraManager.instance.combatCamera.orthographicSize = curFov;
	}
}
