/*
 * Runs the startup data update and then loads a few remote settings. Start calls
 * LoadLocalAPKVersion, which compares the stored excel and level version stamps with those bundled
 * in StreamingAssets. If the bundled ones are newer, it extracts them first with isLocal true and
 * then moves on to LoadGameVer. LoadGameVer asks the server for its versions. It then reports a
 * newer APK, queues server zips in downloadUrlDic and shows the download prompt, or finishes.
 * OnStartDownloadNewUpdate and DoDownloadNewUpdate take one queued package at a time and call each
 * other until the queue is empty. OnHotUpdateFinished then chains GetTimeServerUrl,
 * GetNetworkConfig and GetTitleNotification.
 */
using DataSave;
using EnumDefine;
using Events;
using GameState;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class HotUpdate_AliYun : MonoBehaviour {
    /// <summary>
    /// Base of every server request. File names are appended directly, so it must end with a slash.
    /// </summary>
    public static string addressPrefix = "http://update-storage.example/";

    /// <summary>
    /// Set by the version comparisons: true when the local stamp is older than the bundled or
    /// server stamp being checked.
    /// </summary>
    public bool isLoadExcelData = false;
    public bool isLoadLevelData = false;

    public bool isNeedUpdate = true;

    public string verPath;

    /// <summary>
    /// Version stamps are "a_b_c" strings split on '_'. The local ones default to "00_000_00000"
    /// when no stamp file has been saved yet.
    /// </summary>
    public string localExcelVer;
    public string localLevelVer;
    public string localAPKVer;
    /// <summary>
    /// During the local pass these hold the bundled stamps; LoadGameVer replaces them with the
    /// server's. DoDownloadNewUpdate copies them into the local stamps after extracting, so they
    /// must not change while a download runs.
    /// </summary>
    public string serverExcelVer;
    public string serverLevelVer;
    public string serverAPKVer;

    /// <summary>
    /// Queue of packages still to fetch, keyed 0 for excel data and 1 for level data. It is cleared
    /// before refilling, so each key is added at most once.
    /// </summary>
    private Dictionary<int, string> downloadUrlDic = new Dictionary<int, string>();

    private string subTitle = "_jumphero";

    void Start() {
        StartCoroutine(LoadLocalAPKVersion());

        // -1 is Unity's never-sleep value, which keeps the screen on during long downloads.
        Screen.sleepTimeout = -1;
    }

    /// <summary>
    /// Reads the saved stamps from the persistent path, then dataVer.txt from StreamingAssets,
    /// whose first three lines are the APK, excel and level versions.
    /// </summary>
    IEnumerator LoadLocalAPKVersion() {
        localExcelVer = "00_000_00000";
        if (File.Exists(Config.PersistentPath + "/excelDataVER.bytes")) {
            byte[] bt = File.ReadAllBytes(Config.PersistentPath + "/excelDataVER.bytes");
            localExcelVer = DataUtils.GetString(bt).Trim();
        }

        localLevelVer = "00_000_00000";
        if (File.Exists(Config.PersistentPath + "/levelDataVER.bytes")) {
            byte[] bt = File.ReadAllBytes(Config.PersistentPath + "/levelDataVER.bytes");
            localLevelVer = DataUtils.GetString(bt).Trim();
        }

        string verUrl = Application.streamingAssetsPath;
        string url = verUrl + "/dataVer.txt";
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error)) {
            string[] verinfo = www.text.Split('\n');
            localAPKVer = verinfo[0];
            serverExcelVer = verinfo[1];
            serverLevelVer = verinfo[2];

            // Of these parsed parts only the third server parts are used, as integers, to name the
            // bundled zips.
            string[] ver = localExcelVer.Split('_');
            int localExcelVer_1 = Fun.GetInt(ver[0]);
            int localExcelVer_2 = Fun.GetInt(ver[1]);
            int localExcelVer_3 = Fun.GetInt(ver[2]);

            ver = serverExcelVer.Split('_');
            int serverExcelVer_1 = Fun.GetInt(ver[0]);
            int serverExcelVer_2 = Fun.GetInt(ver[1]);
            int serverExcelVer_3 = Fun.GetInt(ver[2]);

            ver = localLevelVer.Split('_');
            int localLevelVer_1 = Fun.GetInt(ver[0]);
            int localLevelVer_2 = Fun.GetInt(ver[1]);
            int localLevelVer_3 = Fun.GetInt(ver[2]);

            ver = serverLevelVer.Split('_');
            int serverLevelVer_1 = Fun.GetInt(ver[0]);
            int serverLevelVer_2 = Fun.GetInt(ver[1]);
            int serverLevelVer_3 = Fun.GetInt(ver[2]);

            isLoadExcelData = false;
            if (Config.Ver1SmallerVer2(localExcelVer, serverExcelVer)) {
                isLoadExcelData = true;
            }

            isLoadLevelData = false;
            if (Config.Ver1SmallerVer2(localLevelVer, serverLevelVer)) {
                isLoadLevelData = true;
            }

            UnityEngine.Debug.LogError(serverExcelVer + "::" + localExcelVer);
            UnityEngine.Debug.LogError(serverLevelVer + "::" + localLevelVer);

            // Bundled packages are extracted before the server check; when the queue empties with
            // isLocal true, OnStartDownloadNewUpdate starts LoadGameVer(0).
            if (isLoadExcelData || isLoadLevelData) {
                downloadUrlDic.Clear();
                if (isLoadExcelData) {
                    string newUrl = verUrl + "/excelData_" + serverExcelVer_3 + ".zip";
                    downloadUrlDic.Add(0, newUrl);
                }
                if (isLoadLevelData) {
                    string newUrl = verUrl + "/levelData_" + serverLevelVer_3 + ".zip";
                    downloadUrlDic.Add(1, newUrl);
                }
                OnStartDownloadNewUpdate(true);
            } else {
                StartCoroutine(LoadGameVer(0));
            }
        } else {
            Debug.LogError(www.error);
            // A failed read of dataVer.txt starts the whole coroutine again, with no retry count.
            StartCoroutine(LoadLocalAPKVersion());
        }
    }
    /// <summary>
    /// triedCount counts failed requests in this branch. isIgnoreIsTest is passed as true once a
    /// test build has passed its test-id check, so that check is not repeated.
    /// </summary>
    IEnumerator LoadGameVer(int triedCount, bool isIgnoreIsTest = false) {
        // When offline, test builds stop with an error message and other builds finish without
        // updating.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            if (UIManager.instance.hotUpdatePanel.isTest && !isIgnoreIsTest) {
                UIManager.instance.hotUpdatePanel.OnHotUpdate_ShowTestError("暂时不能联网！\n\n请检查一下网络然后重新启动游戏。");
            } else {
                OnHotUpdateFinished();
            }
        } else if (UIManager.instance.hotUpdatePanel.isTest && !isIgnoreIsTest) {
            // Test builds first read testVer.txt. A server id above the build's testId blocks the
            // game; otherwise the coroutine restarts with a fresh count and the test check
            // skipped.
            string url = addressPrefix;
            url = url + "testVer.txt";
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                UIManager.instance.hotUpdatePanel.serverTestId = Fun.GetInt(www.text.Trim());
                if (UIManager.instance.hotUpdatePanel.serverTestId > UIManager.instance.hotUpdatePanel.testId) {
                    UIManager.instance.hotUpdatePanel.OnHotUpdate_ShowTestError("测试版本过低，请到群下载新的版本。");
                } else {
                    StartCoroutine(LoadGameVer(0, true));
                }
            } else {
                // Starting from 0, four failures raise the count to 4, so the error shows on the
                // fifth failed attempt.
                if (triedCount > 3) {
                    UIManager.instance.hotUpdatePanel.OnHotUpdate_ShowTestError("暂时不能联网！\n\n请检查一下网络然后重新启动游戏。");
                } else {
                    Debug.LogError(www.error);
                    triedCount++;
                    StartCoroutine(LoadGameVer(triedCount));
                }
            }
        } else {
            // androidVer.txt holds the APK, excel and level versions on its first three lines.
            string serverUrl = addressPrefix;
            string url = serverUrl;
            url = url + "androidVer.txt";
            WWW www = new WWW(url);
            UnityEngine.Debug.Log(www.url);
            yield return www;
            if (string.IsNullOrEmpty(www.error)) {
                string[] ver = localAPKVer.Split('_');
                int localAPKVer_1 = Fun.GetInt(ver[0]);
                int localAPKVer_2 = Fun.GetInt(ver[1]);
                int localAPKVer_3 = Fun.GetInt(ver[2]);

                UnityEngine.Debug.Log(www.text);
                string[] verinfo = www.text.Split('\n');
                serverAPKVer = verinfo[0];
                ver = serverAPKVer.Split('_');
                int serverAPKVer_1 = Fun.GetInt(ver[0]);
                int serverAPKVer_2 = Fun.GetInt(ver[1]);
                int serverAPKVer_3 = Fun.GetInt(ver[2]);
                bool isNewAPK = false;
                if (Config.Ver1SmallerVer2(localAPKVer, serverAPKVer)) {
                    isNewAPK = true;
                }

                // A newer APK only shows the reinstall prompt; the data packages are not checked.
                if (isNewAPK) {
                    UIManager.instance.hotUpdatePanel.OnHotupdateShowDifferentAPK();
                } else {
                    serverExcelVer = verinfo[1].Trim();
                    serverLevelVer = verinfo[2].Trim();

                    UnityEngine.Debug.Log(localExcelVer);

                    ver = localExcelVer.Split('_');
                    int localExcelVer_1 = Fun.GetInt(ver[0]);
                    int localExcelVer_2 = Fun.GetInt(ver[1]);
                    int localExcelVer_3 = Fun.GetInt(ver[2]);

                    ver = serverExcelVer.Split('_');
                    int serverExcelVer_1 = Fun.GetInt(ver[0]);
                    int serverExcelVer_2 = Fun.GetInt(ver[1]);
                    int serverExcelVer_3 = Fun.GetInt(ver[2]);

                    ver = localLevelVer.Split('_');
                    int localLevelVer_1 = Fun.GetInt(ver[0]);
                    int localLevelVer_2 = Fun.GetInt(ver[1]);
                    int localLevelVer_3 = Fun.GetInt(ver[2]);

                    ver = serverLevelVer.Split('_');
                    int serverLevelVer_1 = Fun.GetInt(ver[0]);
                    int serverLevelVer_2 = Fun.GetInt(ver[1]);
                    int serverLevelVer_3 = Fun.GetInt(ver[2]);

                    Debug.Log("Excel ver : " + localExcelVer + " :: " + serverExcelVer);
                    Debug.Log("Level ver : " + localLevelVer + " :: " + serverLevelVer);

                    isLoadExcelData = false;
                    if (Config.Ver1SmallerVer2(localExcelVer, serverExcelVer)) {
                        isLoadExcelData = true;
                    }

                    isLoadLevelData = false;
                    if (Config.Ver1SmallerVer2(localLevelVer, serverLevelVer)) {
                        isLoadLevelData = true;
                    }

                    if (isLoadExcelData || isLoadLevelData) {
                        downloadUrlDic.Clear();
                        if (isLoadExcelData) {
                            ver = serverExcelVer.Split('_');
                            // The first two stamp parts name the server folder. For example
                            // "1_2_30" gives prefix + "1_2/excelData_30.zip", using the raw string
                            // parts rather than parsed numbers.
                            string newUrl = serverUrl + ver[0] + "_" + ver[1] + "/excelData_" + ver[2] + ".zip";
                            downloadUrlDic.Add(0, newUrl);
                        }
                        if (isLoadLevelData) {
                            ver = serverLevelVer.Split('_');
                            string newUrl = serverUrl + ver[0] + "_" + ver[1] + "/levelData_" + ver[2] + ".zip";
                            downloadUrlDic.Add(1, newUrl);
                        }
                        // Nothing downloads yet; the queued URLs wait until
                        // OnStartDownloadNewUpdate(false) is called.
                        UIManager.instance.hotUpdatePanel.OnHotupdate_ShowNewDownload();
                    } else {
                        OnHotUpdateFinished();
                    }
                }
            } else {
                // Non-test builds finish on the first failure; test builds retry until the count
                // exceeds 3.
                if (triedCount > 3 || !UIManager.instance.hotUpdatePanel.isTest) {
                    OnHotUpdateFinished();
                } else {
                    Debug.LogError(www.error);
                    triedCount++;
                    StartCoroutine(LoadGameVer(triedCount, isIgnoreIsTest));
                }
            }
        }
    }

    /// <summary>
    /// Takes the first queued entry in enumeration order, removes it and downloads it. When the
    /// queue is empty, isLocal decides whether the server check follows or the update finishes.
    /// </summary>
    public void OnStartDownloadNewUpdate(bool isLocal) {
        if (downloadUrlDic.Count <= 0) {
            if (isLocal) {
                StartCoroutine(LoadGameVer(0));
            } else {
                OnHotUpdateFinished();
            }
        } else {
            int type = 0;
            string url = string.Empty;
            foreach (KeyValuePair<int, string> pair in downloadUrlDic) {
                type = pair.Key;
                url = pair.Value;
                break;
            }
            downloadUrlDic.Remove(type);
            StartCoroutine(DoDownloadNewUpdate(0, type, url, isLocal));
        }

    }

    /// <summary>
    /// Polls the request once per frame to update the progress bar. The label key differs for
    /// bundled and server packages.
    /// </summary>
    IEnumerator DoDownloadNewUpdate(int triedCount, int type, string url, bool isLocal) {
        WWW www = new WWW(url);
        while (!www.isDone) {
            string content = string.Format("{0} {1:F}%",
                StaticDataManager.languageLib.GetLanaguage("uiText_downloadingData"), www.progress * 100);
            if (isLocal) {
                content = string.Format("{0} {1:F}%",
                    StaticDataManager.languageLib.GetLanaguage("uiText_downloadingDataLocal"), www.progress * 100);
            }
            UIManager.instance.hotUpdatePanel.OnUpdateProcess(www.progress, content);
            yield return null;
        }

        if (string.IsNullOrEmpty(www.error)) {
            UIManager.instance.hotUpdatePanel.OnUpdateZip();
            if (!Directory.Exists(Config.PersistentPath + "/tempFolder")) {
                Directory.CreateDirectory(Config.PersistentPath + "/tempFolder");
            }
            // Every package reuses the same temp file, overwriting the previous one.
            File.WriteAllBytes(Config.PersistentPath + "/tempFolder/tempFile.zip", www.bytes);

            ICSharpCode.SharpZipLib.Zip.ZipEntry zip = null;
            ICSharpCode.SharpZipLib.Zip.ZipInputStream zipInStream = null;

            zipInStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(File.OpenRead(Config.PersistentPath + "/tempFolder/tempFile.zip"));

            int doneCount = 0;
            // Extraction yields first after 10 entries and then every 7 to 11 entries
            // (Random.Range's integer maximum is exclusive), spreading large archives over frames.
            int randomWhileCount = 10;
            while ((zip = zipInStream.GetNextEntry()) != null) {
                // Entries land under the persistent path root, replacing existing files of the
                // same name.
                UnzipFile(zip, zipInStream, Config.PersistentPath);
                doneCount++;

                if (doneCount % randomWhileCount == 0) {
                    randomWhileCount = UnityEngine.Random.Range(7, 12);
                    yield return new WaitForEndOfFrame();
                }
            }

            UnityEngine.Debug.Log("zip count : " + doneCount);

            try {
                zipInStream.Close();
            } catch (System.Exception e) {
                UnityEngine.Debug.Log("UnZip Error : " + e.Message);
                throw e;
            }

            // The stamp is saved only after all entries are extracted. An interrupted extraction
            // keeps the old stamp, so the package is fetched again on the next launch.
            if (type == 0) {
                localExcelVer = serverExcelVer;
                DataUtils.SaveStringToPath(serverExcelVer, Config.PersistentPath + "/excelDataVER.bytes");
            } else if (type == 1) {
                localLevelVer = serverLevelVer;
                DataUtils.SaveStringToPath(serverLevelVer, Config.PersistentPath + "/levelDataVER.bytes");
            }

            // Continues with the next queued package.
            OnStartDownloadNewUpdate(isLocal);
        } else {
            Debug.Log("On Load Data Failed : " + type + " :: " + www.error);
            // Bundled packages are retried with no limit. Server packages give up after the fifth
            // failed attempt, drop the rest of the queue and finish.
            if (triedCount > 3 && !isLocal) {
                downloadUrlDic.Clear();
                OnHotUpdateFinished();
            } else {
                triedCount++;
                StartCoroutine(DoDownloadNewUpdate(triedCount, type, url, isLocal));
            }
        }
    }

    /// <summary>
    /// Clears any queued downloads, passes the current stamps to the panel and starts the remote
    /// settings chain.
    /// </summary>
    public void OnHotUpdateFinished() {
        downloadUrlDic.Clear();
        UIManager.instance.hotUpdatePanel.OnHotupdateFinished(localAPKVer, localExcelVer, localLevelVer);
        UnityEngine.Debug.Log("OnHotUpdateFinished");
        StartCoroutine(GetTimeServerUrl(0));
    }

    /// <summary>
    /// After the fifth failure the time URL is set to null, and the chain moves on either way.
    /// </summary>
    IEnumerator GetTimeServerUrl(int triedCount) {
        string url = addressPrefix + "timeServer.txt";
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error)) {
            UnityEngine.Debug.Log("Got time server url : " + www.text.Trim());
            TimeManager.timeURL = www.text.Trim();
            StartCoroutine(GetNetworkConfig(0));
        } else {
            if (triedCount > 3) {
                TimeManager.timeURL = null;
                StartCoroutine(GetNetworkConfig(0));
            } else {
                UnityEngine.Debug.LogError("Get Time Server Error : " + www.error);
                triedCount++;
                StartCoroutine(GetTimeServerUrl(triedCount));
            }
        }
    }

    IEnumerator GetNetworkConfig(int triedCount) {
        string url = addressPrefix + "networkConfig.txt";
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error)) {
            // When networkConfig holds the string "set", the new text is also handed to
            // ResetConfig before it replaces the field.
            if (GameStarter.networkConfig == "set") {
                GameStarter.instance.ResetConfig(www.text);
            }
            GameStarter.networkConfig = www.text;
            // Cached so that a later launch that cannot reach the server still has the last
            // config.
            DataUtils.SaveStringToPath(www.text, Config.PersistentPath + "/lastinternetconfig.bytes");
            StartCoroutine(GetTitleNotification(0));
        } else {
            if (triedCount > 3) {
                // The fallback is the cached copy, or an empty string if nothing was ever cached.
                string config = string.Empty;
                if (File.Exists(Config.PersistentPath + "/lastinternetconfig.bytes")) {
                    byte[] bt = File.ReadAllBytes(Config.PersistentPath + "/lastinternetconfig.bytes");
                    config = DataUtils.GetString(bt);
                }

                if (GameStarter.networkConfig == "set") {
                    GameStarter.instance.ResetConfig(config);
                }
                GameStarter.networkConfig = config;
                StartCoroutine(GetTitleNotification(0));
            } else {
                UnityEngine.Debug.LogError("Get network config Error : " + www.error);
                triedCount++;
                StartCoroutine(GetNetworkConfig(triedCount));
            }
        }
    }

    IEnumerator GetTitleNotification(int triedCount) {
        // The platform picks the suffix of the notification file.
        if (HotUpdate.instance.platformIdx == Config.PLATFORM_MIGU) {
            subTitle = "_jumphero";
        } else {
            subTitle = "_android";
        }

        string url = addressPrefix + "titleNotification" + subTitle + ".txt";
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error)) {
            string[] contents = DataUtils.SplitStringToStringListBrace(www.text);
            // The brace-split text needs at least an id and a message; otherwise the earlier
            // values stay.
            if (contents.Length > 1) {
                UI_TitleNotification.titleNotificationId = contents[0];
                UI_TitleNotification.titleNotificationStr = contents[1];
            }
        } else {
            // Once retries run out, the notification is cleared rather than left stale.
            if (triedCount > 3) {
                UI_TitleNotification.titleNotificationId = string.Empty;
                UI_TitleNotification.titleNotificationStr = string.Empty;
            } else {
                UnityEngine.Debug.LogError("Get Title Notification Error : " + www.error);
                triedCount++;
                StartCoroutine(GetTitleNotification(triedCount));
            }
        }
    }


    /// <summary>
    /// Writes the stream's current entry under dirPath after turning backslashes into slashes.
    /// Entries that resolve outside dirPath are skipped, and names ending in '/' become folders.
    /// </summary>
    private static void UnzipFile(ICSharpCode.SharpZipLib.Zip.ZipEntry zip, ICSharpCode.SharpZipLib.Zip.ZipInputStream zipInStream, string dirPath) {
        if (!string.IsNullOrEmpty(zip.Name)) {
            string totalName = dirPath;
            totalName += "/" + zip.Name;

            totalName = totalName.Replace(@"\", "/");

            if (!IsInsideFolder(totalName, dirPath)) {
                Debug.LogWarning("Skip zip entry outside target folder : " + zip.Name);
                return;
            }

            if (IsDirectory(totalName)) {
                Debug.LogWarning("Create  file paht " + totalName);
                if (!Directory.Exists(totalName)) {
                    Directory.CreateDirectory(totalName);
                }
            } else {
                FileStream fr = null;

                if (File.Exists(totalName)) {
                    File.Delete(totalName);
                }

                // Creates the entry's parent folder, which the archive may not list as a separate
                // entry.
                string path = totalName.Remove(totalName.LastIndexOf('/'));
                if (!Directory.Exists(path)) {
                    Directory.CreateDirectory(path);

                    Debug.LogError("create : " + path);
                }

                fr = File.Create(totalName);

                int size = 2048;
                byte[] buffer = new byte[2048];

                try {
                    // ZipInputStream.Read returns 0 at the end of the current entry, which ends
                    // this copy loop.
                    while (true) {
                        size = zipInStream.Read(buffer, 0, buffer.Length);
                        if (size > 0) {
                            fr.Write(buffer, 0, size);
                        } else {
                            break;
                        }
                    }
                } finally {
                    fr.Close();
                }
            }
        }
    }

    /// <summary>
    /// Both paths are made absolute with forward slashes and a trailing slash, then compared by
    /// ordinal prefix. For example, with dirPath "/p" an entry "../x" resolves to "/x/", which does
    /// not start with "/p/", so it is skipped. The trailing slash also stops "/p2" from matching
    /// "/p".
    /// </summary>
    private static bool IsInsideFolder(string path, string dirPath) {
        string basePath = Path.GetFullPath(dirPath + "/").Replace(@"\", "/");
        if (!basePath.EndsWith("/")) {
            basePath += "/";
        }
        string fullPath = Path.GetFullPath(path).Replace(@"\", "/") + "/";
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }

    /// <summary>
    /// Called with dirPath + "/" + name, so the path is never empty here.
    /// </summary>
    private static bool IsDirectory(string path) {
        if (path[path.Length - 1] == '/') {
            return true;
        }

        return false;
    }
}
