/*
 * Checks and fetches resource updates. CheckResource stores the server URL and the saved client
 * version. After a delay it either goes on to the version check or, when the asset-bundle info
 * file is absent, hands unpacking to DownLoadHelper. The version check reads version.txt as JSON
 * and then either downloads a whole version pack or compares per-file md5 lists, fetching changed
 * files one by one. Timers and download callbacks chain the steps, and fields such as
 * clientResVersion, serverResVersion and serverUrl carry state between them.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Core.Utils.Text;
using System;



public class UpdateManager : Singleton<UpdateManager>
{
    //网络资源相关参数
    string UpdateResUrl = "";
    Dictionary<string, string> localVersionData = new Dictionary<string, string>();
    string serverUrl = "";
    public static bool isRoadedLua = false;

    bool reUnzip = false;
    int clientResVersion = 0;
    int clientRet = 0;
    static bool isShowSuggestUpdata = true;
    public int serverResVersion = 0;
    bool isFifstUnZip = false;
    bool bPreLoad = false;

    //检查资源更新
    public void CheckResource(string url)
    {
        UpdateResUrl = url;
        // The version unpacked at an earlier launch.
        clientResVersion = PlayerPrefs.GetInt("clientResVersion");
        // The unpack check runs after a 0.5 s timer whose callback disposes the timer before
        // continuing.
        Singleton<TimerManager>.Instance.Schedule(0.5f, (Timer timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            CheckResourceUnZip();
        });
    }

    void CheckResourceUnZip()
    {
        string dataPath = FilePath.GetDataFilePath(GlobalVariable.Resource_AssetBundle_Info_Name);
        // The info file marks unpacked resources. With it, bundles are preloaded and the version
        // check follows one second later. Without it, the data folder is created and unpacking of
        // the packaged resources is handed to DownLoadHelper.
        if(FileUtils.FileExists(dataPath))
        {
            preLoadResource();
            Singleton<TimerManager>.Instance.Schedule(1, (Timer timer) =>
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                CheckClientAndRes();
            });
            return;
        }

        string cacheResPath = FilePath.GetDataFilePath("");
        FileUtils.ensureFolder(cacheResPath);

        // 安装Android包.
        DownLoadHelper.GetInstance().DoAndroidPreDeCompression();
    }
    public void NewCheckClientAndRes()
    {
        string backInfo = Singleton<UpdataDataManger>.Instance.GetServerfile(UpdateResUrl + "/version.txt");
        Debug.LogError("backInfo");
        // The fetch answers "" when the server can't be reached.
        if (string.IsNullOrEmpty(backInfo))
        {
            checkErrorBack(UpdateResUrl + "/version.txt");
            return;
        }
        CheckBack(backInfo);
    }

    //进阶检查更新
    public void CheckClientAndRes()
    {
        // An empty URL means there is no update source, so the check finishes at once.
        if (string.IsNullOrEmpty(UpdateResUrl))
        {
            ResourceCheckOK();
            return;
        }

        NewCheckClientAndRes();
    }


    private void checkErrorBack(string info)
    {
        Debug.LogError("checkErrorBack=" + info);
    }
    private void CheckBack(string info)
    {
        Debug.LogError("checkBack info=" + info);
        // Json.Deserialize returns numbers boxed as long, so they are unboxed as long and then
        // narrowed to int. A missing ret throws here. If version is missing, neither field
        // changes; if only url is missing, the new version is kept.
        Dictionary<string, object> response = Json.Deserialize(info) as Dictionary<string, object>;
        clientRet = (int)((long)(response["ret"]));
        try
        {
            serverResVersion = (int)((long)(response["version"]));//latest
            serverUrl = (string)(response["url"]);//url
        }
        catch (System.Exception)
        {
        }

        Debug.LogError("clientRet=" + clientRet);
        // ret 2 ends the check here. ret 3 is dropped the first time it arrives in the process,
        // because isShowSuggestUpdata is static, and proceeds after that. Any other ret goes on to
        // the version step, with ret 4 forcing the server version to 0 so that only the per-file
        // check runs.
        if (clientRet == 2 || clientRet == 3)
        {
            if (clientRet == 3)
            {
                if (isShowSuggestUpdata)
                {
                    isShowSuggestUpdata = false;
                    return;
                }
                CheckOrDownLoadNewVersion();
            }
        }
        else
        {
            if (clientRet == 4) //版本号为0
            {
                serverResVersion = 0;
            }
            CheckOrDownLoadNewVersion();
        }
    }


    //检查或下载新版本
    public void CheckOrDownLoadNewVersion()
    {
        // No version pack to download. A leftover <version>.zip is unzipped and the check reruns;
        // without one the per-file checksums are compared with the server's. On a failed unzip
        // the zip is deleted, so the rerun cannot hit the same archive again.
        if (clientResVersion == serverResVersion || serverResVersion == 0)
        {
            string versionPath = FilePath.GetDataFilePath(clientResVersion + ".zip");
            if (!FileUtils.FileExists(versionPath))
            {
                CheckAssetBundleResourceFromServer();
                return;
            }

            DownLoadHelper.GetInstance().StartUnZip(FilePath.GetDataFilePath(clientResVersion + ".zip"), FilePath.GetDataFilePath(""), status =>
            {
                if (status)
                {
                    CheckClientAndRes();
                    return;
                }
                else
                {
                    System.IO.File.Delete(versionPath);
                    CheckClientAndRes();
                }
            }, sendLoadingEvent, true);
            return;
        }

        // A different, non-zero server version is downloaded as <serverResVersion>.zip. On success
        // that version is stored in PlayerPrefs and the whole check reruns after 0.5 s, now taking
        // the equal-version branch. A failed download is logged and the check stops.
        string localPath = FilePath.GetDataFilePath(serverResVersion + ".zip");
        string cacheresPath = FilePath.GetDataFilePath("");
        DownLoadHelper.GetInstance().StartDownload(serverUrl, localPath, cacheresPath, status =>
        {
            if (status)
            {
                clientResVersion = serverResVersion;
                PlayerPrefs.SetInt("clientResVersion", clientResVersion);
                Singleton<TimerManager>.Instance.Schedule(0.5f, (Timer timer) =>
                {
                    Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                    CheckClientAndRes();
                });
                return;
            }
            Debug.LogError("CheckAssetBundleResourceFromServer   server data error " + serverUrl);

        }, sendLoadingEvent);
    }

    //检查资源版本文件
    void CheckAssetBundleResourceFromServer()
    {
        // The server's file list is fetched as a .gz file, with <info name>server as the output
        // path, so the local list stays as it is until files are fetched.
        string url = UpdateResUrl + "/" + GlobalVariable.Resource_AssetBundle_Info_Name + ".gz";
        string gzFilePath = FilePath.GetDataFilePath(GlobalVariable.Resource_AssetBundle_Info_Name + ".gz");
        string infoFilePath = FilePath.GetDataFilePath(GlobalVariable.Resource_AssetBundle_Info_Name + "server");
        DownLoadHelper.GetInstance().StartDownload(url, gzFilePath, infoFilePath, (bool status) =>
        {
            if (status)
            {
                CheckClientWithServerAssetBundle(infoFilePath);
                return;
            }
            Debug.LogError("CheckAssetBundleResourceFromServer   server data error " + url);
        }, sendLoadingEvent);
    }

    //加载中
    void sendLoadingEvent(string tip, float progress)
    {

    }

    //处理下载资源
    private void CheckClientWithServerAssetBundle(string serverPath)
    {

        //加载版本文件
        string serverConfigs = FileUtils.LoadStringFile(serverPath);
        //加载本地资源
        string[] localConfigs = FileUtils.LoadStringFile(FilePath.GetDataFilePath(GlobalVariable.Resource_AssetBundle_Info_Name)).Split('#');
        localVersionData.Clear();

        // Both lists hold name:md5 entries joined by '#', for example "a:1#b:2". Entries with
        // fewer than two parts are skipped, and a repeated name makes Dictionary.Add throw.
        for (int i = 0; i < localConfigs.Length; i++)
        {
            string[] configs = localConfigs[i].Split(':');
            if (configs.Length >= 2)
            {
                localVersionData.Add(configs[0], configs[1]);
            }
        }

        //对比不同的资源md5
        Dictionary<string, string> needDownLoadData = new Dictionary<string, string>();
        string[] serverDatas = serverConfigs.Split('#');
        for (int i = 0; i < serverDatas.Length; i++)
        {
            string[] configs = serverDatas[i].Split(':');
            if (configs.Length >= 2)
            {
                // A server entry is queued when its file is missing on disk, has no local md5, or
                // has a different md5; a present file with a matching md5 is kept.
                if (!FileUtils.FileExists(FilePath.GetDataFilePath(configs[0])))
                {
                    needDownLoadData.Add(configs[0], configs[1]);
                }
                else if (localVersionData.ContainsKey(configs[0]))
                {
                    if (!localVersionData[configs[0]].Equals(configs[1]))
                    {
                        needDownLoadData.Add(configs[0], configs[1]);
                    }
                }
                else
                {
                    needDownLoadData.Add(configs[0], configs[1]);//没有下载
                }
            }
        }
        DownLoadGZFile(needDownLoadData);
    }

    //下载对应资源
    private void DownLoadGZFile(Dictionary<string, string> data)
    {
        // An empty queue finishes the check. Otherwise the first entry in enumeration order is
        // fetched; on success it is recorded, removed from data, and the method calls itself with
        // the rest. A failed download is logged and the remaining entries are left.
        if (data.Count == 0)//下载完毕
        {
            ResourceCheckOK();
            return;
        }
        string fileName = "";
        string Md5 = "";
        foreach (KeyValuePair<string, string> item in data)
        {
            fileName = item.Key;
            Md5 = item.Value;
            break;
        }

        string url = UpdateResUrl + "/" + fileName + ".gz";
        string gzFilePath = FilePath.GetDataFilePath(fileName + ".gz");
        string infoFilePath = FilePath.GetDataFilePath(fileName);
        DownLoadHelper.GetInstance().StartDownload(url, gzFilePath, infoFilePath, (bool status) =>
        {
            if (status)
            {
                // The local list is rewritten after every file, so an interrupted run fetches
                // again only the files not yet recorded.
                saveLocalVersion(fileName, Md5);
                data.Remove(fileName);
                DownLoadGZFile(data);
                return;
            }
            Debug.LogError("CheckAssetBundleResourceFromServer   server data error " + url);
        }, sendLoadingEvent);
    }

    //保存对应的资源md5值
    void saveLocalVersion(string name, string md5)
    {
        // Updates or adds the entry, then rewrites the whole local list and trims the trailing
        // '#'. The list always holds at least this entry, so the trim never meets an empty string.
        // Example: {a:1, b:2} becomes "a:1#b:2".
        if (localVersionData.ContainsKey(name))
        {
            localVersionData[name] = md5;
        }
        else
        {
            localVersionData.Add(name, md5);
        }
        string outInfo = "";
        foreach (KeyValuePair<string, string> item in localVersionData)
        {
            outInfo += item.Key + ":" + item.Value + "#";
        }
        outInfo = outInfo.Substring(0, outInfo.Length - 1);
        FileUtils.SaveStringFile(FilePath.GetDataFilePath(GlobalVariable.Resource_AssetBundle_Info_Name), outInfo);
    }

    //解压资源包
    public void UnZipResource(bool isStringAssets = true)
    {
        // The flag is set before unzipping starts, so a second call while one is running returns
        // at once. isFifstUnZip is true on a first try and false on its retry.
        if (reUnzip)
        {
            return;
        }
        isFifstUnZip = !isFifstUnZip;
        reUnzip = true;
        string zipPath = FilePath.GetDataFilePath("Resource.zip", isStringAssets);
        DownLoadHelper.GetInstance().StartUnZip(zipPath, FilePath.GetDataFilePath(""), status =>
        {
            if (status)
            {
                // On success the unpack check runs again and Resource.zip is deleted afterwards;
                // reUnzip stays true, so later calls return at once.
                CheckResourceUnZip();
                FileUtils.DeleteFile(FilePath.GetDataFilePath("Resource.zip"));
                return;
            }
            else
            {
                // A failed first try is retried once: the pack is copied out and unzipped again.
                reUnzip = false;
                if (isFifstUnZip)
                {
                    CheckResourceUnZip();
                }
            }
        }, sendLoadingEvent, false);
    }

    // 预加载资源
    private void preLoadResource()
    {
        // Runs once per UpdateManager instance. The named bundles are created only when
        // ResourceManager.isUseBundle is set, while dependency info is always initialised.
        if (!bPreLoad)
        {
            bPreLoad = true;

            if (ResourceManager.isUseBundle)
            {
                Singleton<ResourceManager>.Instance.CreateResource("BlairMdITC_num_fontpkg");
                Singleton<ResourceManager>.Instance.CreateResource("bbbbb_atlaspkg");
                Singleton<ResourceManager>.Instance.CreateResource("aaaaa_atlaspkg");
                Singleton<ResourceManager>.Instance.CreateResource("Chinese_fontpkg");
                Singleton<ResourceManager>.Instance.CreateResource("SystemUseRender_texpkg");
            }

            Singleton<DependResourceManager>.Instance.InitDependInfo();

        }
    }

    // 更新完资源
    private void ResourceCheckOK()
    {
    }

    private void luaReloadBack()
    {
    }
}
