/*
 * Plays a coin-burst animation with DOTween. Play parks every child coin at a far fixed point, and
 * Step1 then places the coins one by one at the start transform and scatters each to a random spot
 * around it. Step2 counts the finished scatter tweens, and after the last one wait pauses one
 * second before Step3 flies every coin to the end transform at a fixed speed. Step4 counts
 * arrivals, and the last arrival invokes the callback and pulses coinGroup up to 1.5 scale. Step5
 * brings it back to 1, and Step6 moves the effect to a fixed local position.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CoinsEffect : MonoBehaviour
{
    public static CoinsEffect instance;
    public Canvas canvas;

    public Transform coinGroup;

    private Transform[] coins;

    public float moveSpeed = 1500;

    private float offsetFactor = 300;

    private void Awake()
    {
        instance = this;
        coins = new Transform[transform.childCount];
        tweeners = new Tweener[transform.childCount];
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i] = transform.GetChild(i);
        }

        // The scatter radius scales with the canvas reference width, so a width of 1080 lands
        // coins within 10.8 units of the start point.
        offsetFactor = canvas.transform.GetComponent<CanvasScaler>().referenceResolution.x / 100;
    }
    // Use this for initialization
    void Start()
    {

    }

    Transform _start;
    Transform _end;
    System.Action _callBack;

    /// <summary>
    /// 飞行鸡蛋
    /// </summary>
    public void Play(Transform start, Transform end, System.Action callBack = null)
    {
        transform.localPosition = new Vector3(0, 0, 0);
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].position = new Vector3(9999, 9999, 9999);
        }
        transform.SetAsLastSibling();
        _start = start;
        _end = end;
        _callBack = callBack;

        StartCoroutine(Step1());
    }

    /// <summary>
    /// The duration is distance divided by speed, so every coin flies at the same rate: 750 units
    /// at the default 1500 per second takes 0.5 s.
    /// </summary>
    float computingTime(Vector3 start, Vector3 end, float speed)
    {
        var dis = (start - end).magnitude;

        return dis / speed;
    }

    Tweener[] tweeners;
    bool isPlay = false;

    int count = 0;
    /// <summary>
    /// Coins launch 0.1 s apart. count is reset so Step2 can tell when every scatter tween has
    /// finished.
    /// </summary>
    IEnumerator Step1()
    {
        count = 0;

        for (int i = 0; i < coins.Length; i++)
        {
            yield return new WaitForSeconds(.1f);
            coins[i].position = _start.position;

            Vector2 offset = UnityEngine.Random.insideUnitCircle * offsetFactor;
        
            Vector3 endPoint = _start.position + new Vector3(offset.x, offset.y, 0);
            coins[i].DOMove(endPoint, 1).OnComplete(Step2);
        }
    }

    void Step2()
    {
        count += 1;
        if (count >= coins.Length)
        {
            StartCoroutine(wait());

        }
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1);
        Step3();
    }

    void Step3()
    {
        // The count is reset so the same field now tallies arrivals rather than scatter
        // completions.
        count = 0;
        for (int i = 0; i < coins.Length; i++)
        {
            //向终点飞去

            var time = computingTime(coins[i].position, _end.position, moveSpeed);

            coins[i].DOMove(_end.position, time).OnComplete(Step4);
        }
    }

    void Step4()
    {
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i].position = new Vector3(9999, 9999, 9999);
        }

        count += 1;
        if (count >= coins.Length)//全部飞行完毕
        {
            isPlay = true;
     
            if (_callBack != null)
            {
                _callBack();


                coinGroup.DOScale(new Vector3(1.5f, 1.5f,0), 0.5f).SetEase(Ease.InOutExpo).OnComplete(Step5);

            }
        }
    }


    void Step5()
    {
        coinGroup.DOScale(new Vector3(1f, 1f, 0), 0.5f).OnComplete(Step6);
    }
    void Step6()
    {
        transform.localPosition = new Vector3(771, 0, 0);
    }




    // Update is called once per frame
    void Update()
    {

        // After the run has finished, this snaps coinGroup back to unit scale and clears the flag,
        // so it acts once per run.
        if (isPlay && count >= this.coins.Length)
        {
            coinGroup.localScale = new Vector3(1, 1, 0);
            isPlay = false;
        }
    }
}
