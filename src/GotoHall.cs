/*
 * On start, asks the server for a version switch and passes the reply through the ads manager. It
 * maps the result to a start-up type and, one second later, has SDKManager open the hall with that
 * type.
 */
using UnityEngine;
using System.Collections;

public class GotoHall : MonoBehaviour
{
    HttpPost HttpPost;

    E_StartUpType startUpType = E_StartUpType.Addit;

    void Awake()
    {
        HttpPost = this.GetOrAddComponent<HttpPost>(string.Empty);
    }

    void Start()
    {
        if (HttpPost != null)
        {
            HttpPost.GetVersionSwitch(delegate (string ret) {

                Debug.Log("服务器验证返回： "+ ret);
                ret = BelteLio.Ads.AdsManager.Instance.HttpRet(ret);
                Debug.Log("处理之后 服务器验证返回： "+ ret);

                startUpType = E_StartUpType.Addit;
                // Any reply other than "0", "1" or "2" keeps the Addit default set just above.
                switch (ret)
                {
                    case "0":
                        startUpType = E_StartUpType.Addit;
                        break;
                    case "1":
                        startUpType = E_StartUpType.FirstUI;
                        break;
                    case "2":
                        startUpType = E_StartUpType.SecondUI;
                        break;
                }

                // The scene change starts only inside the reply callback, so with no reply the
                // hall is never opened.
                this.StartCoroutine(ChangeScene(1f));

            });
        }
        else
        {
            Debug.LogError("httppost 不存在");
        }
    }

    public IEnumerator ChangeScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        SDKManager.Instance.GoToHall(startUpType);
    }
}
