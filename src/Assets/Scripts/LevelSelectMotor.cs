/*
 * Drives a horizontal level-select camera. It reads saved progress from PlayerPrefs to decide how
 * far right the camera may scroll and can play an eased pan to a newly reached limit once per
 * level. After that it turns keyboard, mouse-drag or touch input into a damped velocity that
 * scrolls the camera between 0 and that limit. Init starts the SetMaxLimit coroutine (unless a
 * SpeedRun key exists) and then calls SetStart, and loaded must be set through AllowRun before the
 * pan or any input handling proceeds. The loaded, allow1, allow2, unlockAllow and playCamAnimation
 * flags together gate Update. Per-pack dictionaries map a level key to an (x, y) pair read as
 * camera start and right-hand limit, and the Control_ methods swap the instantiated world, then
 * rerun SetStart and the background colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects camObj to carry a Camera component, which SetBGColor reads; the post-pan highlight also
/// needs a LevelSelect_RaySense component on this same GameObject.
/// </summary>
public class LevelSelectMotor : MonoBehaviour {

    /// <summary>
    /// Presence flags read once in Init from the SpeedRun, NoCutscene and EndCutscene PlayerPrefs
    /// keys; only whether each key exists matters, not its stored value.
    /// </summary>
    bool speedRun, noCutScene, endScene;
    /// <summary>
    /// Set only by AllowRun; both Update's gate and the wait loop in SetMaxLimit depend on it.
    /// </summary>
    bool loaded = false;

    // STOP
	bool allow1 = false, allow2 = false;
    // ALlow manipulation
    public GameObject normalBase, ratioBase;
    /// <summary>
    /// Extra switch on Update's gate; when false, all input handling and MoveCam stop regardless of
    /// the other flags.
    /// </summary>
    public bool unlockAllow = true;

    // Camer stuff
    public GameObject camObj;
    /// <summary>
    /// Signed scroll speed; MoveCam adds camVelocity / slower to the camera x on every gated frame,
    /// so positive values move right. Example: 6 moves the camera 2 units per frame.
    /// </summary>
    public float camVelocity = 0;
    /// <summary>
    /// Camera x as left by the last MoveCam; the drag handlers compare it with maxLimit to stop
    /// adding rightward speed at the edge.
    /// </summary>
    float camPosX = 0;
    /// <summary>
    /// Only the sign matters: ChangeVelocity subtracts camSpeed when it is positive and adds
    /// camSpeed when it is negative, and it is not cleared when input stops.
    /// </summary>
    float camDir = 0;
    /// <summary>
    /// Per-frame multiplier used by DecrementVelocity; ten idle frames leave 0.8^10, about 11%, of
    /// the speed.
    /// </summary>
    float dampen = 0.8f;
    /// <summary>
    /// Magnitude given to camDir by keys and drags; because ChangeVelocity reads only the sign of
    /// camDir, this size has no further effect on speed.
    /// </summary>
    float camInitSpeed = 10;
    /// <summary>
    /// Above this absolute speed, ChangeVelocity scales velocity by 0.9 before adding camSpeed, so
    /// this acts as a soft cap rather than a hard clamp.
    /// </summary>
    float camMaxSpeed = 40;
    /// <summary>
    /// Step that ChangeVelocity adds or removes per call; holding a key for 60 frames builds about
    /// 18 units of velocity from rest.
    /// </summary>
    float camSpeed = 0.3f;
    /// <summary>
    /// Pan length in seconds for SetMaxLimit; elapsed time divided by this value gives the 0..1
    /// input to curveSoft.
    /// </summary>
    float camAnimSpeed = 1.2f;
    /// <summary>
    /// Divisor in MoveCam that turns velocity into per-frame displacement.
    /// </summary>
    float slower = 3f;
    /// <summary>
    /// Right-hand scroll bound. It defaults to 200 when no progress key is found, and SetStart and
    /// SetMaxLimit otherwise replace it with the y of a played level's entry.
    /// </summary>
    float maxLimit = 200;
    /// <summary>
    /// camStart is the x of the chosen level entry. camEnd keeps its earlier value when SetStart
    /// finds no matching LevelType/LevelLoad key, because only camStart is reset there.
    /// </summary>
    float camStart = 0, camEnd = 0;
    /// <summary>
    /// Set by SetMaxLimit when a reached level has no A_ key; while true, Update does nothing, and
    /// SetMaxLimit sets it back to false only under noCutScene.
    /// </summary>
    public bool playCamAnimation = false;
    /// <summary>
    /// Holds the A_ key written for the last level whose pan was queued.
    /// </summary>
    string camAnimationKey = string.Empty;

    /// <summary>
    /// Sampled with normalized time 0..1 and used as the Lerp factor; Vector3.Lerp clamps that
    /// factor to 0..1, so the pan cannot pass maxLimit.
    /// </summary>
    public AnimationCurve curveSoft;

    public enum GameType { MainGame, Seasonal }
    /// <summary>
    /// Keys CamBG_Colours and selects which CamPos dictionary SetStart and SetMaxLimit read;
    /// Seasonal_Christmas2016 has no CamPos dictionary, so it falls back to the 0..200 range.
    /// </summary>
    public enum LoadWorld { MainGame_Pack1, MainGame_Pack2, MainGame_Pack3, MainGame_Pack4, MainGame_Pack5, MainGame_Pack6, Seasonal_Christmas2016 }

    /// <summary>
    /// Read and changed only by Control_NextGame and Control_PreviousGame.
    /// </summary>
    public GameType gameType = GameType.MainGame;
    /// <summary>
    /// Current pack: it chooses the position dictionary and background colour, and the Control_
    /// methods change it.
    /// </summary>
    public LoadWorld camMode = LoadWorld.MainGame_Pack1;

    /// <summary>
    /// Source of the world prefabs that the Control_ methods instantiate at the origin.
    /// </summary>
    public LevelSelect_Worlds worlds;
    /// <summary>
    /// Live world instance; after a pan, its direct children are searched by name for the level to
    /// highlight.
    /// </summary>
    public GameObject currentWorld;

    /// <summary>
    /// Added to every Pack1 value from MainGame_Bas1_D's y onward, so MainGame_Level1_1 becomes
    /// (852, 1086). The Pack1 dictionary is built when the component is created, so changing this
    /// static afterwards does not move existing entries.
    /// </summary>
    public static int offset = 122;
    // BG Color of Cam View
    public Dictionary<LoadWorld,Color> CamBG_Colours = new Dictionary<LoadWorld, Color>()
    {
        { LoadWorld.MainGame_Pack1, new Color(0.46f,0.133f,0.573f)  },
        { LoadWorld.MainGame_Pack2, new Color(0.38f,0.09f,0.04f)    },
        { LoadWorld.MainGame_Pack3, new Color(0f,0.071f,0.78f)      },
        { LoadWorld.MainGame_Pack4, new Color(0.38f,0.09f,0.04f)    },
        { LoadWorld.MainGame_Pack5, new Color(0.38f,0.09f,0.04f)    },
        { LoadWorld.MainGame_Pack6, new Color(0.38f,0.09f,0.04f)    },
        { LoadWorld.Seasonal_Christmas2016,new Color(0f,0.706f,0.267f)    }
    };

    // Camera Positions
    public Dictionary<string,Vector2> CamPos_MainGame_Pack1 = new Dictionary<string,Vector2>() {
        {   "MainGame_Tut1_1", new Vector2(200, 200)    },
        {   "MainGame_Bas1_A", new Vector2(200, 307)    },
        {   "MainGame_Tut1_2", new Vector2(307, 307)    },
        {   "MainGame_Bas1_B", new Vector2(307, 412)    },
        {   "MainGame_Tut1_3", new Vector2(412, 412)    },
        {   "MainGame_Bas1_C", new Vector2(412, 533)    },
        {   "MainGame_Tut1_4", new Vector2(533, 533)    },
        {   "MainGame_Bas1_D", new Vector2(533, 730 + offset)  },
        {   "MainGame_Level1_1", new Vector2(730 + offset,  964 + offset)},
        {   "MainGame_Level1_2", new Vector2(964 + offset,  1020 + offset)},
        {   "MainGame_Level1_3", new Vector2(1020 + offset, 1080 + offset)},
        {   "MainGame_Level1_4", new Vector2(1080 + offset, 1157 + offset)},
        {   "MainGame_Level1_5", new Vector2(1157 + offset, 1190 + offset)},
        {   "MainGame_Level1_6", new Vector2(1190 + offset, 1235 + offset)},
        {   "MainGame_Level1_7", new Vector2(1235 + offset, 1334 + offset)},
        {   "MainGame_Level1_8", new Vector2(1334 + offset, 1412 + offset)},
        {   "MainGame_Level1_9", new Vector2(1412 + offset, 1515 + offset)},
        {   "MainGame_Level1_10", new Vector2(1515 + offset, 1627 + offset)},
        {   "MainGame_Level1_11", new Vector2(1627 + offset, 1839 + offset)},
        {   "MainGame_Level1_12", new Vector2(1839 + offset, 2185 + offset)},
        {   "MainGame_Level1_13", new Vector2(2185 + offset, 2416 + offset)},
        {   "MainGame_Level1_14", new Vector2(2416 + offset, 2593 + offset)},
        {   "MainGame_Level1_15", new Vector2(2593 + offset, 2933 + offset)},
        {   "MainGame_Level1_16", new Vector2(2933 + offset, 3285 + offset)},
        {   "MainGame_Level1_17", new Vector2(3285 + offset, 3539 + offset)},
        {   "MainGame_Level1_18", new Vector2(3539 + offset, 3778 + offset)},
        {   "MainGame_Level1_19", new Vector2(3778 + offset, 3908 + offset)},
        {   "MainGame_Level1_20", new Vector2(3908 + offset, 4120 + offset)}
    };
    /// <summary>
    /// Entries whose x equals y, such as MainGame_Level2_6 at (1215, 1215), put start and limit at
    /// the same spot, so reaching them does not widen the scroll range past the previous entry's y.
    /// </summary>
    public Dictionary<string,Vector2> CamPos_MainGame_Pack2 = new Dictionary<string,Vector2>() {
        {   "MainGame_Tut2_1", new Vector2(200, 200)    },
        {   "MainGame_Bas2_A", new Vector2(200, 300)    },
        {   "MainGame_Tut2_2", new Vector2(300, 300)    },
        {   "MainGame_Bas2_B", new Vector2(300, 677)    },
        {   "MainGame_Level2_1", new Vector2(677, 823)  },
        {   "MainGame_Level2_2", new Vector2(823, 957)  },
        {   "MainGame_Level2_3", new Vector2(957, 1035)  },
        {   "MainGame_Level2_4", new Vector2(1035, 1125)  },
        {   "MainGame_Level2_5", new Vector2(1125, 1215)  },
        {   "MainGame_Level2_6", new Vector2(1215, 1215)  },
        {   "MainGame_Level2_7", new Vector2(1215, 1215)  },
        {   "MainGame_Level2_8", new Vector2(1215, 1291)  },
        {   "MainGame_Level2_9", new Vector2(1291, 1350)  },
        {   "MainGame_Level2_10", new Vector2(1350, 1441)  },
        {   "MainGame_Level2_11", new Vector2(1441, 1441)  },
        {   "MainGame_Level2_12", new Vector2(1441, 1598)  },
        {   "MainGame_Level2_13", new Vector2(1598, 1689)  },
        {   "MainGame_Level2_14", new Vector2(1689, 1794)  },
        {   "MainGame_Level2_15", new Vector2(1794, 1879)  },
        {   "MainGame_Level2_16", new Vector2(1879, 1994)  },
        {   "MainGame_Level2_17", new Vector2(1994, 2185)  },
        {   "MainGame_Level2_18", new Vector2(2185, 2377)  },
        {   "MainGame_Level2_19", new Vector2(2377, 2511)  },
        {   "MainGame_Level2_20", new Vector2(2511, 2710)  }
    };
    /// <summary>
    /// MainGame_Level3_11 to MainGame_Level3_14 all share 1671, so reaching any of them leaves the
    /// limit at 1671.
    /// </summary>
    public Dictionary<string,Vector2> CamPos_MainGame_Pack3 = new Dictionary<string,Vector2>() {
        {   "MainGame_Tut3_1", new Vector2(184, 184)    },
        {   "MainGame_Bas3_A", new Vector2(184, 590)    },
        {   "MainGame_Level3_1", new Vector2(590, 810)  },
        {   "MainGame_Level3_2", new Vector2(810, 930)  },
        {   "MainGame_Level3_3", new Vector2(930, 1085)  },
        {   "MainGame_Level3_4", new Vector2(1085, 1085)  },
        {   "MainGame_Level3_5", new Vector2(1085, 1237)  },
        {   "MainGame_Level3_6", new Vector2(1237, 1302)  },
        {   "MainGame_Level3_7", new Vector2(1302, 1415)  },
        {   "MainGame_Level3_8", new Vector2(1415, 1415)  },
        {   "MainGame_Level3_9", new Vector2(1415, 1486)  },
        {   "MainGame_Level3_10", new Vector2(1486, 1671)  },
        {   "MainGame_Level3_11", new Vector2(1671, 1671)  },
        {   "MainGame_Level3_12", new Vector2(1671, 1671)  },
        {   "MainGame_Level3_13", new Vector2(1671, 1671)  },
        {   "MainGame_Level3_14", new Vector2(1671, 1671)  },
        {   "MainGame_Level3_15", new Vector2(1671, 1895)  },
        {   "MainGame_Level3_16", new Vector2(1895, 2154)  },
        {   "MainGame_Level3_17", new Vector2(2154, 2351)  },
        {   "MainGame_Level3_18", new Vector2(2351, 2614)  },
        {   "MainGame_Level3_19", new Vector2(2614, 2763)  },
        {   "MainGame_Level3_20", new Vector2(2763, 3011)  }
    };
    /// <summary>
    /// Packs 4 to 6 hold only two entries each, so their limit can reach at most 300.
    /// </summary>
    public Dictionary<string,Vector2> CamPos_MainGame_Pack4 = new Dictionary<string,Vector2>() {
        {   "MainGame_Tut4_1", new Vector2(200, 200)    },
        {   "MainGame_Bas4_A", new Vector2(200, 300)    }
    };
    public Dictionary<string,Vector2> CamPos_MainGame_Pack5 = new Dictionary<string,Vector2>() {
        {   "MainGame_Tut5_1", new Vector2(200, 200)    },
        {   "MainGame_Bas5_A", new Vector2(200, 300)    }
    };
    public Dictionary<string,Vector2> CamPos_MainGame_Pack6 = new Dictionary<string,Vector2>() {
        {   "MainGame_Tut6_1", new Vector2(200, 200)    },
        {   "MainGame_Bas6_A", new Vector2(200, 300)    }
    };

    /// <summary>
    /// Reassigned after each touch is handled, so deltas are measured from the previous touch
    /// position.
    /// </summary>
    Touch touch_init;
    /// <summary>
    /// Overwritten at the end of every PC-branch Update, so drag deltas measure motion since the
    /// previous frame rather than since the press.
    /// </summary>
    Vector3 mouse_init;
    /// <summary>
    /// Set on the first touch and never cleared by this code; until it is true, idle frames on
    /// mobile skip damping.
    /// </summary>
    bool touched = false;
    /// <summary>
    /// Previous position minus current position, so a positive x means the pointer moved left.
    /// </summary>
    float touch_deltaX, touch_deltaY;

    /// <summary>
    /// When true, the post-pan highlight of the current level is skipped.
    /// </summary>
    public bool pauseCutscene;

    /// <summary>
    /// Makes the first drag frame take its reference from the current pointer, so the first frame
    /// gives a zero delta instead of a jump.
    /// </summary>
    bool firstTouch = true;

    /// <summary>
    /// The coroutine started here runs synchronously up to its first yield, so its camStart,
    /// maxLimit and A_ key writes happen before SetStart. SetStart then overwrites camStart and
    /// maxLimit and sets both allow flags.
    /// </summary>
    public void Init()
    {
        SetBGColor();

        // Cleared so Update stays idle until SetStart turns the flags back on.
        allow1 = false;
		allow2 = false;

        speedRun = PlayerPrefs.HasKey("SpeedRun");
        noCutScene = PlayerPrefs.HasKey("NoCutscene");
        endScene = PlayerPrefs.HasKey("EndCutscene");

        // With a SpeedRun key the pan coroutine never starts, so no A_ keys are written, the
        // camera is placed only by SetStart, and NoCutscene is not deleted here.
        if (!speedRun)
        {
            StartCoroutine(SetMaxLimit(true));
        }

        SetStart();
    }

    public void AllowRun()
    {
        loaded = true;
    }

    // Initiates whatever variable is needed to start certain position
    void SetStart()
    {
        // atLeastOneDone records whether any W_ key matched; camStart is reset here but camEnd is
        // not.
        bool atLeastOneDone = false; camStart = 0;

        // ---------------------------------
        // Main Game - Pack 1
        if (camMode == LoadWorld.MainGame_Pack1)
        {
            // If has played the game, allow future cutscene travel
            foreach (string y in new List<string>(CamPos_MainGame_Pack1.Keys))
            {
                // Every key with a W_ pref overwrites maxLimit, so the last match in enumeration
                // wins. Example: if W_MainGame_Tut1_1 and W_MainGame_Bas1_A both exist and Bas1_A
                // is visited last, the limit becomes 307.
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // All or at least one have false
                    atLeastOneDone = true;

                    // Set max coordinates
                    maxLimit = CamPos_MainGame_Pack1[y].y;
                }
            }

            // Gather Camera Stop Info
            if (PlayerPrefs.HasKey("LevelType")
                && PlayerPrefs.HasKey("LevelLoad")
                && CamPos_MainGame_Pack1.ContainsKey(PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")))
            {
                // Start Position
                camStart = CamPos_MainGame_Pack1[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].x;
                // The lookup joins LevelType and LevelLoad with an underscore: LevelType MainGame
                // and LevelLoad Tut1_2 give MainGame_Tut1_2, so camStart and camEnd both become
                // 307. A key that is absent from the dictionary leaves camStart at 0.
                camEnd = CamPos_MainGame_Pack1[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].y;
            }
        }

        // Main Game - Pack 2
        if (camMode == LoadWorld.MainGame_Pack2)
        {
            // If has played the game, allow future cutscene travel
            foreach (string y in new List<string>(CamPos_MainGame_Pack2.Keys))
            {
                // Pack 2 follows the same rule as Pack 1: the last played entry sets the limit.
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // All or at least one have false
                    atLeastOneDone = true;

                    // Set max coordinates
                    maxLimit = CamPos_MainGame_Pack2[y].y;
                }
            }

            // Gather Camera Stop Info
            if (PlayerPrefs.HasKey("LevelType")
                && PlayerPrefs.HasKey("LevelLoad")
                && CamPos_MainGame_Pack2.ContainsKey(PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")))
            {
                // Start Position
                camStart = CamPos_MainGame_Pack2[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].x;
                camEnd = CamPos_MainGame_Pack2[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].y;
            }
        }

        // Main Game - Pack 3
        if (camMode == LoadWorld.MainGame_Pack3)
        {
            // If has played the game, allow future cutscene travel
            foreach (string y in new List<string>(CamPos_MainGame_Pack3.Keys))
            {
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // All or at least one have false
                    atLeastOneDone = true;

                    // Set max coordinates
                    maxLimit = CamPos_MainGame_Pack3[y].y;
                }
            }

            // Gather Camera Stop Info
            if (PlayerPrefs.HasKey("LevelType")
                && PlayerPrefs.HasKey("LevelLoad")
                && CamPos_MainGame_Pack3.ContainsKey(PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")))
            {
                // Start Position
                camStart = CamPos_MainGame_Pack3[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].x;
                camEnd = CamPos_MainGame_Pack3[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].y;
            }
        }

        // Main Game - Pack 4
        if (camMode == LoadWorld.MainGame_Pack4)
        {
            // If has played the game, allow future cutscene travel
            foreach (string y in new List<string>(CamPos_MainGame_Pack4.Keys))
            {
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // All or at least one have false
                    atLeastOneDone = true;

                    // Set max coordinates
                    maxLimit = CamPos_MainGame_Pack4[y].y;
                }
            }

            // Gather Camera Stop Info
            if (PlayerPrefs.HasKey("LevelType")
                && PlayerPrefs.HasKey("LevelLoad")
                && CamPos_MainGame_Pack4.ContainsKey(PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")))
            {
                // Start Position
                camStart = CamPos_MainGame_Pack4[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].x;
                camEnd = CamPos_MainGame_Pack4[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].y;
            }
        }

        // Main Game - Pack 5
        if (camMode == LoadWorld.MainGame_Pack5)
        {
            // If has played the game, allow future cutscene travel
            foreach (string y in new List<string>(CamPos_MainGame_Pack5.Keys))
            {
                // Packs 4 to 6 hold only Tut and Bas keys, so a LevelLoad naming any other level
                // leaves camStart at 0.
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // All or at least one have false
                    atLeastOneDone = true;

                    // Set max coordinates
                    maxLimit = CamPos_MainGame_Pack5[y].y;
                }
            }

            // Gather Camera Stop Info
            if (PlayerPrefs.HasKey("LevelType")
                && PlayerPrefs.HasKey("LevelLoad")
                && CamPos_MainGame_Pack5.ContainsKey(PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")))
            {
                // Start Position
                camStart = CamPos_MainGame_Pack5[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].x;
                camEnd = CamPos_MainGame_Pack5[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].y;
            }
        }

        // Main Game - Pack 6
        if (camMode == LoadWorld.MainGame_Pack6)
        {
            // If has played the game, allow future cutscene travel
            foreach (string y in new List<string>(CamPos_MainGame_Pack6.Keys))
            {
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // All or at least one have false
                    atLeastOneDone = true;

                    // Set max coordinates
                    maxLimit = CamPos_MainGame_Pack6[y].y;
                }
            }

            // Gather Camera Stop Info
            if (PlayerPrefs.HasKey("LevelType")
                && PlayerPrefs.HasKey("LevelLoad")
                && CamPos_MainGame_Pack6.ContainsKey(PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")))
            {
                // Start Position
                camStart = CamPos_MainGame_Pack6[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].x;
                camEnd = CamPos_MainGame_Pack6[PlayerPrefs.GetString("LevelType") + "_" + PlayerPrefs.GetString("LevelLoad")].y;
            }
        }

        // If no processing done...
        if (!atLeastOneDone)
        {
            // Falls back to the smallest range when no W_ key exists for this pack, or when
            // camMode is the seasonal world, which has no block here.
            maxLimit = 200;
        }

        // Re-enables Update's gate; the Control_ methods rely on this after clearing both flags.
        allow1 = true;
        // Under SpeedRun or NoCutscene, the camera jumps to camEnd when EndCutscene exists and to
        // camStart otherwise, keeping its y and z.
        allow2 = true;

        // If Speedrun
        if(speedRun || noCutScene)
        {
            // Check where to stop
            if (endScene) { camObj.transform.position = new Vector3(camEnd, camObj.transform.position.y, camObj.transform.position.z); }
            else { camObj.transform.position = new Vector3(camStart, camObj.transform.position.y, camObj.transform.position.z); }
        }
    }

    /// <summary>
    /// Coroutine that derives camStart and maxLimit from W_ and A_ keys, places the camera, waits
    /// for loaded, then sets allow2 at once or pans to maxLimit. After a pan and 0.4 s it takes
    /// LevelLoad's text after the first underscore (Level1_5 gives 5) unless NoCutscene or
    /// pauseCutscene applies. It then finds the currentWorld child named Tut, Basic or Level plus
    /// that text and runs RunLevelHit on that child's Progress child; a LevelLoad without an
    /// underscore makes the [1] index throw. NoCutscene is deleted last.
    /// </summary>
    IEnumerator SetMaxLimit(bool startMode)
    {
        // Set when any W_ key matches; if none is found, the range drops to 0..200 further down.
        bool foundAlready = false;

        camStart = 0;

        // Level type :: Main Game - Pack 1
        if (camMode == LoadWorld.MainGame_Pack1)
        {
            // CHeck if world has been played before
            foreach (string y in new List<string>(CamPos_MainGame_Pack1.Keys))
            {
                // If the world was played before
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // Flag
                    foundAlready = true;

                    // World Start and Stops
                    camStart = CamPos_MainGame_Pack1[y].x;
                    // Trace: W_ keys exist for Tut1_1 and Bas1_A, with an A_ key only for Tut1_1.
                    // Tut1_1 gives camStart 200 and limit 200. Bas1_A gives camStart 200 and limit
                    // 307 and, lacking an A_ key, queues a pan from 200 to 307.
                    maxLimit = CamPos_MainGame_Pack1[y].y;

                    // Reach the end
                    if (PlayerPrefs.HasKey("A_" + y))
                    {
                        // An existing A_ key means this limit was already revealed, so the camera
                        // starts at the limit with no pan.
                        camStart = maxLimit;
                    }
                    else
                    {
                        // Flag the Cam Animation to play
                        playCamAnimation = true;
                        // Written and saved before the pan plays, so a level's pan is queued at
                        // most once, even if noCutScene cancels it or the scene closes mid-pan.
                        PlayerPrefs.SetInt("A_" + y, 1);
                        PlayerPrefs.Save();

                        // Flag key store for unlocking
                        camAnimationKey = "A_" + y;
                    }
                }

                // Start over from the beginning
                if (PlayerPrefs.GetInt("W_MainGame_1") == 2)
                {
                    // This check runs for every key, played or not. With W_MainGame_1 equal to 2,
                    // the loop ends with camStart 0 and the limit at the last entry visited, for
                    // example 4242 (4120 + 122) if MainGame_Level1_20 comes last. GetInt returns 0
                    // for an absent key.
                    camStart = 0;
                    maxLimit = CamPos_MainGame_Pack1[y].y;
                }
            }
        }

        // Level type :: Main Game - Pack 2
        if (camMode == LoadWorld.MainGame_Pack2 && foundAlready == false)
        {
            // CHeck if world has been played before
            foreach (string y in new List<string>(CamPos_MainGame_Pack2.Keys))
            {
                // If the world was played before
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // Flag
                    foundAlready = true;

                    // World Start and Stops
                    camStart = CamPos_MainGame_Pack2[y].x;
                    maxLimit = CamPos_MainGame_Pack2[y].y;

                    // Reach the end
                    if (PlayerPrefs.HasKey("A_" + y))
                    {
                        camStart = maxLimit;
                    }
                    else
                    {
                        // Flag the Cam Animation to play
                        playCamAnimation = true;
                        PlayerPrefs.SetInt("A_" + y, 1);
                        PlayerPrefs.Save();

                        // Flag key store for unlocking
                        camAnimationKey = "A_" + y;
                    }
                }

                // Start over from the beginning
            if (PlayerPrefs.GetInt("W_MainGame_2") == 2)
                {
                    // Same reset as Pack 1, keyed on W_MainGame_2.
                    camStart = 0;
                    maxLimit = CamPos_MainGame_Pack2[y].y;
                }
            }
        }

        // Level type :: Main Game - Pack 3
        if (camMode == LoadWorld.MainGame_Pack3 && foundAlready == false)
        {
            // CHeck if world has been played before
            foreach (string y in new List<string>(CamPos_MainGame_Pack3.Keys))
            {
                // If the world was played before
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // Flag
                    foundAlready = true;

                    // World Start and Stops
                    camStart = CamPos_MainGame_Pack3[y].x;
                    maxLimit = CamPos_MainGame_Pack3[y].y;

                    // Reach the end
                    if (PlayerPrefs.HasKey("A_" + y))
                    {
                        camStart = maxLimit;
                    }
                    else
                    {
                        // Flag the Cam Animation to play
                        playCamAnimation = true;
                        PlayerPrefs.SetInt("A_" + y, 1);
                        PlayerPrefs.Save();

                        // Flag key store for unlocking
                        camAnimationKey = "A_" + y;
                    }
                }

                // Start over from the beginning
            if (PlayerPrefs.GetInt("W_MainGame_3") == 2)
                {
                    camStart = 0;
                    maxLimit = CamPos_MainGame_Pack3[y].y;
                }
            }
        }

        // Level type :: Main Game - Pack 4
        if (camMode == LoadWorld.MainGame_Pack4 && foundAlready == false)
        {
            // CHeck if world has been played before
            foreach (string y in new List<string>(CamPos_MainGame_Pack4.Keys))
            {
                // If the world was played before
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // Flag
                    foundAlready = true;

                    // World Start and Stops
                    camStart = CamPos_MainGame_Pack4[y].x;
                    maxLimit = CamPos_MainGame_Pack4[y].y;

                    // Reach the end
                    if (PlayerPrefs.HasKey("A_" + y))
                    {
                        camStart = maxLimit;
                    }
                    else
                    {
                        // Flag the Cam Animation to play
                        playCamAnimation = true;
                        PlayerPrefs.SetInt("A_" + y, 1);
                        PlayerPrefs.Save();

                        // Flag key store for unlocking
                        camAnimationKey = "A_" + y;
                    }
                }

                // Start over from the beginning
            if (PlayerPrefs.GetInt("W_MainGame_4") == 2)
                {
                    camStart = 0;
                    maxLimit = CamPos_MainGame_Pack4[y].y;
                }
            }
        }

        // Level type :: Main Game - Pack 5
        if (camMode == LoadWorld.MainGame_Pack5 && foundAlready == false)
        {
            // CHeck if world has been played before
            foreach (string y in new List<string>(CamPos_MainGame_Pack5.Keys))
            {
                // If the world was played before
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // Flag
                    foundAlready = true;

                    // World Start and Stops
                    camStart = CamPos_MainGame_Pack5[y].x;
                    maxLimit = CamPos_MainGame_Pack5[y].y;

                    // Reach the end
                    if (PlayerPrefs.HasKey("A_" + y))
                    {
                        camStart = maxLimit;
                    }
                    else
                    {
                        // Flag the Cam Animation to play
                        playCamAnimation = true;
                        PlayerPrefs.SetInt("A_" + y, 1);
                        PlayerPrefs.Save();

                        // Flag key store for unlocking
                        camAnimationKey = "A_" + y;
                    }
                }

                // Start over from the beginning
            if (PlayerPrefs.GetInt("W_MainGame_5") == 2)
                {
                    // Same reset as Pack 1, keyed on W_MainGame_5.
                    camStart = 0;
                    maxLimit = CamPos_MainGame_Pack5[y].y;
                }
            }
        }

        // Level type :: Main Game - Pack 6
        if (camMode == LoadWorld.MainGame_Pack6 && foundAlready == false)
        {
            // CHeck if world has been played before
            foreach (string y in new List<string>(CamPos_MainGame_Pack6.Keys))
            {
                // If the world was played before
                if (PlayerPrefs.HasKey("W_" + y))
                {
                    // Flag
                    foundAlready = true;

                    // World Start and Stops
                    camStart = CamPos_MainGame_Pack6[y].x;
                    maxLimit = CamPos_MainGame_Pack6[y].y;

                    // Reach the end
                    if (PlayerPrefs.HasKey("A_" + y))
                    {
                        camStart = maxLimit;
                    }
                    else
                    {
                        // Flag the Cam Animation to play
                        playCamAnimation = true;
                        PlayerPrefs.SetInt("A_" + y, 1);
                        PlayerPrefs.Save();

                        // Flag key store for unlocking
                        camAnimationKey = "A_" + y;
                    }
                }

                // Start over from the beginning
            if (PlayerPrefs.GetInt("W_MainGame_6") == 2)
                {
                    camStart = 0;
                    maxLimit = CamPos_MainGame_Pack6[y].y;
                }
            }
        }

        // If nothing was played before
        if (!foundAlready)
        {
            // No played level: the camera starts at the left edge with the default limit of 200.
            camStart = 0;
            maxLimit = 200;
        }

        // Cancels the pan, but the A_ key saved above stays.
        if (noCutScene)
        {
            playCamAnimation = false;
        }

        // Set Animation
        if (playCamAnimation) { SetRatioOn(); }

        // Keeps y and z, unlike MoveCam, which writes 0 for both.
        camObj.transform.position = new Vector3(camStart, camObj.transform.position.y, camObj.transform.position.z);

        // MOVE ON
        allow1 = true;

        // Wait until loaded
        while (!loaded)
            yield return new WaitForSeconds(0.1f);

        // If animate is to be played
        if (playCamAnimation){

            // Seconds elapsed in the pan.
            float camAnimSpeedCurve = 0;

            // Coordinates
            Vector3 start = camObj.transform.position;
            // The target is read after the wait, so it uses maxLimit as it stands then, including
            // a value SetStart wrote after this coroutine first yielded.
            Vector3 end = new Vector3(
                maxLimit,
                camObj.transform.position.y,
                camObj.transform.position.z
            );

            // Animating
            while (camAnimSpeedCurve < camAnimSpeed)
            {
                // Elapsed time divided by 1.2 is eased by curveSoft; at 0.6 s the camera sits at
                // fraction curveSoft(0.5) of the way from start to end.
                camObj.transform.position = Vector3.Lerp(start, end, curveSoft.Evaluate(camAnimSpeedCurve/camAnimSpeed));

                // Advanced after the move, so the first frame shows the curve evaluated at 0.
                camAnimSpeedCurve += Time.deltaTime;

                // Ends early if the camera lands exactly on the end; pushing the counter past
                // camAnimSpeed both exits the loop and meets the check that follows it.
                if (camObj.transform.position == end)
                {
                    camAnimSpeedCurve = camAnimSpeed + 1;
                }

                // One pan step per rendered frame.
                yield return null;
            }

            // If hitted the end
            if(camAnimSpeedCurve >= camAnimSpeed)
            {
                // Hit the end
                camObj.transform.position = end;

                // Move on
                allow2 = true;
            }
            
            // Hit teh play Area
            camObj.transform.position = new Vector3(maxLimit, camObj.transform.position.y, camObj.transform.position.z);

            // Wait
            yield return new WaitForSeconds(0.4f);

            // Look for the progress object 
            if (!PlayerPrefs.HasKey("NoCutscene") && !pauseCutscene)
            {
                // Extract the string for green light thun
                string lvl = PlayerPrefs.GetString("LevelLoad").Split('_')[1];

            // Find the Level to cut scene
            foreach (Transform x in currentWorld.transform)
                {
                    // If mme is the same as tut object's name
                    if ((x.name == "Tut" + lvl && PlayerPrefs.GetString("LevelLoad").Contains("Tut"))
                        || (x.name == "Basic" + lvl && PlayerPrefs.GetString("LevelLoad").Contains("Bas"))
                        || (x.name == "Level" + lvl && PlayerPrefs.GetString("LevelLoad").Contains("Level")))
                    {
                        // Loop inside that gam eobject for progress
                        foreach (Transform y in x)
                        {
                            // If name appropriate
                            if (y.name == "Progress")
                            {
                                // Lighten Current Level
                                StartCoroutine(GetComponent<LevelSelect_RaySense>().RunLevelHit(y.gameObject, y.GetComponent<MeshRenderer>()));
                            }
                        }
                    }
                }
            }
        }
        // If animate is not to be played
        else
        {
            // Move on
            allow2 = true;
        }

        // Clear Temp
        PlayerPrefs.DeleteKey("NoCutscene");
    }

    /// <summary>
    /// Called only when a pan is queued; it deactivates normalBase and activates ratioBase.
    /// </summary>
    void SetRatioOn()
    {
        normalBase.SetActive(false);
        ratioBase.SetActive(true);
    }
	
	/// <summary>
	/// Input handling and MoveCam run only when every gate holds; while blocked, velocity is
	/// neither damped nor applied, so it resumes at its old value.
	/// </summary>
	void Update () {

        // Only proceed when all adjustments are made
		if(loaded && allow1 && allow2 && unlockAllow && !playCamAnimation)
        {
            /* INPUT MANAGEMENT */

            if (Application.platform == RuntimePlatform.WindowsPlayer
                || Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.OSXPlayer
                || Application.platform == RuntimePlatform.OSXEditor)  // If PC or Mac
            {
                // Direction
                if (Input.GetKeyDown(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
                {
                    // A or Left sets a positive camDir, which ChangeVelocity turns into falling
                    // velocity and a leftward scroll; D or Right does the opposite. A is checked
                    // with GetKeyDown, but camDir persists, so holding A keeps its direction.
                    camDir = camInitSpeed;
                }
                if (Input.GetKeyDown(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
                {
                    camDir = -camInitSpeed;
                }

                // Change Velocity
                if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.RightArrow))
                {
                    // Each held frame moves velocity by 0.3; if both directions are held, the
                    // D/Right assignment comes second and sets the direction.
                    ChangeVelocity();
                }

                // Decrement Velocity
                if (!Input.GetKey(KeyCode.D) && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.LeftArrow) && !Input.GetKey(KeyCode.RightArrow))
                {
                    // Runs on every frame with no key held, including mouse-drag frames, so drag
                    // velocity is damped by 0.8 before each new drag increment.
                    DecrementVelocity();
                }

                if (Input.GetMouseButton(0))
                {
                    // Register Init
                    if (firstTouch) { mouse_init = Input.mousePosition; firstTouch = false; }

                    // mouse_init is last frame's position, so this is the per-frame drag distance:
                    // moving 30 px left gives +30.
                    touch_deltaX = mouse_init.x - Input.mousePosition.x;
                    touch_deltaY = mouse_init.y - Input.mousePosition.y;

                    if (touch_deltaX > 0)
                    {
                        Debug.Log("going left by "+touch_deltaX);

                        // Dragging left pushes the camera right: 30 px adds 30 / 3 = 10 to
                        // velocity, then ChangeVelocity adds 0.3 more.
                        camDir = -camInitSpeed;
                        camVelocity += touch_deltaX / (touch_deltaX != 0 ? 3 : 1);

                        // Change Velocity
                        ChangeVelocity();

                        // Uses last frame's camPosX; at the right edge, further leftward drags
                        // stop building speed.
                        if (camPosX >= maxLimit)
                        {
                            camVelocity = 0;
                        }
                    }
                    else if (touch_deltaX < 0)
                    {
                        // Mirror case: dragging right adds a negative delta / 3 and scrolls left;
                        // MoveCam zeroes velocity at 0, so no edge check is made here.
                        camDir = camInitSpeed;
                        camVelocity += touch_deltaX / (touch_deltaX != 0 ? 3 : 1);

                        // Change Velocity
                        ChangeVelocity();
                    }
                }
                else
                {
                    // Releasing the button re-arms firstTouch, so the next press starts from a
                    // zero delta.
                    firstTouch = true;
                }

                mouse_init = Input.mousePosition;
            }

            // Touch drags divide by 6, so a touch drag pushes half as hard as a mouse drag of the
            // same pixel length.
            if (Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.touchCount > 0)
                {
                    // With several touches, touch_init is updated after each one, so a later
                    // touch's delta is measured against the touch handled just before it in the
                    // same frame.
                    foreach (Touch x in Input.touches)
                    {
                        touched = true;

                        // Began, Ended and Canceled phases re-arm firstTouch instead of moving the
                        // camera.
                        if (x.phase == TouchPhase.Moved || x.phase == TouchPhase.Stationary)
                        {
                            // Register Init
                            if (firstTouch) { touch_init = x; firstTouch = false; }

                            touch_deltaX = touch_init.position.x - x.position.x;
                            touch_deltaY = touch_init.position.y - x.position.y;

                            if (touch_deltaX > 0)
                            {
                                camDir = -camInitSpeed;
                                camVelocity += touch_deltaX / (touch_deltaX != 0 ? 6 : 1);

                                // Change Velocity
                                ChangeVelocity();

                                if (camPosX >= maxLimit)
                                {
                                    camVelocity = 0;
                                }
                            }
                            else if (touch_deltaX < 0)
                            {
                                camDir = camInitSpeed;
                                camVelocity += touch_deltaX / (touch_deltaX != 0 ? 6 : 1);

                                // Change Velocity
                                ChangeVelocity();
                            }
                        }
                        else
                        {
                            firstTouch = true;
                        }

                        touch_init = x;
                    }
                }

                // Undo Controlling
                else if (Input.touchCount == 0 && touched)
                {
                    // On mobile, damping runs only when no finger is down; on PC it depends on
                    // keys, not the mouse.
                    DecrementVelocity();
                }        
            }

            // Runs on every gated frame on every platform; on platforms not listed above, no input
            // changes velocity.
            MoveCam();
        }
	}

    /// <summary>
    /// Moves the camera 70 units per mode step: mode 1 lowers x by 70 and mode -1 raises it by 70.
    /// It bypasses MoveCam, so neither the 0 floor nor maxLimit applies.
    /// </summary>
    void RunTest(int mode)
    {
        // Get current cam Pos
        Vector3 temp = camObj.transform.position;

        // Calculate
        temp.x -= (mode * 70);

        // Set Cam Position
        camObj.transform.position = temp;
    }

    /// <summary>
    /// Soft-caps, then nudges velocity. With camDir negative, 50 becomes 45 and then 45.3, while 20
    /// simply becomes 20.3.
    /// </summary>
    void ChangeVelocity()
    {
        // Restrict
        if (Mathf.Abs(camVelocity) > camMaxSpeed) { camVelocity *= 0.9f; }

        if (camDir > 0)
        {
            camVelocity -= camSpeed;
        }
        else if (camDir < 0)
        {
            camVelocity += camSpeed;
        }
    }

    void DecrementVelocity()
    {
        // Velocity decays geometrically toward 0 without reaching it exactly.
        camVelocity *= dampen;
    }

    /// <summary>
    /// Reads the transform rather than camPosX, so moves made by SetStart, the pan or RunTest are
    /// picked up. It writes 0 for y and z.
    /// </summary>
    void MoveCam()
    {
        camPosX = camObj.transform.position.x;
        // Example: x at 500 with velocity 6 gives 502.
        camPosX += camVelocity / slower;

        /// REGULATE CAM CONTROL

        // Left
        if (camPosX < 0)
        {
            // The left edge stops dead, with position and velocity both set to 0.
            camPosX = 0;
            camVelocity = 0;
        }

        ///? Right
        if (camPosX > maxLimit) {

            // The right edge bounces: velocity is capped at 10, then reversed and halved, so 25
            // becomes -5 and the next frame moves 5/3 left.
            camPosX = maxLimit;

            // Vel
            if (Application.platform == RuntimePlatform.WindowsPlayer
                || Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.OSXPlayer
                || Application.platform == RuntimePlatform.OSXEditor) // If PC
            {
                if (camVelocity > 10) { camVelocity = 10; }

                camVelocity *= -0.5f;
            }
            // Vel
            if (Application.platform == RuntimePlatform.Android
                || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // The mobile branch applies the same bounce; on any other platform the position is
                // clamped but velocity is left as is.
                if (camVelocity > 10) { camVelocity = 10; }

                camVelocity *= -0.5f;
            }
        }

        // Set Cam Position
        camObj.transform.position = new Vector3(camPosX, 0, 0);
    }

    /** Control **/
    // Control Next Pack
    void Control_NextPack()
    {
        {
            // Cleared first so Update is idle during the switch; SetStart below sets both flags
            // back to true.
            allow1 = false;
			allow2 = false;

            // Only the Pack1 to Pack2 step swaps worlds; from any other pack, only SetStart and
            // the colour rerun.
            if (camMode == LoadWorld.MainGame_Pack1)
            {
                // Unity defers Destroy to the end of the frame, so the old and new worlds coexist
                // briefly.
                Destroy(currentWorld);

                camMode = LoadWorld.MainGame_Pack2;
                currentWorld = (GameObject)Instantiate(worlds.MainGame_Pack2, new Vector3(0, 0, 0), Quaternion.identity);
            }

            // SetStart runs here rather than SetMaxLimit, so switching packs recomputes the range
            // but never queues a pan or writes A_ keys; the camera moves only under speedRun or
            // noCutScene.
            SetStart();

            // Runs after camMode changes, so the new pack's colour is used.
            SetBGColor();
        }
    }

    // Control Previous Pack
    void Control_PreviousPack()
    {
        {
            allow1 = false;
            allow2 = false;

            // Only the Pack2 to Pack1 step swaps worlds.
            if (camMode == LoadWorld.MainGame_Pack2)
            {
                Destroy(currentWorld);

                camMode = LoadWorld.MainGame_Pack1;
                currentWorld = (GameObject)Instantiate(worlds.MainGame_Pack1, new Vector3(0, 0, 0), Quaternion.identity);
            }

            SetStart();

            SetBGColor();
        }
    }

    // Control Next Game
    void Control_NextGame()
    {
        {
            allow1 = false;
            allow2 = false;

            if (gameType == GameType.MainGame)
            {
                Destroy(currentWorld);

                // The seasonal world has no CamPos dictionary, so the SetStart call below leaves
                // the range at 0 to 200.
                camMode = LoadWorld.Seasonal_Christmas2016;
                gameType = GameType.Seasonal;
                currentWorld = (GameObject)Instantiate(worlds.Seasonal_Christmas2016, new Vector3(0, 0, 0), Quaternion.identity);
            }

            SetStart();

            SetBGColor();
        }
    }

    // Control Previous Game
    void Control_PreviousGame()
    {
        {
            allow1 = false;
            allow2 = false;

            if (gameType == GameType.Seasonal)
            {
                Destroy(currentWorld);

                // Returning from the seasonal world always lands on Pack1, whatever pack was shown
                // before.
                camMode = LoadWorld.MainGame_Pack1;
                gameType = GameType.MainGame;
                currentWorld = (GameObject)Instantiate(worlds.MainGame_Pack1, new Vector3(0, 0, 0), Quaternion.identity);
            }

            SetStart();

            SetBGColor();
        }
    }

    // COlor control
    void SetBGColor()
    {
        // All seven LoadWorld values have a colour, so this lookup succeeds for each; an enum
        // value without an entry would throw KeyNotFoundException.
        camObj.GetComponent<Camera>().backgroundColor = CamBG_Colours[camMode];
    }
}
