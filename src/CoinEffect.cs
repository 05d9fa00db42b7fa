/*
 * Plays one of three child coin animations, CoinEffect01 to CoinEffect03, with a coin amount
 * written into its TextCoin label. PlayCoinEffect activates and triggers the chosen animator and
 * stores an optional callback. Update polls all three animators; when one reports a finished
 * state, it runs the callback and deactivates this whole object. The static instance is whichever
 * copy woke last.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinEffect : MonoBehaviour
{
    public static CoinEffect instance;

    Animator coinEffect01;
    Animator coinEffect02;
    Animator coinEffect03;

    bool isPlay;


    DelPlayCoinEffect delPlayCoinEffect;



    private void Awake()
    {
        instance = this;
        coinEffect01 = transform.Find("CoinEffect01").GetComponent<Animator>();
        coinEffect02 = transform.Find("CoinEffect02").GetComponent<Animator>();
        coinEffect03 = transform.Find("CoinEffect03").GetComponent<Animator>();
    }



    public void PlayCoinEffect(int type,string coinText, DelPlayCoinEffect delPlayCoinEffect=null)
    {

        // CoinEffect01's label is written on every call, whatever the type; types 2 and 3 also
        // write their own label.
        coinEffect01.transform.Find("TextCoin").GetComponent<Text>().text = coinText;


        switch (type)
        {
            case 1:

                coinEffect01.gameObject.SetActive(true);
                coinEffect01.SetTrigger("Play");

                this.delPlayCoinEffect = delPlayCoinEffect;

                break;
            case 2:
                coinEffect02.gameObject.SetActive(true);

                coinEffect02.transform.Find("TextCoin").GetComponent<Text>().text = coinText;

                coinEffect02.SetTrigger("Play");
                this.delPlayCoinEffect = delPlayCoinEffect;



                break;
            case 3:
                coinEffect03.gameObject.SetActive(true);
                coinEffect03.transform.Find("TextCoin").GetComponent<Text>().text = coinText;

                coinEffect03.SetTrigger("Play");
                this.delPlayCoinEffect = delPlayCoinEffect;

                break;
            // A type other than 1, 2 or 3 starts nothing and keeps the previously stored callback.
            default:
                break;
        }
    }


    private void Update()
    {
        // A normalizedTime of 1 or more on layer 0 means the current state has played through
        // once.
        if (coinEffect01.GetCurrentAnimatorStateInfo(0).normalizedTime>=1)
        {
            if (delPlayCoinEffect!=null)
            {
                delPlayCoinEffect();
            }
            gameObject.SetActive(false);
        }
        if (coinEffect02.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            if (delPlayCoinEffect != null)
            {
                delPlayCoinEffect();
            }
            gameObject.SetActive(false);
        }
        if (coinEffect03.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            if (delPlayCoinEffect != null)
            {
                delPlayCoinEffect();
            }
            gameObject.SetActive(false);
        }

    }
}
