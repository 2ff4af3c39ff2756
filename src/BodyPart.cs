/*
 * Builds a rotated box from the transform's axes and scale for hit and blocking tests; the box can
 * follow another root transform at a fixed offset.
 */
using UnityEngine;
using Dest.Math;

public class BodyPart : MonoBehaviour
{
	[System.NonSerialized]
	public Transform rootTrans;
	public Box2 bodyBox;
	Vector3 offset;

	public void ResetBodyBox()
	{
		if (rootTrans == null)
			rootTrans = transform;
		offset = transform.position - rootTrans.position;
		ReCalculateBox();
	}

	public void ReCalculateBox()
	{
		Vector3 pos = rootTrans != null ? rootTrans.position + offset : transform.position;
		bodyBox = new Box2(pos, transform.right, transform.up, MathLibUtils.GetTransformWorldScale(transform) * 0.5f);
	}

	public bool Contains(Vector2 pos)
	{
		// A point is inside when its distance along each box axis is within that half-extent.
		Vector2 d = pos - bodyBox.Center;
		return Mathf.Abs(Vector2.Dot(d, bodyBox.Axis0)) <= bodyBox.Extents.x && Mathf.Abs(Vector2.Dot(d, bodyBox.Axis1)) <= bodyBox.Extents.y;
	}
}
