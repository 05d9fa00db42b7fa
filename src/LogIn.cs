/*
 * Shows the two login buttons according to the SDKConroller flags. The login button calls
 * SDKConroller.Login with a callback that loads the hall. When both flags are off, login counts as
 * done and the camera background turns dark gray.
 */
using UnityEngine;

public class Login : MonoBehaviour
{
    private UnityEngine.UI.Button _btnLogin;
    private UnityEngine.UI.Button _btnFacebook;

    void Awake()
    {
        // Both child paths must exist, otherwise GetComponent is called on null and throws.
        _btnLogin = transform.Find("Canvas/ButtonLogin").GetComponent<UnityEngine.UI.Button>();
        _btnLogin.onClick.AddListener(OnBtnLoginClick);
        _btnLogin.gameObject.SetActive(SDKConroller.UseWifiLogin);

        _btnFacebook = transform.Find("Canvas/ButtonFaceBookLogin").GetComponent<UnityEngine.UI.Button>();
        _btnFacebook.onClick.AddListener(OnBtnFacebookClick);
        _btnFacebook.gameObject.SetActive(SDKConroller.UseFBLogin);
    }

    void Start()
    {
        if (!SDKConroller.UseWifiLogin && !SDKConroller.UseFBLogin)
        {
            GameMgr.IsLoginSuccess = true;
            // RGB 54,54,54 on a 0–1 scale, fully opaque.
            GameObject.Find("Camera").GetComponent<Camera>().backgroundColor = new Color(54 / 255f, 54 / 255f, 54 / 255f, 1);
        }
    }

    void OnBtnLoginClick()
    {
        SDKConroller.Instance.Login(GoToHallScene);
    }

    void GoToHallScene()
    {
        SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall);
    }

    void OnBtnFacebookClick()
    {
    }

    void OnInitSuccessCallBack()
    {

    }
}
