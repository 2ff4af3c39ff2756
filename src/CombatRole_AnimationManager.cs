/// <summary>
/// Wraps one Spine SkeletonAnimation, plays clips by name on a given track, and holds the idle, run
/// and pick clip names.
/// </summary>
public class CombatRole_AnimationManager
{
	public Spine.Unity.SkeletonAnimation aniController;
	public string animIdle = "idle";
	public string animRun = "run";
	public string animPickItem = "pick";

	public CombatRole_AnimationManager(Spine.Unity.SkeletonAnimation controller)
	{
		aniController = controller;
	}

	public Spine.TrackEntry PlayAnimationByName(int track, string anim, bool loop, bool isForce)
	{
		if (aniController == null || string.IsNullOrEmpty(anim))
			return null;
		Spine.TrackEntry cur = aniController.state.GetCurrent(track);
		// The clip already on the track keeps running instead of restarting unless isForce is set;
		// a null return means there is no controller or no clip name.
		if (!isForce && cur != null && cur.animation.name == anim)
			return cur;
		return aniController.state.SetAnimation(track, anim, loop);
	}
}
