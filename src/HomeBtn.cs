/*
 * Button handler that loads the hall scene when a SceneMgr exists.
 */
using UnityEngine;

public class HomeBtn : MonoBehaviour
{
    public void OnBtnHomeClick()
    {
        if (SceneMgr.Instance != null)
        {
            SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall);
        }
    }
}
