/*
 * Drives the editor menu and the level editor scene through Play: each test opens a scene with
 * prefs and files prepared before it loads, sends command strings to Run, and then checks scene
 * objects, PlayerPrefs and the tile files under persistent/LevelKeys. The static helpers read
 * components of the "[EDITOR]" object, so they only work while the LevelEditor scene is loaded.
 * Tiles are addressed by grid cell: Paint turns cell (x, y) into a world click at (5x, -50, 5y),
 * and At and Tile look up the same cell in Editor_Mapper.CreatedTiles.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Tool = Editor_ToolSelect.ToolType;

namespace Tests
{
    public class EditorTests
    {
        static T Ed<T>() where T : Component => Play.Find("[EDITOR]").GetComponent<T>();
        /// <summary>
        /// Returns null for an empty cell instead of throwing, so At gives null for erased or
        /// never-painted cells.
        /// </summary>
        static GameObject Tile(int x, int y) => Ed<Editor_Mapper>().CreatedTiles.TryGetValue(new Vector2(x, y), out var g) ? g : null;
        static string At(int x, int y) => Tile(x, y)?.name;
        /// <summary>
        /// Cell (2, 1) becomes "clickworld 10 -50 5"; the step of 5 world units matches the (0,
        /// -50, 10) position asserted for cell (0, 2).
        /// </summary>
        static string Paint(int x, int y) => $"clickworld {x * 5} -50 {y * 5}";
        /// <summary>
        /// For example, Keys(p, "LevelEditor_Mine") is
        /// &lt;Data&gt;/persistent/LevelKeys/LevelEditor_Mine.txt.
        /// </summary>
        static string Keys(Play p, string name) => Path.Combine(p.Data, "persistent", "LevelKeys", name + ".txt");
        static string Icon => Play.Find("IconHolderInner").GetComponent<MeshRenderer>().material.mainTexture.name;
        /// <summary>
        /// The displayed text can differ from tool_ID, as the number test shows after the GUI step
        /// buttons.
        /// </summary>
        static string Number => Ed<Editor_ToolSelect>().numberDisplay.text;

        [Fact]
        public void MenuButtonsNameTheLevelAndALoadButtonOpensItInTheEditor()
        {
            // The prefs callback marks Basic2_2 as attempted before the menu loads; the "[S]"
            // suffix checked below appears on that level and not on Basic2_4.
            using var p = new Play("EditorMenu", prefs: _ => PlayerPrefs.SetString("TEMP_Editor_Attemped_MainGame_Basic2_2", "Basic"));
            // 160 is the rect's horizontal centre, and 575 is 720 - 145, its vertical centre
            // flipped from GUI space on a 720-pixel screen.
            p.Run("gui Basic", "gui +", "clickat 160 575"); // the level + button: GUI rect (110, 130, 100, 30)
            string said = p.Run("gui");
            Assert.Contains("button: MainGame_Basic2_2 [S]\n", said);
            Assert.Contains("button: MainGame_Basic2_4\n", said);
            // Opening a level switches to the editor and records the level name, its mode and a
            // world and level number in prefs.
            p.Run("gui Tut", "gui MainGame_Tut2_3");
            Assert.Equal("LevelEditor", p.Scene);
            Assert.Equal("MainGame_Tut2_3", PlayerPrefs.GetString("EditorLoad"));
            Assert.Equal("Tut", PlayerPrefs.GetString("TEMP_Editor_Attemped_MainGame_Tut2_3"));
            Assert.Equal((2, 2, "Tut"), (PlayerPrefs.GetInt("TEMP_Editor_worldNum"), PlayerPrefs.GetInt("TEMP_Editor_levelNum"), PlayerPrefs.GetString("TEMP_Editor_levelMode")));
            // A level never saved gets an empty keys file, yet the editor still places exactly one
            // start tile.
            Assert.Equal("", File.ReadAllText(Keys(p, "LevelEditor_MainGame_Tut2_3")));
            Assert.Equal("StartTile,3", Assert.Single(Ed<Editor_Mapper>().CreatedTiles.Values).name);

            // Back in the menu Tut2_3 now carries "[S]", because opening it wrote its attempted
            // key.
            p.Run("gui [MENU]", "wait 0.1");
            Assert.Contains("button: MainGame_Tut2_3 [S]\n", p.Run("gui"));
        }

        [Fact]
        public void ResetMapDeletesTheLevelsResetPrefsRestartsAndMenuLeaves()
        {
            // Keys(q, "L") only supplies the LevelKeys directory; the empty file and the "Kept"
            // pref give ResetMap and ResetPrefs something to remove.
            using var p = new Play("EditorMenu", prefs: q => { Directory.CreateDirectory(Path.GetDirectoryName(Keys(q, "L"))); File.WriteAllText(Keys(q, "L"), ""); PlayerPrefs.SetInt("Kept", 1); });
            // ResetMap removes the whole persistent folder, not just the file in it.
            p.Run("gui ResetMap");
            Assert.False(Directory.Exists(Path.Combine(p.Data, "persistent")));
            Assert.Contains("scene: MainMenu", p.Run("gui [MENU]"));
            // The menu scene is loaded again because [MENU] left it; ResetPrefs then goes to
            // MainLoad and "Kept" is gone.
            p.Run("load EditorMenu", "gui ResetPrefs");
            Assert.Equal("MainLoad", p.Scene);
            Assert.False(PlayerPrefs.HasKey("Kept"));
        }

        [Fact]
        public void OpeningALevelPaintsEachSavedTileBackWithItsId()
        {
            using var p = new Play("LevelEditor", prefs: q =>
            {
                PlayerPrefs.SetString("EditorLoad", "Mine");
                Directory.CreateDirectory(Path.GetDirectoryName(Keys(q, "L")));
                // The first two fields hold the cell with its axes swapped: "3,-2,..." is expected
                // at (-2, 3) and "2,1,..." at (1, 2). The part after "_" in the third field is the
                // id, so "6_-3" becomes QBlockTile_-3 and "4_12" TimeTile_12, and the fourth field
                // carries the start tile's "3".
                File.WriteAllLines(Keys(q, "LevelEditor_Mine"), new[] { "0,0,1_0,3_0", "3,-2,2_0,0_0", "1,1,6_-3,0_0", "2,1,8_0,0_0", "1,2,5_1,0_0", "2,0,4_12,0_0" });
            });
            p.Run("wait 0.5");
            Assert.Equal(new[] { "StartTile,3", "PathTile", "QBlockTile_-3", "RedZoneTile_0", "GrillTile_0", "TimeTile_12" },
                new[] { At(0, 0), At(-2, 3), At(1, 1), At(1, 2), At(2, 1), At(0, 2) });
            var q3 = Tile(1, 1).GetComponentInChildren<TextMesh>();
            // A negative QBlock id shows its magnitude in red: -3 is drawn as "3".
            Assert.Equal(("3", Color.red), (q3.text, q3.GetComponent<MeshRenderer>().material.color));
            // A two-digit time id is drawn at font size 30.
            Assert.Equal(("12", 30), (Tile(0, 2).GetComponentInChildren<TextMesh>().text, Tile(0, 2).GetComponentInChildren<TextMesh>().fontSize));
            Assert.Equal("Editor_Grill_Off", Tile(2, 1).GetComponent<MeshRenderer>().material.mainTexture.name);
            // Cell (0, 2) sits at world (0, -50, 10): x times 5 on x, y times 5 on z.
            Assert.Equal(new Vector3(0, -50, 10), Tile(0, 2).transform.position);
            // After loading, the goal tool is selected with id 0.
            Assert.Equal((Tool.Goal, 0), (Ed<Editor_ToolSelect>().tool, Ed<Editor_ToolSelect>().tool_ID));
        }

        [Fact]
        public void KeysAndButtonsChooseToolsThatPaintReplaceAndEraseTiles()
        {
            using var p = new Play("LevelEditor");
            // Each row pairs a key and a GUI button label with the tool both should select and
            // that tool's icon texture without its "Editor_" prefix.
            var rows = new (string key, string gui, Tool tool, string icon)[]
            {
                ("E", "Eraser", Tool.Eraser, "EraserTool"), ("Alpha1", "> Goal <", Tool.Goal, "WhitePlatform_Large"),
                ("Alpha2", "Path -", Tool.Path, "PathPlatform_Large"), ("Alpha3", "Bonus +", Tool.Gold, "GoldPlatform_Large"),
                ("Alpha4", "Time 2", Tool.Time, "TimeButton_Large"), ("Alpha5", "Grill On", Tool.Grill, "Grill_On_Large"),
                ("Alpha6", "Red", Tool.RedZone, "RedZone_On_Large"), ("Alpha7", "Break", Tool.Breakhole, "Breakhole_Large"),
                ("Alpha8", "QBlock 5", Tool.QBlock, "QBlock_Before_Large"),
            };
            // Every tool is chosen twice, first by key and then by button, so both input paths are
            // checked against the same row.
            foreach (var cmd in new[] { "key ", "gui " })
                foreach (var r in rows)
                {
                    p.Run(cmd + (cmd == "key " ? r.key : r.gui));
                    Assert.Equal((r.tool, "Editor_" + r.icon), (Ed<Editor_ToolSelect>().tool, Icon));
                    // Only Time, Grill and QBlock show IconControls, the plus and minus controls
                    // used in the number test.
                    Assert.Equal(r.tool == Tool.Time || r.tool == Tool.Grill || r.tool == Tool.QBlock, Play.Find("IconControls") != null);
                }
            // The last row selected QBlock, whose starting id is 5.
            Assert.Equal("5", Number);

            p.Run("key Alpha3", Paint(1, 0), Paint(-1, -2));
            Assert.Equal(("GoldTile", "GoldTile", Color.yellow), (At(1, 0), At(-1, -2), Tile(1, 0).GetComponent<MeshRenderer>().material.color));
            // Path over gold replaces it, but painting over the start tile at (0, 0) leaves the
            // start tile.
            p.Run("key Alpha2", Paint(1, 0), Paint(0, 0));
            Assert.Equal(("PathTile", "StartTile,3"), (At(1, 0), At(0, 0)));
            // The eraser clears (1, 0) and also leaves the start tile.
            p.Run("key E", Paint(1, 0), Paint(0, 0));
            Assert.Equal((null, "StartTile,3"), (At(1, 0), At(0, 0)));

            // After D is held for 3 seconds, cell 41 stays empty while cell 40 takes the path.
            p.Run("hold D 3", "key Alpha2", Paint(41, 0), Paint(40, 0));
            Assert.Equal((null, "PathTile"), (At(41, 0), At(40, 0)));
            // A right click on the path switches toolMode to Erase but leaves the tile; the left
            // click after it still paints the goal over it.
            p.Run("key Alpha1", "rclick PathTile");
            Assert.Equal(("PathTile", Editor_ToolSelect.ToolMode.Erase), (At(40, 0), Ed<Editor_ToolSelect>().toolMode));
            p.Run("click PathTile");
            Assert.Equal("GoalTile", At(40, 0));
        }

        [Fact]
        public void NumberButtonsKeysAndControlsSetTheIdOfTheTilesPaintedAfter()
        {
            using var p = new Play("LevelEditor");
            var tools = Ed<Editor_ToolSelect>();
            // Time starts at 2: X adds 1, two pluses and a minus add 1 more, and Z subtracts 1,
            // leaving 3.
            p.Run("key Alpha4", "key X", "click <Control_Plus>", "click <Control_Plus>", "click <Control_Minus>", "key Z");
            Assert.Equal(("3", 3), (Number, tools.tool_ID));
            foreach (var (control, id) in new[] { ("<Control_Plus>", 4), ("<Control_Minus>", 3) }) // held a few frames: one step
            {
                // The control's screen point is taken from its world position so the drag presses
                // and holds on it for 0.2 s.
                Vector3 at = Camera.main.WorldToScreenPoint(Play.Find(control).transform.position);
                p.Run($"drag {at.x:F0} {at.y:F0} {at.x:F0} {at.y:F0} 0.2");
                Assert.Equal(id, tools.tool_ID);
            }
            // From 3, "-5" leaves the id at 1 rather than -2.
            p.Run("gui -5");
            Assert.Equal(1, tools.tool_ID);
            // 1 + 5 + 1 - 1 gives 6, but these GUI buttons do not refresh the number display,
            // which still reads 3.
            p.Run("gui +5", "gui +1", "gui -1");
            Assert.Equal((6, "3"), (tools.tool_ID, Number));
            // Each tile takes the id current when it is painted: 6 before "Time 50", 50 after it.
            p.Run(Paint(1, 0), "gui Time 50", Paint(2, 0));
            Assert.Equal(("TimeTile_6", "TimeTile_50"), (At(1, 0), At(2, 0)));
            Assert.Equal("50", Tile(2, 0).GetComponentInChildren<TextMesh>().text);

            // "Grill Off" sets the grill id to 0 and X raises it to 1, which the display does
            // show.
            p.Run("gui Grill Off", Paint(3, 0), "key X", Paint(4, 0));
            Assert.Equal(("GrillTile_0", "GrillTile_1", "1"), (At(3, 0), At(4, 0), Number));
            // QBlock starts at 5: five minuses reach 0, one more gives -1, two pluses give 1 and X
            // gives 2.
            p.Run("key Alpha8", "gui -", "gui -", "gui -", "gui -", "gui -", Paint(5, 0), "gui -", Paint(6, 0), "gui +", "gui +", "key X", Paint(7, 0));
            Assert.Equal(("QBlockTile_0", "QBlockTile_-1", "QBlockTile_2"), (At(5, 0), At(6, 0), At(7, 0)));
            // Ids 0, -1 and 2 colour their text green, red and cyan.
            Assert.Equal(new[] { Color.green, Color.red, Color.cyan },
                new[] { 5, 6, 7 }.Select(x => Tile(x, 0).GetComponentInChildren<TextMesh>().GetComponent<MeshRenderer>().material.color));
            // The -1 block shows "1" and switches to the after texture.
            Assert.Equal(("1", "Editor_QBlock_After"), (Tile(6, 0).GetComponentInChildren<TextMesh>().text, Tile(6, 0).GetComponent<MeshRenderer>().material.mainTexture.name));
        }

        [Fact]
        public void TheCameraMovesWithKeysAndTheScrollerAndStopsOnRelease()
        {
            using var p = new Play("LevelEditor");
            var cam = Camera.main.transform;
            // Half a second of W takes the camera to z 30.
            p.Run("hold W 0.5");
            Assert.Equal(30f, cam.position.z, 2);
            p.Run("wait 1");
            float z = cam.position.z;
            // The position holds over a second with no key down, and a single LeftArrow press
            // leaves x at -10.
            p.Run("wait 1", "key LeftArrow", "wait 1");
            Assert.Equal(z, cam.position.z, 1);
            Assert.Equal(-10f, cam.position.x, 1);
            var handle = Play.Find("ScrollHandle").transform;
            Vector3 at = Camera.main.WorldToScreenPoint(Play.Find("<Scroller>").transform.position);
            // Dragging the scroller 100 pixels right moves the camera to a positive x.
            p.Run($"drag {at.x:F0} {at.y:F0} {at.x + 100:F0} {at.y:F0} 0.5");
            Assert.True(cam.position.x > 0);
            p.Run("wait 1");
            // After release the handle returns to its rest position and z is left unchanged.
            Assert.Equal(Vector3.zero, handle.localPosition);
            Assert.Equal(z, cam.position.z, 0);
            float x = cam.position.x;
            p.Run("hold LeftArrow 0.5");
            // Half a second of LeftArrow moves x by 30, the same distance W gave on z.
            Assert.Equal(x - 30, cam.position.x, 0);
        }

        [Fact]
        public void HelpShowsTheOverlayAndTheOverlayHidesIt()
        {
            using var p = new Play("LevelEditor");
            p.Run("click <Help>");
            Assert.NotNull(Play.Find("<HelpOverlay>"));
            Assert.True(Play.Find("LeftInfo") && Play.Find("RightInfo"));
            // Clicking the overlay hides it together with both info panels.
            p.Run("click <HelpOverlay>");
            Assert.False(Play.Find("<HelpOverlay>") || Play.Find("LeftInfo") || Play.Find("RightInfo"));
        }

        [Fact]
        public void TestWritesTheLevelInTheGameFormatAndOpensItInTheGame()
        {
            // EditorLoad names the level, so the saved files are LevelEditor_MainGame_Level1_1 and
            // MainGame_MainGame_Level1_1.
            using var p = new Play("LevelEditor", prefs: _ => PlayerPrefs.SetString("EditorLoad", "MainGame_Level1_1"));
            // "clickworld -1 -50 5" lands in cell (0, 1) and saves as "1,0,1_0,0_0"; "Grill On"
            // paints with id 1, the time tool with its starting 2, and Alpha7 puts a breakhole at
            // (-3, -1), saved as "-1,-3,7_0,0_0".
            p.Run("key Alpha1", "clickworld -1 -50 5", "gui Grill On", Paint(1, 1), Paint(2, 1), "key Alpha4", Paint(0, 2), "key Alpha7", Paint(-3, -1));
            // Clicking Test saves the level and changes to GameScene.
            Assert.Contains("scene: GameScene", p.Run("click <Test>"));
            var lines = new[] { "0,0,1_0,3_0", "1,0,1_0,0_0", "1,1,5_1,0_0", "1,2,5_0,0_0", "2,0,4_2,0_0", "-1,-3,7_0,0_0" };
            // Both files hold the same lines, and the start tile comes first.
            Assert.Equal(lines, File.ReadAllLines(Keys(p, "LevelEditor_MainGame_Level1_1")));
            Assert.Equal(lines, File.ReadAllLines(Keys(p, "MainGame_MainGame_Level1_1")));
            // LevelLoad and LevelType tell GameScene which file to read.
            Assert.Equal(("MainGame_Level1_1", "LevelEditor"), (PlayerPrefs.GetString("LevelLoad"), PlayerPrefs.GetString("LevelType")));

            // Reopening the editor reads the saved level back into tiles.
            p.Run("load LevelEditor");
            Assert.Equal(("GoalTile", "GrillTile_1", "GrillTile_1", "TimeTile_2", "BreakholeTile"), (At(0, 1), At(1, 1), At(2, 1), At(0, 2), At(-3, -1)));
        }

        [Fact]
        public void MenuGoesBackToTheEditorMenu()
        {
            using var p = new Play("LevelEditor");
            // [MENU] returns to the editor menu.
            p.Run("gui [MENU]");
            Assert.Equal("EditorMenu", p.Scene);
        }
    }
}
