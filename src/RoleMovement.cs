/*
 * Moves and turns a role. All motion goes through MoveBy, which checks the field's walkable test,
 * and TweenTo spreads a displacement over time in a coroutine on the owner, one tween at a time.
 */
using System.Collections;
using UnityEngine;

public class RoleMovement
{
	public CombatRole owner;
	public bool facingRight = true;
	Coroutine tweenHandler;

	public RoleMovement(CombatRole o)
	{
		owner = o;
	}

	public void UpdateFacing(Vector2 dir, bool isSync = true)
	{
		if (dir.x > 0f)
			facingRight = true;
		else if (dir.x < 0f)
			facingRight = false;
		// Facing is shown by turning the model 180° about Y; a zero x keeps the last facing.
		owner.modelManager.transform.localEulerAngles = new Vector3(0f, facingRight ? 0f : 180f, 0f);
	}

	public void Move(Vector2 dir, float dt)
	{
		Move(dir, dt, owner.moveSpeed);
	}

	public void Move(Vector2 dir, float dt, float speed)
	{
		MoveBy(dir * speed * dt);
	}

	// Each axis is tried on its own so a role slides along walls.
	public void MoveBy(Vector2 delta)
	{
		Vector2 pos = owner.positionV2;
		Vector2 next = new Vector2(pos.x + delta.x, pos.y);
		if (CombatFieldInfo.instance.IsMovablePos(next))
			pos = next;
		next = new Vector2(pos.x, pos.y + delta.y);
		if (CombatFieldInfo.instance.IsMovablePos(next))
			pos = next;
		// z is set to y, so depth follows vertical position.
		owner.position = new Vector3(pos.x, pos.y, pos.y);
	}

	public void TweenTo(Vector2 delta, float time, TweenLiteDesc.EaseType ease = TweenLiteDesc.EaseType.linear)
	{
		StopTween();
		if (time <= 0f)
		{
			MoveBy(delta);
			return;
		}
		tweenHandler = owner.StartCoroutine(DoTween(delta, time, ease));
	}

	public void StopTween()
	{
		if (tweenHandler != null)
			owner.StopCoroutine(tweenHandler);
		tweenHandler = null;
	}

	IEnumerator DoTween(Vector2 delta, float time, TweenLiteDesc.EaseType ease)
	{
		float life = 0f;
		float last = 0f;
		while (life < time)
		{
			// life is capped at time, so the last step ends exactly at t = 1.
			life = Mathf.Min(time, life + TimeManager.deltaTime);
			float t = life / time;
			if (ease == TweenLiteDesc.EaseType.easeOutCirc)
				t = Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			// Moves by the eased progress gained since the last frame; linear over 1 second with a
			// 0.25 frame moves a quarter of delta. A blocked step is lost and not retried.
			MoveBy(delta * (t - last));
			last = t;
			yield return null;
		}
		tweenHandler = null;
	}
}
