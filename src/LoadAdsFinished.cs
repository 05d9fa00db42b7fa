/*
 * Queues one callback and runs it on this component's next Update, then clears it.
 * LoadAdsFinished.instance is whichever instance ran Awake last.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public delegate void OnLoadFinished();
public class LoadAdsFinished : MonoBehaviour
{
    public static LoadAdsFinished instance;
    OnLoadFinished onLoadFinished;
    bool isLoadAdSuccess;
    private void Awake()
    {
        instance = this;
    }
    public void InitAd(OnLoadFinished onLoadFinished)
    {
        // A null callback is ignored. A second call before Update replaces the first callback.
        if (onLoadFinished != null)
        {
            this.onLoadFinished = onLoadFinished;
            isLoadAdSuccess = true;
        }
    }
    private void Update()
    {
        if (isLoadAdSuccess)
        {
            onLoadFinished.Invoke();
            onLoadFinished = null;
            isLoadAdSuccess = false;
        }
    }
}
