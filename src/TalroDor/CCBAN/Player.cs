/*
 * Fires balls from the origin along the gfx facing at a fixed interval, aims gfx at the mouse, and
 * draws a dotted aim line. Everything stays idle until StartTurn. Balls come from a queue of 50
 * built in Awake; when the queue is empty a new ball is made, and finished balls are requeued, so
 * the pool can grow. Touching any collider not tagged pickable raises CollisionWithCell.
 */
using TalroDor.CodeBase.Scripts.GameLogic;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalroDor.CCBAN
{

    public class Player : MonoBehaviour

    {

        [SerializeField]
        private TextMesh level = null;

        [SerializeField]
        private Ball ballPrefab = null;

        [SerializeField]
        private Transform gfx = null;

        [SerializeField]
        private GameObject dotPrefab = null;

        /// <summary>
        /// This is used as the loop bound in SetUpTrajectoryDots, so a fractional value rounds up
        /// to the next whole number of dots.
        /// </summary>
        [SerializeField]
        private float numberOfDots = 10;

        private List<Transform> trajectoryDots;

        public float Speed { get; set; }
        public float SpawnFrequency { get; set; }
        public float BallScale { get; set; }
        public Action CollisionWithCell;

        private Action doAction;

        //缓存Ball
        private Queue<Ball>  _queueUnusedBall;      //缓存一定数量的Ball
        private float timer;

        private void SetModeNormal()
        {
            doAction = DoActionNormal;
        }

        private void SetModeVoid()
        {
            doAction = DoActionVoid;
        }

        private void DoActionVoid()
        {

        }

        private void DoActionNormal()
        {
            ManageShoot();
            ManageRotation();
        }
        private void Awake()
        {

            SetModeVoid();
            // Speed is still 0 at this point, which does no harm because GetOneBall sets Speed,
            // Direction, scale and position again before each shot.
            _queueUnusedBall = new Queue<Ball>(50);
            for (int i = 0; i < 50; i++)
            {
                Ball playBall = InstantBall(i);
                playBall.gameObject.SetActive(false);
                _queueUnusedBall.Enqueue(playBall);
            }
     
        }

        private void Update()
        {
            doAction();
        }

        private Ball InstantBall(int index)
        {
            Ball playBall = null;
            playBall = Instantiate(ballPrefab);
            playBall.transform.position = Vector3.zero;
            playBall.gameObject.SetActive(true);
            playBall.Direction = gfx.right;
            playBall.Speed = Speed;
            playBall.name = string.Format("ball_{0}", index);
            playBall.OnFinishedUse = OnBallFinished;

            return playBall;
        }

        //回收缓存的Ball
        private void OnBallFinished(Ball ball)
        {
           // A finished ball is hidden and queued again for reuse, whether it came from the
           // initial 50 or was made later.
           ball.gameObject.SetActive(false);
          _queueUnusedBall.Enqueue(ball);
        }

        private void ManageRotation()
        {
            Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The angle is measured from the world origin rather than from the player, which
            // matches because StartPlayer puts the player there. A mouse at (1, 1) gives 45°.
            float angle = Mathf.Atan2(position.y, position.x) * Mathf.Rad2Deg;
            gfx.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            SetTrajectoryPoints(this.transform.position, position - this.transform.position);//显示路径

        }

        private void ManageShoot()
        {
            timer += Time.deltaTime;

            // With SpawnFrequency at 0.25, one ball leaves about every quarter second. Resetting
            // the timer to 0 discards any overshoot.
            if (timer < SpawnFrequency) return;

            timer = 0;
            GetOneBall();
        }

     
        private void GetOneBall()
        {
            Ball playBall = null;
            if (_queueUnusedBall.Count > 0)
            {
                playBall = _queueUnusedBall.Dequeue();
            }
            else
            {
                // Extra balls made when the queue is empty all share the name index 101.
                playBall = InstantBall(101);
            }
            playBall.transform.position = Vector3.zero;
            // Balls are a quarter of a grid step, so with stepX 1.08 each ball is 0.27 across.
            playBall.transform.localScale = 0.25f * BallScale * Vector3.one;
            playBall.Direction = gfx.right;
            playBall.Speed = Speed;
            playBall.Reset();
            playBall.gameObject.SetActive(true);
        }

        public void StartTurn()
        {
            SetModeNormal();
        }



        /// <summary>
        /// BallScale must already be set, because each dot's scale is multiplied by it. The dots
        /// are parented to the player and stay hidden until the first aim update.
        /// </summary>
        public void SetUpTrajectoryDots()
        {
            trajectoryDots = new List<Transform>();

            for (int i = 0; i < numberOfDots; i++)
            {
                GameObject dot = Instantiate(dotPrefab);
                dot.transform.localScale *= BallScale;
                dot.transform.position = Vector3.zero;
                dot.SetActive(false);
                trajectoryDots.Add(dot.transform);
                dot.transform.SetParent(this.transform);
            }

        }

        private void DisplayPlayer(bool isShown)
        {
            gfx.gameObject.SetActive(isShown);
        }

        /// <summary>
        /// Dot k is placed at posStart + 0.1·k·direction, because velocity·cos(angle) equals
        /// direction.x. With 10 dots the last one sits on the mouse point; for example, direction
        /// (2, 0) gives dots at x = 0.2, 0.4, … 2.0.
        /// </summary>
        private void SetTrajectoryPoints(Vector3 posStart, Vector2 direction)
        {
            float velocity = Mathf.Sqrt((direction.x * direction.x) + (direction.y * direction.y));    //速度 = (x^2 + y^2)^(1/2)
            float angle = Mathf.Rad2Deg * (Mathf.Atan2(direction.y, direction.x));                      //角度
            float fTime = 0;

            fTime += 0.1f;
            foreach (var dot in trajectoryDots)
            {
                float dx = velocity * fTime * Mathf.Cos(angle * Mathf.Deg2Rad);//位移 = 速度 * 时间 * 角度余弦
                float dy = velocity * fTime * Mathf.Sin(angle * Mathf.Deg2Rad);//位移 = 速度 * 时间 * 角度正弦
                dot.position = new Vector3(posStart.x + dx, posStart.y + dy, 0);
                dot.gameObject.SetActive(true);
                dot.eulerAngles = new Vector3(0, 0, angle);
                fTime += 0.1f;
            }
        }

        public void SetLevel(int level)
        {
            this.level.text = "Lv. " + level;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Pickups are ignored here so that collecting them does not end the round.
            if (other.CompareTag(Constants.PICKABLE_TAG))
            {
                return;
            }
            CollisionWithCell?.Invoke();
        }
    }
}
