// LevelSelect: a world's levels along a scrolling camera. `[LOADER]` opens the world of WorldLoad (LevelSelectInit),
// moves the camera within the reached levels (LevelSelectMotor), takes clicks on the level icons and the door
// (LevelSelect_RaySense, LevelSelect_Load) and plays a finished world's reveal (Unlock_LevelSelect).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using static Host.Make;

namespace Host
{
    static class LevelSelectScene
    {
        public static void Build()
        {
            var sounder = Common.Master();
            var cam = Cam("Main Camera", size: 180).gameObject;
            cam.Add<HapticScroll>(h => { h.interval = new Vector2(50, 0); h.sounder = sounder; });

            // The door stays on screen; the cutscene's letterbox bars replace it while the camera travels.
            var normalBase = Obj("NormalBase", cam);
            var ratioBase = Obj("RatioBase", cam).Inactive();
            Quad("Bar_Top", ratioBase, 0, 160, 2);
            Quad("Bar_Bottom", ratioBase, 0, -160, 2);
            var door = Quad("DoorBase", normalBase, -280, 140, 5);
            door.gameObject.Tagged("GUIPolyUpdate").Box2D(40, 60);
            door.gameObject.Add<StoreCol>(s => s.colStore = new[] { door.sharedMaterial.color });
            var doorClosed = Quad("Door_Closed", door.gameObject, 0, 0, -1).gameObject;
            var doorOpen = Quad("Door_Open", door.gameObject, 0, 0, -1).gameObject.Inactive();

            var loaderPrefab = Common.Loader();
            var loader = Obj("[LOADER]");
            var init = loader.Add<LevelSelectInit>();
            var motor = loader.Add<LevelSelectMotor>();
            var ray = loader.Add<LevelSelect_RaySense>();
            var load = loader.Add<LevelSelect_Load>();
            loader.Add<Unlock_LevelSelect>(u => u.UnlockCam = Common.UnlockCam());
            loader.Add<LoadCheck>();

            var order = Prefab(Obj("LevelOrder")).Add<LevelOrder>();
            var worlds = Obj("LevelSelect_Worlds").Add<LevelSelect_Worlds>(w =>
            {
                w.Blank = Prefab(Obj("Blank"));
                w.MainGame_Pack1 = Pack(1, motor.CamPos_MainGame_Pack1, order);
                w.MainGame_Pack2 = Pack(2, motor.CamPos_MainGame_Pack2, order);
                w.MainGame_Pack3 = Pack(3, motor.CamPos_MainGame_Pack3, order);
            });

            motor.normalBase = normalBase; motor.ratioBase = ratioBase;
            motor.camObj = cam; motor.curveSoft = Common.Ease(); motor.worlds = worlds;
            init.cam = cam.transform; init.motor = motor; init.worlds = worlds;
            init.Loader = loaderPrefab; init.curveLoad = Common.Ease(); init.speedLoad = 0.5f;
            ray.sceneLoad = load; ray.motor = motor; ray.sounder = sounder; ray.clickScaleCurve = Common.Ease();
            ray.text_main = Color.white; ray.text_hover = Color.yellow;
            ray.door_Open = doorOpen; ray.door_Closed = doorClosed;
            load.cam = cam.transform; load.Loader = loaderPrefab; load.curveLoad = Common.Ease(); load.curveExit = Common.Ease();
            load.ambience = Common.Ambience(); load.speedLoad = 0.5f; load.speedExit = 0.5f; load.randomMod = Common.RandomMod();
        }

        // A world's pack: for each of its levels in LevelOrder, the object LevelSelectMotor looks for (Tut1, BasicA,
        // Level1..) at the level's camera stop, holding its `Progress` icon with the level's number as first child;
        // worlds that end in the level select also hold their end texts.
        static GameObject Pack(int n, Dictionary<string, Vector2> stops, LevelOrder order)
        {
            var pack = Prefab(Obj("MainGame_Pack" + n));
            string last = "";
            float end = 0;
            for (int i = 0; i <= order.GetIndex("NEXT,WorldSelect"); i++)
            {
                var v = order.GetValue(i).Split(',');
                if (v[1] != "MainGame") continue;
                if (stops.TryGetValue("MainGame_" + v[0], out var stop))
                {
                    var part = v[0].Split('_');
                    float x = stop.x, y = pack.transform.childCount % 2 == 0 ? 40 : -40;
                    // Levels that share a camera stop would lie on one another: each takes the next free spot along its row.
                    foreach (Transform other in pack.transform)
                        if (other.localPosition.y == y && Mathf.Abs(other.localPosition.x - x) < 50) x = other.localPosition.x + 50;
                    var icon = Obj(Regex.Replace(part[0], "[0-9]", "").Replace("Bas", "Basic") + part[1], pack, x, y, 10);
                    var progress = Quad("Progress", icon).gameObject.Tagged("LevelSelect");
                    progress.Box2D(40, 40);
                    progress.Add<LevelSelect_Level>(l => { l.level = v[0]; l.lastLevel = last; l.mode = "MainGame"; });
                    progress.Add<LevelSelect_Progress>();
                    Text("Number", progress, part[1], 0, 0, -1);
                    end = stop.y;
                }
                last = v[0];
            }
            if (n < 3)
            {
                string key = "NEXT_WinP" + n;
                Text("EndText", pack, "WORLD " + n + " COMPLETE", end + 150, 80, 10).gameObject.Add<LevelSelect_EndText>(e => e.Pref = key);
                Text("EndText2", pack, "A NEW WORLD IS OPEN", end + 150, -80, 10).gameObject
                    .Add<LevelSelect_EndText2>(e => { e.Pref1 = key; e.Pref2 = key + "_Shown"; });
            }
            return pack;
        }
    }
}
