/*
 * Loads scenes by E_SceneType and records the target as CurrentSceneType. It either hands off to
 * ScreenFader or loads directly; a direct load also handles Star UI disposal and the ad banner
 * first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneMgr : MonoBehaviour
{
    public static SceneMgr Instance { get; private set; }
    public E_SceneType CurrentSceneType { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void LoadSceneAsync(string sceneName, bool useScreenFader = true)
    {
        // Enum.Parse throws when the name matches no E_SceneType member; the match is
        // case-sensitive.
        E_SceneType sceneType = (E_SceneType)System.Enum.Parse(typeof(E_SceneType), sceneName);
        LoadSceneAsync(sceneType, useScreenFader);
    }

    public void LoadSceneAsync(E_SceneType sceneType, bool useScreenFader = true)
    {
        // Set before loading starts, so code checking CurrentSceneType during the transition sees
        // the target scene.
        CurrentSceneType = sceneType;
        if(useScreenFader)
        {
            ScreenFader.instance.GotoScene(sceneType);
        }
        else
        {
            // This Star cleanup and banner handling happen only on the direct path, not through
            // ScreenFader.
            if (sceneType == E_SceneType.Star)
            {
                UIMgr.Instance.DisposeUI_Star();
                SDKConroller.Instance.ShowBanner();
            }
            else if (sceneType == E_SceneType.BallTYT)
            {
                SDKConroller.Instance.HideBanner();
            }
            // The Unity scene name must equal the enum member's name.
            UnityEngine.SceneManagement.SceneManager.LoadScene(sceneType.ToString());
        }
    }
}
