/*
 * Downloads a file over HTTP into a local path, resuming a partial file with a Range request, then
 * picks the next step by URL suffix: a .gz file is unpacked into one file and a .zip file into a
 * folder. The download and unpack coroutines yield after each chunk of up to 1 MiB and report
 * through the same pair of callbacks. For .gz and .zip URLs the caller's completion callback is
 * passed on and fires when unpacking ends. The coroutines share runFram, which paces progress
 * reports, and runIndex, which picks the closing zip message. The Android methods copy a bundled
 * archive through a Java class whose percent can be polled.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Zip;

public class DownLoadHelper : MonoBehaviour
{

    /// <summary>
    /// Chunk buffer size for reading the response and for decompressing: 1024 * 1024 = 1,048,576
    /// bytes, allocated once per coroutine run.
    /// </summary>
    public const int BUFF_SIZE = 1024 * 1024;
    /// <summary>
    /// Frame counter shared by every running download and unpack coroutine. Each chunk either
    /// increments it or, once it reaches its threshold, resets it to 0 and triggers a progress
    /// step.
    /// </summary>
    public int runFram = 0;
    /// <summary>
    /// Counts progress steps taken during unpacking; UnZip uses runIndex % 3 to choose its closing
    /// message.
    /// </summary>
    public int runIndex = 0;
    public IEError iEErrorId = IEError.IEError_None;
    private bool isUnzipped = false;
    private string docPath;
    /// <summary>
    /// Threshold for runFram. With 2, the download and UnZip loops report on every third chunk
    /// (runFram goes 0, 1, 2, then resets). UnGZ compares against updateFram / 2 = 1, so it steps
    /// every second chunk.
    /// </summary>
    public int updateFram = 2;
    public enum IEError { IEError_None = 0, IEError_DownError = 1, IEError_UnZipError = 2 };

    const int Buffer = 2048;
    private static DownLoadHelper _instance = null;

    /// <summary>
    /// Last percent read from, or assigned through, mStaPercentAndroid.
    /// </summary>
    float Percent;
    /// <summary>
    /// 是否正在压解压  Android 手机
    /// </summary>
    public bool isAndroidCompress = true;

    /// <summary>
    /// Handle to the Android Java class, created by OnInitAndroid. mStaPercentAndroid calls through
    /// it, so OnInitAndroid must have run first; DoAndroidPreDeCompression runs it itself.
    /// </summary>
    AndroidJavaClass jc;

    /// <summary>
    /// Returns the shared instance, adding the component to the scene object "AppMain" if none
    /// exists. AddComponent runs Awake, which also stores the new component in _instance. If no
    /// active object has that name, Find returns null and AddComponent throws.
    /// </summary>
    public static DownLoadHelper GetInstance()
    {
        if (_instance == null)
        {
            _instance = GameObject.Find("AppMain").AddComponent<DownLoadHelper>();
        }
        return _instance;
    }

    /// <summary>
    /// 下载
    /// </summary>
    /// <param name="saveFile">保存的路径</param>
    /// <param name="outFile">解压路径</param>
    public void StartDownload(string url, string saveFile, string outFile, Action<bool> onCompleteCallback = null, Action<string, float> onProgressCallback = null)
    {
        // The URL is rewritten by ClientSession.FinalUrl before use, so the .gz and .zip suffix
        // checks in FPointDownload see the rewritten string.
        url = Singleton<ClientSession>.Instance.FinalUrl(url);
        StartCoroutine(FPointDownload(url, saveFile, outFile, onCompleteCallback, onProgressCallback));
    }

    /// <summary>
    /// FPointDownload
    /// </summary>
    public IEnumerator FPointDownload(string url, string saveFile, string outFile, Action<bool> onCompleteCallback = null, Action<string, float> onProgressCallback = null)
    {
        // Null callbacks become no-ops so later calls need no null checks; UnGZ and UnZip receive
        // these non-null delegates.
        onCompleteCallback = onCompleteCallback ?? (status => { });
        onProgressCallback = onProgressCallback ?? ((tip, value) => { });
        System.Net.HttpWebRequest request = null;
        string progress = "";
        string progressStr = "";
        long countLength = 0;
        FileStream fs;
        try
        {
            request = (System.Net.HttpWebRequest)
                System.Net.WebRequest.Create(url);

            // A separate request is made only to read the total length. countLength is compared
            // with the bytes already on disk and is the denominator for progress.
            System.Net.HttpWebRequest newrequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
            countLength = newrequest.GetResponse().ContentLength;
            newrequest.Abort(); newrequest = null;
            request.Timeout = 10000;

            long startPos = 0;

            // Resume path: an existing file is reopened and its length taken as the resume offset.
            // Paths containing "_txtpkg" skip this and start over in a new file.
            if (File.Exists(saveFile) && !saveFile.Contains("_txtpkg"))
            {
                fs = File.OpenWrite(saveFile);
                startPos = fs.Length;

                // If the file already holds at least countLength bytes, nothing is requested. For
                // example, 2,000,000 bytes on disk for a 2,000,000-byte response go straight to
                // unpacking: gzip for .gz URLs, zip for every other suffix.
                if (countLength - startPos <= 0)
                {
                    fs.Close();
                    request.Abort(); request = null;

                    if (url.EndsWith(".gz"))
                    {
                        StartCoroutine(UnGZ(saveFile, outFile, onCompleteCallback, onProgressCallback));
                    }
                    else
                    {
                        StartCoroutine(UnZip(saveFile, outFile, onCompleteCallback, onProgressCallback, true));
                    }
                    yield break;
                }
                // OpenWrite starts at position 0, so seeking startPos from Current moves to the
                // end and new bytes are appended. The Range header asks the server for bytes from
                // that offset on; the offset is cast to int.
                fs.Seek(startPos, SeekOrigin.Current);

                if (startPos > 0)
                    request.AddRange((int)startPos);

            }
            else
            {
                fs = new FileStream(saveFile, FileMode.Create);
            }
        }
        catch (Exception e)
        {
            e.ToString();
            // Any failure while measuring or opening discards the partial file and starts a fresh
            // one. countLength keeps the value it had reached, 0 if the length request failed, and
            // a 0 turns off progress reports.
            if (File.Exists(saveFile))
            {
                File.Delete(saveFile);
            }
            fs = new FileStream(saveFile, FileMode.Create);
        }

        System.IO.Stream ns;
        try
        {
            // A failed connection shows up here: the file is closed, the completion callback gets
            // false, and the partial file stays on disk for a later resume.
            ns = request.GetResponse().GetResponseStream();
        }
        catch (Exception e)
        {
            Debug.Log("Exception url=" + url + " e=" + e.ToString());
            fs.Close();
            onCompleteCallback(false);
            yield break;
        }

        int len = BUFF_SIZE;
        byte[] nbytes = new byte[len];
        int nReadSize = 0;
        decimal percent = 0;
        // The first chunk is read before the loop. Each pass writes the chunk in hand and reads
        // the next, so the loop ends once Read returns 0.
        nReadSize = ns.Read(nbytes, 0, len);

        while (nReadSize > 0)
        {
            try
            {
                fs.Write(nbytes, 0, nReadSize);
                nReadSize = ns.Read(nbytes, 0, len);
                if (runFram == updateFram && countLength > 0)
                {
                    runFram = 0;
                    // Percent uses fs.Length, which includes resumed bytes, so it measures the
                    // whole file. For example, 524,288 of 2,097,152 bytes gives 25.00, "512kb
                    // /2048kb" in the text and 0.25 as the value.
                    percent = System.Math.Round(System.Convert.ToDecimal((System.Convert.ToDouble(fs.Length) / Convert.ToDouble(countLength) * 100.0f)), 2);
                    progress = "已下载:" + (fs.Length / 1024).ToString() + "kb /" + (countLength / 1024).ToString() + "kb";
                    progressStr = "下载进度:" + percent.ToString() + "%";
                    onProgressCallback(progress + progressStr, 1.0f * fs.Length / countLength);
                }
                else
                {
                    runFram++;
                }
            }
            catch (Exception e)
            {
                // A write or read failure reports false and closes both streams; the bytes written
                // so far remain on disk for resuming.
                e.ToString();
                onCompleteCallback(false);
                ns.Close();
                fs.Close();
                yield break;
            }
            // Yields after each chunk so the transfer spreads over frames; the Read itself still
            // blocks the main thread, where coroutines run.
            yield return false;
        }

        ns.Close();
        fs.Close();
        request.Abort();//close connection
        // runFram is reset so the unpack coroutine starts its own count from 0.
        runFram = 0;
        // For .gz and .zip the completion callback is handed to the unpacker, so it fires only
        // when unpacking finishes.
        if (url.EndsWith(".gz"))
        {
            StartCoroutine(UnGZ(saveFile, outFile, onCompleteCallback, onProgressCallback));
        }
        else if (url.EndsWith(".zip"))
        {
            onProgressCallback("下载完成，准备解压", 1.0f);
            StartCoroutine(UnZip(saveFile, outFile, onCompleteCallback, onProgressCallback, true));
        }
        else
        {
            onCompleteCallback(true);
            onProgressCallback("下载完成", 1.0f);
        }
        Refresh();
    }

    /// <summary>
    /// .gz格式解压
    /// </summary>
    public IEnumerator UnGZ(string ZipFile, string outFile, Action<bool> onCompleteCallback = null, Action<string, float> onProgressCallback = null)
    {
        // Unpacks a gzip file into the single file outFile. The callbacks are called without null
        // checks, so direct callers must pass both; FPointDownload already supplies non-null ones.
        // runFram and runIndex advance here, but the only progress call is the error message.
        string strZipPath = ZipFile;
        int size = BUFF_SIZE;
        byte[] data = new byte[BUFF_SIZE];
        using (GZipInputStream s = new GZipInputStream(File.OpenRead(strZipPath)))
        {
            using (FileStream streamWriter = File.Create(outFile))
            {
                while (true)
                {
                    if (runFram == updateFram / 2)
                    {
                        runFram = 0;
                        runIndex++;
                    }
                    else
                    {
                        runFram++;
                    }
                    try
                    {
                        // A read failure deletes both the archive and the partial output, so the
                        // next attempt downloads from scratch.
                        size = s.Read(data, 0, data.Length);
                    }
                    catch (Exception e)
                    {
                        if (File.Exists(strZipPath))
                        {
                            File.Delete(strZipPath);
                        }
                        if (File.Exists(outFile))
                        {
                            File.Delete(outFile);
                        }
                        Debug.LogException(e);
                        onProgressCallback("解压错误", 1.0f);
                        onCompleteCallback(false);
                        yield break;
                    }
                    if (size > 0)
                    {
                        // The coroutine yields before writing each chunk, so the output grows by
                        // one chunk per frame.
                        yield return false;
                        streamWriter.Write(data, 0, size);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        // Completion is signalled before the archive is deleted; the using blocks have already
        // closed both streams.
        onCompleteCallback(true);
        if (File.Exists(strZipPath))
        {
            File.Delete(strZipPath);
        }
        Refresh();
    }

    public void StartUnZip(string ZipFile, string outFile, Action<bool> onCompleteCallback = null, Action<string, float> onProgressCallback = null, bool isUnZipOverRelease = true)
    {
        Debug.Log("StartUnZip ZipFile==  " + ZipFile + "    outFile  =" + outFile);
        StartCoroutine(UnZip(ZipFile, outFile, onCompleteCallback, onProgressCallback, isUnZipOverRelease));
    }

    /// <summary>
    /// unzip
    /// </summary>
    /// <param name="ZipFile">压缩包名称AA.zip</param>
    /// <param name="outFile">解压包出来的文件夹/表示根目录</param>
    public IEnumerator UnZip(string ZipFile, string outFile, Action<bool> onCompleteCallback = null, Action<string, float> onProgressCallback = null, bool isUnZipOverRelease = true)
    {
        onCompleteCallback = onCompleteCallback ?? (status => { });
        onProgressCallback = onProgressCallback ?? ((tip, value) => { });
        // Unpacks a zip archive under the folder outFile, creating that folder first. A missing
        // archive reports false at once.
        string strZipPath = ZipFile;
        string strUnZipPath = outFile;

        if (!Directory.Exists(strUnZipPath))
        {
            Directory.CreateDirectory(strUnZipPath);
        }

        if (!File.Exists(strZipPath))
        {
            Debug.LogError("解压失败 不存在文件" + ZipFile);
            onCompleteCallback(false);
            yield break;
        }
        // GetDecompressedFileSize counts entries, not bytes, so progress below counts entries.
        // While the 3rd of 12 entries is written, it reports 3 * 100 / 12 = 25%.
        int decompressedFileSize = GetDecompressedFileSize(strZipPath, "");

        int currDecompressedSize = 0;
        int size = BUFF_SIZE;
        byte[] data = new byte[BUFF_SIZE];
        if (strZipPath.Length < 1)
        {
            UnityEngine.Debug.Log("Usage UnzipFile NameOfFile");
        }
        else if (!File.Exists(strZipPath))
        {
            UnityEngine.Debug.Log("Cannot find file " + strZipPath);
        }
        else
        {

            // A trailing '/' lets entry names be appended directly to form output paths.
            if (strUnZipPath.LastIndexOf('/') != strUnZipPath.Length)
            {
                strUnZipPath += "/";
            }

            using (ZipInputStream s = new ZipInputStream(File.OpenRead(strZipPath)))
            {
                bool checkBaseDir = false;
                ZipEntry theEntry = null;
                // Entries are read in archive order. currDecompressedSize counts every entry,
                // including folders and skipped ones, so it reaches decompressedFileSize at the
                // last entry.
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    currDecompressedSize++;
                    string progress = "";
                    // Either Lua package entry sets UpdateManager.isRoadedLua, even when the
                    // folder check below then skips the entry.
                    if (theEntry.Name.Contains("lua_message_luapkg") || theEntry.Name.Contains("lua_uilogic_luapkg"))
                    {
                        UpdateManager.isRoadedLua = true;
                    }
                    string folder = Path.GetDirectoryName(theEntry.Name);
                    string filename = Path.GetFileName(theEntry.Name);

                    // Entries whose path resolves outside the target folder are skipped; for
                    // example, "../x.txt" under "out/" resolves beside it.
                    if (!IsInsideFolder(strUnZipPath, strUnZipPath + theEntry.Name))
                    {
                        Debug.LogWarning("UnZip skip entry outside target folder " + theEntry.Name);
                        continue;
                    }

                    if (!checkBaseDir)
                    {
                        checkBaseDir = true;
                        if (!Directory.Exists(strUnZipPath))
                        {
                            Directory.CreateDirectory(strUnZipPath);
                        }
                    }
                    // Entry names may include folders, and CreateDirectory builds the whole chain,
                    // leaving existing folders as they are. Entries with no file name are folders
                    // and write nothing.
                    if (folder.Length > 0)
                    {
                        Directory.CreateDirectory(strUnZipPath + folder);
                    }

                    if (filename != String.Empty)
                    {
                        using (FileStream streamWriter = File.Create(strUnZipPath + theEntry.Name))
                        {
                            while (true)
                            {
                                if (runFram == updateFram)
                                {
                                    runFram = 0;
                                    runIndex++;
                                    // Integer percent of entries started. With updateFram 2 it is
                                    // recomputed on every third chunk of data, so a one-chunk
                                    // entry can pass without a report.
                                    int percent = (int)((currDecompressedSize * 100.0f) / decompressedFileSize);
                                    progress = "正在解压机密文档..." + percent.ToString() + "%";
                                    onProgressCallback(progress, 1.0f * currDecompressedSize / decompressedFileSize);
                                }
                                else
                                {
                                    runFram++;
                                }
                                // ZipInputStream.Read returns only the current entry's data and
                                // returns 0 at its end, which ends this entry's write loop.
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    yield return false;
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // The message depends on every progress step runIndex has counted since the component
            // started, not on this archive alone.
            if (runIndex % 3 == 0)
                onProgressCallback("正在计算狙击弹道", 1.0f);
            else if (runIndex % 3 == 1)
                onProgressCallback("正在擦拭手里剑", 1.0f);
            else
                onProgressCallback("正在起草杀手契约书", 1.0f);
            onCompleteCallback(true);
            // The archive is deleted only when isUnZipOverRelease is true; FPointDownload always
            // passes true.
            if (File.Exists(strZipPath) & isUnZipOverRelease)
            {
                File.Delete(strZipPath);
            }
            Refresh();
        }
    }

    private void Refresh()
    {
    }

    /// <summary>
    /// Resolves both paths and tests whether path starts with the base plus a separator. The added
    /// separator keeps "/data/out" from matching "/data/outer/a". The comparison is ordinal, so
    /// case must match.
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string path)
    {
        string fullBase = Path.GetFullPath(baseDir);
        if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !fullBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            fullBase += Path.DirectorySeparatorChar;
        }
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
    }

    /// <summary>
    /// Opens the archive once just to count its entries. An exception while reading is logged and
    /// the count reached so far is returned; an empty zipPath gives 0.
    /// </summary>
    public static int GetDecompressedFileSize(string zipPath, string directoryPath)
    {
        int count = 0;
        if (!string.IsNullOrEmpty(zipPath))
        {
            ZipInputStream z = new ZipInputStream(File.OpenRead(zipPath));
            if (z == null)
            {
                return 0;
            }
            try
            {
                while (z.GetNextEntry() != null)
                {
                    count++;
                }
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.LogError(ex);
            }
            z.Close();
        }
        return count;
    }

    /// <summary>
    /// unity的准备工作
    /// </summary>
    void Awake()
    {
        // Keeps the first instance; any later component leaves _instance unchanged.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    void OnInitAndroid()
    {
        Debug.Log("OnInitAndroid ~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
        jc = new AndroidJavaClass("com.kill.tool.AssetCopy");
    }
    /// <summary>
    /// Reading asks the Java class for its current percent and caches it in Percent, so a value set
    /// here is replaced on the next read.
    /// </summary>
    public float mStaPercentAndroid
    {
        get
        {
            Percent = jc.CallStatic<float>("GetPercent");
            return Percent;
        }
        set
        {
            Percent = value;
        }
    }

    /// <summary>
    /// The string argument is not read; the call hands off to UpdateManager.UnZipResource with
    /// false.
    /// </summary>
    public void startUnZip(string data)
    {
        Singleton<UpdateManager>.Instance.UnZipResource(false);
    }
    /// <summary>
    /// 开始拷贝android zip文件到可读写文件夹
    /// copy Resource.zip from StreamingAssets to /android data/com/xxx/file/Resource.zip
    /// </summary>    
    public void DoAndroidPreDeCompression()
    {
        // Creates the Java handle, makes sure the target folder exists, then asks the Java side to
        // copy Resource.zip into persistentDataPath/android.
        OnInitAndroid();
        Debug.Log("DoAndroidPreDeCompression in");
        FileUtils.ensureFolder(Application.persistentDataPath + "/android/Resource.zip");
        jc.CallStatic<bool>("copyFile", "Resource.zip", Application.persistentDataPath + "/android/Resource.zip");
        Debug.Log("DoAndroidPreDeCompression end");
    }
}
