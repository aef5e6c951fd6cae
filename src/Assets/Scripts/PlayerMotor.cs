/*
 * Moves a player piece across a tile grid and animates it. Keyboard, gamepad, mouse and touch
 * input is turned into directions and queued, up to ten at a time. Update sends them to the
 * Timelord one by one and waits for Received before it sends the next. Character_Move and
 * Character_SetVert only set a target position or a nine-point target shape and increase a counter
 * in currAnimInc. Update sees each counter change and starts the easing coroutines that move the
 * transform and reshape the mesh vertices. Nothing runs until Update sees lord.loaded and calls
 * Init. Taps or pinches zoom the camera between two views, and the FX coroutines flash colours and
 * emit particles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerMotor : MonoBehaviour
{

    /// <summary>
    /// Shared game controller. Init registers this motor as lord.player. The class reads its
    /// settings, camera, colours and game state, and sends it the queued moves.
    /// </summary>
    public Timelord lord;

    /// <summary>
    /// The base object's mesh is the one animated. SetVert_Inner copies its vertices onto the two
    /// inner objects.
    /// </summary>
    public GameObject playerBase;
    public GameObject playerInner;
    public GameObject playerInner2;

    private PlayerTapCover tapCover;

    private MeshFilter playerMesh;
    private MeshFilter playerMeshInner;
    private MeshFilter playerMeshInner2;

    private MeshRenderer playerBaseRend;
    private MeshRenderer playerInnerRend;
    private MeshRenderer playerInner2Rend;

    public ParticleSystem particles;
	public ParticleSystem rewindParticles;

    public Color lerpCol;
    public Color goldCol;
    public Color greenCol;

    /// <summary>
    /// Shared state for Lerp_PlayerCol. lerpState works as a generation number: each FX call
    /// increases it, and a running colour lerp stops once its own ID no longer matches.
    /// </summary>
    private bool lerped = false;
    private float lerpCount = 0;
    private int lerpState = 0;

    /// <summary>
    /// Set the first time lord.loaded is seen, so Init runs once only.
    /// </summary>
    private bool loaded = false;

    /// <summary>
    /// True for 0.5 s after a move (SwitchDelay(0)). While true, keys, triggers and pinches cannot
    /// toggle the world.
    /// </summary>
    private bool worldSwitchDelay = false;
    /// <summary>
    /// Starts true, so no queued direction is sent before the first Received call.
    /// </summary>
    public bool awaitingFeedback = true;

    /// <summary>
    /// True for 0.5 s after a keyboard or pinch world toggle (SwitchDelay(1)). While true,
    /// direction input is ignored.
    /// </summary>
    private bool moveSwitchDelay = false;
    /// <summary>
    /// InputKey clears this, and GetInput is not called from Update again until it is set true.
    /// </summary>
    public bool allowInput = true;
    /// <summary>
    /// Index 0 counts shape changes and index 1 counts position changes. Update compares them with
    /// the previous values, so several increases in one frame start only one animation.
    /// </summary>
    private int[] prevAnimInc = new int[2];
    private int[] currAnimInc = new int[2];

    private Camera cam;

    /// <summary>
    /// Working copy of the base mesh's vertex array. SetVert coroutines write into it and assign it
    /// back to the mesh.
    /// </summary>
    public Vector3[] vertices;

    /// <summary>
    /// Target positions for the first nine mesh vertices. Running SetVert coroutines read this
    /// every frame, so overwriting it redirects morphs already in progress.
    /// </summary>
    public Vector3[] vertPts = new Vector3[9];
    /// <summary>
    /// Target position. Character_AddMove adds to it and CharacterAnim_Pos eases the transform
    /// toward it.
    /// </summary>
    public Vector3 newPos;
    public Vector3 currentPos;

    /// <summary>
    /// First-in, first-out queue of directions not yet sent. InputKey caps it at ten and Update
    /// removes one per Received.
    /// </summary>
    public List<Timelord.Direction> storeDir = new List<Timelord.Direction>();

    /// <summary>
    /// Ease-in-out from 0 to 1, used by the position, vertex and camera zoom lerps.
    /// </summary>
    private AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    /// <summary>
    /// Nine-point shapes are XZ offsets from the piece centre. As laid out in vertDir_Still, index
    /// 0 is the centre, indices 2, 4, 6 and 8 are the right, top, left and bottom edge midpoints,
    /// and 1, 3, 5 and 7 are the corners. This shape pushes the left midpoint out to x = -1.
    /// </summary>
    public Vector3[] vertDir_Left = {
        new Vector3(0f, 0f, 0f),
        new Vector3(0.5f, 0f, 0.5f),
        new Vector3(0.5f, 0f, 0f),
        new Vector3(0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, 0.5f),
        new Vector3(-0.5f, 0f, 0.5f),
        new Vector3(-1f, 0f, 0f),
        new Vector3(-0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, -0.5f)
    };

    /// <summary>
    /// Pushes the right midpoint out to x = 1.
    /// </summary>
    public Vector3[] vertDir_Right = {
        new Vector3(0f, 0f, 0f),
        new Vector3(0.5f, 0f, 0.5f),
        new Vector3(1f, 0f, 0f),
        new Vector3(0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, 0.5f),
        new Vector3(-0.5f, 0f, 0.5f),
        new Vector3(-0.5f, 0f, 0f),
        new Vector3(-0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, -0.5f)
    };

    /// <summary>
    /// Pushes the top midpoint out to z = 1.
    /// </summary>
    public Vector3[] vertDir_Up = {
        new Vector3(0f, 0f, 0f),
        new Vector3(0.5f, 0f, 0.5f),
        new Vector3(0.5f, 0f, 0f),
        new Vector3(0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, 1f),
        new Vector3(-0.5f, 0f, 0.5f),
        new Vector3(-0.5f, 0f, 0f),
        new Vector3(-0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, -0.5f)
    };

    /// <summary>
    /// Pulls the lower side down: indices 7 and 8 both go to z = -1, and index 6 moves to the
    /// lower-left corner.
    /// </summary>
    public Vector3[] vertDir_Down = {
        new Vector3(0f, 0f, 0f),
        new Vector3(0.5f, 0f, 0.5f),
        new Vector3(0.5f, 0f, 0f),
        new Vector3(0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, 0.5f),
        new Vector3(-0.5f, 0f, 0.5f),
        new Vector3(-0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, -1f),
        new Vector3(0f, 0f, -1f)
    };

    /// <summary>
    /// The _Q shapes are shown for 0.1 s by Character_QDisableAnim when a move is blocked. Three
    /// points stretch up to 2.5 units toward the move direction and the others gather near the
    /// centre line.
    /// </summary>
    public Vector3[] vertDir_Left_Q = {
        new Vector3(-0.5f, 0f, 0f),
        new Vector3(-0.1f, 0f, 0f),
        new Vector3(0.1f, 0f, 0f),
        new Vector3(-0.1f, 0f, 0f),
        new Vector3(-0.5f, 0f, 0.3f),
        new Vector3(-2.5f, 0f, 0.5f),
        new Vector3(-2.5f, 0f, 0f),
        new Vector3(-2.5f, 0f, -0.5f),
        new Vector3(-0.5f, 0f, -0.3f)
    };

    public Vector3[] vertDir_Right_Q = {
        new Vector3(0.5f, 0f, 0f),
        new Vector3(2.5f, 0f, 0.5f),
        new Vector3(2.5f, 0f, 0f),
        new Vector3(2.5f, 0f, -0.5f),
        new Vector3(0.5f, 0f, 0.3f),
        new Vector3(0.1f, 0f, 0f),
        new Vector3(0.1f, 0f, 0f),
        new Vector3(0.1f, 0f, 0f),
        new Vector3(0.5f, 0f, -0.3f)
    };

    public Vector3[] vertDir_Up_Q = {
        new Vector3(0f, 0f, 0.5f),
        new Vector3(0.5f, 0f, 2.5f),
        new Vector3(0.3f, 0f, 0.5f),
        new Vector3(0f, 0f, 0.1f),
        new Vector3(0f, 0f, 2.5f),
        new Vector3(-0.5f, 0f, 2.5f),
        new Vector3(-0.3f, 0f, 0.5f),
        new Vector3(0f, 0f, 0.1f),
        new Vector3(0f, 0f, 0.1f)
    };

    public Vector3[] vertDir_Down_Q = {
        new Vector3(0f, 0f, -0.5f),
        new Vector3(0f, 0f, -0.1f),
        new Vector3(0.3f, 0f, -0.5f),
        new Vector3(0.5f, 0f, -2.5f),
        new Vector3(0f, 0f, -0.1f),
        new Vector3(0f, 0f, -0.1f),
        new Vector3(-0.3f, 0f, -0.5f),
        new Vector3(-0.5f, 0f, -2.5f),
        new Vector3(0f, 0f, -2.5f)
    };

    /// <summary>
    /// Resting square, with each point on its edge midpoint or corner.
    /// </summary>
    public Vector3[] vertDir_Still = {
        new Vector3(0f, 0f, 0f),
        new Vector3(0.5f, 0f, 0.5f),
        new Vector3(0.5f, 0f, 0f),
        new Vector3(0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, 0.5f),
        new Vector3(-0.5f, 0f, 0.5f),
        new Vector3(-0.5f, 0f, 0f),
        new Vector3(-0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, -0.5f)
    };

    /// <summary>
    /// Same values as vertDir_Still. Character_SetVert_Win eases to it with a smaller 0.01 jitter.
    /// </summary>
    public Vector3[] vertDir_Win = {
        new Vector3(0f, 0f, 0f),
        new Vector3(0.5f, 0f, 0.5f),
        new Vector3(0.5f, 0f, 0f),
        new Vector3(0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, 0.5f),
        new Vector3(-0.5f, 0f, 0.5f),
        new Vector3(-0.5f, 0f, 0f),
        new Vector3(-0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, -0.5f)
    };

    /// <summary>
    /// Edge midpoints pushed out to 1.4 while the corners stay at 0.5, used when flattened.
    /// </summary>
    public Vector3[] vertDir_DeathFlat = {
        new Vector3(0f, 0f, 0f),
        new Vector3(0.5f, 0f, 0.5f),
        new Vector3(1.4f, 0f, 0f),
        new Vector3(0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, 1.4f),
        new Vector3(-0.5f, 0f, 0.5f),
        new Vector3(-1.4f, 0f, 0f),
        new Vector3(-0.5f, 0f, -0.5f),
        new Vector3(0f, 0f, -1.4f)
    };

    /// <summary>
    /// Centre and corners collapse to the origin, leaving only the four midpoints at 0.5 in a
    /// cross.
    /// </summary>
    public Vector3[] vertDir_DeathGrill = {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0.5f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0.5f),
        new Vector3(0f, 0f, 0f),
        new Vector3(-0.5f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, -0.5f)
    };

    /// <summary>
    /// World units per grid tile. SetData overwrites it from lord.controls.
    /// </summary>
    private int tileSpacing = 1;

    /// <summary>
    /// Seconds per position or shape lerp. Death coroutines wait playerSpeed + playerDeathSpeed
    /// before applying their final shape.
    /// </summary>
    private float playerSpeed;
    private float playerDeathSpeed;

    // button stuff
    private bool touch_allowChange = false;

    /// <summary>
    /// True while the current press may still count as a tap. It is cleared once the pointer leaves
    /// the centre zone or drags.
    /// </summary>
    private bool touch_tapped = false;

    /// <summary>
    /// Touch captured on the first Moved or Stationary frame. Touch drag deltas are measured from
    /// its position.
    /// </summary>
    private Touch touch_init;
    private float touch_dist;

    private Vector3 touch_init_mouse;

    /// <summary>
    /// Direction locked for the current press. It stays None until a swipe is recognised and is
    /// reset on release.
    /// </summary>
    private Timelord.Direction swipeMode;

    /// <summary>
    /// False means the close view (orthographic size 60); true means the wide view (size 120).
    /// </summary>
    private bool viewState = false;
    private bool viewMoving = false;
    public bool allowToggleWorld = false;
    private float zoomSpeed = 0.5f;

    /// <summary>
    /// Pointer offset from the screen centre in pixels. Mouse mode uses it for the 45-pixel centre
    /// zone and touch mode uses it to pick a tap direction.
    /// </summary>
    private float origin_dist;
    private float origin_distX;
    private float origin_distY;

    /// <summary>
    /// Stick and D-pad state with edge detection: an Allow flag is re-armed only when its axis
    /// leaves full deflection, so holding a stick produces a single move.
    /// </summary>
    private bool axis_up; bool axis_upAllow = true;
    private bool axis_down; bool axis_downAllow = true;
    private bool axis_left; bool axis_leftAllow = true;
    private bool axis_right; bool axis_rightAllow = true;

    /// <summary>
    /// True between touches, so the next Moved or Stationary frame records a new touch_init.
    /// </summary>
    private bool setInitTouch = true;

    /// <summary>
    /// The order matters. SetData must fill playerMesh before the vertex cache is read, and the
    /// cache must exist before Character_SetVertState_Still writes into it.
    /// </summary>
    void Init()
    {
        lord.player = this;
        lord.CheckBoundaries_First();
        SetData();
        // TouchWait keeps mouse and touch swipes off for the first 0.5 s.
        StartCoroutine(TouchWait());
        StartCoroutine(ToggleWorldWait());
        vertices = playerMesh.mesh.vertices;
        Character_SetVertState_Still(0.05f);
    }

    /// <summary>
    /// When the intro is skipped (hide flag, level editor, or a level name containing "Bas" or
    /// "Tut"), world toggling is enabled at once and the camera is set to size 60. Otherwise
    /// toggling waits three seconds. In both cases the camera Animator is disabled so it no longer
    /// controls the camera.
    /// </summary>
    IEnumerator ToggleWorldWait()
    {
        if (PlayerPrefs.HasKey("HideLevelIntro2") ||
            PlayerPrefs.GetString("LevelType") == "LevelEditor" ||
            PlayerPrefs.GetString("LevelLoad").Contains("Bas") ||
            PlayerPrefs.GetString("LevelLoad").Contains("Tut"))
        {
            // Deleting the key makes the hide flag last one load only.
            PlayerPrefs.DeleteKey("HideLevelIntro2");
            lord.cam.GetComponent<Animator>().enabled = false;
            lord.cam.GetComponent<Camera>().orthographicSize = 60;
            allowToggleWorld = true;
        }
        else
        {
            yield return new WaitForSeconds(3);
            allowToggleWorld = true;
            lord.cam.GetComponent<Animator>().enabled = false;
        }
    }

    IEnumerator TouchWait()
    {
        yield return new WaitForSeconds(0.5f);
        touch_allowChange = true;
    }

    /// <summary>
    /// Copies settings from lord.controls and caches components. Init calls it before anything else
    /// here reads playerMesh, cam or tapCover.
    /// </summary>
    void SetData()
    {
        //get values from timelord
        tileSpacing = lord.controls.tileSpacing;
        playerSpeed = lord.controls.playerSpeed;
        playerDeathSpeed = lord.controls.playerDeathSpeed;
        //get some info we need
        playerMesh = playerBase.GetComponent<MeshFilter>();
        playerMeshInner = playerInner.GetComponent<MeshFilter>();
        playerMeshInner2 = playerInner2.GetComponent<MeshFilter>();
        playerBaseRend = playerBase.GetComponent<MeshRenderer>();
        playerInnerRend = playerInner.GetComponent<MeshRenderer>();
        playerInner2Rend = playerInner2.GetComponent<MeshRenderer>();
        cam = lord.cam.GetComponent<Camera>();
        tapCover = GetComponent<PlayerTapCover>();
        goldCol = lord.Col_gold;
        greenCol = lord.Col_green;
    }

    /// <summary>
    /// Called when the last sent move has been handled, so Update can send the next queued
    /// direction.
    /// </summary>
    public void Received()
    {
        awaitingFeedback = false;
    }

    /// <summary>
    /// Before loading it only polls lord.loaded. After that, input and the queue are handled only
    /// when the game is not paused.
    /// </summary>
    void Update()
    {
        if (!loaded)
        {
            if (lord.loaded)
            {
                loaded = true;
                Init();
            }
        }
        else
        {
            if (lord.gameState != Timelord.GameState.Paused)
            {
                if (allowInput && lord.updatingTiles == false)
                {
                    GetInput();
                }

                // Only one direction is in flight at a time: awaitingFeedback is set before
                // CalculateMove and cleared only by Received.
                if (storeDir.Count > 0 && !awaitingFeedback)
                {
                    awaitingFeedback = true;
                    lord.CalculateMove(storeDir[0]);
                    storeDir.RemoveAt(0);
                }
            }

            // These checks run even while paused, so animations already requested still start.
            if (currAnimInc[1] != prevAnimInc[1])
            {
                prevAnimInc[1] = currAnimInc[1];
                StartCoroutine(CharacterAnim_Pos());
            }

            if (currAnimInc[0] != prevAnimInc[0])
            {
                prevAnimInc[0] = currAnimInc[0];
                CharacterAnim_Vert();
            }
        }
    }

    /// <summary>
    /// The keyboard and mouse block runs only on desktop editor or player builds, and the touch
    /// block only on Android and iOS. Both end in InputKey, which queues a direction.
    /// </summary>
    void GetInput()
    {
        //KEYBOARD
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // Only exact full deflection counts. The left stick reports up as -1 on its Y axis,
            // while the D-pad reports up as +1.
            if (Input.GetAxis("L_YAxis_1") == -1 || Input.GetAxis("DPad_YAxis_1") == 1) axis_up = true;
            else
            {
                axis_up = false;
                axis_upAllow = true;
            }
            if (Input.GetAxis("L_YAxis_1") == 1 || Input.GetAxis("DPad_YAxis_1") == -1) axis_down = true;
            else
            {
                axis_down = false;
                axis_downAllow = true;
            }
            if (Input.GetAxis("L_XAxis_1") == -1 || Input.GetAxis("DPad_XAxis_1") == -1) axis_left = true;
            else
            {
                axis_left = false;
                axis_leftAllow = true;
            }
            if (Input.GetAxis("L_XAxis_1") == 1 || Input.GetAxis("DPad_XAxis_1") == 1) axis_right = true;
            else
            {
                axis_right = false;
                axis_rightAllow = true;
            }

            // Each direction checks the delay separately. moveSwitchDelay is set only by a world
            // toggle, so these moves do not block one another.
            if (!moveSwitchDelay)
            {
                if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow) || (axis_upAllow && axis_up))
                {
                    tapCover.Change(false);
                    InputKey(Timelord.Direction.Up);
                    StartCoroutine(SwitchDelay(0));
                    axis_upAllow = false;
                }
            }

            if (!moveSwitchDelay)
            {
                if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow) || (axis_leftAllow && axis_left))
                {
                    tapCover.Change(false);
                    InputKey(Timelord.Direction.Left);
                    StartCoroutine(SwitchDelay(0));
                    axis_leftAllow = false;
                }
            }

            if (!moveSwitchDelay)
            {
                if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow) || (axis_downAllow && axis_down))
                {
                    tapCover.Change(false);
                    InputKey(Timelord.Direction.Down);
                    StartCoroutine(SwitchDelay(0));
                    axis_downAllow = false;
                }
            }

            if (!moveSwitchDelay)
            {
                if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow) || (axis_rightAllow && axis_right))
                {
                    tapCover.Change(false);
                    InputKey(Timelord.Direction.Right);
                    StartCoroutine(SwitchDelay(0));
                    axis_rightAllow = false;
                }
            }

            //SWITCH WORLD

            if (!worldSwitchDelay)
            {
                // With the "FPS" theme pack, these controls never toggle the world.
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.RightControl) || Input.GetAxis("TriggersR_1") == 1 || Input.GetAxis("TriggersL_1") == 1 || Input.GetButtonDown("A_1"))
                {
                    if (PlayerPrefs.GetString("Mod_ThemePack") != "FPS")
                    {
                        StartCoroutine(ToggleWorld());
                        StartCoroutine(SwitchDelay(1));
                    }
                }
            }

            //MOUSE
            if (!moveSwitchDelay)
            {
                // On press, the pointer is assumed to be a tap and the tap cover is shown.
                if (Input.GetMouseButtonDown(0))
                {
                    touch_init_mouse = Input.mousePosition;
                    touch_tapped = true;
                    tapCover.Change(true);
                }
                else if (Input.GetMouseButton(0))
                {
                    float _dx = touch_init_mouse.x - Input.mousePosition.x;
                    float _dy = touch_init_mouse.y - Input.mousePosition.y;

                    touch_dist = Mathf.Sqrt(_dx * _dx + _dy * _dy);
                    bool _horz = (Mathf.Abs(_dx) > Mathf.Abs(_dy));

                    // Swipe direction in mouse mode comes from where the pointer is relative to
                    // the screen centre, not from how far it was dragged.
                    origin_dist = Vector2.Distance(Input.mousePosition, new Vector2(Screen.width / 2, Screen.height / 2));
                    origin_distX = Input.mousePosition.x - Screen.width / 2;
                    origin_distY = Input.mousePosition.y - Screen.height / 2;

                    // Moving more than 45 px from the centre turns the press from a tap into a
                    // possible swipe.
                    if (origin_dist > 45) touch_tapped = false;

                    if (touch_allowChange)
                    {
                        // Example: with the pointer 100 px left of the centre and 20 px above it,
                        // origin_distX = -100 is below -45 and larger in magnitude than 20, so
                        // Left is locked.
                        if (swipeMode == Timelord.Direction.None) //LOCK DIRECTION
                        {
                            if (origin_distX > -Screen.width && origin_distX < -45 && Mathf.Abs(origin_distX) > Mathf.Abs(origin_distY))
                                swipeMode = Timelord.Direction.Left;
                            if (origin_distX < Screen.width && origin_distX > 45 && Mathf.Abs(origin_distX) > Mathf.Abs(origin_distY))
                                swipeMode = Timelord.Direction.Right;
                            if (origin_distY < Screen.width && origin_distY > 45 && Mathf.Abs(origin_distY) > Mathf.Abs(origin_distX))
                                swipeMode = Timelord.Direction.Up;
                            if (origin_distY > -Screen.width && origin_distY < -45 && Mathf.Abs(origin_distY) > Mathf.Abs(origin_distX))
                                swipeMode = Timelord.Direction.Down;

                            // Once a direction is locked, _horz, _dx and _dy are overwritten so
                            // that the matching branch below fires whatever the real drag was.
                            // Left keeps _dx = 1 from this block, and Right, Up and Down replace
                            // it.
                            if (swipeMode != Timelord.Direction.None)
                            {
                                _horz = true;
                                _dx = 1;
                                touch_tapped = false;
                            }

                            if (swipeMode == Timelord.Direction.Up)
                            {
                                _horz = false;
                                _dy = -1;
                                touch_tapped = false;
                            }

                            if (swipeMode == Timelord.Direction.Down)
                            {
                                _horz = false;
                                _dy = 1;
                                touch_tapped = false;
                            }

                            if (swipeMode == Timelord.Direction.Right)
                            {
                                _horz = true;
                                _dx = -1;
                                touch_tapped = false;
                            }

                        }

                        // touch_allowChange is cleared after a move, so each press gives at most
                        // one move until release.
                        if (_horz && _dx > 0 && swipeMode == Timelord.Direction.Left)
                        {
                            touch_allowChange = false;
                            InputKey(Timelord.Direction.Left);
                            StartCoroutine(SwitchDelay(0));
                        }
                        else if (_horz && _dx < 0 && swipeMode == Timelord.Direction.Right)
                        {
                            touch_allowChange = false;
                            InputKey(Timelord.Direction.Right);
                            StartCoroutine(SwitchDelay(0));

                        }
                        else if (!_horz && _dy > 0 && swipeMode == Timelord.Direction.Down)
                        {
                            touch_allowChange = false;
                            InputKey(Timelord.Direction.Down);
                            StartCoroutine(SwitchDelay(0));

                        }
                        else if (!_horz && _dy < 0 && swipeMode == Timelord.Direction.Up)
                        {
                            touch_allowChange = false;
                            InputKey(Timelord.Direction.Up);
                            StartCoroutine(SwitchDelay(0));
                        }
                    }
                }
                else if (Input.GetMouseButtonUp(0))
                {
                    // A release still inside the centre zone toggles the world. swipeMode and the
                    // touch flags are reset for the next press.
                    if (touch_tapped)
                        StartCoroutine(ToggleWorld());
                    swipeMode = Timelord.Direction.None;
                    touch_init = new Touch();
                    touch_allowChange = true;
                    touch_tapped = false;
                }
            }
        }

        //MOBILE
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Two fingers act only as a pinch, and only while the 0.5 s lock after a move is not
            // running.
            if (Input.touchCount == 2 && !worldSwitchDelay)
            {
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);
                Vector2 touchZeroLastPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOneLastPos = touchOne.position - touchOne.deltaPosition;
                float lastMag = (touchZeroLastPos - touchOneLastPos).magnitude;
                float currentMag = (touchZero.position - touchOne.position).magnitude;
                float magDiff = lastMag - currentMag;

                // magDiff is positive when the fingers move together. Example: 300 px apart last
                // frame and 220 px now gives 80, which is over 60, so the view toggles if it is
                // currently close. Because && binds tighter than ||, each sign is paired with its
                // own viewState.
                if (magDiff > 60 && !viewState || magDiff < -60 && viewState)
                {
                    StartCoroutine(ToggleWorld());
                    StartCoroutine(SwitchDelay(1));
                }
            }
            else if (Input.touchCount <= 1 && !moveSwitchDelay)
            {
                
                // Handles at most one finger. The direction comes from the drag delta once it
                // passes 20 px, otherwise from the tap position on release.
                foreach (Touch touch in Input.touches)
                {
                    float touch_posRelY = touch.position.y / Screen.height;
                    float touch_posRelX = touch.position.x / Screen.width;

                    if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                    {

                        // The first Moved or Stationary frame of a touch sets the reference point
                        // for the whole drag.
                        if (setInitTouch)
                        {
                            touch_init = touch;
                            touch_tapped = true;
                            setInitTouch = false;
                        }

                        // A positive _dx means the finger has moved left of its start, and a
                        // positive _dy means it has moved down.
                        float _dx = touch_init.position.x - touch.position.x;
                        float _dy = touch_init.position.y - touch.position.y;

                        touch_dist = Mathf.Sqrt(_dx * _dx + _dy * _dy);
                        bool _horz = (Mathf.Abs(_dx) > Mathf.Abs(_dy));

                        origin_dist = Vector2.Distance(touch.position, new Vector2(Screen.width / 2, Screen.height / 2));
                        origin_distX = touch.position.x - Screen.width / 2;
                        origin_distY = touch.position.y - Screen.height / 2;

                        //LOCK DIRECTION
                        if (touch_dist > 20 && touch_allowChange)
                        {
                            // A drag past 20 px is a swipe, so the tap is cancelled and the cover
                            // hidden.
                            tapCover.Change(false);
                            touch_tapped = false;

                            // Example: a start at (500,300) and a current position of (460,310)
                            // give _dx = 40 and _dy = -10. The drag is horizontal with positive
                            // _dx, so Left is locked.
                            if (swipeMode == Timelord.Direction.None)
                            {
                                if (_horz == true && _dx > 0)
                                    swipeMode = Timelord.Direction.Left;

                                else if (_horz == true && _dx < 0)
                                    swipeMode = Timelord.Direction.Right;

                                else if (_horz == false && _dy > 0)
                                    swipeMode = Timelord.Direction.Down;

                                else if (_horz == false && _dy < 0)
                                    swipeMode = Timelord.Direction.Up;
                            }

                            if (_horz == true && _dx > 0 && swipeMode == Timelord.Direction.Left)
                            {
                                touch_allowChange = false;
                                InputKey(Timelord.Direction.Left);
                                StartCoroutine(SwitchDelay(0));
                            }
                            else if (_horz == true && _dx < 0 && swipeMode == Timelord.Direction.Right)
                            {
                                touch_allowChange = false;
                                InputKey(Timelord.Direction.Right);
                                StartCoroutine(SwitchDelay(0));

                            }
                            else if (_horz == false && _dy > 0 && swipeMode == Timelord.Direction.Down)
                            {
                                touch_allowChange = false;
                                InputKey(Timelord.Direction.Down);
                                StartCoroutine(SwitchDelay(0));

                            }
                            else if (_horz == false && _dy < 0 && swipeMode == Timelord.Direction.Up)
                            {
                                touch_allowChange = false;
                                InputKey(Timelord.Direction.Up);
                                StartCoroutine(SwitchDelay(0));
                            }
                        }
                    }

                    else if (touch.phase == TouchPhase.Ended)
                    {


                        // A tap picks a direction from the half of the screen it lands in and its
                        // dominant axis. origin_distX and origin_distY come from the last Moved or
                        // Stationary frame. The horizontal and vertical conditions exclude each
                        // other, so at most one branch fires.
                        if (touch_tapped)
                        {
                            tapCover.Change(true);

                            if (touch_posRelX > 0.5 && Mathf.Abs(origin_distX) > Mathf.Abs(origin_distY))
                            {
                                swipeMode = Timelord.Direction.Right;

                                touch_allowChange = false;
                                InputKey(swipeMode);
                                StartCoroutine(SwitchDelay(0));
                            }

                            if (touch_posRelX < 0.5 && Mathf.Abs(origin_distX) > Mathf.Abs(origin_distY))
                            {
                                swipeMode = Timelord.Direction.Left;

                                touch_allowChange = false;
                                InputKey(swipeMode);
                                StartCoroutine(SwitchDelay(0));
                            }

                            if (touch_posRelY < 0.5 && Mathf.Abs(origin_distY) > Mathf.Abs(origin_distX))
                            {
                                swipeMode = Timelord.Direction.Down;

                                touch_allowChange = false;
                                InputKey(swipeMode);
                                StartCoroutine(SwitchDelay(0));
                            }

                            if (touch_posRelY > 0.5 && Mathf.Abs(origin_distY) > Mathf.Abs(origin_distX))
                            {
                                swipeMode = Timelord.Direction.Up;

                                touch_allowChange = false;
                                InputKey(swipeMode);
                                StartCoroutine(SwitchDelay(0));
                            }
                        }

                        // Every ended touch resets the tracking state, whether or not a move was
                        // made.
                        setInitTouch = true;
                        swipeMode = Timelord.Direction.None;
                        touch_init = new Touch();
                        touch_allowChange = true;
                        touch_tapped = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Note the crossing: ID 0 blocks world toggles for 0.5 s, and ID 1 blocks direction input for
    /// 0.5 s.
    /// </summary>
    IEnumerator SwitchDelay(int ID)
    {
        if (ID == 0) worldSwitchDelay = true;
        else if (ID == 1) moveSwitchDelay = true;
        yield return new WaitForSeconds(0.5f);
        if (ID == 0) worldSwitchDelay = false;
        else if (ID == 1) moveSwitchDelay = false;
    }

    /// <summary>
    /// Clears allowInput, so no more keys are read until it is re-enabled. Directions beyond the
    /// tenth queued are dropped.
    /// </summary>
    void InputKey(Timelord.Direction dir)
    {
        allowInput = false;
        if (storeDir.Count < 10)
        {
            storeDir.Add(dir);
        }
    }

    /// <summary>
    /// Does nothing unless toggling is allowed, no zoom is running and the game is in Play. Zooms
    /// both orthographicSize and fieldOfView, so either camera mode follows.
    /// </summary>
    IEnumerator ToggleWorld()
    {
        if (allowToggleWorld)
        {
            if (!viewMoving && lord.gameState == Timelord.GameState.Play)
            {
                // Passes the view state from before the flip.
                lord.ToggleWorld(viewState);
                viewMoving = true;

                float elapsedTime = 0;
                float currentSize = cam.orthographicSize;
                float currentSize2 = cam.fieldOfView;
                float newSize;
                float newSize2;

                // Example: from the close view (viewState false) it eases to size 120 and FOV 171
                // over zoomSpeed (0.5 s), then sets viewState to true.
                if (viewState == true)
                {
                    newSize = 60f;
                    newSize2 = 161f;
                }
                else
                {
                    newSize = 120f;
                    newSize2 = 171f;
                }
                viewState = !viewState;

                while (elapsedTime < zoomSpeed)
                {

                    cam.orthographicSize = Mathf.Lerp(currentSize, newSize, curve.Evaluate(elapsedTime / zoomSpeed));
                    cam.fieldOfView = Mathf.Lerp(currentSize2, newSize2, curve.Evaluate(elapsedTime / zoomSpeed));

                    elapsedTime += Time.deltaTime;
                    yield return null;

                    // Snaps exactly to the target after the last frame and clears viewMoving so
                    // another toggle can start.
                    if (elapsedTime >= zoomSpeed)
                    {
                        cam.orthographicSize = newSize;
                        cam.fieldOfView = newSize2;
                        viewMoving = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enabled controls move one tileSpacing along X or Z. Right and Up are positive. A None
    /// direction with enabled control changes nothing and increases no counter.
    /// </summary>
    public void Character_Move(Timelord.Direction dir, Timelord.NextControl moveControl)
    {
        if (moveControl != Timelord.NextControl.Disabled && moveControl != Timelord.NextControl.Disabled_QBlock)
        {
            switch (dir)
            {
                case Timelord.Direction.Left:
                    Character_AddMove(-tileSpacing, 0);
                    break;

                case Timelord.Direction.Right:
                    Character_AddMove(tileSpacing, 0);
                    break;

                case Timelord.Direction.Up:
                    Character_AddMove(0, tileSpacing);
                    break;

                case Timelord.Direction.Down:
                    Character_AddMove(0, -tileSpacing);
                    break;

                default:
                    break;
            }
        }
        else
        {
            // A blocked move still increases the position counter, so CharacterAnim_Pos runs in
            // place and still reports to lord.animationFinished.
            Character_AddMove(0, 0);
        }
    }

    /// <summary>
    /// Adds to the previous target rather than to the current transform, so back-to-back moves add
    /// up. Y follows the transform's current height.
    /// </summary>
    void Character_AddMove(int x, int z)
    {
        newPos = new Vector3(newPos.x + x, transform.position.y, newPos.z + z);
        currAnimInc[1]++;
    }

    /// <summary>
    /// Sets the target shape for the outcome of a move. Movement and Disabled_QBlock use the
    /// direction shape, Disabled uses the still shape, and each death type starts a coroutine that
    /// applies its own shape later.
    /// </summary>
    public void Character_SetVert(Timelord.Direction dir, Timelord.NextControl moveControl)
    {
        if (moveControl == Timelord.NextControl.Movement || moveControl == Timelord.NextControl.Disabled_QBlock)
        {
            switch (dir)
            {
                case Timelord.Direction.Left:
                    System.Array.Copy(vertDir_Left, vertPts, 9);
                    break;

                case Timelord.Direction.Right:
                    System.Array.Copy(vertDir_Right, vertPts, 9);
                    break;

                case Timelord.Direction.Up:
                    System.Array.Copy(vertDir_Up, vertPts, 9);
                    break;

                case Timelord.Direction.Down:
                    System.Array.Copy(vertDir_Down, vertPts, 9);
                    break;
            }

            DistortVert();
        }

        // The coroutine runs to its first yield at once: it replaces the direction shape with the
        // _Q shape and increases the counter. The counter therefore goes up twice this frame, but
        // Update starts only one morph.
        if (moveControl == Timelord.NextControl.Disabled_QBlock)
        {
            StartCoroutine(Character_QDisableAnim(dir));
        }

        if (moveControl == Timelord.NextControl.Disabled)
        {
            System.Array.Copy(vertDir_Still, vertPts, 9);
            DistortVert();
        }

        // The death branches copy the still shape without jitter. Their coroutines increase the
        // counter again when they apply the final death shape.
        if (moveControl == Timelord.NextControl.Death_Flattened)
        {
            System.Array.Copy(vertDir_Still, vertPts, 9);
            StartCoroutine(Death_Flatten(dir));
        }

        if (moveControl == Timelord.NextControl.Death_Grilled)
        {
            System.Array.Copy(vertDir_Still, vertPts, 9);
            StartCoroutine(Death_Grill(dir));
        }

        if (moveControl == Timelord.NextControl.Death_GrilledRewind)
        {
            System.Array.Copy(vertDir_Still, vertPts, 9);
            StartCoroutine(Death_GrillRewind(dir));
        }

        // Red and RedWhite deaths reuse the grill animation.
        if (moveControl == Timelord.NextControl.Death_Red)
        {
            System.Array.Copy(vertDir_Still, vertPts, 9);
            StartCoroutine(Death_Grill(dir));
        }

        if (moveControl == Timelord.NextControl.Death_RedWhite)
        {
            System.Array.Copy(vertDir_Still, vertPts, 9);
            StartCoroutine(Death_Grill(dir));
        }

        // Every call increases the shape counter once, even if no branch matched, so the mesh
        // eases toward whatever vertPts holds.
        currAnimInc[0]++;
    }

    /// <summary>
    /// Snaps to grid coordinates and resets newPos, so later moves build from here. Example: coords
    /// (3,2) with spacing 1 give (3, y, 2).
    /// </summary>
    public void Character_SetPosState(Vector2 coords)
    {
        transform.position = new Vector3(coords[0] * tileSpacing, transform.position.y, coords[1] * tileSpacing);
        newPos = transform.position;
    }

    /// <summary>
    /// Sets the still shape right away, without easing, with jitter of the given size. Only the
    /// first nine vertices are changed.
    /// </summary>
    public void Character_SetVertState_Still(float size)
    {
        System.Array.Copy(vertDir_Still, vertPts, 9);
        DistortVert(size);
        // The mesh and inner meshes are reassigned after each vertex, and the result after the
        // loop is all nine targets applied.
        for (int i = 0; i < 9; i++)
        {
            vertices[i] = vertPts[i];
            playerMesh.mesh.vertices = vertices;
            SetVert_Inner();
        }
    }

    /// <summary>
    /// Drops the base and first inner object by 2 units. The second inner object takes the first
    /// inner's lowered position, 0.02 lower.
    /// </summary>
    public void Character_SetBelow()
    {
        playerBase.transform.position = new Vector3(playerBase.transform.position.x, playerBase.transform.position.y - 2f, playerBase.transform.position.z);
        playerInner.transform.position = new Vector3(playerInner.transform.position.x, playerInner.transform.position.y - 2f, playerInner.transform.position.z);
        playerInner2.transform.position = new Vector3(playerInner.transform.position.x, playerInner.transform.position.y - 0.02f, playerInner.transform.position.z);
    }

    /// <summary>
    /// Same as Character_SetVertState_Still(0.05f).
    /// </summary>
    public void Character_SetVertState_Still_End()
    {
        System.Array.Copy(vertDir_Still, vertPts, 9);
        DistortVert(0.05f);
        for (int i = 0; i < 9; i++)
        {
            vertices[i] = vertPts[i];
            playerMesh.mesh.vertices = vertices;
            SetVert_Inner();
        }
    }

    /// <summary>
    /// Starts the per-vertex coroutines directly, not through the counter. The vertex cache is
    /// refreshed from the mesh first.
    /// </summary>
    public void Character_SetVert_Win()
    {
        System.Array.Copy(vertDir_Win, vertPts, 9);
        DistortVert(0.01f);
        vertices = playerMesh.mesh.vertices;
        for (int i = 0; i < 9; i++)
        {
            StartCoroutine(SetVert(i, true));
        }
    }

    /// <summary>
    /// Shows the _Q stretch for 0.1 s, then sets vertPts back to the still shape without increasing
    /// the counter. Running SetVert coroutines pick up the change. If they have already finished,
    /// the still shape appears only at the next shape change.
    /// </summary>
    IEnumerator Character_QDisableAnim(Timelord.Direction dir)
    {
        switch (dir)
        {
            case Timelord.Direction.Left:
                System.Array.Copy(vertDir_Left_Q, vertPts, 9);
                break;

            case Timelord.Direction.Right:
                System.Array.Copy(vertDir_Right_Q, vertPts, 9);
                break;

            case Timelord.Direction.Up:
                System.Array.Copy(vertDir_Up_Q, vertPts, 9);
                break;

            case Timelord.Direction.Down:
                System.Array.Copy(vertDir_Down_Q, vertPts, 9);
                break;
        }

        DistortVert();
        currAnimInc[0]++;
        yield return new WaitForSeconds(0.1f);
        System.Array.Copy(vertDir_Still, vertPts, 9);
        DistortVert();
    }

    /// <summary>
    /// Example: with playerSpeed 0.3 and playerDeathSpeed 0.5, the total is 0.8 s. The pieces drop
    /// 2 units once more than 0.2 s has passed, and at 0.8 s the inner meshes turn red and the
    /// flattened shape is requested.
    /// </summary>
    IEnumerator Death_Flatten(Timelord.Direction dir)
    {
        bool setBelow = false;

        float elapsedTime = 0;
        while (elapsedTime < playerSpeed + playerDeathSpeed)
        {
            elapsedTime += Time.deltaTime;
            yield return null;

            if (elapsedTime > (playerSpeed + playerDeathSpeed) / 4 && !setBelow)
            {
                setBelow = true;

                playerBase.transform.position = new Vector3(playerBase.transform.position.x, playerBase.transform.position.y - 2f, playerBase.transform.position.z);
                playerInner.transform.position = new Vector3(playerInner.transform.position.x, playerInner.transform.position.y - 2f, playerInner.transform.position.z);
                playerInner2.transform.position = new Vector3(playerInner.transform.position.x, playerInner.transform.position.y - 0.02f, playerInner.transform.position.z);
            }

            if (elapsedTime >= playerSpeed + playerDeathSpeed)
            {
                FX_SetDeathCol(1);

                System.Array.Copy(vertDir_DeathFlat, vertPts, 9);

                currAnimInc[0]++;
            }
        }
    }

    /// <summary>
    /// Same timing and drop as Death_Flatten, but it ends in the cross shape and does not recolour.
    /// </summary>
    IEnumerator Death_Grill(Timelord.Direction dir)
    {
        bool setBelow = false;

        float elapsedTime = 0;
        while (elapsedTime < playerSpeed + playerDeathSpeed)
        {
            elapsedTime += Time.deltaTime;
            yield return null;

            if (elapsedTime > (playerSpeed + playerDeathSpeed) / 4 && !setBelow)
            {
                setBelow = true;

                playerBase.transform.position = new Vector3(playerBase.transform.position.x, playerBase.transform.position.y - 2f, playerBase.transform.position.z);
                playerInner.transform.position = new Vector3(playerInner.transform.position.x, playerInner.transform.position.y - 2f, playerInner.transform.position.z);
                playerInner2.transform.position = new Vector3(playerInner.transform.position.x, playerInner.transform.position.y - 0.02f, playerInner.transform.position.z);
            }

            if (elapsedTime >= playerSpeed + playerDeathSpeed)
            {
                System.Array.Copy(vertDir_DeathGrill, vertPts, 9);

                currAnimInc[0]++;
            }
        }
    }

    /// <summary>
    /// Waits the same time as the other deaths, but never drops the pieces, before requesting the
    /// cross shape.
    /// </summary>
    IEnumerator Death_GrillRewind(Timelord.Direction dir)
    {
        bool setBelow = false;

        float elapsedTime = 0;
        while (elapsedTime < playerSpeed + playerDeathSpeed)
        {
            elapsedTime += Time.deltaTime;
            yield return null;

            if (elapsedTime >= playerSpeed + playerDeathSpeed)
            {
                System.Array.Copy(vertDir_DeathGrill, vertPts, 9);

                currAnimInc[0]++;
            }
        }
    }

    /// <summary>
    /// Adds random jitter of up to ±0.05 on each axis to every target point, or ±0.1 with the
    /// "Funky" theme. The "Robotic" theme adds none, so its shapes stay exact.
    /// </summary>
    void DistortVert()
    {
        float size = 0.05f;
        if (PlayerPrefs.GetString("Mod_ThemePack") == "Funky") size = 0.100f;

        if (PlayerPrefs.GetString("Mod_ThemePack") != "Robotic")
        {
            for (int i = 0; i < 9; i++)
            {
                vertPts[i] = new Vector3(vertPts[i].x + (Random.Range(-size, size)), vertPts[i].y + (Random.Range(-size, size)), vertPts[i].z + (Random.Range(-size, size)));
            }
        }
    }

    /// <summary>
    /// The "Funky" theme replaces the given size with 0.1.
    /// </summary>
    void DistortVert(float size)
    {
        if (PlayerPrefs.GetString("Mod_ThemePack") == "Funky") size = 0.100f;

        if (PlayerPrefs.GetString("Mod_ThemePack") != "Robotic")
        {
            for (int i = 0; i < 9; i++)
            {
                vertPts[i] = new Vector3(vertPts[i].x + (Random.Range(-size, size)), vertPts[i].y + (Random.Range(-size, size)), vertPts[i].z + (Random.Range(-size, size)));
            }
        }
    }

    /// <summary>
    /// Eases from wherever the transform is now to newPos over playerSpeed. If playerSpeed is zero
    /// or less, the loop never runs, so the position is not set and animationFinished is not
    /// increased.
    /// </summary>
    IEnumerator CharacterAnim_Pos()
    {
        float _spd;

        float elapsedTime = 0;
        currentPos = transform.position;
        _spd = playerSpeed;
        while (elapsedTime < _spd)
        {
            transform.position = Vector3.Lerp(currentPos, newPos, curve.Evaluate(elapsedTime / _spd));
            elapsedTime += Time.deltaTime;
            yield return null;

            if (elapsedTime >= _spd)
            {
                transform.position = newPos;
                // Adds 5 to the Timelord's counter after each finished position animation.
                lord.animationFinished += 5;
            }
        }
    }

    /// <summary>
    /// Refreshes the vertex cache from the mesh, then starts one easing coroutine per target point.
    /// </summary>
    void CharacterAnim_Vert()
    {
        vertices = playerMesh.mesh.vertices;

        for (int i = 0; i < 9; i++)
        {
            StartCoroutine(SetVert(i, true));
        }
    }

    /// <summary>
    /// Eases one vertex from its position when the coroutine started toward vertPts, read every
    /// frame. All nine coroutines share the vertices array and each assigns the whole array to the
    /// mesh every frame.
    /// </summary>
    IEnumerator SetVert(int vertToMatch, bool useInner)
    {
        float _spd;

        float elapsedTime = 0;
        Vector3 currentVertPos = playerMesh.mesh.vertices[vertToMatch];

        _spd = playerSpeed;
        while (elapsedTime < _spd)
        {
            vertices[vertToMatch] = Vector3.Lerp(currentVertPos, vertPts[vertToMatch], curve.Evaluate(elapsedTime / _spd));
            playerMesh.mesh.vertices = vertices;
            if (useInner) SetVert_Inner();
            elapsedTime += Time.deltaTime;
            yield return null;
            if (elapsedTime >= _spd)
            {
                vertices[vertToMatch] = vertPts[vertToMatch];
                playerMesh.mesh.vertices = vertices;
                if (useInner) SetVert_Inner();
            }
        }
    }

    /// <summary>
    /// Gives both inner meshes the base mesh's vertex positions. Each localScale is doubled and
    /// halved around the copy, so it ends as it was.
    /// </summary>
    void SetVert_Inner()
    {
        playerInner.transform.localScale *= 2;
        playerInner2.transform.localScale *= 2;

        playerMeshInner.mesh.vertices = vertices;
        playerMeshInner2.mesh.vertices = vertices;

        playerInner.transform.localScale /= 2;
        playerInner2.transform.localScale /= 2;
    }

    /// <summary>
    /// Only deathType 1 is handled: it turns both inner renderers red through their material
    /// instances.
    /// </summary>
    void FX_SetDeathCol(int deathType)
    {
        if (deathType == 1)
        {
            playerInnerRend.material.color = Color.red;
            playerInner2Rend.material.color = Color.red;
        }
    }

    /// <summary>
    /// Each FX coroutine must be started with StartCoroutine. Increasing lerpState stops any colour
    /// flash still running, and particles are emitted 0.2 s after the flash begins.
    /// </summary>
    public IEnumerator FX_GoldCollect()
    {
        lerpState += 1;
        StartCoroutine(Lerp_PlayerCol(lerpState, goldCol));
        particles.startColor = goldCol;
        yield return new WaitForSeconds(0.2f);
        particles.Emit(20);
    }

    /// <summary>
    /// Sets particle lifetime 0.3 and speed 200. They stay set for later emissions, because
    /// FX_GoldCollect only changes the colour.
    /// </summary>
    public IEnumerator FX_GreenWin()
    {
        lerpState += 1;
        StartCoroutine(Lerp_PlayerCol(lerpState, greenCol));
        particles.startColor = greenCol;
        particles.startLifetime = 0.3f;
        particles.startSpeed = 200;
        yield return new WaitForSeconds(0.2f);
        particles.Emit(40);
    }

    public IEnumerator FX_GoldWin()
    {
        lerpState += 1;
        StartCoroutine(Lerp_PlayerCol(lerpState, goldCol));
        particles.startColor = goldCol;
        particles.startLifetime = 0.3f;
        particles.startSpeed = 200;
        yield return new WaitForSeconds(0.2f);
        particles.Emit(40);
    }

    /// <summary>
    /// Fades the base colour from white to the target, then back to white. Each step waits 0.05 s.
    /// lerpCount goes up by 0.2 on the way in and by 0.1 on the way out, stopping once it passes 1,
    /// so the fade takes about 0.35 s in and 0.6 s out. Color.Lerp clamps steps past 1. Both loops
    /// exit early once a newer FX call has increased lerpState.
    /// </summary>
    IEnumerator Lerp_PlayerCol(int lerpID, Color colChange)
    {
        ResetLerp();
        ResetLerpCol();
        while (lerped == false && lerpID == lerpState)
        {
            yield return new WaitForSeconds(0.05f);
            playerBaseRend.material.color = Color.Lerp(lerpCol, colChange, lerpCount);
            if (lerpCount > 1) lerped = true; else lerpCount += 0.2f;
        }
        ResetLerp();
        while (lerped == false && lerpID == lerpState)
        {
            yield return new WaitForSeconds(0.05f);
            playerBaseRend.material.color = Color.Lerp(colChange, lerpCol, lerpCount);
            if (lerpCount > 1) lerped = true; else lerpCount += 0.1f;
        }
        ResetLerpCol();
    }

    /// <summary>
    /// Sets lerpCol to white before each fade, overriding any value assigned to it, and shows
    /// white.
    /// </summary>
    void ResetLerpCol()
    {
        lerpCol = Color.white;
        playerBaseRend.material.color = lerpCol;
    }

    /// <summary>
    /// Restarts a fade phase: lerpCount back to 0 and the done flag cleared.
    /// </summary>
    void ResetLerp()
    {
        lerped = false;
        lerpCount = 0.0f;
    }
}
