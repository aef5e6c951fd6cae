/*
 * Builds, edits and saves a tile-grid level. On Awake it reads one text file of tile lines from
 * persistent storage, places a fixed start tile at grid (0,0), and replays each line through
 * Paint, steering it by writing the tool, mode and ID into the shared toolControls before each
 * call. Paint also serves live editing: it snaps a position to an integer grid cell within
 * -40..40, clears that cell, then clones a tile five world units per cell apart, whose name
 * encodes its type and ID. CreatedTiles is the one record of what is placed, keyed by grid cell.
 * TestScene turns each tile's position and name back into a "y,x,type_id,sub_id" line, writes the
 * lines to both the editor and main-game files, and then asks the scene loader to start the test.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// None of the public references below is assigned in this class, and the methods use them
/// directly.
/// </summary>
public class Editor_Mapper : MonoBehaviour {

    /// <summary>
    /// Shared with the tool UI: Paint reads tool, toolMode and tool_ID from it on every call, so
    /// SetupTile and LoadData steer Paint by writing these fields first.
    /// </summary>
    public Editor_ToolSelect toolControls;
    /// <summary>
    /// Per-call copies of toolControls.tool and toolMode, taken at the start of Paint.
    /// </summary>
    Editor_ToolSelect.ToolType tool;
    Editor_ToolSelect.ToolMode toolMode;
    /// <summary>
    /// Prefab cloned for every tile. Paint calls GetComponent on existing tiles for MeshRenderer
    /// and Editor_TileAnim.
    /// </summary>
    public GameObject EditorTile;
    /// <summary>
    /// Prefab for the number label parented to Time and QBlock tiles; Paint reads a TextMesh and a
    /// MeshRenderer from it.
    /// </summary>
    public GameObject EditorNumber;

    public Editor_Textures tex;
    public Editor_SceneLoader sceneLoad;

    /// <summary>
    /// Maps a rounded grid cell (x, y) to the tile object placed there. Paint keeps at most one
    /// entry per cell, TestScene saves exactly these entries, and the start tile stays at (0,0)
    /// because no branch removes it.
    /// </summary>
    public Dictionary<Vector2, GameObject> CreatedTiles = new Dictionary<Vector2, GameObject>();

    /// <summary>
    /// Maps the part of a tile name before '_' or ',' to the type number written to the save file.
    /// StartTile and GoalTile both map to 1, so the start tile is saved as type 1 and reloads
    /// through the Goal tool.
    /// </summary>
    public Dictionary<string, int> TileType = new Dictionary<string, int>()
    {
        {"StartTile",1 },
        {"GoalTile",1 },
        {"PathTile",2 },
        {"GoldTile",3 },
        {"TimeTile",4 },
        {"GrillTile",5 },
        {"QBlockTile",6 },
        {"BreakholeTile",7 },
        {"RedZoneTile",8 }
    };

    /// <summary>
    /// Used on load to undo TileType: the leading number of a line's third field selects the tool.
    /// It has no entry for 0.
    /// </summary>
    public Dictionary<int, Editor_ToolSelect.ToolType> ToolImport = new Dictionary<int, Editor_ToolSelect.ToolType>()
    {
        {1, Editor_ToolSelect.ToolType.Goal },
        {2, Editor_ToolSelect.ToolType.Path },
        {3, Editor_ToolSelect.ToolType.Gold },
        {4, Editor_ToolSelect.ToolType.Time },
        {5, Editor_ToolSelect.ToolType.Grill },
        {6, Editor_ToolSelect.ToolType.QBlock },
        {7, Editor_ToolSelect.ToolType.Breakhole },
        {8, Editor_ToolSelect.ToolType.RedZone }
    };

    /// <summary>
    /// SetupTile looks up a line's fourth field here when that field's leading number is neither 0
    /// nor 3. The dictionary starts empty here.
    /// </summary>
    public Dictionary<int, Editor_ToolSelect.ToolType> SubToolImport = new Dictionary<int, Editor_ToolSelect.ToolType>();

    string levelName;
    /// <summary>
    /// Raw lines of the level file, one tile per line, read once in SetLoadData and replayed in
    /// LoadData.
    /// </summary>
    public string[] coordsData;
    /// <summary>
    /// Set by the first TestScene call, so later calls write nothing and do not start the test
    /// again.
    /// </summary>
    bool buttonPressed = false;

    /// <summary>
    /// True while LoadData replays the file. The Grill branch of Paint converts saved states only
    /// while it is set.
    /// </summary>
    bool loading = true;

    private void Awake()
    {
        // Order matters: LoadData walks coordsData, which SetLoadData fills.
        SetLoadData();
        LoadData();
    }

    /// <summary>
    /// Picks which of two saved copies to read. It takes the MainGame_ file when a GameObject named
    /// Temp exists, otherwise the LevelEditor_ file. Both live under persistentDataPath/LevelKeys
    /// and are named after the EditorLoad player preference.
    /// </summary>
    private void SetLoadData()
    {
        string type = "LevelEditor";
        if (GameObject.Find("Temp"))
        {
            type = "MainGame";
        }
        levelName = PlayerPrefs.GetString("EditorLoad") + ".txt";

        //create files if it doesn't exist
        if (!File.Exists(Application.persistentDataPath + "/LevelKeys/" + type + "_" + levelName))
        {
            // The folder is created on first use so that File.CreateText can open a path inside
            // it.
            if (!Directory.Exists(Application.persistentDataPath + "/LevelKeys/"))
                Directory.CreateDirectory(Application.persistentDataPath + "/LevelKeys/");

            // An empty file makes ReadAllLines return no lines, so a new level loads with only the
            // start tile.
            using (StreamWriter sw = File.CreateText(Application.persistentDataPath + "/LevelKeys/" + type + "_" + levelName))
            {
                sw.Close();
            }
        }

        coordsData = File.ReadAllLines(Application.persistentDataPath + "/LevelKeys/" + type + "_" + levelName);
    }

    private void LoadData()
    {
        // The start tile is placed first, so it already sits in CreatedTiles at (0,0) when a saved
        // line for that cell arrives. Every branch of Paint leaves a tile with that name in place.
        StartTile();

        // Paint does nothing unless the mode is Paint, so the mode is forced before the replay.
        toolControls.toolMode = Editor_ToolSelect.ToolMode.Paint;

        // Lines are painted in file order, so a later line for the same cell replaces the earlier
        // tile. A malformed line throws out of Awake, which skips the reset below and leaves
        // loading true.
        for (int i = 0; i < coordsData.Length; i++)
        {
            SetupTile(coordsData[i]);
        }

        // Leaves no tool selected and ID 0, so the last replayed tool and ID do not carry into the
        // user's first click. Clearing loading last means Grill IDs are then used as given.
        toolControls.tool = Editor_ToolSelect.ToolType.None;
        toolControls.toolMode = Editor_ToolSelect.ToolMode.Paint;
        toolControls.tool_ID = 0;
        loading = false;
    }

    private void StartTile()
    {
        // The start platform lies flat at the world origin, 50 units down, turned by the 90 degree
        // X rotation like every other tile.
        GameObject StartVector = Instantiate(EditorTile, new Vector3(0, -50f, 0), Quaternion.Euler(90, 0, 0));
        StartVector.GetComponent<MeshRenderer>().material.color = Color.white;
        StartVector.GetComponent<MeshRenderer>().material.mainTexture = tex.StartPlatform;
        // This exact name is the marker every Paint branch checks to keep the tile. TestScene
        // reads the ",3" as its sub field and saves the tile as "0,0,1_0,3_0".
        StartVector.name = "StartTile,3";
        CreatedTiles[new Vector2(0, 0)] = StartVector;
    }
    
    /// <summary>
    /// Replays one saved line "y,x,type_id,sub_id" and calls Paint with x first. Example:
    /// "-3,2,4_5,0_0" selects ToolImport[4] (Time) with ID 5 and paints x 2, y -3; the sub field
    /// starts with 0, so there is no second paint. For "0,0,1_0,3_0" the Goal paint finds the start
    /// tile and keeps it, and the leading 3 of the sub field is skipped.
    /// </summary>
    private void SetupTile (string data)
    {
        Debug.Log(data);
        string[] coordData = data.Split(',');
        string[] s1 = coordData[2].Split('_');
        toolControls.tool = ToolImport[int.Parse(s1[0])];
        // The ID may be negative, as for QBlock: "6_-3" splits into "6" and "-3", because the
        // minus sign is not a separator.
        toolControls.tool_ID = int.Parse(s1[1]);

        Paint(int.Parse(coordData[1]), int.Parse(coordData[0]));

        // A sub field with another leading number paints the same cell a second time with the tool
        // it selects, which replaces the tile placed just above.
        if (coordData[3].Split('_')[0] != "0" && coordData[3].Split('_')[0] != "3")
        {
            string[] s2 = coordData[3].Split('_');
            toolControls.tool = SubToolImport[int.Parse(s2[0])];
            toolControls.tool_ID = int.Parse(s2[1]);
            Paint(int.Parse(coordData[1]), int.Parse(coordData[0]));
        }
    }

    /// <summary>
    /// Places or removes one tile at a grid position. Callers pass grid units, not world units; the
    /// new tile sits at five times the cell on X and Z.
    /// </summary>
    public void Paint (float xPos, float yPos)
    {
        tool = toolControls.tool;
        toolMode = toolControls.toolMode;

        // Rounding snaps to a cell: (2.4, -0.6) becomes cell (2, -1), whose tile goes to world
        // (10, -50, -5).
        xPos = Mathf.Round(xPos);
        yPos = Mathf.Round(yPos);
        Vector2 VectorToCheck = new Vector2(xPos, yPos);

        bool fixPlaceRequired = false;
        bool editRequired = false;

        // Both axes are bounded to -40..40 after rounding, so 40.4 is kept as 40 while 41 is
        // ignored.
        if (VectorToCheck.x > 40 || VectorToCheck.y > 40 || VectorToCheck.x < -40 || VectorToCheck.y < -40)
            return;

        // Clear Position before comparing toolsss
        if (toolMode == Editor_ToolSelect.ToolMode.Paint)
        {
            // Before any placing tool runs, the cell's tile, unless it is the start tile, is
            // deleted through its Editor_TileAnim and dropped from CreatedTiles. This also empties
            // the cell for a tool with no branch below, such as the None tool set after loading.
            // Each placing branch therefore finds the cell either empty or holding the start tile.
            if (tool != Editor_ToolSelect.ToolType.Eraser)
            {
                if (CreatedTiles.ContainsKey(VectorToCheck))
                {
                    if (!CreatedTiles[VectorToCheck].name.Equals("StartTile,3"))
                    {
                        CreatedTiles[VectorToCheck].GetComponent<Editor_TileAnim>().Delete();
                        CreatedTiles.Remove(VectorToCheck);
                    }
                }
            }
        }

        if (toolMode == Editor_ToolSelect.ToolMode.Paint)
        {
            #region TOOLS
            // RESET
            if (tool == Editor_ToolSelect.ToolType.Eraser)
            {
                // The eraser clears the cell the same way but places nothing, and the start tile
                // survives it.
                if (CreatedTiles.ContainsKey(VectorToCheck))
                {
                    if (!CreatedTiles[VectorToCheck].name.Equals("StartTile,3"))
                    {
                        CreatedTiles[VectorToCheck].GetComponent<Editor_TileAnim>().Delete();
                        CreatedTiles.Remove(VectorToCheck);
                    }
                }
            }

            // Goal TOOL
            if (tool == Editor_ToolSelect.ToolType.Goal)
            {
                if (CreatedTiles.ContainsKey(VectorToCheck))
                {
                    if (!CreatedTiles[VectorToCheck].name.Contains(tool.ToString()))
                    {
                        if (!CreatedTiles[VectorToCheck].name.Equals("StartTile,3"))
                        {
                            CreatedTiles[VectorToCheck].GetComponent<Editor_TileAnim>().Delete();
                            fixPlaceRequired = true;
                        }
                    }
                }
                else
                {
                    fixPlaceRequired = true;
                }

                if (fixPlaceRequired)
                {
                    // Goal tiles are tinted black over the white platform texture and named
                    // GoalTile, which TileType saves as type 1.
                    GameObject newTile = (GameObject)Instantiate(EditorTile, new Vector3(VectorToCheck.x * 5, -50f, VectorToCheck.y * 5), Quaternion.Euler(90, 0, 0));
                    newTile.GetComponent<MeshRenderer>().material.color = Color.black;
                    newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.WhitePlatform;
                    newTile.name = tool.ToString() + "Tile";

                    CreatedTiles[VectorToCheck] = newTile;
                }
            }

            // Path Tool
            else if (tool == Editor_ToolSelect.ToolType.Path)
            {
                if (CreatedTiles.ContainsKey(VectorToCheck))
                {
                    if (!CreatedTiles[VectorToCheck].name.Contains(tool.ToString()))
                    {
                        if (!CreatedTiles[VectorToCheck].name.Equals("StartTile,3"))
                        {
                            CreatedTiles[VectorToCheck].GetComponent<Editor_TileAnim>().Delete();
                            fixPlaceRequired = true;
                        }
                    }
                }
                else
                {
                    fixPlaceRequired = true;
                }

                if (fixPlaceRequired)
                {
                    GameObject newTile = (GameObject)Instantiate(EditorTile, new Vector3(VectorToCheck.x * 5, -50f, VectorToCheck.y * 5), Quaternion.Euler(90, 0, 0));
                    // Path tiles alternate orientation in a checkerboard. Cells whose absolute
                    // coordinates share parity, such as (1,1) or (-3,1), turn 90 degrees about Y,
                    // while (1,0) keeps the default.
                    if (Mathf.Abs(VectorToCheck.x) % 2 == Mathf.Abs(VectorToCheck.y) % 2)
                    {
                        newTile.transform.rotation = Quaternion.Euler(90, 90, 0);
                    }
                    newTile.GetComponent<MeshRenderer>().material.color = Color.black;
                    newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.BlackPlatform;
                    newTile.name = tool.ToString() + "Tile";

                    CreatedTiles[VectorToCheck] = newTile;
                }
            }

            // Gold Board Tool
            else if (tool == Editor_ToolSelect.ToolType.Gold)
            {
                if (CreatedTiles.ContainsKey(VectorToCheck))
                {
                    if (!CreatedTiles[VectorToCheck].name.Contains(tool.ToString()))
                    {
                        if (!CreatedTiles[VectorToCheck].name.Equals("StartTile,3"))
                        {
                            CreatedTiles[VectorToCheck].GetComponent<Editor_TileAnim>().Delete();
                            fixPlaceRequired = true;
                        }
                    }
                }
                else
                {
                    fixPlaceRequired = true;
                }


                if (fixPlaceRequired)
                {
                    GameObject newTile = (GameObject)Instantiate(EditorTile, new Vector3(VectorToCheck.x * 5, -50f, VectorToCheck.y * 5), Quaternion.Euler(90, 0, 0));
                    // Gold tiles reuse the white platform texture and get their look from the
                    // yellow tint.
                    newTile.GetComponent<MeshRenderer>().material.color = Color.yellow;
                    newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.WhitePlatform;
                    newTile.name = tool.ToString() + "Tile";

                    CreatedTiles[VectorToCheck] = newTile;
                }
            }

            // Time Button Tool
            else if (tool == Editor_ToolSelect.ToolType.Time)
            {
                if (CreatedTiles.ContainsKey(VectorToCheck))
                {
                    if (!CreatedTiles[VectorToCheck].name.Equals("StartTile,3"))
                    {
                        if (!CreatedTiles[VectorToCheck].name.Contains(tool.ToString()) && CreatedTiles[VectorToCheck].name.Split('_').Length == 1)
                        {
                            editRequired = true;
                        }

                        if (CreatedTiles[VectorToCheck].name.Split('_').Length == 2)
                        {
                            Debug.Log(CreatedTiles[VectorToCheck].name.Split('_')[1] + " " + toolControls.tool_ID + "       THIS");
                            if (CreatedTiles[VectorToCheck].name.Split('_')[1] != toolControls.tool_ID.ToString() || !CreatedTiles[VectorToCheck].name.Contains(tool.ToString()))
                            {
                                editRequired = true;
                            }
                        }


                        if (editRequired)
                        {
                            CreatedTiles[VectorToCheck].GetComponent<Editor_TileAnim>().Delete();
                            fixPlaceRequired = true;
                        }
                    }
                }
                else
                {
                    fixPlaceRequired = true;
                }

                if (fixPlaceRequired)
                {
                    GameObject newTile = (GameObject)Instantiate(EditorTile, new Vector3(VectorToCheck.x * 5, -50f, VectorToCheck.y * 5), Quaternion.Euler(90, 0, 0));

                    newTile.GetComponent<MeshRenderer>().material.color = Color.white;
                    newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.TimeButton;
                    // The ID travels in the name as TimeTile_ID, which TestScene splits on '_' to
                    // save type 4 with that ID.
                    newTile.name = tool.ToString() + "Tile_" + toolControls.tool_ID;

                    CreatedTiles[VectorToCheck] = newTile;

                    // The label is created at the origin and only positioned after parenting, so
                    // the localScale and localPosition below are relative to the tile.
                    GameObject textNur = (GameObject)Instantiate(EditorNumber, new Vector3(0, 0, 0), Quaternion.Euler(90, 0, 0));
                    textNur.GetComponent<TextMesh>().text = toolControls.tool_ID.ToString();

                    // Font size follows the character count of the printed ID: two characters,
                    // such as 10 or -5, use 30; three use 24; any other length keeps the prefab's
                    // size.
                    if (toolControls.tool_ID.ToString().Length == 2)
                    {
                        textNur.GetComponent<TextMesh>().fontSize = 30;
                    }
                    if (toolControls.tool_ID.ToString().Length == 3)
                    {
                        textNur.GetComponent<TextMesh>().fontSize = 24;
                    }

                    textNur.transform.parent = newTile.transform;

                    textNur.transform.localScale = new Vector3(.16f, .16f, .16f);

                    textNur.transform.localPosition = new Vector3(0, 0, -2.5f);
                }
            }

            // Grill
            else if (tool == Editor_ToolSelect.ToolType.Grill)
            {
                if (CreatedTiles.ContainsKey(VectorToCheck))
                {
                    if (!CreatedTiles[VectorToCheck].name.Equals("StartTile,3"))
                    {
                        if (!CreatedTiles[VectorToCheck].name.Contains(tool.ToString()) && CreatedTiles[VectorToCheck].name.Split('_').Length == 1)
                        {
                            editRequired = true;
                        }

                        if (CreatedTiles[VectorToCheck].name.Split('_').Length == 2)
                        {
                            if (CreatedTiles[VectorToCheck].name.Split('_')[1] != toolControls.tool_ID.ToString() || !CreatedTiles[VectorToCheck].name.Contains(tool.ToString()))
                            {
                                editRequired = true;
                            }
                        }


                        if (editRequired)
                        {
                            CreatedTiles[VectorToCheck].GetComponent<Editor_TileAnim>().Delete();
                            fixPlaceRequired = true;
                        }
                    }
                }
                else
                {
                    fixPlaceRequired = true;
                }

                if (fixPlaceRequired)
                {
                    GameObject newTile = (GameObject)Instantiate(EditorTile, new Vector3(VectorToCheck.x * 5, -50f, VectorToCheck.y * 5), Quaternion.Euler(90, 0, 0));

                    newTile.GetComponent<MeshRenderer>().material.color = Color.white;

                    if (loading) // if its loading we need to fix it to the correct spot
                    {
                        // Diagnostic output for cells (1,1) and (0,1), before and after the parity
                        // conversion; it does not affect placement.
                        if (VectorToCheck[0] == 1 && VectorToCheck[1] == 1)
                        {
                            Debug.Log("---------------------");
                            Debug.Log("coords 1, 1 are at: " + toolControls.tool_ID);
                        }
                        if (VectorToCheck[0] == 0 && VectorToCheck[1] == 1)
                        {
                            Debug.Log("---------------------");
                            Debug.Log("coords 0, 1 are at: " + toolControls.tool_ID);
                        }

                        // Saved grill states are relative to the cell's checkerboard parity. Where
                        // |x| and |y| differ in parity, the stored value is inverted back:
                        // "0,1,5_0,0_0" at cell (1,0) paints ID 1 and shows Grill_On, and any
                        // non-zero ID becomes 0. The change is written into toolControls.tool_ID,
                        // which SetupTile overwrites for each line.
                        if (Mathf.Abs(VectorToCheck[0]) % 2 != Mathf.Abs(VectorToCheck[1]) % 2)
                        {
                            if (toolControls.tool_ID == 0)
                                toolControls.tool_ID = 1;
                            else
                                toolControls.tool_ID = 0;
                        }
                    }

                    if (VectorToCheck[0] == 1 && VectorToCheck[1] == 1)
                    {
                        Debug.Log("---------------------");
                        Debug.Log("coords 1, 1 NOW ARE: " + toolControls.tool_ID);
                    }
                    if (VectorToCheck[0] == 0 && VectorToCheck[1] == 1)
                    {
                        Debug.Log("---------------------");
                        Debug.Log("coords 0, 1 NOW ARE: " + toolControls.tool_ID);
                    }

                    // Only IDs 0 and 1 select a texture. The ID also lands in the name
                    // GrillTile_ID, which TestScene re-encodes on save.
                    if (toolControls.tool_ID == 0)
                        newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.Grill_Off;
                    if (toolControls.tool_ID == 1)
                        newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.Grill_On;

                    newTile.name = tool.ToString() + "Tile_" + toolControls.tool_ID;

                    CreatedTiles[VectorToCheck] = newTile;
                }

            }

            // Breakhole
            else if (tool == Editor_ToolSelect.ToolType.Breakhole)
            {
                if (CreatedTiles.ContainsKey(VectorToCheck))
                {
                    if (!CreatedTiles[VectorToCheck].name.Contains(tool.ToString()))
                    {
                        if (!CreatedTiles[VectorToCheck].name.Equals("StartTile,3"))
                        {
                            CreatedTiles[VectorToCheck].GetComponent<Editor_TileAnim>().Delete();
                            fixPlaceRequired = true;
                        }
                    }
                }
                else
                {
                    fixPlaceRequired = true;
                }

                if (fixPlaceRequired)
                {
                    GameObject newTile = (GameObject)Instantiate(EditorTile, new Vector3(VectorToCheck.x * 5, -50f, VectorToCheck.y * 5), Quaternion.Euler(90, 0, 0));
                    newTile.GetComponent<MeshRenderer>().material.color = Color.black;
                    // Breakhole tiles use their own texture with a black tint and carry no ID, so
                    // they save as 7_0.
                    newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.Breakhole;
                    newTile.name = tool.ToString() + "Tile";

                    CreatedTiles[VectorToCheck] = newTile;
                }
            }

            // QBlock
            else if (tool == Editor_ToolSelect.ToolType.QBlock)
            {
                if (CreatedTiles.ContainsKey(VectorToCheck))
                {
                    if (!CreatedTiles[VectorToCheck].name.Equals("StartTile,3"))
                    {
                        if (!CreatedTiles[VectorToCheck].name.Contains(tool.ToString()) && CreatedTiles[VectorToCheck].name.Split('_').Length == 1)
                        {
                            editRequired = true;
                        }

                        if (CreatedTiles[VectorToCheck].name.Split('_').Length == 2)
                        {
                            Debug.Log(CreatedTiles[VectorToCheck].name.Split('_')[1] + " " + toolControls.tool_ID + "       THIS");
                            if (CreatedTiles[VectorToCheck].name.Split('_')[1] != toolControls.tool_ID.ToString() || !CreatedTiles[VectorToCheck].name.Contains(tool.ToString()))
                            {
                                editRequired = true;
                            }
                        }


                        if (editRequired)
                        {
                            CreatedTiles[VectorToCheck].GetComponent<Editor_TileAnim>().Delete();
                            fixPlaceRequired = true;
                        }
                    }
                }
                else
                {
                    fixPlaceRequired = true;
                }

                if (fixPlaceRequired)
                {
                    GameObject newTile = (GameObject)Instantiate(EditorTile, new Vector3(VectorToCheck.x * 5, -50f, VectorToCheck.y * 5), Quaternion.Euler(90, 0, 0));

                    newTile.GetComponent<MeshRenderer>().material.color = Color.white;
                    // The signed ID goes into the name, while the label below shows its absolute
                    // value.
                    newTile.name = tool.ToString() + "Tile_" + toolControls.tool_ID;

                    CreatedTiles[VectorToCheck] = newTile;

                    GameObject textNur = (GameObject)Instantiate(EditorNumber, new Vector3(0, 0, 0), Quaternion.Euler(90, 0, 0));
                    textNur.GetComponent<TextMesh>().text = Mathf.Abs(toolControls.tool_ID).ToString();

                    // Font size uses the digit count of the absolute value, so -12 prints as "12"
                    // at size 30.
                    if (Mathf.Abs(toolControls.tool_ID).ToString().Length == 2)
                    {
                        textNur.GetComponent<TextMesh>().fontSize = 30;
                    }
                    if (Mathf.Abs(toolControls.tool_ID).ToString().Length == 3)
                    {
                        textNur.GetComponent<TextMesh>().fontSize = 24;
                    }

                    textNur.transform.parent = newTile.transform;

                    textNur.transform.localScale = new Vector3(.16f, .16f, .16f);

                    textNur.transform.localPosition = new Vector3(0, 0, -2.5f);

                    // The sign of the ID picks texture and label colour: positive gives
                    // QBlock_Before in cyan, zero gives QBlock_Pass in green, and negative gives
                    // QBlock_After in red.
                    if (toolControls.tool_ID > 0)
                    {
                        newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.QBlock_Before;
                        textNur.GetComponent<MeshRenderer>().material.color = Color.cyan;
                    }

                    else if (toolControls.tool_ID == 0)
                    {
                        newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.QBlock_Pass;
                        textNur.GetComponent<MeshRenderer>().material.color = Color.green;
                    }

                    else if (toolControls.tool_ID < 0)
                    {
                        newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.QBlock_After;
                        textNur.GetComponent<MeshRenderer>().material.color = Color.red;
                    }
                }
            }

            // RedZone
            else if (tool == Editor_ToolSelect.ToolType.RedZone)
            {
                if (CreatedTiles.ContainsKey(VectorToCheck))
                {
                    if (!CreatedTiles[VectorToCheck].name.Equals("StartTile,3"))
                    {
                        if (!CreatedTiles[VectorToCheck].name.Contains(tool.ToString()) && CreatedTiles[VectorToCheck].name.Split('_').Length == 1)
                        {
                            editRequired = true;
                        }

                        if (CreatedTiles[VectorToCheck].name.Split('_').Length == 2)
                        {
                            if (CreatedTiles[VectorToCheck].name.Split('_')[1] != toolControls.tool_ID.ToString() || !CreatedTiles[VectorToCheck].name.Contains(tool.ToString()))
                            {
                                editRequired = true;
                            }
                        }


                        if (editRequired)
                        {
                            CreatedTiles[VectorToCheck].GetComponent<Editor_TileAnim>().Delete();
                            fixPlaceRequired = true;
                        }
                    }
                }
                else
                {
                    fixPlaceRequired = true;
                }

                if (fixPlaceRequired)
                {
                    GameObject newTile = (GameObject)Instantiate(EditorTile, new Vector3(VectorToCheck.x * 5, -50f, VectorToCheck.y * 5), Quaternion.Euler(90, 0, 0));

                    newTile.GetComponent<MeshRenderer>().material.color = Color.white;

                    // RedZone has an off and an on texture for IDs 0 and 1. Unlike Grill, its ID
                    // is stored and restored without parity conversion.
                    if (toolControls.tool_ID == 0)
                        newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.RedZone_Off;
                    if (toolControls.tool_ID == 1)
                        newTile.GetComponent<MeshRenderer>().material.mainTexture = tex.RedZone_On;

                    newTile.name = tool.ToString() + "Tile_" + toolControls.tool_ID;

                    CreatedTiles[VectorToCheck] = newTile;
                }

            }

            #endregion
        }
    }

    /// <summary>
    /// Saves every tile in CreatedTiles as one line each, writes the same lines to both the
    /// LevelEditor_ and MainGame_ files for the current EditorLoad name, then calls
    /// sceneLoad.LoadTest. It runs at most once per component instance.
    /// </summary>
    public void TestScene()
    {
        if (!buttonPressed)
        {
            buttonPressed = true;

            // The keys are copied into a list first. Only lookups happen inside the loop, so
            // CreatedTiles is not changed while saving.
            System.Collections.Generic.List<Vector2> keys = new System.Collections.Generic.List<Vector2>(CreatedTiles.Keys);

            List<string> returnableString = new List<string>();

            foreach (Vector2 item in keys)
            {

                string lastSub = string.Empty;

                // The cell comes from the tile's world position divided by five, not from the key,
                // and the line lists y before x, matching how SetupTile reads it back. A tile at
                // world (10, -50, -15) gives cell (2, -3) and the prefix "-3,2".
                Vector2 getPos = new Vector2(CreatedTiles[item].transform.position.x / 5, CreatedTiles[item].transform.position.z / 5);
                string stringedCoord = getPos.y.ToString() + "," + getPos.x.ToString();

                string test = CreatedTiles[item].name;
                // A ',' appears only in the start tile's name, and '_' marks an ID: "GoalTile"
                // gives one part, "StartTile,3" two.
                string[] firstSplit = test.Split(',');
                if (firstSplit.Length == 1 || firstSplit.Length == 2) // Main tile types
                {
                    // This will fix, return, and apply fourith array state
                    string[] secondSplit = firstSplit[0].Split('_');
                    // For Grill (type 5) the saved state is made relative to checkerboard parity.
                    // On cells where |x| and |y| share parity, "0" stays "0" and any other ID
                    // becomes "1". On the others the value is inverted, so GrillTile_1 at (1,0) is
                    // saved as 5_0. Paint undoes this while loading is true.
                    if (TileType[secondSplit[0]] == 5)
                    {
                        if (Mathf.Abs(getPos.x) % 2 == Mathf.Abs(getPos.y) % 2)
                        {
                            if (secondSplit[1] == "0")
                            {
                                secondSplit[1] = "0";
                            }
                            else
                            {
                                secondSplit[1] = "1";
                            }
                        }
                        else
                        {
                            if (secondSplit[1] == "0")
                            {
                                secondSplit[1] = "1";
                            }
                            else
                            {
                                secondSplit[1] = "0";
                            }
                        }
                    }

                    // A name without an ID saves its type with ID 0, so GoalTile becomes 1_0.
                    // Otherwise the ID is copied, so QBlockTile_-3 becomes 6_-3.
                    if (secondSplit.Length == 1) // "ID,0"
                    {
                        lastSub = TileType[secondSplit[0]] + "_" + 0;
                    }
                    if (secondSplit.Length == 2) // "ID,Array_State"
                    {
                        lastSub = TileType[secondSplit[0]] + "_" + secondSplit[1];
                    }
                }

                // Will give one more command info storing
                if (firstSplit.Length == 2) // Sub tile dataset grill and button
                {
                    // The second part becomes the fourth field, so the start tile's "3" is saved
                    // as 3_0. That leading 3 is what SetupTile skips on load.
                    string[] secondSplit = firstSplit[1].Split('_');

                    if (secondSplit.Length == 1) // "ID,0"
                    {
                        lastSub += "," + secondSplit[0] + "_" + 0;
                    }
                    if (secondSplit.Length == 2) // "ID, button"
                    {
                        lastSub = lastSub + "," + secondSplit[0] + "_" + secondSplit[1];
                    }
                }
                else
                {
                    // Names without a ',' get the empty sub field 0_0, so each line has four
                    // comma-separated fields.
                    lastSub += ",0_0";
                }

                // Example line: TimeTile_5 at cell (2,-3) becomes "-3,2,4_5,0_0".
                returnableString.Add(stringedCoord + "," + lastSub);
            }

            string[] returnValue = returnableString.ToArray();

            // Both copies get identical content, so whichever file SetLoadData picks next,
            // depending on the Temp object, holds the same level. WriteAllLines replaces any
            // existing file.
            File.WriteAllLines(Application.persistentDataPath + "/LevelKeys/" + "LevelEditor_" + PlayerPrefs.GetString("EditorLoad") + ".txt", returnValue);
            File.WriteAllLines(Application.persistentDataPath + "/LevelKeys/" + "MainGame_" + PlayerPrefs.GetString("EditorLoad") + ".txt", returnValue);
            // The test scene is requested only after both files are written.
            sceneLoad.LoadTest();
        }
    }
}
