// WorldSelect: the camera scrolling over the world icons (WorldSelect_Init, _Motor, HapticScroll) with the menus
// on it: the door back to the main menu, the player menu (colours, decals), the world menu (mods) and the editor;
// `[LOADER]` with the ray sense, the loads, the unlock check and its reveals.
using UnityEngine;
using static Host.Make;

namespace Host
{
    static class WorldSelectScene
    {
        /// <summary>
        /// The tag carried by every clickable base, grid cell, mod row and accept quad here; the
        /// world icons carry WorldSelect instead.
        /// </summary>
        const string Poly = "GUIPolyUpdate";

        public static void Build()
        {
            // Common's sound master, ambience and RandomMod are made once and handed to
            // HapticScroll, the ray sense, the load and the unlock below.
            var sounder = Common.Master();
            var ambience = Common.Ambience();
            var randomMod = Common.RandomMod();

            var cam = Cam("Main Camera", size: 60);
            var camObj = cam.gameObject;
            // The two particle renderers are children of the camera at depths 20 and 25, so they
            // travel with it.
            var particle = Obj("Particles", camObj, 0, 0, 20).Add<ParticleSystemRenderer>(r => r.sharedMaterial = new Material("Particle"));
            var particle2 = Obj("Particles2", camObj, 0, 0, 25).Add<ParticleSystemRenderer>(r => r.sharedMaterial = new Material("Particle2"));

            // The door (top left), the editor (top right), the player (bottom left) and world (bottom right) bases.
            var door = Quad("DoorBase", camObj, -95, 48, 1).gameObject.Tagged(Poly);
            // Each corner base is a camera child, so it stays on screen while the camera scrolls,
            // and it takes clicks through an 18 by 18 2D box.
            door.Box2D(18, 18);
            var doorClosed = Quad("Door_Closed", door).gameObject;
            doorClosed.transform.localScale = Vector3.one * 0.947f;
            var doorOpen = Quad("Door_Open", door).gameObject.Inactive();

            var editor = Quad("EditorBase", camObj, 95, 48, 1).gameObject.Tagged(Poly);
            editor.Box2D(18, 18);
            var editorImage = Quad("GUIEditorImage", editor).gameObject;
            var editorWhite = Quad("GUIEditorWhite", editor).gameObject.Inactive();
            // The open door, the white editor image and the editor pointer start hidden. Only the
            // ray sense is given the editor pointer; WorldSelect_Init gets just the player and
            // world pointers.
            var pointerEditor = Quad("Pointer_Editor", editor, -12).gameObject.Inactive();

            // Builds a bottom base at y -48 holding an icon quad at alpha 0.627 with
            // WorldSelectIcon_Hit, a hidden white copy 0.5 deeper, and a hidden pointer at y 12.
            // Only the exact name PlayerBase picks the player quads; any other name gets the world
            // ones.
            GameObject Base(string name, float x, out WorldSelectIcon_Hit icon, out GameObject white, out GameObject pointer)
            {
                var b = Quad(name, camObj, x, -48, 1).gameObject.Tagged(Poly);
                b.Box2D(18, 18);
                var r = Quad(name == "PlayerBase" ? "GUIPlayer" : "GUIWorld", b);
                r.sharedMaterial.color = new Color(1, 1, 1, 0.627f);
                icon = r.gameObject.Add<WorldSelectIcon_Hit>();
                white = Quad(name == "PlayerBase" ? "GUIPlayerWhite" : "GUIWorldWhite", b, 0, 0, 0.5f).gameObject.Inactive();
                pointer = Quad(name == "PlayerBase" ? "Pointer_Player" : "Pointer_World", b, 0, 12).gameObject.Inactive();
                return b;
            }
            Base("PlayerBase", -95, out var guiPlayer, out var playerWhite, out var pointerPlayer);
            Base("WorldTileBase", 95, out var guiWorld, out var worldWhite, out var pointerWorld);

            var loaderObj = Obj("[LOADER]");
            // The ray sense is added before the menus so that every colour and decal cell can be
            // handed it; its other fields are filled in further down, once the motor and the load
            // exist.
            var ray = loaderObj.Add<WorldSelect_RaySense>();

            // The player menu: the player's decal and shadow, a colour grid and a decal grid (a row a set), the accept.
            var playerMenu = Obj("GUIPlayerMenu", camObj, 0, 0, 1).Inactive();
            var playerDecal = Quad("PlayerDecal", playerMenu, 0, 20);
            // The shadow glyph sits one unit right of and one unit below the decal at (0, 20), and
            // 0.5 deeper.
            var playerShadow = Text("PlayerShadow", playerMenu, "■", 1, 19, 0.5f);
            // Six rows, one per set, of three cells each. Cell i of row s sits at x -70 + 10i and
            // y 35 - 10s, so row 1 spans x -70 to -50 at y 35 and row 6 lies at y -15; the decal
            // grid repeats this from x 50.
            for (int s = 0; s < 6; s++)
                for (int i = 0; i < 3; i++)
                {
                    // The for-loop variables are shared across iterations, so `set`, `c` and
                    // `type` are copied into locals and each lambda keeps its own values; `set`
                    // counts from 1, while s indexes Common's arrays from 0.
                    int set = s + 1;
                    var colour = Quad("ColourObj", playerMenu, -70 + i * 10, 35 - s * 10).gameObject.Tagged(Poly);
                    colour.Box2D(8, 8);
                    // Each colour cell's outline starts hidden and is handed to its selector.
                    var outline = Quad("Outline", colour, 0, 0, 0.5f).gameObject.Inactive();
                    var c = Common.ColourSets[s][i];
                    colour.Add<ColourObj_Select>(o => { o.colour = c; o.set = set; o.outline = outline; o.raySense = ray; });

                    var decal = Quad("DecalObj", playerMenu, 50 + i * 10, 35 - s * 10);
                    // Decal cells are dimmed to alpha 0.28.
                    decal.sharedMaterial.color = new Color(1, 1, 1, 0.28f);
                    decal.gameObject.Tagged(Poly).Box2D(8, 8);
                    string type = Common.DecalSets[s][i];
                    decal.gameObject.Add<DecalObj_Select>(o => { o.type = type; o.set = set; o.raySense = ray; });
                }
            // The player accept sits at y -40 with a 30 by 10 click box.
            Quad("GUIPlayer_Accept", playerMenu, 0, -40).gameObject.Tagged(Poly).Box2D(30, 10);

            // The world menu: None, Random and the six mods of RandomMod.modList (a locked one shows no name), the accept.
            var worldMenu = Obj("GUIWorldMenu", camObj, 0, 0, 1).Inactive();
            var mods = Obj("Mods", worldMenu);
            // Each row pairs a mod's pref key with its shown name. Eight rows start at y 35 and
            // step 9 lower each, so the last, Rainbow, sits at y -28.
            string[,] modNames =
            {
                { "U_Mod_Normal", "None" }, { "U_Mod_Random", "Random" }, { "U_Mod_3DWorld", "3D World" }, { "U_Mod_Minimal", "Minimal" },
                { "U_Mod_Funky", "Funky" }, { "U_Mod_FPS", "Inception" }, { "U_Mod_Robotic", "Robot" }, { "U_Mod_RainbowTrail", "Rainbow" },
            };
            for (int k = 0; k < modNames.GetLength(0); k++)
            {
                // Only the Random row gets its text here; every other row starts empty.
                var mod = Text("ModObj", mods, k == 1 ? "Random" : "", 0, 35 - k * 9).gameObject.Tagged(Poly);
                mod.Box2D(40, 8);
                string pref = modNames[k, 0], name = modNames[k, 1];
                // `isRandom` is true only for the row named Random, which is row 1.
                mod.Add<ModObj_Select>(m => { m.pref = pref; m.name = name; m.mods = mods.transform; m.isRandom = name == "Random"; });
            }
            // The world accept at y -45 lies below the last mod row at -28.
            Quad("GUIWorld_Accept", worldMenu, 0, -45).gameObject.Tagged(Poly).Box2D(30, 10);

            camObj.Add<WorldSelect_Init>(w =>
            {
                w.cam = cam; w.particle = particle; w.particle2 = particle2;
                // Init gets the icon quads inside the bases, reached through their
                // WorldSelectIcon_Hit components, rather than the bases themselves.
                w.Icon_Player = guiPlayer.gameObject; w.Icon_World = guiWorld.gameObject;
                w.Pointer_Player = pointerPlayer; w.Pointer_World = pointerWorld;
                w.playerDecalRend = playerDecal;
            });
            var motor = camObj.Add<WorldSelect_Motor>(m => m.camObj = camObj);
            camObj.Add<HapticScroll>(h =>
            {
                // This HapticScroll watches both axes, with an interval of (150, 350) and
                // selection-change feedback.
                h.interval = new Vector2(150, 350); h.sounder = sounder; h.useX = true; h.useY = true;
                h.mode = iOSHapticFeedback.iOSFeedbackType.SelectionChange;
            });

            var load = loaderObj.Add<WorldSelect_Load>(l =>
            {
                l.cam = camObj.transform; l.Loader = Common.Loader(); l.ambience = ambience;
                l.curveLoad = Common.Ease(); l.curveExit = Common.Ease(); l.curveStart = Common.Ease();
                l.speedLoad = 0.5f; l.speedExit = 0.5f; l.speedStart = 0.5f;
            });
            // These ray sense fields can only be set now, because the motor and the load were made
            // after the ray sense was added.
            ray.motor = motor; ray.sceneLoad = load; ray.sounder = sounder;
            ray.clickScaleCurve = Common.Ease();
            ray.door_Open = doorOpen; ray.door_Closed = doorClosed;
            ray.playerDecalRend = playerDecal; ray.playerShadow = playerShadow;
            ray.Pointer_Player = pointerPlayer; ray.Pointer_World = pointerWorld; ray.Pointer_Editor = pointerEditor;
            ray.GUIEditorImage = editorImage; ray.GUIEditorWhite = editorWhite;
            ray.GUIPlayer = guiPlayer.gameObject; ray.GUIPlayerWhite = playerWhite; ray.GUIWorldWhite = worldWhite;
            ray.GUIWorld = guiWorld.gameObject;
            ray.GUIPlayerMenu = playerMenu; ray.GUIWorldMenu = worldMenu;
            // The unlock check is the only component here that gets the RandomMod.
            loaderObj.Add<Unlock_WorldSelect>(u => { u.UnlockCam = Common.UnlockCam(); u.randomMod = randomMod; });
            loaderObj.Add<LoadCheck>();

            // The worlds: an icon per released world (1 to 3) with its progress, else Locked / Locked_Demo / ComingSoon.
            var gold = new Material("Gold") { color = new Color(1f, 0.8f, 0.2f) };
            var green = new Material("Green") { color = new Color(0.3f, 0.9f, 0.4f) };
            var worlds = new GameObject[3];
            // n is copied into `world` so each lambda keeps its own number; only world 1 is marked
            // first. Each icon is scaled by 1.327, has a 50 by 50 box, and gets a progress quad at
            // y -20, 0.5 nearer.
            for (int n = 1; n <= 3; n++)
            {
                int world = n;
                var icon = Quad("MainGame_" + n, null).gameObject.Tagged("WorldSelect");
                icon.transform.localScale = Vector3.one * 1.327f;
                icon.Box2D(50, 50);
                var progress = Quad("Progress", icon, 0, -20, -0.5f).gameObject;
                icon.Add<WorldSelect_World>(w =>
                {
                    w.LevelType = "MainGame"; w.World = world; w.isFirst = world == 1;
                    w.progress = progress; w.goldMat = gold; w.greenMat = green;
                });
                // Each icon becomes a prefab stored at index n - 1, so worlds[0] is MainGame_1.
                worlds[n - 1] = Prefab(icon);
            }
            // Locked, Locked_Demo and ComingSoon are plain prefab quads with no behaviour.
            GameObject Blank(string name) => Prefab(Quad(name, null).gameObject);
            Obj("WorldSelect_SpawnWorlds").Add<WorldSelect_SpawnWorlds>(s =>
            {
                // Seasonal gets an empty array rather than null, so it holds no icons.
                s.MainGame = worlds; s.Seasonal = new GameObject[0];
                s.Locked = Blank("Locked"); s.Locked_Demo = Blank("Locked_Demo"); s.ComingSoon = Blank("ComingSoon");
            });
        }
    }
}
