// MainMenu (FirstTimeLoad is built alike): the start screen. MainMenu_RaySense's buttons (2D colliders, tag
// GUIPolyUpdate, each with its Front first and the children its hover walks), MainMenu_Load with the Loader prefab,
// MainMenu_Init, the ambience, the credits reveal (Unlock_MainMenu), `[MASTER]`, RandomMod and the Haptics button.
using System.Collections.Generic;
using UnityEngine;
using static Host.Make;

namespace Host
{
    static class MainMenuScene
    {
        static readonly Color Dim = new Color(0.6f, 0.6f, 0.6f);

        public static void Build()
        {
            var cam = Cam("Main Camera", size: 110).transform;
            cam.position = new Vector3(0, -20, 0);

            var sounder = Common.Master();
            // The press sound: ID 0 for the big buttons, 1 (higher, quieter, from later in the clip) for the small ones.
            var press = sounder.link.FindSound(SoundGen.SoundMode.MainMenu_Press);
            press.idData = new List<SoundLink.IDData>
            {
                new SoundLink.IDData { ID = new Vector2(0, 0), pitchRange = new Vector2(0.95f, 1.05f), volume = 0.8f },
                new SoundLink.IDData { ID = new Vector2(1, 1), pitchRange = new Vector2(1.2f, 1.3f), volume = 0.5f, startTime = -0.3f },
            };
            sounder.link.soundList[sounder.link.soundList.FindIndex(s => s.mode == press.mode)] = press;

            var menu = Obj("[MAINMENU]"); // made before the ambience: MainMenu_Init's refresh comes before its fade-in
            var ambience = Common.Ambience();

            var play = Button("Button_Play", -2.68f, 48.7f, 150, 60, -1.4f, 1.4f);
            Text("Text", play, "PLAY");
            var cont = Button("Button_Continue", 1.57f, -28.27f, 120, 40, -1.4f, 1.4f);
            Text("Text", cont, "CONTINUE");
            var credits = Button("Button_Credits", 150, 60, 60, 30, -1.4f, 1.3f);
            Text("Text", credits, "CREDITS").color = Dim;

            var sound = Button("Button_Sound", -150, 60, 40, 40, -2.4f, 1.9f);
            Quad("Symbol", sound).sharedMaterial.color = Dim;
            var wavesOn = Quad("Waves_On", sound, 8).gameObject;
            var wavesOff = Quad("Waves_Off", sound, 8).gameObject;

            var reset = Button("Button_Reset", -150, -100, 40, 40, -2, 2.1f);
            var skull = Obj("Skull", reset);
            Quad("Symbol", skull);
            var confirm = Obj("Confirm", reset).Inactive();
            Text("Text", confirm, "SURE?");

            var quit = Button("Button_Quit", 150, -100, 40, 40, -2, 2.1f);
            var closed = Obj("Closed", quit);
            Quad("DoorBase", closed);
            var open = Quad("Open", quit).gameObject.Inactive();

            var refresh = Button("Button_Refresh", 80, -102.67f, 30, 30, -2, 2.1f);
            Quad("Symbol", refresh).sharedMaterial.color = Dim;
            Quad("Symbol2", refresh, 5).sharedMaterial.color = Dim;

            var editor = Button("Button_Editor", 1.04f, -102.67f, 100, 30, -1.4f, 1.4f);
            var editorText = Text("Text", editor, "EDITOR").gameObject;
            var editorBought = Text("Text_Bought", editor, "EDITOR").gameObject.Inactive();
            var editorBack = Quad("Back", editor, 0, 0, 0.5f).gameObject;
            editorBack.GetComponent<MeshRenderer>().sharedMaterial.color = Dim;

            var load = menu.Add<MainMenu_Load>(l =>
            {
                l.cam = cam;
                l.Loader = Common.Loader();
                l.ambience = ambience;
                l.curvePlay = Common.Ease();
                l.curveLoad = Common.Ease();
                l.speedPlay = 0.5f;
                l.speedLoad = 0.5f;
                l.randomMod = Common.RandomMod();
            });
            var raySense = menu.Add<MainMenu_RaySense>(r =>
            {
                r.sceneLoad = load;
                r.sounder = sounder;
                r.ambience = ambience;
                r.editorText = editorText;
                r.editorText_B = editorBought;
                r.editorBack = editorBack;
                r.refreshButton = refresh.transform.parent.gameObject;
                r.quitButton = quit.transform.parent.gameObject;
                r.soundWaves_On = wavesOn;
                r.soundWaves_Off = wavesOff;
                r.resetConfirm = confirm;
                r.resetSkull = skull;
                r.doorClosed = closed;
                r.doorOpen = open;
                // Pressed in, then out past its rest (-1.4, 1.4) and back to it: 0.35 of the (-4, 4) press offset.
                r.buttonBounce = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.6f, 0.45f), new Keyframe(1, 0.35f));
                r.buttonBounceSpeed = 0.3f;
            });
            menu.Add<MainMenu_Init>(i => i.raySense = raySense);

            Obj("[UNLOCK]").Add<Unlock_MainMenu>(u => u.UnlockCam = Common.UnlockCam());
            Obj("[DEBUG]").Add<Debug_MainMenu>();
        }

        // A button (tag GUIPolyUpdate, a 2D box) with its Front at rest, raised towards the camera; returns the Front.
        static GameObject Button(string name, float x, float y, float w, float h, float frontX, float frontY)
        {
            var button = Obj(name, (Transform)null, x, y, 115.26f).Tagged("GUIPolyUpdate");
            button.Box2D(w, h);
            return Obj("Front", button, frontX, frontY, -1);
        }
    }
}
