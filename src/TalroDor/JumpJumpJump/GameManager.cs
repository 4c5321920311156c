/*
 * Runs one round of the jumping game. A coroutine builds an endless zigzag path of CubeElement
 * tiles, alternating a run along z with a run along x, and queues each tile in nextTargets. After
 * the start button drops the player in, the player slides from tile to tile by taking the head of
 * that queue, and each tile left behind is sent out with a delay. A tap makes the player hop up
 * and land at the next tile's height, and touch input stays unsubscribed until landing. Player
 * collisions call DOGameOver or DOGameOverFall, which store the score, stop all tweens and show
 * the final score panel.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace TalroDor.JumpJumpJump
{

    public class GameManager : MonoBehaviour
    {
        private EvlaVia.SceneManagerFun SMF;

        public GameObject ZuiZhongOB;
        public Text ZuiZhongScore;
        public Text NanduT;

        public Transform CubeParentTS;
        public Transform cubePrefab;

        public int numberOfPlayToShowInterstitial = 5;
        [SerializeField]
        public int m_point = 0;

        public int point
        {
            get
            {
                return m_point;
            }
            set
            {               
                // The score text is found lazily on the first assignment, which happens in Awake.
                if( textPoint == null )
                {
                    textPoint = FindObjectOfType<TalroDor.UI.UIController>().scoreIngame;
                }

                m_point = value;

                textPoint.text = string.Empty + m_point;

                // From 60 on, every assignment shows ShowMaxOB; ShowMax repeats the same check.
                if (m_point >= 60)
                {
                    ShowMax();
                }
                
                // Zero, as set in Awake, updates the text without a sound.
                if (value > 0)  PlaySoundFX_Point();
            }
        }

        /// <summary>
        /// Palette for the shared platform material. Awake and DOChangeColor pick from it at
        /// random, so it needs at least one entry.
        /// </summary>
        public Color[] shapeColors = null;
        public Material platformMaterial = null;

        private Player player;


        private List<CubeElement> nextTargets = null;

        /// <summary>
        /// Grid cursor for the next tile: z counts tiles placed in z runs and x counts those in x
        /// runs. A tile at (x, z) is placed at world (-x, floor y, -z).
        /// </summary>
        private int x = 0, z = 0;



        private int minNumOfCubeInLine = 2;
        private int maxNumOfCubeInLine = 12;
        /// <summary>
        /// 2 + 12 + 2 = 16; CreateWorld pauses while more tiles than this exist.
        /// </summary>
        private int numMaxOfCubeInScene
        {
            get
            {
                return minNumOfCubeInLine + maxNumOfCubeInLine + 2;
            }
        }
        /// <summary>
        /// Seconds per tile, used both for the player's slide and for the wait between tile spawns.
        /// OnEnable overwrites it for difficulty levels 1 to 10.
        /// </summary>
        private float playerSpeed = .17f;
        private float playerJumpTime = .15f;


        private float playerJumpHeight = 2;

        /// <summary>
        /// Current floor. Only its y is read elsewhere: as the height for new tiles, the extra drop
        /// height and the camera's height target. It starts at -1 and rises by 0.5 in
        /// DOPositionFloorUp.
        /// </summary>
        private Vector3 lastPosCubeElement = Vector3.one * -1;



        /// <summary>
        /// Starts at z -1 while the first tile sits at world z 0, so the first move is a z tween.
        /// </summary>
        private Vector3 lastTargetPosition = (-1) * Vector3.one;


        /// <summary>
        /// Current jump tween; a new tap kills it before starting another.
        /// </summary>
        private Tweener tw;

        private Text textPoint = null;


        public AudioClip FX_Start = null;
        public AudioClip FX_Colision = null;
        public AudioClip FX_Point = null;
        public AudioClip FX_Reward = null;
        public AudioClip FX_NewCharacter = null;
        public AudioClip FX_Jump = null;
        public AudioSource audioSource = null;

        public GameObject ShowMaxOB;
 
        public void PlaySoundFX_Start()
        {
            audioSource.PlayOneShot(FX_Start);
        }
        public void PlaySoundFX_Colision()
        {
            audioSource.PlayOneShot(FX_Colision);
        }
        public void PlaySoundFX_Point()
        {
            audioSource.PlayOneShot(FX_Point);
        }
        public void PlaySoundFX_Reward()
        {
            audioSource.PlayOneShot(FX_Reward);
        }
        public void PlaySoundFX_NewCharacter()
        {
            audioSource.PlayOneShot(FX_NewCharacter);
        }
        public void PlaySoundFX_Jump()
        {
            audioSource.PlayOneShot(FX_Jump);
        }

        private void InitializeSound()
        {
    
            StartCoroutine(COInitializeSound());
        }
        /// <summary>
        /// Waits one frame, then plays each clip once at volume 0, so nothing is heard.
        /// </summary>
        private IEnumerator COInitializeSound()
        {
            yield return 0;

            audioSource.PlayOneShot(FX_Start, 0);
            audioSource.PlayOneShot(FX_Colision, 0);
            audioSource.PlayOneShot(FX_Point, 0);
            audioSource.PlayOneShot(FX_Reward, 0);
            audioSource.PlayOneShot(FX_NewCharacter, 0);
            audioSource.PlayOneShot(FX_Jump, 0);


            yield return 0;

        }

        /// <summary>
        /// Each cycle waits 5 s, blends the shared material to a random palette colour over 1 s,
        /// then schedules itself again. DOTween.KillAll in DOGameOver ends the loop.
        /// </summary>
        public void DOChangeColor()
        {
            Color c = shapeColors[Random.Range(0, shapeColors.Length)];
            platformMaterial.DOColor(c, 1f).SetDelay(5f).OnComplete(delegate {
                DOChangeColor();
            });
        }

        public string VerySimpleAdsURL = string.Empty;
        public void ShowAds()
        {
            // Counts game overs across sessions in PlayerPrefs. With the default of 5, the fifth
            // call writes the log messages and resets the counter to 0.
            int gameOverCount = PlayerPrefs.GetInt("GAMEOVER_COUNT", 0);
            gameOverCount++;
            PlayerPrefs.SetInt("GAMEOVER_COUNT", gameOverCount);
            PlayerPrefs.Save();
            if (gameOverCount >= numberOfPlayToShowInterstitial)
            {
                Debug.LogWarning("To show ads, please have a look to Very Simple Ad on the Asset Store, or go to this link: " + VerySimpleAdsURL);
                Debug.LogWarning("Very Simple Ad is already implemented in this asset");
                Debug.LogWarning("Just import the package and you are ready to use it and monetize your game!");
                Debug.LogWarning("Very Simple Ad : " + VerySimpleAdsURL);

                PlayerPrefs.SetInt("GAMEOVER_COUNT", 0);
            }
            else
            {
                PlayerPrefs.SetInt("GAMEOVER_COUNT", gameOverCount);
            }
            PlayerPrefs.Save();
        }

        private int GetNumberOfCubeInTheScene()
        {
            // Counts every CubeElement in the scene, including tiles still animating in or out.
            return FindObjectsOfType<CubeElement>().Length;
        }


        private CubeElement InstantiateCube(int x, int z)
        {

            // Parented under CubeParentTS. The tile's Awake runs here, before the caller sets its
            // shape and drop height.
            Transform clone = GameObject.Instantiate(cubePrefab, CubeParentTS);
         
            CubeElement cubeElement = clone.GetComponent<CubeElement>();
            // Grid indices grow into negative world x and z, and y is the current floor height.
            clone.position = new Vector3(-x, lastPosCubeElement.y, -z);
            return cubeElement;
        }

        private void Awake()
        {
            // Requires an object named SceneManagerFun in the scene; BtnCloseXYX uses it.
            SMF = GameObject.Find("SceneManagerFun").GetComponent<EvlaVia.SceneManagerFun>();

            nextTargets = new List<CubeElement>();
            player = FindObjectOfType<Player>();
            Util.CleanMemory();



            // Initializes DOTween only when no object with that name exists yet.
            if (GameObject.Find("[Dotween]") == null)
            {
                DOTween.Init();
            }

            // Resets the score and, through the setter, the in-game text. The setter plays no
            // sound for zero, so audioSource, fetched just below, is not needed yet.
            point = 0;

            audioSource = GetComponent<AudioSource>();

            FindObjectOfType<UI.UIController>().SetBestText(Util.GetBestScore());
            FindObjectOfType<UI.UIController>().SetLastText(Util.GetLastScore());

           

            // The platform starts at a random palette colour, and DOChangeColor cycles it from
            // there.
            Color c = shapeColors[UnityEngine.Random.Range(0, shapeColors.Length)];
            platformMaterial.color = c;

            DOChangeColor();
        }

        void Start()
        {
            InitializeSound();
            // Tile building starts at once, so tiles are already being built while the start
            // screen is up.
            StartCoroutine(CreateWorld());
        }

        private void ShowMax()
        {
            if (point >= 60)
            {
                ShowMaxOB.SetActive(true);
            }
        }
        
        public void DOGameOver()
        {
           
            InputTouch.OnTouchedDown -= OnTouchedDown;

            // The last score is stored before the best and last texts are refreshed from Util.
            Util.SetLastScore(point);

            EvlaVia.ZFun.GO.SetXYXScore(point);


           FindObjectOfType<UI.UIController>().SetBestText(Util.GetBestScore());
           FindObjectOfType<UI.UIController>().SetLastText(Util.GetLastScore());


            InputTouch.OnTouchedDown -= OnTouchedDown;
            // Stops every tween, including the player's slide, the tiles' exit delays and the
            // colour loop, so the scene freezes where it is.
            DOTween.KillAll();
            PlaySoundFX_Colision();

            ZuiZhongScore.text = point.ToString();
            // ZuiZhongOB is shown with the final score.
            ZuiZhongOB.SetActive(true);
        }

        public void BtnCloseXYX()
        {
            AudioController.Play("Button1");
            SMF.XYXFanhui();
        }

        private void OnEnable()
        {
            ZuiZhongOB.SetActive(false);

            // Resumes paused music; otherwise starts the Putong playlist.
            if (AudioController.IsMusicPaused())
            {
                AudioController.UnpauseMusic(0f);
            }
            else
            {
                AudioController.PlayMusicPlaylist("Putong");
            }


            // A stored volume, if present, replaces the volume of the AudioSource used for the
            // sound effects.
            if (PlayerPrefs.HasKey("Dbdzm1YL"))
                gameObject.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("Dbdzm1YL");



            ShowMaxOB.SetActive(false);

            // Levels 1 to 10 map to 0.32 down to 0.20 s per tile, so higher levels move and spawn
            // faster; level 5, for example, gives 0.26 s. Any other value keeps the previous
            // playerSpeed.
            switch (EvlaVia.LinS.XYXNandu)
            {
                case 1:
                    playerSpeed = .32f;

                    break;
                case 2:
                    playerSpeed = .30f;

                    break;
                case 3:
                    playerSpeed = .28f;

                    break;
                case 4:
                    playerSpeed = .27f;

                    break;
                case 5:
                    playerSpeed = .26f;
                    break;
                case 6:
                    playerSpeed = .25f;

                    break;
                case 7:
                    playerSpeed = .24f;

                    break;
                case 8:
                    playerSpeed = .22f;

                    break;
                case 9:
                    playerSpeed = .21f;

                    break;
                case 10:
                    playerSpeed = .20f;

                    break;
      

            }



            NanduT.text = EvlaVia.LinS.XYXNandu.ToString();
            // Levels 4 and below are green, 5 to 7 are yellow, and anything higher, including
            // values above 10, is red.
            if(EvlaVia.LinS.XYXNandu <= 4)
            {
                NanduT.color = Color.green;
            }
            else if (EvlaVia.LinS.XYXNandu <= 7)
            {
                NanduT.color = Color.yellow;
            }
            else
            {
                NanduT.color = Color.red;
            }



            // Taps are ignored until OnClickedStart subscribes after the drop-in.
            InputTouch.OnTouchedDown -= OnTouchedDown;
        }

        private void OnDisable()
        {
            // InputTouch's events are static and outlive this object, so the handler must be
            // removed here.
            InputTouch.OnTouchedDown -= OnTouchedDown;
        }

        private void OnTouchedDown()
        {
            // The handler removes itself so a second tap cannot start another jump;
            // OnJumpCompleted adds it back.
            InputTouch.OnTouchedDown -= OnTouchedDown;
            // With the player's collider off during the hop, its triggers do not fire, so touching
            // a raised tile's side does not end the round.
            player.GetComponent<Collider>().enabled = false;
            float lastYPlayerPos = player.transform.position.y;
            tw.Kill(false);
            player.DOSmokeParticle();
            PlaySoundFX_Jump();
            // Rises 2 units in 0.15 s easing out, then falls in 0.15 s easing in to 0.75 above
            // whichever tile heads the queue at that moment. For example, a tile at y -0.5 gives a
            // landing height of 0.25.
            tw = player.transform.DOMoveY(lastYPlayerPos + playerJumpHeight, playerJumpTime).SetEase(Ease.OutQuad).OnComplete(delegate
              {
                  tw = player.transform.DOMoveY(nextTargets[0].transform.position.y + 0.75f, playerJumpTime).SetEase(Ease.InQuad).OnComplete(OnJumpCompleted);
              });
        }
        private void OnJumpCompleted()
        {
            InputTouch.OnTouchedDown += OnTouchedDown;
            player.GetComponent<Collider>().enabled = true;
        }

        public void OnClickedStart()
        {
            player.gameObject.SetActive(true);
            PlaySoundFX_Start();
            // Clearing the camera's parent keeps it still while the player drops 10 units with a 1
            // s bounce.
            Camera.main.transform.parent = null;
            Vector3 initPlayerPosition = player.transform.position;
            player.transform.position = initPlayerPosition + Vector3.up * 10f;
            player.transform.DOMove(initPlayerPosition, 1).SetEase(Ease.OutBounce).OnComplete(delegate
            {
                Camera.main.transform.parent = player.transform;
                Camera.main.transform.parent = null;
                // The offset between player and camera after landing is what OnUpdatePlayerMove
                // keeps during play.
                diffCamPlayer = player.transform.position - Camera.main.transform.position;
                // Removing before adding keeps a single subscription even if this runs twice.
                InputTouch.OnTouchedDown -= OnTouchedDown;
                InputTouch.OnTouchedDown += OnTouchedDown;
                DOPlayerMove();
            });
        }

        Tweener tweenerPlayerMoveX;
        Tweener tweenerPlayerMoveZ;

        private void DOPlayerMove()
        {
            // Any running slide is killed before the next one starts.
            if (tweenerPlayerMoveX != null)
            {
                tweenerPlayerMoveX.Kill();
            }
            if (tweenerPlayerMoveZ != null)
            {
                tweenerPlayerMoveZ.Kill();
            }

            Vector3 targetPosition = new Vector3(nextTargets[0].transform.position.x, player.transform.position.y, nextTargets[0].transform.position.z);
            // An unchanged z means the next tile lies along x; otherwise the player moves along z.
            // Only one axis is tweened per step, and y is left to the jump.
            if (lastTargetPosition.z == targetPosition.z)
            {
                // Linear over playerSpeed, for example 0.26 s per tile at level 5, the same
                // interval CreateWorld waits between tiles.
                tweenerPlayerMoveX = player.transform.DOMoveX(targetPosition.x, playerSpeed).SetEase(Ease.Linear).OnUpdate(OnUpdatePlayerMove).OnComplete(OnCompletePlayerMove);
            }
            else
            {
                tweenerPlayerMoveZ = player.transform.DOMoveZ(targetPosition.z, playerSpeed).SetEase(Ease.Linear).OnUpdate(OnUpdatePlayerMove).OnComplete(OnCompletePlayerMove);
            }
            lastTargetPosition = targetPosition;
        }
        private void OnUpdatePlayerMove()
        {
            // Keeps the x and z offset captured in OnClickedStart but takes the height from the
            // current floor rather than from the player, so jumps do not move the camera up and
            // down.
            Vector3 newCamTargetPos = player.transform.position - diffCamPlayer;
            newCamTargetPos.y = lastPosCubeElement.y - diffCamPlayer.y;
            // Moves 3 * deltaTime of the remaining distance each frame, about 5% at 60 fps, so the
            // camera trails the player.
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, newCamTargetPos, 3 * Time.deltaTime);
        }
        private void OnCompletePlayerMove()
        {
            // The passed tile leaves after playerSpeed * 5 s and is then dropped from the queue,
            // so index 0 becomes the next tile.
            nextTargets[0].DOAnimOut(playerSpeed * 5);
            nextTargets.RemoveAt(0);
            DOPlayerMove();
        }

        private Vector3 diffCamPlayer;

        public void DOGameOverFall()
        {
            InputTouch.OnTouchedDown -= OnTouchedDown;
            // The player falls 10 units over 2 s before the normal game over.
            player.transform.DOMoveY(player.transform.position.y - 10, 2).OnComplete(delegate
            {
                print("DOPlayerMove - DOGameOver");
                DOGameOver();
            });
        }
        private float probaFloorUp = 0;
        private bool DOPositionFloorUp(CubeElement c)
        {
            // The floor rises only once both x and z have reached 3, so the start of the path
            // stays flat.
            if (Mathf.Abs(x) < 3 || Mathf.Abs(z) < 3)
            {
                return false;
            }

            // The chance grows by 5 with each miss (0, 5, 10, ...). Once it beats the random draw,
            // the floor is set 0.5 above this tile and the chance resets to 0.
            if (Util.GetRandomNumber(0, 100) < probaFloorUp)
            {

                Vector3 pCubeE = c.transform.position;
                pCubeE.y = pCubeE.y + .5f;
                // The tile that triggered the rise keeps its own height; only tiles built after it
                // are placed 0.5 higher.
                lastPosCubeElement = pCubeE;
                probaFloorUp = 0;
                return true;
            }
            probaFloorUp += 5;
            return false;
        }
        private float probaDiamond = 0;
        private bool DOActivateDiamond(CubeElement c)
        {
            if (Mathf.Abs(x) < 3 || Mathf.Abs(z) < 3)
            {
                return false;
            }

            // Same scheme as the floor rise, but the chance grows by only 1 per miss.
            if (Util.GetRandomNumber(0, 100) < probaDiamond)
            {
                c.ActivateDiamond();
                probaDiamond = 0;
                return true;
            }
            probaDiamond += 1f;
            return false;

        }


        private bool DOInvisible(CubeElement c)
        {
            return false;

   
        }


        private IEnumerator CreateWorld()
        {
            // firstActivation is true only for the very first tile, which is always a BLOCK.
            bool firstActivation = true;
            bool up = false;
            bool diamond = false;
            while (true)
            {
                // Random.Range with ints excludes the upper bound, so stopZ lands 2 to 11 past z
                // and the loop below places 3 to 12 tiles. For example, z 0 and a draw of 4 give
                // tiles at z 0 to 4.
                int stopZ = Random.Range(minNumOfCubeInLine, maxNumOfCubeInLine) + z;
               



                CubeElement c = null;

                bool firstPiece = true;
                while (z <= stopZ)
                {
                    // Waits a frame at a time while more than 16 tiles exist, so the path stops
                    // growing until passed tiles are destroyed.
                    while (GetNumberOfCubeInTheScene() > numMaxOfCubeInScene)
                    {
                        yield return 0;
                    }
                    c = InstantiateCube(x, z);
                    up = DOPositionFloorUp(c);
                    diamond = DOActivateDiamond(c);

                    // Adds the floor y to the drop height; this must happen before the tile's
                    // Start runs DOAnimIn.
                    c.AddToDecal(lastPosCubeElement.y);


                    // Tiles are queued in build order, which is the order DOPlayerMove visits
                    // them.
                    nextTargets.Add(c);
                    c.isRightCube = true;
                    // z is advanced before the shape checks, so the x < 3 && z < 3 test below sees
                    // the next index.
                    z++;
                     
                    if (firstActivation)
                    {
                        c.activateElement(SHAPE.BLOCK);
                        firstActivation = false;
                    }
                    else if (firstPiece)
                    {
                        // The first tile of every z run after the very first one is a left turn.
                        c.activateElement(SHAPE.TURN_LEFT);
                        firstPiece = false;
                    }
                    else 
                    {
                        c.activateElement(SHAPE.BLOCK);
                    }

                    // Forces the opening tiles to BLOCK. On the first run, the second tile (z
                    // becomes 2) would be TURN_LEFT and is switched back here; the third tile (z
                    // becomes 3) is not affected.
                    if (x < 3 && z < 3)
                    {
                        c.activateElement(SHAPE.BLOCK);
                    }
                    if (c.shape == SHAPE.BLOCK && !up && !diamond)
                    {
                        DOInvisible(c);
                    }
                    // One tile is built every playerSpeed seconds.
                    yield return new WaitForSeconds(playerSpeed);
                }

                // stopX lands 5 to 9 past x, and the loop includes stopX, so each x run places 6
                // to 10 tiles.
                int stopX = Random.Range(5, 10) + x;
                int activateElementAtPositionX = Random.Range(x + 2, stopX - 2);
                firstPiece = true;
                up = false;
                diamond = false;


                while (x <= stopX)
                {
                    while (GetNumberOfCubeInTheScene() > numMaxOfCubeInScene)
                    {
                        yield return 0;
                    }

                    c = InstantiateCube(x, z);
                    up = DOPositionFloorUp(c);
                    diamond = DOActivateDiamond(c);
                    c.AddToDecal(lastPosCubeElement.y);
                    nextTargets.Add(c);
                    c.isRightCube = false;
                    x++;

                   
                    if (firstActivation)
                    {
                        c.activateElement(SHAPE.BLOCK);
                        firstActivation = false;
                    }
                    else if (firstPiece)
                    {
                        // Each x run opens with a right turn.
                        c.activateElement(SHAPE.TURN_RIGHT);
                        firstPiece = false;
                    }
                    else
                    {
                        c.activateElement(SHAPE.BLOCK);
                    }


                    if (c.shape == SHAPE.BLOCK && !up && !diamond)
                    {
                        DOInvisible(c);


                    }
 
                    yield return new WaitForSeconds(playerSpeed);
                }
            }
        }
    }
}
