/*
 * Drives the puzzle ball hint button. A click asks the ads manager to show a video. Its completion
 * callback hands Board.instance.IESHowHint to LoadAdsFinished, so the hint coroutine starts on a
 * later Update rather than inside the ads callback. While the loading image is active, Update
 * spins it and counts elapsed time. Once ReliveData.loadAdLimitTime has passed, it hides the
 * spinner, replaces the label with the GetHint text and makes the button non-interactable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGames.PuzzleBall
{
    public class PuzzleBall_ButtonGetHint : MonoBehaviour
    {
        Material buttonVideoMaterial;
        public Image imageLoading;
        public Image imageLoadAd;
        public Transform hintRegion;
        public Transform uiPlayerAgainPanel;
        Button buttonGetHint;
        public Text textContent;
        float time;
        private void Awake()
        {
            buttonGetHint = GetComponent<Button>();
            // The button's material is kept in a field and then cleared, so the button draws with
            // the default UI material.
            buttonVideoMaterial = buttonGetHint.image.material;
            buttonGetHint.image.material = null;
            buttonGetHint.interactable = true;
            imageLoadAd.gameObject.SetActive(true);
            buttonGetHint.onClick.AddListener(ButtonGetHint_OnClick);
        }
        private void OnDestroy()
        {
        }

        private void OnLoadADFinished()
        {
            LoadAdsFinished.instance.InitAd(() =>
            {
                StartCoroutine(Board.instance.IESHowHint());
            });
        }

        private void ButtonGetHint_OnClick()
        {
            BelteLio.Ads.AdsManager.Instance.ShowVideo(OnLoadADFinished);
        }
        private void Update()
        {
            if (imageLoading.gameObject.activeInHierarchy)
            {
                time += Time.deltaTime;
                if (time < ReliveData.loadAdLimitTime)
                {
                    // This turns the spinner 180 degrees per second clockwise. With the default 10
                    // second limit, that is about five full turns before the timeout branch runs.
                    imageLoading.transform.Rotate(0, 0, -Time.deltaTime * 180);
                }
                else
                {
                    textContent.text = LanguageDefine.Get(LanguageKey.GetHint);
                    time = 0;
                    imageLoading.gameObject.SetActive(false);
                    buttonGetHint.interactable = false;
                }
            }
        }
    }
}
