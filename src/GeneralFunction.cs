/*
 * Keeps the apple count label in the top-right corner in step with the game. Awake stores the
 * component in the static instance, shows the saved count, subscribes to the set-apple-count event
 * and hides the tip panel. OnDestroy unsubscribes, and each event passes its new count to the
 * label.
 */
using UnityEngine;
using UnityEngine.UI;
using SeldeNex;
using System;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class Bosses
{
    public string Bossname;
    public Circle BossPrefab;
}

public class GeneralFunction : MonoBehaviour, IEventListener
{

    public static GeneralFunction intance;
    Text appleLbl;
    public Transform tipUI;
    private void Awake()
    {
        intance = this;
        appleLbl = transform.Find("TopRightCorner/Text").GetComponent<Text>();
        appleLbl.text = GameManager.Apple.ToString();
        EventMgr.Instance.AddEventListener(EventDefine.Knife_SetAppleCnt, this);

        if (tipUI != null)
        {
            tipUI.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        if (EventMgr.Instance != null)
        {
            EventMgr.Instance.RemoveEventListener(EventDefine.Knife_SetAppleCnt, this);
        }
    }

    void SetAppleCnt(int cnt)
    {
        appleLbl.text = cnt.ToString();
    }

    public bool HandlerEvent(EventDefine id, object param1 = null, object param2 = null)
    {
        if(id == EventDefine.Knife_SetAppleCnt)
        {
            // param1 must be a boxed ObscuredInt; the cast unboxes it and converts it to int.
            SetAppleCnt((ObscuredInt)param1);   
        }
        return true;
    }

    public int EventPriority
    {
        get { return 101; }
    }

}
