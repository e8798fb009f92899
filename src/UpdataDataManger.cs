/*
 * Keeps data files under "ResTxt/" in line with a server list of name:hash entries joined by '#',
 * such as "a.lua:1f#b.bytes:2c". StartCheckDataUpdate fetches the server list and reads the local
 * one. CheckUpdataFile picks the files that are missing or whose hash differs. DownLoadData
 * fetches them one at a time through DownLoadHelper, starting the next from the previous
 * completion callback. The local list is rewritten after each step, so it reflects every finished
 * file if the chain stops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 更新 非系统文件数据
/// </summary>
public class UpdataDataManger : Singleton<UpdataDataManger>
{
    string localres = "ResTxt/";
    private string md5File = "md5_list.txt";
    private Dictionary<string, string> localVersionData = new Dictionary<string, string>();
    private Dictionary<string, string> updateVersionData = new Dictionary<string, string>();
    List<string> updateDataNameList = new List<string>();
    private string UpdateURL;
    private int maxDataNum;
    public void StartCheckDataUpdate(string URL)
    {
        UpdateURL = URL;
        string md5Path = FilePath.GetDataFilePath(localres + md5File, false);

        string serverdata = GetServerfile(UpdateURL + "/" + md5File);
        string localdata = "";
        if (FileUtils.FileExists(md5Path))
        {
            localdata = FileUtils.LoadStringFile(md5Path);
        }
        else
        {
            // With no local list, localdata stays empty and every server entry is downloaded.
            FileUtils.ensureFolder(md5Path);
        }
        CheckUpdataFile(serverdata, localdata);
    }

    /// <summary>
    /// 检查对比版本文件，版本对比后台用md5对比
    /// </summary>
    public void CheckUpdataFile(string serverdata, string localdata)
    {
        if (string.IsNullOrEmpty(serverdata))
        {
            Debug.LogError(" httperror   url=" + UpdateURL);
            return;
        }
        // The trailing '#' is cut so Split yields no empty last item; for example, "a:1#b:2#"
        // becomes ["a:1", "b:2"].
        if (serverdata.EndsWith("#"))
        {
            serverdata = serverdata.Substring(0, serverdata.Length - 1);
        }

        updateVersionData.Clear();
        localVersionData.Clear();

        string[] serverTabData = serverdata.Split('#');

        if (string.IsNullOrEmpty(localdata))
        {
            for (int i = 0; i < serverTabData.Length; i++)
            {
                string[] tmpFile = serverTabData[i].Split(':');
                if (tmpFile.Length == 2)
                {
                    // Dictionary.Add throws on a repeated name, both here and in the parsing
                    // below.
                    updateVersionData.Add(tmpFile[0], tmpFile[1]);
                }
            }
        }
        else
        {
            string[] localFile = localdata.Split('#');
            foreach (string item in localFile)
            {
                string[] temp = item.Split(':');
                // Each local item needs a ':'; an item without one has no temp[1] and throws.
                localVersionData.Add(temp[0], temp[1]);
            }

            for (int i = 0; i < serverTabData.Length; i++)
            {
                string[] one = serverTabData[i].Split(':');
                if (one.Length >= 2)
                {
                    // For .bytes entries, the text before the first '.' must appear in
                    // DataManager.TXT_NAME_ARRAY; "item.bytes" is checked as "item", and unlisted
                    // entries are skipped. This filter applies only when a local list exists.
                    if (one[0].Contains(@".bytes"))
                    {
                        string[] temp = one[0].Split('.');
                        bool isFind = false;
                        for (int j = 0; j < DataManager.TXT_NAME_ARRAY.Length; j++)
                        {
                            if (temp[0].Equals(DataManager.TXT_NAME_ARRAY[j]))
                            {
                                isFind = true;
                                break;
                            }
                        }
                        if (!isFind)
                        {
                            continue;
                        }
                    }

                    // A file is fetched when it is missing on disk, listed with a different hash,
                    // or absent from the local list; a matching hash skips it.
                    if (!FileUtils.FileExists(FilePath.GetDataFilePath(localres + one[0], false)))
                    {
                        updateVersionData.Add(one[0], one[1]);
                    }
                    else if (localVersionData.ContainsKey(one[0]))
                    {
                        if (!localVersionData[one[0]].Equals(one[1]))
                        {
                            updateVersionData.Add(one[0], one[1]);
                        }
                    }
                    else
                    {
                        updateVersionData.Add(one[0], one[1]);
                    }
                }
            }
        }
        maxDataNum = updateVersionData.Count;
        updateDataNameList.Clear();
        foreach (var item in updateVersionData)
        {
            if (item.Key.EndsWith(".lua"))
            {
                // Records Lua names without the extension, so "ui.lua" becomes "ui".
                updateDataNameList.Add(item.Key.Replace(".lua", ""));
            }
        }
        DownLoadData(updateVersionData);
    }

    /// <summary>
    /// 下载
    /// </summary>
    /// <param name="fileList"></param>
    private void DownLoadData(Dictionary<string, string> fileList)
    {
 
        if (fileList.Count == 0)
        {
            // Reached when nothing needed updating, or after the last file has finished.
            UpdataDataOK();

            return;
        }
        string resname = "";
        string Md5 = "";
        // Only the first entry in enumeration order is taken; the rest wait for later calls.
        foreach (var item in fileList)
        {
            resname = item.Key;
            Md5 = item.Value;
            break;
        }

        string url = UpdateURL + "/" + resname;

        // The entry is written before the download, so if the download fails the list keeps this
        // value rather than the server hash.
        saveLocalVersion(resname, "12121211");

        string savepath = FilePath.GetDataFilePath(localres + resname, false);

        // Deleting first stops DownLoadHelper from resuming onto an old file, since it appends to
        // any existing file whose path lacks "_txtpkg".
        FileUtils.DeleteFile(savepath);
        // savepath is both the download and the unpack target; suffixes other than .gz and .zip
        // finish without unpacking.
        DownLoadHelper.GetInstance().StartDownload(url, savepath, savepath, (status) =>
        {
            if (status)
            {
                saveLocalVersion(resname, Md5);
                fileList.Remove(resname);
                DownLoadData(fileList);
            }
            else
            {
                // On failure the chain stops here, and neither the later files nor UpdataDataOK
                // run.
                Debug.LogError("DownLoadData   error " + url);
            }
        } , sendLoadingEvent);
    }

    /// <summary>
    /// 保存文件
    /// </summary>
    /// <param name="name"></param>
    /// <param name="md5"></param>
    private void saveLocalVersion(string name, string md5)
    {
        if (localVersionData.ContainsKey(name))
            localVersionData[name] = md5;
        else
            localVersionData.Add(name, md5);

        string baocun = "";
        foreach (var item in localVersionData)
        {
            baocun += item.Key + ":" + item.Value + "#";
        }
        // The dictionary holds at least the entry just set, so the string is never empty when its
        // final '#' is removed.
        baocun = baocun.Substring(0, (baocun.Length - 1));
        FileUtils.SaveStringFile(FilePath.GetDataFilePath(localres + md5File, false), baocun);
    }

    private void sendLoadingEvent(string tip, float progress)
    {
    }

    private void UpdataDataOK()
    {
    }

    public string GetServerfile(string url)
    {
        return GlobalFunction.httpRequest(url);
    }
}
