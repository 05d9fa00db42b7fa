/*
 * Runs one round of a shooter in which bricks fly in from a ring around the origin toward the
 * player while the player fires balls. Start checks the prefab tables, wires the UI buttons,
 * measures the screen, builds the grid container, walls and player, and then calls StartGame.
 * Update calls the doAction delegate, which does nothing until StartGame switches it to normal
 * mode. Normal mode ticks separate timers for bricks, level-up pickups, coin pickups and
 * difficulty. Every spawned object is tracked in cells and removed through its events. The
 * player's collision event ends the round in GameOver, which clears cells, stores the best score
 * and shows the game-over panel.
 */
using System;
using System.Collections.Generic;
using SeldeNex;
using TalroDor.Utils;
using DG.Tweening;
using UnityEngine;

namespace TalroDor.CCBAN
{
    public class GameManager : MonoBehaviour

    {
        /// <summary>
        /// This value is handed to the player, which copies it onto each ball it fires.
        /// </summary>
        [SerializeField]
        private float speed = 10;
        /// <summary>
        /// This is the starting number of seconds between shots. Each level-up subtracts
        /// upgradeSpawnFrequency, with a floor of 0.1 s, so the defaults go 0.25, 0.20, 0.15, 0.10.
        /// </summary>
        [SerializeField]
        private float startSpawnFrequency = 0.25f;

        [SerializeField]
        private float upgradeSpawnFrequency = 0.05f;

        /// <summary>
        /// Every timeToUpgradeMaxCellCount seconds the maximum brick count rises by
        /// upgradeMaxCellCount, so with the defaults the maximum is 1 + 2×3 = 7 after three
        /// seconds.
        /// </summary>
        [SerializeField]
        private float timeToUpgradeMaxCellCount = 1;

        [SerializeField]
        private int upgradeMaxCellCount = 2;

        /// <summary>
        /// Every timeToUpgradeMinCellCount seconds the minimum brick count rises by
        /// upgradeMinCellCount, so with the defaults it reaches 3 after eight seconds.
        /// </summary>
        [SerializeField]
        private float timeToUpgradeMinCellCount = 4;

        [SerializeField]
        private int upgradeMinCellCount = 1;

        /// <summary>
        /// This seeds both the minimum and the maximum count at the start of each round.
        /// </summary>
        private int startMinCellCount = 1;

        [SerializeField]
        private Color[] cellColors;

        /// <summary>
        /// This is the number of seconds a brick takes to travel from its spawn point to the
        /// origin.
        /// </summary>
        [SerializeField]
        private float brickTravelingTime = 10;

        [SerializeField]
        private float minTimeToSpawnBricks = 1;

        [SerializeField]
        private float maxTimeToSpawnBricks = 3;

        [SerializeField]
        private Cell[] brickPrefabs;

        /// <summary>
        /// These are weights matched by index to brickPrefabs, and Start enforces equal lengths.
        /// They need not sum to 1, because CreateCell draws inside their total.
        /// </summary>
        [SerializeField]
        private float[] brickProbabilities;

        [SerializeField]
        private float minTimeToSpawnLevelUp = 10;

        [SerializeField]
        private float maxTimeToSpawnLevelUp = 20;

        [SerializeField]
        private int colorStep = 10;

        [SerializeField]
        private LevelUpCell levelUpPrefab;

        [SerializeField]
        private AddCoin addCoinPrefab;

        [SerializeField]
        private float minTimeToSpawnCoin = 10;

        [SerializeField]
        private float maxTimeToSpawnCoin = 20;

        [SerializeField]
        private BoxCollider2D leftWall;

        [SerializeField]
        private BoxCollider2D rightWall;

        [SerializeField]
        private BoxCollider2D bottomWall;

        [SerializeField]
        private BoxCollider2D topWall;

        [SerializeField]
        private UIManager uiManager;

        [SerializeField]
        private Player player;

        [SerializeField]
        private AudioSource source;

        [SerializeField]
        private AudioClip gameOver;

        [SerializeField]
        public  int numberOfPlayToShowInterstitial = 3;

        public static GameManager instance;

        public Transform tipUI;

