/*
 * Plays every child particle system, inactive ones included, for the given time, then deactivates
 * the object and stops them. Restarting or stopping first cancels any pending hide, so only one
 * timer runs.
 */
using System.Collections;
using UnityEngine;

public class SkillParticleIdenitfier : MonoBehaviour
{
	public int idx;

	public void StartParticle(float duration)
	{
		StopAllCoroutines();
		ParticleSystem[] list = GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < list.Length; i++)
		{
			list[i].Play();
		}
		StartCoroutine(HideAfter(duration));
	}
	IEnumerator HideAfter(float duration)
	{
		yield return new WaitForSeconds(duration);
		gameObject.SetActive(false);
		StopParticle();
	}
	public void StopParticle()
	{
		StopAllCoroutines();
		ParticleSystem[] list = GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < list.Length; i++)
		{
			list[i].Stop();
		}
	}
}
