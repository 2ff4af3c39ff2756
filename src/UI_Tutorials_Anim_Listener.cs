/*
 * Forwards calls to the UIManager tutorial panel, passing voice clip paths on only when
 * Config.USERLANGUAGE is E_ZHCN or E_ZHTW.
 */
using UnityEngine;
using EnumDefine;

public class UI_Tutorials_Anim_Listener : MonoBehaviour {

	public void PlayVOX(string path){
		if(Config.USERLANGUAGE==ENUM_Lanaguage.E_ZHCN||Config.USERLANGUAGE==ENUM_Lanaguage.E_ZHTW){
			UIManager.instance.tutorialPanel.PlayTutorialSFX(path);
		}
	}

	public void ShowNextStepBTN(){
		UIManager.instance.tutorialPanel.ShowNextStepBTN();
	}
}
