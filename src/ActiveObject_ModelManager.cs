/*
 * Holds an active object's visual parts: its Spine animation, renderers, head anchor and two body
 * boxes. SetOwner must run before the boxes are used. In the editor, the boxes are recalculated
 * and drawn as gizmos.
 */
using UnityEngine;
using Spine;

public class ActiveObject_ModelManager : MonoBehaviour
{
	public ActiveObject_Base objOwner;
	public Spine.Unity.SkeletonAnimation aniController;
	Renderer[] renderList;
	public Transform topPoint;
	public BodyPart bodyBox;
	public BodyPart bodySize;
	public bool isBlocker;


	public virtual void SetOwner(ActiveObject_Base o)
	{
		objOwner = o;

		renderList = transform.GetComponentsInChildren<Renderer>();


		// bodyBox is measured from its own transform, and bodySize from the owner's transform.
		bodyBox.rootTrans = bodyBox.transform;
		bodySize.rootTrans = objOwner.transform;



		bodyBox.ResetBodyBox();
		bodySize.ResetBodyBox();

		// Without a top point, the model's own transform serves as the anchor.
		if (topPoint == null)
        {
			topPoint = transform;
		}
	}



	public void OnYChanged(float y)
	{
		// Copies the owner's current y into z; the y argument is not read.
		objOwner.transform.position = new Vector3(objOwner.transform.position.x, objOwner.transform.position.y, objOwner.transform.position.y);
	}


	public void RecalculateBodyBox(bool isBodyBox = true, bool isBodySize = true)
	{
		if (isBodyBox)
		{
			bodyBox.ReCalculateBox();
		}
		if (isBodySize)
		{
			bodySize.ReCalculateBox();
		}
	}


	void OnDrawGizmos()
	{
		if (gameObject.activeInHierarchy)
		{
			RecalculateBodyBox();

			// Green is bodyBox and yellow is bodySize.
			MathLibUtils.DrawBox(ref bodyBox.bodyBox, Color.green);
			MathLibUtils.DrawBox(ref bodySize.bodyBox, Color.yellow);
		}
	}

}
