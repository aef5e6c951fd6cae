// EditorMenu: the NoPublish dev tools that pick a level to edit. LevelEditor: a camera looking down on the board of
// EditorTiles (5 units apart, 50 below the camera), the HUD in front of it and the `<Backboard>` under the board.
using System.IO;
using UnityEngine;
using static Host.Make;

namespace Host
{
    static class EditorScenes
    {
        public static void Menu()
        {
            // One object carries the menu tools. The screenshot tool saves "Editor_" png files at
            // size 2 in an absolute Screenshots folder under the data path.
            var g = Obj("[EDITOR_MENU]");
            g.Add<temp_EditorControls>();
            g.Add<temp_Log>();
            g.Add<temp_Screenshot>(s =>
            {
                s.folder = Path.GetFullPath(Path.Combine(Engine.DataPath, "Screenshots"));
                s.name = "Editor_";
                s.extension = "png";
                s.size = 2;
            });
        }

        public static void Editor()
        {
            // The camera: orthographic, size 50 (the edges at 50.22 x the aspect), its HUD 10 units in front (local z).
            var cam = Cam("Main Camera", orthographic: true, size: 50);
            // A 90° turn about x points the camera's forward axis down the world's -y axis.
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            // The edges sit at x -89 and +89 in the camera's space, and Editor_RotateCalc is given
            // both transforms.
            var left = Obj("Edge_Left", cam.gameObject, -89, 0, 10);
            var right = Obj("Edge_Right", cam.gameObject, 89, 0, 10);
            cam.gameObject.Add<Editor_RotateCalc>(r => { r.leftTransf = left.transform; r.rightTransf = right.transform; });

            // The scroller's 2 by 2 box is scaled by 10, so it covers 20 by 20 units. Its handle
            // sits 0.1 nearer the camera at half the scroller's scale.
            var scroller = Quad("<Scroller>", left, 16, -28);
            scroller.transform.localScale = new Vector3(10, 10, 1);
            scroller.gameObject.Box(2, 2, 0.2f);
            var handle = Quad("ScrollHandle", scroller.gameObject, 0, 0, -0.1f);
            handle.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            Quad("<Help>", left, 40, -44).gameObject.Box(10, 5, 0.2f);
            // Both info texts start inactive.
            var leftInfo = Text("LeftInfo", left, "WASD / SCROLLER: MOVE", 20, 0, -1).gameObject.Inactive();

            // The icon holder sits 14 left and 4 down from the right edge. Its inner quad is 0.1
            // nearer the camera and scaled by 8.
            var inner = Quad("IconHolderInner", Obj("IconHolder", right, -14, -4), 0, 0, -0.1f);
            inner.transform.localScale = new Vector3(8, 8, 1);
            var controls = Obj("IconControls", right, -14, -18);
            Quad("<Control_Minus>", controls, -6).gameObject.Box(4, 4, 0.2f);
            Quad("<Control_Plus>", controls, 6).gameObject.Box(4, 4, 0.2f);
            var number = Text("NumberDisplay", controls, "0");
            Quad("<Test>", right, -14, -40).gameObject.Box(16, 8, 0.2f);
            var rightInfo = Text("RightInfo", right, "1-8 / E: TOOLS  X Z: NUMBER", -20, 0, -1).gameObject.Inactive();

            // The help overlay sits 5 in front of the camera, with a 180 by 100 box. It starts
            // inactive.
            var overlay = Quad("<HelpOverlay>", cam.gameObject, 0, 0, 5).gameObject;
            overlay.Box(180, 100, 0.2f);
            overlay.Inactive();

            // A root slab 600 by 600 and one unit thick, with its centre at y -55.
            Obj("<Backboard>", (GameObject)null, 0, -55).Box(600, 1, 600);

            // Both prefabs are root objects built with no parent. The number prefab's text has a
            // font size of 40.
            var tile = Prefab(Quad("EditorTile", null).gameObject);
            tile.Add<Editor_TileAnim>();
            var num = Prefab(Text("EditorNumber", null, "0").gameObject);
            num.GetComponent<TextMesh>().fontSize = 40;

            var editor = Obj("[EDITOR]");
            // Every public field of Editor_Textures is filled by reflection with a texture named
            // "Editor_" plus the field name.
            var tex = editor.Add<Editor_Textures>(t =>
            {
                foreach (var f in typeof(Editor_Textures).GetFields()) f.SetValue(t, Tex("Editor_" + f.Name));
            });
            var loader = editor.Add<Editor_SceneLoader>();
            // The adds follow the references: tools needs the textures, the mapper needs tools,
            // textures and the loader, and RaySense comes last because it takes tools, motor,
            // mapper and help.
            var tools = editor.Add<Editor_ToolSelect>(t =>
            {
                t.tex = tex; t.iconHolderInner = inner; t.iconControls = controls; t.numberDisplay = number;
            });
            var mapper = editor.Add<Editor_Mapper>(m =>
            {
                m.toolControls = tools; m.EditorTile = tile; m.EditorNumber = num; m.tex = tex; m.sceneLoad = loader;
            });
            var motor = editor.Add<Editor_CameraMotor>(m =>
            {
                m.cam = cam.transform; m.controlPivot = scroller.transform; m.controlHandle = handle.transform;
            });
            var help = editor.Add<Editor_Helper>(h => { h.HelpOverlay = overlay; h.RightInfo = rightInfo; h.LeftInfo = leftInfo; });
            editor.Add<Editor_RaySense>(r => { r.toolControls = tools; r.cameraMotor = motor; r.mapper = mapper; r.help = help; });
        }
    }
}
