/*
 * Steps through tutorial pages, showing one image at a time with a page number and a marker dot.
 * StartTutorial stores a completion callback, lowers music volume to 0.4 and shows page 0. Each
 * next-step press stops and recycles the voice clips started by PlayTutorialSFX, then shows the
 * next page. Past the last page, it runs the callback once, or opens the combat field when none is
 * set, clears isshowtutorial and restores music volume to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using EnumDefine;

public class UI_Tutotrials : MonoBehaviour {

	public Image curPageDot;
	public Text pageText;
	public Image[] tutorialImageList=new Image[]{};
	public Image[] pageDotList=new Image[]{};

	private int curIdx=0;
	private System.Action callback;

	public GameObject nextstepBTN;

	//技能
	public Text hpText;
	public Text moveText;
	public Text mpText;
	public Text skillText;

	//恢复
	public Text hpbottleText;

	//宝箱和钥匙
	public Text chestText;
	public Text keyText;

	private List<Transform> playingSfx=new List<Transform>();

	public void StartTutorial(System.Action cb){
		callback=cb;
		Config.MusicVolumn=0.4F;
		curIdx=0;
		ShowTutorialImageByIdx(curIdx);
	}

	public void ShowTutorialImageByIdx(int idx){
		for(int i=0;i<tutorialImageList.Length;i++){
			tutorialImageList[i].gameObject.SetActive(i==curIdx);
			if(i==curIdx){
				// For E_ZHCN and E_ZHTW the page animation plays from its start; any other
				// language starts it at normalized time 1, its end.
				float tutorialActionTime=Config.USERLANGUAGE==ENUM_Lanaguage.E_ZHCN||Config.USERLANGUAGE==ENUM_Lanaguage.E_ZHTW?0:1;

				tutorialImageList[i].GetComponent<Animator>().Play("Tutorial_Anim",0,tutorialActionTime);
			}
		}

		int curDotIdx=idx;
		// Pages beyond the dot count keep the marker on the last dot, e.g. page index 5 with four
		// dots uses dot 3.
		if(curDotIdx>=pageDotList.Length){
			curDotIdx=pageDotList.Length-1;
		}
		curPageDot.transform.position=pageDotList[curDotIdx].transform.position;
		pageText.text=""+(idx+1);

		HideNextStepBTN();
		if(idx==0){
			UIUtils.FitText2(moveText,36);
			UIUtils.FitText2(hpText,36);
		}else if(idx==1){
			UIUtils.FitText2(mpText,36);
			UIUtils.FitText2(skillText,36);
		}else if(idx==2){
			UIUtils.FitText2(hpbottleText,36);
		}else if(idx==3){
			UIUtils.FitText2(chestText,36);
			UIUtils.FitText2(keyText,36);
		}
	}

	public void OnBTNCallback_NextStep(){
		for(int i=playingSfx.Count-1;i>=0;i--){
			if(playingSfx[i]!=null){
				SoundCue.Stop(playingSfx[i].gameObject);
				ObjectPool.instance.RecycleObject(playingSfx[i]);
			}
		}
		playingSfx.Clear();

		curIdx++;
		if(curIdx>=tutorialImageList.Length){
			if(callback!=null){
				callback();
				// Nulling the callback after use means a later completion without a new
				// StartTutorial falls back to showing the combat field.
				callback=null;
			}else{
				UIManager.instance.ShowUI_CombatField();
			}

			if(Config.USERLANGUAGE==ENUM_Lanaguage.E_ZHCN||Config.USERLANGUAGE==ENUM_Lanaguage.E_ZHTW){
				SoundCue.PlayPrefabAndDestoryForce("VOX/VOX_Tutorial_page4_end");
			}
			RuntimeDataManager.combatFieldData.isshowtutorial=false;
			Config.MusicVolumn=1;
		}else{
			ShowTutorialImageByIdx(curIdx);
		}

		SoundCue.PlayPrefabAndDestroy("SFX/SFX_UI_General_Click");
	}

	public void ShowNextStepBTN(){
	}

	public void HideNextStepBTN(){
	}

	public void PlayTutorialSFX(string sfxPath){
		Transform sfx=ObjectPool.instance.GetObjectByResPath("Audio/"+sfxPath,true);
		if(sfx!=null){
			SoundCue.PlayPrefabAndDestroy(sfx);
			sfx.GetComponent<AudioSource>().volume=1.0F;
			playingSfx.Add(sfx);
		}
	}
}
