/*
 * Draws the wave progress bar: dots for waves already passed are grey, the current dot is white
 * and slightly enlarged, later dots are white, and unused dots are hidden. Two lines are stretched
 * between the dot positions to show the finished and unfinished stretches.
 * ShowUI_CombatField_CurrentWave spawns a separate localized hint for the current wave.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UI_CombatField_Wave : MonoBehaviour
{
	public Image finishLine;
	public Image unfinishLine;

	public List<Image> waveDotList = new List<Image>();
	public UI_AchievementHint layerHint;

	public void UpdateUI_CombatField_Wave(int curWave, int totalWave)
	{
		// Example with curWave 2, totalWave 5: dots 0 and 1 turn grey, dot 2 is highlighted, dots
		// 3 and 4 are plain white, and dot 5 onward is hidden. This requires curWave < totalWave
		// <= waveDotList.Count.
		for (int i = 0; i < curWave; i++)
		{
			waveDotList[i].gameObject.SetActive(true);
			waveDotList[i].color = Color.grey;
			waveDotList[i].transform.localScale = Vector3.one;
		}

		waveDotList[curWave].gameObject.SetActive(true);
		waveDotList[curWave].color = Color.white;
		waveDotList[curWave].transform.localScale = Vector3.one * 1.1f;

		for (int i = curWave + 1; i < totalWave; i++)
		{
			waveDotList[i].gameObject.SetActive(true);
			waveDotList[i].color = Color.white;
			waveDotList[i].transform.localScale = Vector3.one;
		}

		for (int i = totalWave; i < waveDotList.Count; i++)
		{
			waveDotList[i].gameObject.SetActive(false);
		}

		finishLine.transform.position = waveDotList[0].transform.position;
		// Width is the anchored-x distance from the first dot to the current one, so it is 0 on
		// the first wave. The lines are 10 units tall.
		finishLine.rectTransform.sizeDelta = new Vector2(waveDotList[curWave].rectTransform.anchoredPosition.x - waveDotList[0].rectTransform.anchoredPosition.x, 10);
		unfinishLine.transform.position = waveDotList[curWave].transform.position;
		unfinishLine.rectTransform.sizeDelta = new Vector2(waveDotList[totalWave - 1].rectTransform.anchoredPosition.x - waveDotList[curWave].rectTransform.anchoredPosition.x, 10);
	}

	public void ShowUI_CombatField_CurrentWave(int cur, int top)
	{
		string str = string.Format(StaticDataManager.languageLib.GetLanaguage("uiText_CurrentWave2"), cur.ToString(), top.ToString());
		// Clones the hint template under the template's own parent on every call.
		UI_AchievementHint tip = Instantiate<UI_AchievementHint>(layerHint, layerHint.transform.parent);
		tip.gameObject.SetActive(true);
		tip.UpdateUI_AnyStr(str);
	}
}
