/*
 * Times out a pending ad for an interactive object: ten seconds after Init_ADLoading, if an owner
 * is set, a single-item or chest owner gets OnVundleAdFinished(false).
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_AdLoading : MonoBehaviour {
    ActiveObject_Base owner;
    float delay=10.0f;
	public void Init_ADLoading(ActiveObject_Base activeObj){
		delay=10;
		owner = activeObj;
	}
	private void Update()
	{
        if (delay > 0.0f)
        {
            delay -= Time.deltaTime;
            // After this point delay stays at or below zero, so nothing repeats until
            // Init_ADLoading runs again.
            if (delay <= 0.0f && owner != null)
            {
                if (owner is ActiveObject_SingleItem)
                {
                    owner.GetComponent<ActiveObject_SingleItem>().OnVundleAdFinished(false);
                }
                if (owner is ActiveObject_Chest)
                {
                    owner.GetComponent<ActiveObject_Chest>().OnVundleAdFinished(false);
                }
            }
        }
	}
}
