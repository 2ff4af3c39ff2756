/*
 * Shows a storyboard subtitle by language key, resetting the font size to 48 before fitting.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_StoryBoard_Events : MonoBehaviour {

	public Text subtitle;


	public void ShowStorySubtitle(string value)
	{
		subtitle.text = StaticDataManager.languageLib.GetLanaguage (value);
		subtitle.fontSize = 48;
		UIUtils.FitText (subtitle);
	}
}