        /// <summary>
        /// This is the world-space screen rectangle, and it sizes the walls, the spawn rings and
        /// stepX.
        /// </summary>
        private Rect screenRect;

        /// <summary>
        /// This is one tenth of the screen width, and it is the scale unit for cells, pickups, the
        /// player, balls and dots.
        /// </summary>
        private float stepX;

        /// <summary>
        /// This is the sum of brickProbabilities. SetUpGame adds to it without resetting it, so it
        /// is correct only because SetUpGame runs once.
        /// </summary>
        private float maxCellProbability;

        /// <summary>
        /// These are the live spawned transforms. The destroy, level-up and coin events remove
        /// entries, and GameOver destroys whatever remains.
        /// </summary>
        private List<Transform> cells;

        private Transform gridContainer;

        private Vector3 bottomLimit;

        private int nCellDestroyed;

        private int nLevel = 1;

        /// <summary>
        /// This caps level-up pickups at four per round, and StartGame resets it.
        /// </summary>
        private int levelUpTimes = 4;

        private float currentSpawnFrequency;

        private int currentMinCellCount;
        private int currentMaxCellCount;

        private float bricksTimer;
        private float levelUpTimer;
        private float currentTimeToSpawnLevelUp;
        private float currentTimeToSpawnBricks = 1;
        private float addCoinTimer;
        private float currentTimeToSpawnCoin;

        private float minCellTimer;
        private float maxCellTimer;

        private Action doAction;

        /// <summary>
        /// Order matters here. SetUpScreen must precede SetUpGame, which derives stepX from
        /// screenRect. SetUpGame creates gridContainer before SetUpLevelBounds moves it.
        /// SetUpPlayer builds the trajectory dots that the player draws once StartGame sets it
        /// running.
        /// </summary>
        private void Start()
        {
            instance = this;
            if (brickPrefabs.Length != brickProbabilities.Length)
            {
                throw new Exception("Cell Prefabs and Probabilities don't have the same length !");
            }

            // The component starts idle, and StartGame switches it to normal mode as the last
            // setup step.
            SetModeVoid();
            SubscribeToUIManager();
            SetUpScreen();
            SetUpGame();
            SetUpLevelBounds();
            SetUpPlayer();
            StartGame();
        }

        private void SubscribeToUIManager()
        {
            uiManager.PlayButtonClicked += OnPlayButtonClicked;
            uiManager.WatchAdButtonClicked += OnWatchAdButtonClicked;
            uiManager.RateButtonClicked += OnRateButtonClicked;
            uiManager.MainMenuButtonClicked += OnMainMenuButtonClicked;
            uiManager.ReplayButtonClicked += OnReplayButtonClicked;
        }

        private void OnPlayButtonClicked()
        {
            StartGame();
        }

        private void OnWatchAdButtonClicked()
        {

        }

        private void OnRateButtonClicked()
        {

        }

        private void OnShopButtonClicked()
        {

        }

        /// <summary>
        /// Replay hides the game-over panel and restarts directly; GameOver already destroyed the
        /// old cells.
        /// </summary>
        private void OnReplayButtonClicked()
        {
            uiManager.DisplayGameOver(false);
            StartGame();
        }

        private void OnMainMenuButtonClicked()
        {
            uiManager.DisplayGameOver(false);
            SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall, true);
        }

