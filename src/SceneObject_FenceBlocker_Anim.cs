/*
 * Animates a fence by scaling each listed sprite's height between 0 and 1 over about one second of
 * TimeManager time. Awake gives all sprites one private material copy, which is destroyed with the
 * component. SceneObject_Blocker calls PlayOpenAnim and PlayCloseAnim from its PlayAnimation
 * event, and each call starts its own coroutine.
 */
using UnityEngine;
using System.Collections;

public class SceneObject_FenceBlocker_Anim : MonoBehaviour 
{
	public SpriteRenderer[] fenceList;
	private Material sharedMat;

	// Use this for initialization
	void Awake () 
	{
		// Copies the first sprite's shared material, so fenceList needs at least one entry, and
		// assigns that copy to every sprite so they share one instance rather than the original
		// asset.
		sharedMat = new Material(fenceList[0].sharedMaterial);
		sharedMat.name = "test";

		for(int i=0; i<fenceList.Length; ++i)
		{
			fenceList[i].material = sharedMat;
		}
	}

	void OnDestroy ()
	{
		// Materials created at runtime are not released with the object, so the copy is destroyed
		// here.
		Destroy(sharedMat);
	}

	public void PlayOpenAnim()
	{
		StartCoroutine(DoPlayOpenAnim());
	}

	public void PlayCloseAnim()
	{
		StartCoroutine(DoPlayCloseAnim());
	}

	private IEnumerator DoPlayOpenAnim()
	{
		float percent = 1f;
		// Height falls by TimeManager.deltaTime per frame: with steps of 0.25 the scales are 1,
		// 0.75, 0.5 and 0.25, and then the loop ends.
		while(percent > 0f)
		{
			for(int i=0; i<fenceList.Length; ++i)
			{
				fenceList[i].transform.localScale = new Vector3(1f, percent, 1f);
			}
			percent -= TimeManager.deltaTime;
			yield return null;
		}
		// The loop exits with its last scale above 0, so the height is set to exactly 0
		// afterwards.
		for(int i=0; i<fenceList.Length; ++i)
		{
			fenceList[i].transform.localScale = new Vector3(1f, 0f, 1f);
		}
	}

	private IEnumerator DoPlayCloseAnim()
	{
		float percent = 0f;
		while(percent < 1f)
		{
			for(int i=0; i<fenceList.Length; ++i)
			{
				fenceList[i].transform.localScale = new Vector3(1f, percent, 1f);
			}
			percent += TimeManager.deltaTime;
			yield return null;
		}
		// Same snap for closing: the last scale set inside the loop is below 1, so every sprite is
		// set to full height here.
		for(int i=0; i<fenceList.Length; ++i)
		{
			fenceList[i].transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
}
