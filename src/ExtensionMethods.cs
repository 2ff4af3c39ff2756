using UnityEngine;

/// <summary>
/// Some global extensions to base object types
/// </summary>
public static class ExtensionMethods
{
	/// <summary>
	/// Parenting under a fresh scene object ties go to the current scene's unload.
	/// </summary>
	public static void RemoveFromDontDestroyOnLoad ( this GameObject go )
	{
		GameObject g = new GameObject();
		// Reparenting moves go into the new parent's scene.
		go.transform.parent = g.transform;
	}
}
