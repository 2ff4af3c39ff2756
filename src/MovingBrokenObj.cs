using System.Collections;
using UnityEngine;

// Debris: slides off at velocity, slowing to rest over moveTime, lies for lifeTime, then goes back to the pool.
public class MovingBrokenObj : MonoBehaviour
{
	public void StartMove(Vector2 velocity, float moveTime, float lifeTime)
	{
		StopAllCoroutines();
		StartCoroutine(DoMove(velocity, moveTime, lifeTime));
	}
	IEnumerator DoMove(Vector2 velocity, float moveTime, float lifeTime)
	{
		for (float t = 0f; t < moveTime; t += TimeManager.deltaTime)
		{
			Vector2 p = (Vector2)transform.position + velocity * (1f - t / moveTime) * TimeManager.deltaTime;
			transform.position = new Vector3(p.x, p.y, p.y);
			yield return null;
		}
		yield return new WaitForSeconds(lifeTime);
		ObjectPool.instance.RecycleObject(transform);
	}
}
