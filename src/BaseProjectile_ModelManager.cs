/*
 * Links a projectile's Spine animation with its attack box.
 */
using UnityEngine;

public class BaseProjectile_ModelManager : MonoBehaviour
{
	public Spine.Unity.SkeletonAnimation aniController;
	public BodyPart atkSize;
}
