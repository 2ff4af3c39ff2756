/*
 * Gates a scene script by a call budget: OnStartSceneScript counts accepted calls and forwards
 * each one to OnDoStartSceneScript, which subclasses override to run the actual scene action.
 */
using UnityEngine;

public class BaseSceneScript : MonoBehaviour 
{
	public int loopCount = 1;//小于0表示无限循环，等于0表示不执行，大于0表示执行N次
	private int curLoopIdx;

	void Awake()
	{
		curLoopIdx = 0;
	}

	public void OnStartSceneScript()
	{
		// With loopCount 2 the first two calls run and every later call is ignored; a negative
		// loopCount skips the counter check, and curLoopIdx is reset only in Awake.
		if(loopCount < 0 || curLoopIdx < loopCount)
		{
			curLoopIdx++;
			OnDoStartSceneScript();
		}
	}

	protected virtual void OnDoStartSceneScript()
	{
		
	}
}
