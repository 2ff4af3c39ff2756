/*
 * Component with empty Start and Update; it does nothing at runtime.
 */
using UnityEngine;
using EnumDefine;

public class Language_Image_Utils : MonoBehaviour {
    
	void Start () {
	
	}
	
	void Update () {
	
	}
}
