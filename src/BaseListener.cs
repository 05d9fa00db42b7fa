/*
 * Routes ad events from the native side to up to five settable callbacks. It picks the callback by
 * event name and, for rewards, by the parameter string. Finished, reward-success and failure
 * callbacks are cleared after they fire, so each fires at most once per assignment. Close and
 * Error callbacks stay set and fire on every such event.
 */
using System;
using UnityEngine;
using BelteLio.Ads;

public class BaseListener : IListener
{
    System.Action closeCallBack;
    System.Action errorCallBack;
    System.Action finishedCallBack;
    System.Action sucessCallBack;
    System.Action failedCallBack;

    public Action CloseCallBack { get => closeCallBack; set => closeCallBack = value; }
    public Action ErrorCallBack { get => errorCallBack; set => errorCallBack = value; }
    public Action FinishedCallBack { get => finishedCallBack; set => finishedCallBack = value; }
    public Action SucessCallBack { get => sucessCallBack; set => sucessCallBack = value; }

    public Action FailedCallBack { get => failedCallBack; set => failedCallBack = value; }

    public virtual void onEvent(string adtype, string eventName, string paramString)
    {
        Debug.Log(adtype + "       eventName == " + eventName + "paramString=" + paramString);
        // For a "VIDEO" close, a failure callback that is still set fires and is cleared first.
        // This check sits outside the else-if chain, so the Close branch below then runs as well.
        if (adtype =="VIDEO"&&eventName == "Close" && FailedCallBack != null)
        {
            FailedCallBack();
            FailedCallBack = null;
        }
        if (eventName == "Close")
        {
            if (CloseCallBack != null)
            {
                Debug.Log(adtype + "    onClose ");
                CloseCallBack();
            }
        }
        else if (eventName == "Error")
        {
            if (ErrorCallBack != null)
            {
                ErrorCallBack();
            }
        }
        else if (eventName == "Finished")
        {
            if (FinishedCallBack != null)
            {
                FinishedCallBack();
                FinishedCallBack = null;
            }
        }
        else if (eventName == "Reward")
        {
            // Only the exact string "true" counts as a granted reward. Any other value, including
            // null, goes to the failure callback.
            if (paramString == "true")
            {
                if (SucessCallBack != null)
                {
                    SucessCallBack();
                    SucessCallBack = null;
                }
            }
            else
            {
                if (FailedCallBack != null)
                {
                    FailedCallBack();
                    FailedCallBack = null;
                }
            }
        }
    }
}
