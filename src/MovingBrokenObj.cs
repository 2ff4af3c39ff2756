using UnityEngine;

public class MovingBrokenObj : MonoBehaviour
{
	public void StartMove(Vector2 velocity, float moveTime, float lifeTime)
	{
		throw new System.NotImplementedException();
	}
}
