/*
 * Sends HTTP requests through Unity WWW coroutines that run on one shared component on the
 * "AppMain" GameObject. GetInstance finds or adds that component and caches it. SendPostMsg posts
 * a form with key and msg fields, and HttpRequest performs a GET and hands the response text or
 * error to callbacks.
 */
using UnityEngine;
using System.Collections;

public class HttpHelpMono : MonoBehaviour {

    private static HttpHelpMono _instance;

    void Awake()
    {
        // Keeps the host object, and any coroutine running on it, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }

    public static HttpHelpMono GetInstance()
    {
        if (_instance == null)
        {
            _instance = GameObject.Find("AppMain").GetComponent<HttpHelpMono>();
            if (_instance == null)
            {
                _instance = GameObject.Find("AppMain").AddComponent<HttpHelpMono>();
            }
        }

        return _instance;
    }

    public void SendPostMsg(string _url, string _key, string _msg)
    {
        WWWForm form = new WWWForm();
        form.AddField("key", _key);
        form.AddField("msg", _msg);
        StartCoroutine(SendPost(_url, form));
    }

    IEnumerator SendPost(string _url, WWWForm form)
    {
        WWW postData = new WWW(_url, form);//url&para  

        yield return postData;

        // Only a failure is reported; a successful POST response is not read.
        if (postData.error != null)
        {
            Debug.LogError(postData.error);
        }
    }

    public void HttpRequest(string url, StringGetBack backAction, StringGetBack errorback = null)
    {
        StartCoroutine(StartHttpRequest(url, backAction, errorback));
    }

    IEnumerator StartHttpRequest(string url, StringGetBack backAction,StringGetBack errorback)
    {
        // An empty or null url ends the request without calling either callback.
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }

        WWW www = new WWW(url);
        yield return www;

        // On failure only errorback runs, if given, and the error is logged; backAction is
        // skipped.
        if (www.error != null)
        {
            if (errorback != null)
            {
                errorback(www.error);
            }
            Debug.LogError("error is :" + www.error + " url==" + url);
        }
        else
        {
            if (backAction != null)
            {
                backAction(www.text);
            }
        }
    }
}
