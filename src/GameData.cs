/*
 * A base type with a data name and an empty virtual init that subclasses can override.
 */
using UnityEngine;
using EnumDefine;

public class GameData
{
	public string dataName = "";

	public GameData ()
	{
	
	}

	public virtual void InitGameData()
	{
	}
}
