/*
 * Holds a static init flag; the constructor and InitDataManager have empty bodies.
 */
using UnityEngine;
using EnumDefine;

public class DataManager
{
	public static bool isInit = false;

	public DataManager ()
	{
	}


	public static void InitDataManager()
	{

	}
}