        /// <summary>
        /// This resets all per-round counters and timers. It is shared by the first start, the Play
        /// button and Replay, and GameOver must have cleared cells beforehand.
        /// </summary>
        private void StartGame()
        {
            SDKConroller.Instance.RecordEventCnt(DefineSdkEvent.PassLevel_BallSW);
            uiManager.SetHUDCoins(Utils.GetCoins());
            uiManager.SetHUDBestScore(Utils.GetBestScore());
            uiManager.DisplayHUD(true);

            nCellDestroyed = 0;
            nLevel = 1;
            levelUpTimes = 4;
            levelUpTimer = addCoinTimer = minCellTimer = maxCellTimer = 0;
            uiManager.SetHUDCurrentScore(nCellDestroyed);

            // Setting the timer to its threshold makes ManageBricks spawn a brick on the first
            // normal frame.
            bricksTimer = currentTimeToSpawnBricks;

            currentMinCellCount = startMinCellCount;
            // The maximum also starts at the minimum value, so the first bricks get exactly one
            // hit.
            currentMaxCellCount = startMinCellCount;

            currentSpawnFrequency = startSpawnFrequency;

            currentTimeToSpawnLevelUp = UnityEngine.Random.Range(minTimeToSpawnLevelUp, maxTimeToSpawnLevelUp);

            currentTimeToSpawnCoin = UnityEngine.Random.Range(minTimeToSpawnCoin, maxTimeToSpawnCoin);

            StartPlayer();
            SetModeNormal();
        }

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
            ManageBricks();
            ManageLevelUp();
            ManageAddCoin();
            ManageDifficulty();
        }

        private void Update()
        {
            doAction();
        }

        /// <summary>
        /// After each spawn a fresh random interval is drawn, for example between 1 and 3 seconds
        /// with the defaults, and the timer restarts from zero.
        /// </summary>
        private void ManageBricks()
        {
            bricksTimer += Time.deltaTime;

            if (bricksTimer < currentTimeToSpawnBricks) return;

            bricksTimer = 0;
            currentTimeToSpawnBricks = UnityEngine.Random.Range(minTimeToSpawnBricks, maxTimeToSpawnBricks);

            CreateCell();
        }

        private void ManageLevelUp()
        {
            levelUpTimer += Time.deltaTime;

            if (levelUpTimer < currentTimeToSpawnLevelUp)
                return;

            // Once the four allowed pickups are used, the timer keeps growing but nothing more
            // spawns this round.
            if (levelUpTimes > 0)
                levelUpTimes--;
            else
                return;

            levelUpTimer = 0;
            currentTimeToSpawnLevelUp = UnityEngine.Random.Range(minTimeToSpawnLevelUp, maxTimeToSpawnLevelUp);

            CreateLevelUp();
        }

        private void ManageAddCoin()
        {
            addCoinTimer += Time.deltaTime;

            if (addCoinTimer < currentTimeToSpawnCoin) return;

            addCoinTimer = 0;
            currentTimeToSpawnCoin = UnityEngine.Random.Range(minTimeToSpawnCoin, maxTimeToSpawnCoin);

            CreateAddCoin();
        }


        private void ManageDifficulty()
        {
            UpgradeMinCell();
            UpgradeMaxCell();
        }

        private void UpgradeMinCell()
        {
            minCellTimer += Time.deltaTime;

            if (minCellTimer < timeToUpgradeMinCellCount) return;

            minCellTimer = 0;
            currentMinCellCount += upgradeMinCellCount;
        }

        private void UpgradeMaxCell()
        {
            maxCellTimer += Time.deltaTime;

            if (maxCellTimer < timeToUpgradeMaxCellCount) return;

            maxCellTimer = 0;
            currentMaxCellCount += upgradeMaxCellCount;
        }

        /// <summary>
        /// Level-up pickups are placed on an ellipse whose radii are 0.35 of the screen width and
        /// height around the origin. For a 10-unit-wide screen the horizontal radius is 3.5. Unlike
        /// bricks, pickups are given no movement.
        /// </summary>
        private void CreateLevelUp()
        {
            float chanceOfSpawning = UnityEngine.Random.value;

            LevelUpCell levelUpCell = Instantiate(levelUpPrefab);

            levelUpCell.LevelUp += OnLevelUp;

            var levelUpTransform = levelUpCell.transform;

            levelUpCell.OnDestroyedByBall += Cell_OnDestroyedByBall;
            // Unity's integer Random.Range excludes its upper bound, so adding 1 lets the count
            // reach currentMaxCellCount.
            int count = UnityEngine.Random.Range(currentMinCellCount, currentMaxCellCount + 1);
            levelUpCell._count = count;
            levelUpCell.SetCount(count);
            levelUpCell.SetColors(cellColors, colorStep);

            float angle = UnityEngine.Random.Range(0, 2 * Mathf.PI);
            levelUpTransform.position = new Vector3(screenRect.width * 0.35f * Mathf.Cos(angle), screenRect.height * 0.35f * Mathf.Sin(angle));
            // SetParent keeps the world position by default, so the ring position set above
            // survives the reparenting.
            levelUpTransform.SetParent(gridContainer);
            levelUpTransform.localScale *= stepX;

            cells.Add(levelUpTransform);
        }

        private void CreateAddCoin()
        {
            AddCoin addCoin = Instantiate(addCoinPrefab);

            addCoin.OnCollision += AddCoin_OnCollision;

            var addCoinTransform = addCoin.transform;

            float angle = UnityEngine.Random.Range(0, 2 * Mathf.PI);
            addCoinTransform.position = new Vector3(screenRect.width * 0.35f * Mathf.Cos(angle), screenRect.height * 0.35f * Mathf.Sin(angle));
            addCoinTransform.SetParent(gridContainer);
            addCoinTransform.localScale *= stepX;

            cells.Add(addCoinTransform);
        }

        /// <summary>
        /// This is a weighted pick over brickPrefabs. With weights [0.5, 0.3, 0.2] and a draw of
        /// 0.65, the running sums are 0.5 (not reached) and then 0.8, so prefab 1 is chosen.
        /// </summary>
        private void CreateCell()
        {
            float chanceOfSpawning = UnityEngine.Random.Range(0, maxCellProbability);

            float upperBound = 0;

            Cell brick = null;

            for (int i = 0; i < brickPrefabs.Length; i++)
            {
                upperBound += brickProbabilities[i];

                if (chanceOfSpawning < upperBound)
                {
                    brick = Instantiate(brickPrefabs[i]);
                    break;
                }
            }

            // The float Random.Range can return its upper bound, which never passes the strict <
            // test, so that draw falls through to the last prefab.
            if (brick == null && brickPrefabs.Length > 0)
            {
                brick = Instantiate(brickPrefabs[brickPrefabs.Length - 1]);
            }

            float angle = UnityEngine.Random.Range(0, 2 * Mathf.PI);
            // Bricks start on a wider ring, at 0.75 of the screen width and height from the
            // origin, than the 0.35 ring used for pickups.
            brick.transform.position = new Vector3(screenRect.width * 0.75f * Mathf.Cos(angle), screenRect.height * 0.75f * Mathf.Sin(angle));
            brick.transform.SetParent(gridContainer);

            brick.transform.localScale *= stepX;

            brick.OnDestroyedByBall += Cell_OnDestroyedByBall;

            cells.Add(brick.transform);

            int count = UnityEngine.Random.Range(currentMinCellCount, currentMaxCellCount + 1);
            brick._count = count;
            brick.SetCount(count);
            brick.SetColors(cellColors, colorStep);
            // The brick is sent toward the origin, where StartPlayer places the player, over
            // brickTravelingTime seconds.
            brick.transform.DOMove(brick.transform.position, Vector3.zero, brickTravelingTime);
        }

        private void SetUpGame()
        {
            // The screen is split into 10 columns, so each column is stepX wide.
            stepX = screenRect.width / 10;
            float halfOfStep = stepX / 2;

            //  CreateGrid. Columns - 10. Row - infinity.
            gridContainer = new GameObject("Grid").transform;
            //  because I set pivot in center need to add half of Cell_Size.
            gridContainer.position = new Vector3(screenRect.xMin + halfOfStep, screenRect.yMax - halfOfStep);

            //  We store all posible positions of Cells in GridContainer.
            cells = new List<Transform>();

            for (int i = 0; i < brickProbabilities.Length; i++)
            {
                maxCellProbability += brickProbabilities[i];
            }
        }

        private void MoveGrid()
        {
            foreach (var cell in cells)
            {
                var nextPosition = cell.position - Vector3.up * stepX;
                cell.DOMove(cell.position, nextPosition, 0.5f);
            }
        }

        /// <summary>
        /// The player's CollisionWithCell event calls this. Switching to void mode first stops
        /// further spawns and timer ticks.
        /// </summary>
        private void GameOver()
        {

            if (SoundMgr.Sound)
                //播放游戏结束的声音
                source.PlayOneShot(gameOver);
            SDKConroller.Instance.ShowPopupAdOrVideo(false);
            SetModeVoid();
            ShowAds();

            // The loop runs backwards so that RemoveAt never shifts entries that have not yet been
            // visited.
            for (int i = cells.Count - 1; i > -1; i--)
            {
                Destroy(cells[i].gameObject);
                cells.RemoveAt(i);
            }

            DisplayPlayer(false);

            // After storing the score, the best score is read back, so the panel shows the stored
            // value rather than this round's score.
            Utils.SetBestScore(nCellDestroyed);
            int bestScore = Utils.GetBestScore();
            //在死后的界面显示成绩
            uiManager.DisplayHUD(false);
            uiManager.SetGameOverBestScore(bestScore);
            uiManager.SetGameOverCurrentScore(nCellDestroyed);
            uiManager.DisplayGameOver(true);
        }

        private void DisplayPlayer(bool isShown)
        {
            player.gameObject.SetActive(isShown);
        }

        /// <summary>
        /// Each level-up shortens the shot interval, for example 0.25 − 0.05 = 0.20, down to a
        /// floor of 0.1 s. It also drops the pickup from cells.
        /// </summary>
        private void OnLevelUp(LevelUpCell sender)
        {
            nLevel++;
            currentSpawnFrequency -= upgradeSpawnFrequency;
            currentSpawnFrequency = Mathf.Max(currentSpawnFrequency, 0.1f);

            player.SpawnFrequency = currentSpawnFrequency;
            player.SetLevel(nLevel);
            cells.Remove(sender.transform);
        }

        private void AddCoin_OnCollision(AddCoin sender)
        {
            cells.Remove(sender.transform);

            Utils.AddCoins(1);
            uiManager.SetHUDCoins(Utils.GetCoins());
        }

        /// <summary>
        /// The sender is cast to MonoBehaviour to reach its transform, so every IHitableByBall
        /// raising this event is expected to be one.
        /// </summary>
        private void Cell_OnDestroyedByBall(IHitableByBall sender)
        {
            MonoBehaviour cell = (MonoBehaviour)sender;
            cells.Remove(cell.transform);
            nCellDestroyed++;
            uiManager.SetHUDCurrentScore(nCellDestroyed);
        }

        /// <summary>
        /// BallScale must be set before SetUpTrajectoryDots, which scales each dot by it. GameOver
        /// is subscribed only here, so restarting a round does not add a second handler.
        /// </summary>
        private void SetUpPlayer()
        {
            player.transform.localScale *= stepX;
            player.Speed = speed;
            player.SpawnFrequency = startSpawnFrequency;
            player.BallScale = stepX;
            player.CollisionWithCell += GameOver;
            player.SetUpTrajectoryDots();
        }

        private void StartPlayer()
        {
            player.transform.position = Vector3.zero; ;
            player.SetLevel(nLevel);
            player.SpawnFrequency = currentSpawnFrequency;
            DisplayPlayer(true);
            player.StartTurn();
        }

        private void SetUpScreen()
        {
            screenRect = CameraTools.GetScreenRect();
        }

        /// <summary>
        /// The grid container is moved back to the origin, replacing the position SetUpGame gave
        /// it. The walls are 0.1 thick and one unit longer than the screen so they overlap at the
        /// corners.
        /// </summary>
        private void SetUpLevelBounds()
        {
            gridContainer.position = Vector3.zero;

            Vector2 topAndBottomWallSize = new Vector2(screenRect.width + 1, 0.1f);
            Vector2 leftAndRightWallSize = new Vector2(0.1f, screenRect.height + 1);

            topWall.transform.position = new Vector3(0, screenRect.yMax, 0);
            topWall.size = topAndBottomWallSize;

            bottomWall.transform.position = new Vector3(0, screenRect.yMin, 0);
            bottomWall.size = topAndBottomWallSize;

            leftWall.transform.position = new Vector3(screenRect.xMin, 0, 0);
            leftWall.size = leftAndRightWallSize;

            rightWall.transform.position = new Vector3(screenRect.xMax, 0, 0);
            rightWall.size = leftAndRightWallSize;

        }

        public void ShowAds()
        {
        }
    }
}
