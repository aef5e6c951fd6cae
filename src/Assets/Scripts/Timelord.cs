/*
 * Runs the turn logic of a grid puzzle, where tiles are keyed by "x,y" strings and each holds four
 * ints whose first is the tile type. CheckBoundaries builds a verdict for each of the four
 * neighbours of pos into ControlMap, and CalculateMove then reads that verdict to step the player,
 * advance the turn, age the visited-tile counters in TileLife, and play sounds, trails and death
 * or win handling. Stepping onto a rewind button sets the Rewinding state, and AwaitPlayer starts
 * the Rewinding coroutine once the player's animation is reported finished. Rewinding walks turn
 * back through the positions stored in PlayerTurns_Pos. Init needs MapData to hold the start
 * position, and CheckBoundaries_First must run before the first move so that ControlMap is filled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Timelord : MonoBehaviour
{
    /// <summary>
    /// The Direction value is cast to float and stored as the second component of TileLife entries,
    /// with None as 0 through Down as 4.
    /// </summary>
    public enum Direction { None, Left, Right, Up, Down };
    public enum NextControl { Nothing, Movement, Movement_RewindButton, Movement_Breakhole, Disabled, Disabled_QBlock, Death_Flattened, Death_Grilled, Death_GrilledRewind, Death_Red, Death_RedWhite };
    public enum GameState { Play, Rewinding, Paused, Death, Win };
    public Direction playerDir = Direction.None;
    /// <summary>
    /// Holds Movement_Breakhole for the one move that steps onto a breakhole, because nextMove
    /// itself is turned into plain Movement.
    /// </summary>
    public NextControl nextMove;
    public NextControl nextMove2;
    /// <summary>
    /// Copied from nextMove2 at the end of each move, so the breakhole flag survives exactly one
    /// further move and suppresses that move's trail.
    /// </summary>
    public NextControl lastMove = NextControl.Nothing;

    public bool loaded = false;
    public bool updatingTiles = false;
    public bool won = false;
    public bool redMode = false;
    public bool redDeath = false;
    public int levelID;
    public Color levelCol;
    /// <summary>
    /// Type of the tile the player just left; GetCurrentData saves it before reloading CurrentData,
    /// and sound and trail choices read it.
    /// </summary>
    public int prevTileType = 1;

    /// <summary>
    /// Keyed by "x,y" built from float coordinates; GetCurrentData reads the first four ints, where
    /// index 0 is the tile type and index 1 is used as the rewind step count.
    /// </summary>
    public Dictionary<string, List<int>> MapData = new Dictionary<string, List<int>>();
    public List<int> CurrentData = new List<int>();
    /// <summary>
    /// Verdicts for the four neighbours only; it is cleared and refilled on every CheckBoundaries
    /// call.
    /// </summary>
    public Dictionary<string, NextControl> CoordsAccept = new Dictionary<string, NextControl>();
    public Dictionary<Direction, NextControl> ControlMap = new Dictionary<Direction, NextControl>();
    /// <summary>
    /// Per visited tile, component 0 is a counter set to 0 when the tile is first left, lowered by
    /// one each forward turn and raised by one each rewind step, and component 1 is the exit
    /// direction.
    /// </summary>
    public Dictionary<Vector2, Vector2> TileLife = new Dictionary<Vector2, Vector2>();
    public Dictionary<Vector2, TileRun> TilesUpdate = new Dictionary<Vector2, TileRun>();
    public Dictionary<Vector2, TileMotor_5> GrillTilesUpdate = new Dictionary<Vector2, TileMotor_5>();
    /// <summary>
    /// Component x is a phase offset and y is the current on/off state, recomputed as (overallTurns
    /// + x) % 2 in UpdateTiles.
    /// </summary>
    public Dictionary<Vector2, Vector2> GrillTileStates = new Dictionary<Vector2, Vector2>();
    /// <summary>
    /// Component x is fixed and y is recomputed as x minus turn; a Q block is only walkable while y
    /// equals 1, for example x 5 at turn 4.
    /// </summary>
    public Dictionary<Vector2, Vector2> QBlockStates = new Dictionary<Vector2, Vector2>();
    public Dictionary<Vector2, TileMotor_6> QBlockTilesUpdate = new Dictionary<Vector2, TileMotor_6>();
    /// <summary>
    /// Cleared on each move and then given prevPos only when that tile gets its first TileLife
    /// entry.
    /// </summary>
    public List<Vector2> NewTiles = new List<Vector2>();
    /// <summary>
    /// Tiles already counted for goals and gold, so revisiting a tile never counts it twice.
    /// </summary>
    public List<Vector2> NewTilesCurrent = new List<Vector2>();
    /// <summary>
    /// Position the player stood on at each turn index, written before stepping so Rewinding can
    /// restore it.
    /// </summary>
    public Dictionary<int, Vector2> PlayerTurns_Pos = new Dictionary<int, Vector2>();


    public GameState gameState = GameState.Play;
    public GameState prevGameState = GameState.Play;

    public PlayerMotor player;
    public GameControls controls;
    public CameraMotor cam;
    public TexAssigner texAssign;

    public GameWin gameWin;
    public ProgressGUI gui;
    public MSGMotor msg;

    public AmbienceController ambCtrl;
    public AmbienceController ambCtrl2;
    public LevelOrder order;
    public SoundGen sounder;

    public GameObject Trail;
    /// <summary>
    /// Keys are "x y Direction", so the same edge walked the same way makes only one trail, while
    /// the opposite direction makes its own.
    /// </summary>
    public List<string> TrailCreated = new List<string>();
    public List<TrailMotor> TrailUpdate = new List<TrailMotor>();

    /// <summary>
    /// AwaitPlayer treats a value of 5 or more as the end of the move animation and resets it to 0.
    /// </summary>
    public int animationFinished = 0;
    /// <summary>
    /// turn goes back during rewinds, while overallTurns only grows, which keeps grill phases
    /// advancing.
    /// </summary>
    public int turn = 0;
    public int overallTurns = 0;
    /// <summary>
    /// maxTurn is the highest turn reached and minTurn the lowest reached by rewinding, which can
    /// go below zero.
    /// </summary>
    public int maxTurn = 0;
    public int minTurn = 0;
    public int rewindLeft = 0;

    public Vector2 pos = new Vector2(0.0f, 0.0f);
    public Vector2 prevPos = new Vector2(0.0f, 0.0f);

    public TextMesh rewindNum_1;
    public TextMesh rewindNum_2;

    public int goalAmount;
    public int goalCurrent = 0;
    public int goldAmount;
    public int goldCurrent = 0;
    public int goldTotal = 0;

    public Color Col_gold;
    public Color Col_green;
    public int randomCol;

    bool soundOn;
    bool isCredits;

    /// <summary>
    /// Setting loaded lets Update start checking for a win; the start tile is counted for goals and
    /// gold before being marked visited, so with a goal amount of 0 this call already declares a
    /// win.
    /// </summary>
    public void Init()
    {
        gameState = GameState.Play;
        prevGameState = gameState;
        loaded = true;
        GetCol();
        GetCurrentData();
        CollectProgress();
        CheckProgress();
        NewTilesCurrent.Add(pos);
        gui.RefreshTime(turn, maxTurn, minTurn);
        gui.SetGUICol(levelCol);
        // A stored Sound_Off value of 1 mutes all sounds and haptics; being in the credits level
        // only suppresses the breakhole sounds.
        soundOn = PlayerPrefs.GetInt("Sound_Off") == 1 ? false : true;
        isCredits = PlayerPrefs.GetString("LevelLoad") == "Credits" ? true : false;
    }

    void GetCol()
    {
        if (PlayerPrefs.GetString("Mod_ThemePack") == "Robotic")
            levelCol = Color.grey;

        // Random.Range with ints excludes the maximum, so the offset is 1 to 12 and only shifts
        // the rainbow colour cycle.
        randomCol = Random.Range(1, 13);
    }

    /// <summary>
    /// Same as CheckBoundaries but also tells the player the first verdicts are ready.
    /// </summary>
    public void CheckBoundaries_First()
    {
        CheckBoundaries();
        player.Received();
    }

    public void CheckBoundaries()
    {
        // Tiles are refreshed first so that grill and Q-block states reflect the current turn
        // before neighbours are judged against them.
        UpdateTiles();
        CoordsAccept.Clear();
        
        // Checks left, right, then down and up; the four keys are always distinct, so the Add
        // calls into the cleared CoordsAccept never collide.
        for (int i = -1; i <= 1; i += 2)
            CheckBoundaries_Type(i, 0);
        for (int i = -1; i <= 1; i += 2)
            CheckBoundaries_Type(0, i);

        CheckBoundaries_Map();
    }

    /// <summary>
    /// Judges one neighbour at offset (x, y) from pos. Any position missing from MapData or any
    /// type not listed stays Disabled.
    /// </summary>
    void CheckBoundaries_Type(int x, int y)
    {
        NextControl chosen = NextControl.Disabled;
        Vector2 check = new Vector2(x + pos.x, y + pos.y);

        if (MapData.ContainsKey(check.x + "," + check.y))
        { 
            switch(MapData[check.x + "," + check.y][0])
            {
                case 1:
                    // A visited tile is deadly unless its counter is above 1, which only happens
                    // after rewinds raise it; an unvisited tile is always walkable.
                    if (TileLife.ContainsKey(check))
                    {
                        if (TileLife[check][0] <= 1)
                            chosen = NextControl.Death_Flattened;
                        else
                            chosen = NextControl.Movement;
                    }
                    else
                        chosen = NextControl.Movement;
                break;
                case 2:
                    if (TileLife.ContainsKey(check))
                    {
                        if (TileLife[check][0] <= 1)
                            chosen = NextControl.Death_Flattened;
                        else
                            chosen = NextControl.Movement;
                    }
                    else
                        chosen = NextControl.Movement;
                break;
                case 3:
                    if (TileLife.ContainsKey(check))
                    {
                        if (TileLife[check][0] <= 1)
                            chosen = NextControl.Death_Flattened;
                        else
                            chosen = NextControl.Movement;
                    }
                    else
                        chosen = NextControl.Movement;
                break;
                // A rewind button kills on any TileLife entry, whatever the counter, so each
                // button can only be used once along a timeline.
                case 4:
                    if (TileLife.ContainsKey(check))
                        chosen = NextControl.Death_Flattened;
                    else
                        chosen = NextControl.Movement_RewindButton;
                break;
                case 5:
                    if (TileLife.ContainsKey(check))
                    {
                        if (TileLife[check][0] <= 1)
                            chosen = NextControl.Death_Flattened;
                        else
                            chosen = NextControl.Movement;
                    }
                    else
                        chosen = NextControl.Movement;

                    // Requires a GrillTilesUpdate entry for every type 5 tile; an active grill
                    // overrides the flattened or movement verdict above.
                    if (GrillTilesUpdate[check].reverseState == 1)
                        chosen = NextControl.Death_Grilled;
                break;
                case 6:
                    if (TileLife.ContainsKey(check))
                    {
                        if (TileLife[check][0] <= 1)
                            chosen = NextControl.Death_Flattened;
                        else
                            chosen = NextControl.Movement;
                    }
                    else
                        chosen = NextControl.Movement;
                    
                    // With x 5, only turn 4 gives y 1; at any other turn the block refuses entry
                    // without killing.
                    if (QBlockStates[check].y != 1)
                        chosen = NextControl.Disabled_QBlock;
                break;
                case 7:
                    // Breakholes ignore TileLife, so they are enterable whatever their counter.
                    chosen = NextControl.Movement_Breakhole;
                break;
                case 8:
                    if (TileLife.ContainsKey(check))
                        chosen = NextControl.Death_Flattened;
                    else
                        chosen = NextControl.Movement;

                    // Entering a red tile whose redState is 0 while the current tile's redState is
                    // false kills; both tiles need TilesUpdate entries.
                    if (TilesUpdate[check].GetComponent<TileMotor_8>().redState == 0 && !TilesUpdate[pos].redState)
                        chosen = NextControl.Death_RedWhite;
                break;
            }
        }
        else
        {
            chosen = NextControl.Disabled;
        }
        
        // Uses the same float-to-string format as MapData, so at pos (2,3) the keys are "1,3",
        // "3,3", "2,2" and "2,4".
        CoordsAccept.Add(check.x + "," + check.y, chosen);
    }

    /// <summary>
    /// Rebuilds its keys from pos with the same string format; a mismatch with CoordsAccept keys
    /// would throw.
    /// </summary>
    void CheckBoundaries_Map()
    {
        ControlMap.Clear();
        ControlMap.Add(Direction.Left, CoordsAccept[(pos.x - 1f) + "," + pos.y]);
        ControlMap.Add(Direction.Right, CoordsAccept[(pos.x + 1f) + "," + pos.y]);
        ControlMap.Add(Direction.Up, CoordsAccept[pos.x + "," + (pos.y + 1f)]);
        ControlMap.Add(Direction.Down, CoordsAccept[pos.x + "," + (pos.y - 1f)]);
    }

    /// <summary>
    /// A move is ignored unless the state is Play, so input during a rewind, death or win does
    /// nothing.
    /// </summary>
    public void CalculateMove(Direction dir)
    {
        Debug.Log("moving in " + dir);
        
        playerDir = dir;
        if (gameState == GameState.Play)
        {
            nextMove = ControlMap[dir];
            prevPos = pos;

            // Converted to Movement so the player steps onto the button; the rewind itself starts
            // later from AwaitPlayer when the animation ends.
            if (nextMove == NextControl.Movement_RewindButton)
            {
                gameState = GameState.Rewinding; prevGameState = gameState;
                nextMove = NextControl.Movement;
            }

            if (nextMove == NextControl.Movement_Breakhole)
            {
                nextMove2 = nextMove;
                nextMove = NextControl.Movement;
            }

            // Disabled moves keep the position and turn but still play the thump, refresh the
            // camera, recompute neighbours and animate the refusal.
            if (nextMove != NextControl.Disabled && nextMove != NextControl.Disabled_QBlock)
            {
                // Records the tile being left at the current turn index, before turn is
                // incremented.
                PlayerTurns_Pos[turn] = new Vector2(pos.x, pos.y);

                switch (dir)
                {
                    case Direction.Right:
                        pos.x = pos.x + 1;
                        break;
                    case Direction.Left:
                        pos.x = pos.x - 1;
                        break;
                    case Direction.Up:
                        pos.y = pos.y + 1;
                        break;
                    case Direction.Down:
                        pos.y = pos.y - 1;
                        break;
                }

                // For example moving at turn 3 stores the old position at key 3, makes turn 4 and
                // raises maxTurn to 4 if it was lower.
                turn++;
                overallTurns++;
                if (turn > maxTurn)
                    maxTurn = turn;
                
                GetCurrentData();
                // Goal and gold counting happen only on the first visit to a tile.
                if (!NewTilesCurrent.Contains(pos))
                {
                    CollectProgress();
                    CheckProgress();
                    NewTilesCurrent.Add(pos);
                }

                // Keys are copied first because assigning into a Dictionary while enumerating its
                // Keys would throw.
                List<Vector2> posKeys = new List<Vector2>(TileLife.Keys);
                foreach (Vector2 v2 in posKeys)
                {
                    Vector2 temp = TileLife[v2];
                    temp[0]--;
                    TileLife[v2] = temp;
                }

                NewTiles.Clear();
                // Aging happens before this Add, so a freshly left tile starts at 0 and only older
                // tiles drop below it.
                if (!TileLife.ContainsKey(prevPos))
                {
                    TileLife.Add(prevPos, new Vector2(0, (float)playerDir));
                    NewTiles.Add(prevPos);
                    if (prevTileType == 1)
                    {
                        if (soundOn)
                        {
                            sounder.Play(SoundGen.SoundMode.Character_MoveCreate);
                            StartCoroutine(HapticDelay(iOSHapticFeedback.iOSFeedbackType.ImpactMedium, 0.12f));
                        }
                    }
                    else
                    {
                        if (soundOn)
                        {
                            sounder.Play(SoundGen.SoundMode.Character_Move);
                            StartCoroutine(HapticDelay(iOSHapticFeedback.iOSFeedbackType.ImpactLight, 0.12f));
                        }
                    }

                    if(prevTileType == 7 && soundOn && !isCredits)
                        sounder.Play(SoundGen.SoundMode.Platform_Breakhole);

                }
                else
                {
                    if (soundOn)
                    {
                        sounder.Play(SoundGen.SoundMode.Character_Move);
                        StartCoroutine(HapticDelay(iOSHapticFeedback.iOSFeedbackType.ImpactLight, 0.12f));
                    }
                }

                // Plays on every move off a breakhole, whether or not the tile was already in
                // TileLife.
                if (prevTileType == 7 && soundOn && !isCredits)
                    sounder.Play(SoundGen.SoundMode.Platform_BreakholeDrop);

                if (prevTileType == 5 && soundOn)
                    sounder.Play(SoundGen.SoundMode.Platform_Grill);

                // Arrival effects play only on tiles with no TileLife entry, so stepping back onto
                // a visited gold tile does not repeat them.
                if (!TileLife.ContainsKey(pos))
                {
                    if (CurrentData[0] == 3)
                    {
                        if (soundOn)
                        {
                            StartCoroutine(sounder.PlayDelay(SoundGen.SoundMode.Platform_Gold, 0.2f));
                            StartCoroutine(HapticDelay(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy, 0.1f));
                        }
                        StartCoroutine(player.FX_GoldCollect());
                    }

                    if (CurrentData[0] == 4 && soundOn)
                        StartCoroutine(HapticDelay(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy, 0.1f));

                    if (CurrentData[0] == 8 && soundOn)
                    { 
                            sounder.Play(SoundGen.SoundMode.Platform_Red); 
                    }
                }
            }

            if (soundOn)
                sounder.Play(SoundGen.SoundMode.Character_Thump);

            foreach (TrailMotor tm in TrailUpdate)
                if (tm.GetComponent<MeshRenderer>().isVisible)
                    tm.RefreshTrail();

            cam.Move(pos);
            gui.RefreshTime(turn, maxTurn, minTurn);
            CheckBoundaries();
            CalculateSet(dir);
            StartCoroutine(AwaitPlayer());

            // Death is decided from the verdict taken from ControlMap before this move's
            // CheckBoundaries, so it reflects the tile just entered.
            if (nextMove == NextControl.Death_Flattened || nextMove == NextControl.Death_Grilled || nextMove == NextControl.Death_Red || nextMove == NextControl.Death_RedWhite)
            {
                gameState = GameState.Death;
                prevGameState = gameState;
                msg.deathType = nextMove;
                msg.GameLost();
            }

            // No trail is drawn while rewinding, when leaving or just after a breakhole, on
            // refused moves or on grill and red deaths; a flattening death still leaves one.
            if(gameState != GameState.Rewinding && lastMove != NextControl.Movement_Breakhole && nextMove2 != NextControl.Movement_Breakhole && nextMove != NextControl.Death_Grilled && nextMove != NextControl.Death_Red && nextMove != NextControl.Death_RedWhite && nextMove != NextControl.Disabled && nextMove != NextControl.Disabled_QBlock && prevTileType != 7)
            {
                string trailRun = "" + prevPos.x + " " + prevPos.y + " " + dir;
                if (!TrailCreated.Contains(trailRun))
                {
                    TrailCreated.Add(trailRun);

                    if(PlayerPrefs.GetString("Mod_ThemePack") != "Minimal")
                        CreateTrail(prevPos.x, prevPos.y, dir);
                }
            }

            // redMode lasts a single move, set again only when the new tile is type 8.
            if (redMode)
                redMode = false;
            
            // TilesUpdate must hold an entry for every reachable position or this lookup throws.
            if (TilesUpdate[new Vector2(pos.x, pos.y)].type == 8)
            {
                // redState is read before PressRed runs, and redBlock marks the tile so a later
                // rewind onto it kills.
                redMode = TilesUpdate[new Vector2(pos.x, pos.y)].redState;
                TilesUpdate[new Vector2(pos.x, pos.y)].PressRed();
                TilesUpdate[new Vector2(pos.x, pos.y)].redBlock = true;
            }
            lastMove = nextMove2;
            nextMove2 = NextControl.Nothing;

            player.allowInput = true;
        }
    }

    /// <summary>
    /// The updatingTiles flag is raised for the duration of the refresh. Only tiles with a TileLife
    /// entry and a visible child named "&lt;PlatformTile&gt;" get UpdateTile.
    /// </summary>
    void UpdateTiles()
    {
        updatingTiles = true;
        foreach (Vector2 key in TilesUpdate.Keys)
        {
            if (TileLife.ContainsKey(TilesUpdate[key].coords))
            {
                foreach (Transform child in TilesUpdate[key].transform)
                {
                    if (child.name == "<PlatformTile>" && child.GetComponent<MeshRenderer>().isVisible)
                        TilesUpdate[key].UpdateTile();
                }
            }
        }

        if (GrillTileStates.Count > 0)
        {
            List<Vector2> grillKeys = new List<Vector2>(GrillTileStates.Keys);
            foreach (Vector2 gt in grillKeys)
            {
                // The state alternates with overallTurns; with x 1 at overallTurns 4 it is 1, and
                // at overallTurns 5 it is 0.
                Vector2 grillTemp = new Vector2(GrillTileStates[gt].x, ((overallTurns + GrillTileStates[gt].x) % 2));
                GrillTileStates[gt] = grillTemp;
                GrillTilesUpdate[gt].RefreshGrill(grillTemp);
            }
        }

        if (GrillTilesUpdate.Count > 0)
        {
            foreach (Vector2 key in GrillTilesUpdate.Keys)
            {
                foreach (Transform child in GrillTilesUpdate[key].transform)
                {
                    if (child.name == "<PlatformTile>" && child.GetComponent<MeshRenderer>().isVisible)
                        GrillTilesUpdate[key].RefreshTile();
                }
            }
        }

        if (QBlockStates.Count > 0)
        {
            List<Vector2> qKeys = new List<Vector2>(QBlockStates.Keys);
            foreach (Vector2 gt in qKeys)
            {
                // Recomputed from turn, so rewinding moves Q blocks back to earlier states too.
                Vector2 qTemp = new Vector2(QBlockStates[gt].x, QBlockStates[gt].x - turn);
                QBlockStates[gt] = qTemp;
                QBlockTilesUpdate[gt].RefreshQBlock(qTemp);
            }
        }

        if (QBlockTilesUpdate.Count > 0)
        {
            foreach (Vector2 key in QBlockTilesUpdate.Keys)
            {
                foreach (Transform child in QBlockTilesUpdate[key].transform)
                {
                    if (child.name == "<PlatformTile>" && child.GetComponent<MeshRenderer>().isVisible)
                        QBlockTilesUpdate[key].RefreshTile();
                }
            }
        }
        updatingTiles = false;
    }

    /// <summary>
    /// Type 1 tiles count as goals and type 3 tiles as gold.
    /// </summary>
    void CollectProgress()
    {
        if (CurrentData[0] == 1)
            goalCurrent++;
        if (CurrentData[0] == 3)
            goldCurrent++;
    }

    /// <summary>
    /// Refreshes the GUI on every call, whether or not the goal is reached.
    /// </summary>
    void CheckProgress()
    {
        if (goalCurrent >= goalAmount)
        {
            gameState = GameState.Win;
            prevGameState = gameState;
            // Collecting all gold gives 3, even when the level has none; otherwise the count is
            // capped at 2, so 4 of 5 gives 2 and 1 of 3 gives 1.
            if (goldAmount == goldCurrent)
                goldTotal = 3;
            else
            { 
                goldTotal = goldCurrent;
                if (goldTotal >= 3)
                    goldTotal = 2;
            }

            gameWin.Win(goldTotal);
        }
        gui.RefreshGoal(goalAmount, goalCurrent, goldAmount, goldCurrent);
    }

    /// <summary>
    /// The pos key must exist in MapData with at least four ints, otherwise the lookups throw.
    /// </summary>
    void GetCurrentData()
    {
        if(CurrentData.Count > 0)
             prevTileType = CurrentData[0];
        CurrentData.Clear();
        CurrentData.Add(MapData[pos.x + "," + pos.y][0]);
        CurrentData.Add(MapData[pos.x + "," + pos.y][1]);
        CurrentData.Add(MapData[pos.x + "," + pos.y][2]);
        CurrentData.Add(MapData[pos.x + "," + pos.y][3]);
    }

    /// <summary>
    /// Polls every 0.1 seconds until the feedback flag is cleared; if it is already false on entry,
    /// no rewind is started.
    /// </summary>
    IEnumerator AwaitPlayer()
    {
        while (player.awaitingFeedback)
        {
            // Only this branch clears the flag here, so the loop continues until animationFinished
            // reaches 5.
            if (animationFinished >= 5)
            {
                player.awaitingFeedback = false;
                animationFinished = 0;
                if (gameState == GameState.Rewinding)
                    StartCoroutine(Rewinding());
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Walks turn back by CurrentData[1] steps, one per playerRewindSpeed seconds, restoring
    /// positions and raising TileLife counters to match.
    /// </summary>
    IEnumerator Rewinding()
    {
        // Stores the button tile at the current turn and marks it in TileLife, which makes it
        // deadly to re-enter.
        PlayerTurns_Pos[turn] = new Vector2(pos.x, pos.y);
        TileLife.Add(pos, new Vector2(0, (float)playerDir));
        int rewindNum = CurrentData[1];
        rewindLeft = rewindNum;
        sounder.Play(SoundGen.SoundMode.Platform_Time);
        msg.RewindParticleOn();

        // Grill phases run on overallTurns, which does not go back, so an odd step count flips
        // their parity relative to turn while an even count leaves it unchanged.
        if (rewindNum % 2 != 0 && GrillTileStates.Count > 0)
        {
            List<Vector2> grillKeys = new List<Vector2>(GrillTileStates.Keys);
            foreach (Vector2 gt in grillKeys)
                GrillTilesUpdate[gt].ReverseGrill();
        }

        // With rewindNum 3 at turn 10, turns become 9, 8 and 7, and the counter shows 3, 2 and 1.
        for (int i = 0; i < rewindNum; i++)
        {
            if (PlayerPrefs.GetString("Mod_ThemePack") == "Robotic")
                player.transform.localRotation = Quaternion.Euler(0, i * 45, 0);

            rewindNum_1.text = rewindLeft.ToString();
            rewindNum_2.text = rewindNum_1.text;
            turn--;
            rewindLeft--;
            if (turn < minTurn)
                minTurn = turn;

            // A turn with no recorded position falls back to (0,0).
            if (!PlayerTurns_Pos.ContainsKey(turn))
                PlayerTurns_Pos[turn] = new Vector2(0f, 0f);

            player.Character_SetPosState(PlayerTurns_Pos[turn]);
            pos = PlayerTurns_Pos[turn];
            prevPos = PlayerTurns_Pos[turn];

            // The still vertical state is held for every step except the last and any step landing
            // on (0,0), which gets the end state instead.
            if (i < rewindNum - 1 && pos != new Vector2(0f, 0f))
                player.Character_SetVertState_Still(1f);
            else
                player.Character_SetVertState_Still_End();
            
            cam.MoveState(pos);
            gui.RefreshTime(turn, maxTurn, minTurn);

            if (soundOn)
            {
                sounder.Play(SoundGen.SoundMode.Character_Rewind);
                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
            }

            // Mirror of the forward aging in CalculateMove, raising each counter by one per step.
            List<Vector2> posKeys = new List<Vector2>(TileLife.Keys);
            foreach (Vector2 v2 in posKeys)
            {
                Vector2 temp = TileLife[v2];
                temp[0]++;
                TileLife[v2] = temp;
            }

            foreach (TrailMotor tm in TrailUpdate)
                if (tm.GetComponent<MeshRenderer>().isVisible)
                    tm.RefreshTrail();

            // Rewinding onto a tile marked by a red press ends the rewind at once with a red
            // death.
            if (TilesUpdate[pos].redBlock)
                redDeath = true;

            if (redDeath)
            {
                gameState = GameState.Death; prevGameState = gameState;
                msg.deathType = NextControl.Death_Red;
                msg.GameLost();
                player.Character_SetBelow();
                player.Character_SetVertState_Still_End();
                if (soundOn)
                    sounder.Play(SoundGen.SoundMode.Death_Red);
                break;
            }
            
            UpdateTiles();
            yield return new WaitForSeconds(controls.playerRewindSpeed);
        }

        // Resets the spin applied for the Robotic theme during the loop.
        player.transform.localRotation = Quaternion.Euler(0, 0, 0);

        // After a completed rewind, tiles and trails are refreshed and the neighbour verdicts
        // rebuilt before play resumes.
        if (gameState != GameState.Death)
        {
            rewindNum_1.text = string.Empty;
            rewindNum_2.text = rewindNum_1.text;

            foreach (Vector2 key in TilesUpdate.Keys)
            {
                if (TileLife.ContainsKey(TilesUpdate[key].coords))
                {
                    foreach (Transform child in TilesUpdate[key].transform)
                    {
                        if (child.name == "<PlatformTile>" && child.GetComponent<MeshRenderer>().isVisible)
                            TilesUpdate[key].UpdateTile();
                    }
                }
            }

            foreach (TrailMotor tm in TrailUpdate)
                if (tm.GetComponent<MeshRenderer>().isVisible)
                    tm.RefreshTrail();

            GetCurrentData();
            CheckBoundaries();
            gameState = GameState.Play;

            // A grill that is active where the rewind ends kills even though no move was made.
            if(GrillTilesUpdate.ContainsKey(pos))
            { 
                if(GrillTilesUpdate[pos].reverseState == 1)
                {
                    gameState = GameState.Death;
                    msg.deathType = NextControl.Death_Grilled;
                    msg.GameLost();
                    player.Character_SetVert(Direction.None, NextControl.Death_GrilledRewind);
                }
            }

            // Landing on a breakhole flags lastMove so the next move draws no trail, as it would
            // after stepping onto one.
            if (MapData[pos.x + "," + pos.y][0] == 7)
                lastMove = NextControl.Movement_Breakhole;

            player.awaitingFeedback = false;
            player.allowInput = true;
        }
        msg.RewindParticleOff();

        UpdateTiles();
        prevGameState = gameState;
    }

    /// <summary>
    /// Places one trail piece at the grid position scaled by tileSpacing, rotated by direction, and
    /// registers its TrailMotor so later refreshes reach it.
    /// </summary>
    void CreateTrail(float xPos, float yPos, Direction dir)
    {
        int scale = controls.tileSpacing;
        int dirB = 0;

        // Up, and None, keep the default rotation of 0 degrees.
        switch (dir)
        {
            case Direction.Right:
                dirB = 90;
                break;
            case Direction.Down:
                dirB = 180;
                break;
            case Direction.Left:
                dirB = 270;
                break;
        }

        GameObject trail = GameObject.Instantiate(Trail, new Vector3(xPos * scale, 0.8f, yPos * scale), Quaternion.Euler(0, dirB, 0));
        trail.GetComponent<TrailInit>().lord = this;
        trail.GetComponent<TrailInit>().redMode = redMode;
        trail.GetComponent<TrailMotor>().lord = this;
        // Takes turn after it was incremented, so this is the turn reached by the move.
        trail.GetComponent<TrailMotor>().turn = turn;
        trail.GetComponent<TrailInit>().StartRun();
        TrailUpdate.Add(trail.GetComponent<TrailMotor>());
    }

    void CalculateSet(Direction dir)
    {
        CalculateSet_Player(dir);
    }

    void CalculateSet_Player(Direction dir)
    {
        player.Character_Move(dir, nextMove);
        player.Character_SetVert(dir, nextMove);
    }

    /// <summary>
    /// Only plays a sound, with state passed as 1 or 0, and only when the player allows world
    /// toggling.
    /// </summary>
    public void ToggleWorld(bool state)
    {
        if(player.allowToggleWorld && soundOn)
            sounder.Play(SoundGen.SoundMode.Character_View, state ? 1 : 0);
    }

    /// <summary>
    /// The won flag makes the win sequence start only once, though gameState stays Win.
    /// </summary>
    void Update()
    {
        if (loaded)
        {
            if(gameState == GameState.Win && !won)
            {
                won = true;
                StartCoroutine(GameWin());
            }
            ChangeLevelCol();
        }
    }

    /// <summary>
    /// Only active with the RainbowTrail theme; the GUI colour is pushed only when the result
    /// differs from the last one.
    /// </summary>
    void ChangeLevelCol()
    {
        if (PlayerPrefs.GetString("Mod_ThemePack") == "RainbowTrail")
        {
            // Cycles through 12 colours as turn changes, with randomCol shifting the start; for
            // example turn 3 with randomCol 10 picks case 1.
            switch ((turn + randomCol) % 12)
            {
                case 0:
                    levelCol = new Color(0.4f, 0.8f, 1.0f);
                    break;
                case 1:
                    levelCol = new Color(0.4f, 0.7019608f, 1.0f);
                    break;
                case 2:
                    levelCol = new Color(0.7019608f, 0.4f, 1.0f);
                    break;
                case 3:
                    levelCol = new Color(1.0f, 0.4f, 1.0f);
                    break;
                case 4:
                    levelCol = new Color(1.0f, 0.4f, 0.7019608f);
                    break;
                case 5:
                    levelCol = new Color(1.0f, 0.4f, 0.4f);
                    break;
                case 6:
                    levelCol = new Color(1.0f, 0.7019608f, 0.4f);
                    break;
                case 7:
                    levelCol = new Color(1.0f, 1.0f, 0.4f);
                    break;
                case 8:
                    levelCol = new Color(0.7019608f, 1.0f, 0.4f);
                    break;
                case 9:
                    levelCol = new Color(0.4f, 1.0f, 0.4f);
                    break;
                case 10:
                    levelCol = new Color(0.4f, 1.0f, 0.7019608f);
                    break;
                case 11:
                    levelCol = new Color(0.4f, 1.0f, 1.0f);
                    break;
            }
            // Brightens the chosen colour, so components that were 1.0 end above 1.
            levelCol *= 1.2f;
            
            if(lastLevelCol != levelCol)
            {
                lastLevelCol = levelCol;
                gui.SetGUICol(levelCol);
            }
        }
    }

    Color lastLevelCol = new Color();

    /// <summary>
    /// Replays the remaining turns from turn up to maxTurn + 1, each one spaced by winPlaySpeed
    /// seconds.
    /// </summary>
    IEnumerator GameWin()
    {
        float winPlaySpeed = controls.winPlaySpeed;

        if (goldAmount == goldCurrent)
            StartCoroutine(player.FX_GoldWin());
        else
            StartCoroutine(player.FX_GreenWin());

        // With turn 4 and maxTurn 6, steps 4, 5 and 6 age and refresh tiles, and the extra step 7
        // only poses the player and refreshes trails.
        for (int i = turn; i <= maxTurn + 1; i++)
        {
            turn = i;
            if (turn <= maxTurn)
                gui.RefreshTime(turn, maxTurn, minTurn);

            player.Character_SetVert_Win();

            if (turn <= maxTurn)
            {
                List<Vector2> posKeys = new List<Vector2>(TileLife.Keys);
                foreach (Vector2 v2 in posKeys)
                {
                    Vector2 temp = TileLife[v2];
                    temp[0]--;
                    TileLife[v2] = temp;
                }

                foreach (Vector2 key in TilesUpdate.Keys)
                {
                    if (TileLife.ContainsKey(TilesUpdate[key].coords))
                    {
                        foreach (Transform child in TilesUpdate[key].transform)
                        {
                            if (child.name == "<PlatformTile>" && child.GetComponent<MeshRenderer>().isVisible)
                                TilesUpdate[key].UpdateTile();
                        }
                    }
                }

                if (GrillTilesUpdate.Count > 0)
                {
                    foreach (Vector2 key in GrillTilesUpdate.Keys)
                    {
                        foreach (Transform child in GrillTilesUpdate[key].transform)
                        {
                            if (child.name == "<PlatformTile>" && child.GetComponent<MeshRenderer>().isVisible)
                                GrillTilesUpdate[key].RefreshTile();
                        }
                    }
                }
            }

            foreach (TrailMotor tm in TrailUpdate)
                if (tm.GetComponent<MeshRenderer>().isVisible)
                    tm.RefreshTrail();

            yield return new WaitForSeconds(winPlaySpeed);
        }
    }

    /// <summary>
    /// Waits for the delay, then fires the given haptic type through the shared iOSHapticFeedback
    /// instance.
    /// </summary>
    IEnumerator HapticDelay(iOSHapticFeedback.iOSFeedbackType feedback, float delay)
    {
        yield return new WaitForSeconds(delay);
        iOSHapticFeedback.Instance.Trigger(feedback);
    }
}
