/*
 * Holds one hair style row: the part names to show, flags for mouth and ear display, an unlock
 * flag and a language key for the name, which is resolved on read.
 */
using UnityEngine;

public class StaticData_HairStyleItem
{
	public int hairStyleId;
	public string _hairStyleName;
	public string hairBackName;
	public string hairTopName;
	public string hairMainName;
	public bool isShowMouth;
	public bool isShowEar;
	public string earName;
    public bool isUnlock;

	public string hairStyleName
	{
		get
		{
			return StaticDataManager.languageLib.GetLanaguage(_hairStyleName);
		}
	}

}
