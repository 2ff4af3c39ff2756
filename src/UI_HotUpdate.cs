/*
 * Shows the hot update's progress as a fill bar and text fed by OnUpdateProcess. It also raises
 * panels for an error, for a different APK, and for a new download waiting for the user's consent.
 * Confirming the download hands control back to the first HotUpdate_AliYun found in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hot-update screen driven by HotUpdate_AliYun. When the update is done it stores the versions
/// and starts the asset preload: a second GameStarter runs PreloadGameAsset in its Start.
/// </summary>
public class UI_HotUpdate : MonoBehaviour
{
    public bool isTest;
    public int testId;
    public int serverTestId;

    public Text processText;
    public Image processBar;
    public GameObject errorPanel;
    public Text errorText;
    public GameObject differentAPKPanel;
    public GameObject newDownloadPanel;

    public void InitUI_HotUpdate()
    {
        // Empties the bar and text and hides all three panels.
        processBar.fillAmount = 0;
        processText.text = string.Empty;
        errorPanel.SetActive(false);
        differentAPKPanel.SetActive(false);
        newDownloadPanel.SetActive(false);
    }

    public void OnHotUpdate_ShowTestError(string msg)
    {
        errorPanel.SetActive(true);
        errorText.text = msg;
    }

    public void OnHotupdateShowDifferentAPK()
    {
        differentAPKPanel.SetActive(true);
    }

    public void OnHotupdate_ShowNewDownload()
    {
        newDownloadPanel.SetActive(true);
    }

    public void BTNCallback_ConfirmDownload()
    {
        newDownloadPanel.SetActive(false);
        // Needs a HotUpdate_AliYun in the scene: with none, index 0 of the empty array throws.
        FindObjectsOfType<HotUpdate_AliYun>()[0].OnStartDownloadNewUpdate(false);
    }

    public void OnUpdateProcess(float process, string text)
    {
        // process is a 0..1 fraction, since Image.fillAmount clamps to that range.
        processBar.fillAmount = process;
        processText.text = text;
    }

    public void OnUpdateZip()
    {
        processBar.fillAmount = 1f;
    }

    public void OnHotupdateFinished(string apkVer, string excelVer, string levelVer)
    {
        // The versions are set in Config before the new GameStarter's Start runs its preload.
        Config.curAPKVer = apkVer;
        Config.curExcelVer = excelVer;
        Config.curLevelVer = levelVer;
        new GameObject("GameStarter").AddComponent<GameStarter>();
    }
}
