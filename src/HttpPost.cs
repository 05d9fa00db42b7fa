/*
 * Fetches a version-switch value over HTTP and caches non-zero numeric answers in PlayerPrefs,
 * keyed by the request's query string. GetVersionSwitch checks that cache first, then network
 * reachability, and only then starts SendGet as a coroutine. Each path calls the callback once,
 * with the cached text, the server text or "0". The request URL is rebuilt on every access from
 * the environment variable, game name, app version and platform. SendPost only logs its result.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HttpPost : MonoBehaviour
{
    /// <summary> 版本开关服务器地址：每次请求时读环境变量 VERSION_SERVER_URL，未设置时为原地址 </summary>
    static string ip
    {
        get
        {
            // If VERSION_SERVER_URL is unset, the built-in address is used; the result ends with
            // "?" so gameUrl can be appended directly as the query.
            return (System.Environment.GetEnvironmentVariable("VERSION_SERVER_URL") ?? "http://203.0.113.10:8080") + "/Game/game?";
        }
    }

    static string gameName = "name=fengkuangtiaoyitiao";

    static string url
    {
        get
        {
            return ip + gameUrl;
        }

    }


    static string gameUrl
    {
        get
        {
            // This query string is also the PlayerPrefs cache key, so after Application.version
            // changes the lookup uses a new key and earlier cached answers are ignored.
            return gameName + "&version=" + Application.version + "&" + platform; 
        }
    }

    static string platform = "platform=vivo";
    /// <summary> 检测网络是否可用 </summary>
    public static bool IsNetworkReach()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            return true;
        }
        return false;
    }


    public void GetVersionSwitch(System.Action<string> callback)
    {

        // "0" marks a missing entry; SendGet never stores "0" because it caches only non-zero
        // integers.
        string data = PlayerPrefs.GetString(gameUrl, "0"); 

        if (data != "0")
        {
            callback(data); 
            return;
        }

        if (IsNetworkReach())
        {
            StartCoroutine(SendGet(url, callback));
        }
        else
        {
            Debug.Log("网络不可用");
            callback("0");
        }
    }

    IEnumerator SendGet(string _url, System.Action<string> callback)
    {
        Debug.Log("SendGet");
        WWW getData = new WWW(_url);
        yield return getData;   
        if (getData.error != null)
        {
            Debug.Log(getData.error);
            callback("0");
        }
        else
        {
            // A reply of "0" or non-numeric text still reaches the callback but is not cached, so
            // the server is asked again next time.
            if (int.TryParse(getData.text, out int r))
            {
                if (r != 0)
                {
                    PlayerPrefs.SetString(gameUrl, getData.text);
                }
            } 
            callback(getData.text);
            Debug.Log(getData.text);
        }
    }

    IEnumerator SendPost(string _url, WWWForm _wForm)
    {
        WWW postData = new WWW(_url, _wForm);
        yield return postData; 
        if (postData.error != null)
        {
            Debug.Log(postData.error);
        }
        else
        {
            Debug.Log(postData.text);
        }
    }

}
