// GameScene: a level being played. The game object (GameInit lays the level's tiles and the player from their
// prefabs, Timelord runs the turns), the game camera on its pivot, the GUI camera with the signs, icons, intro and
// progress bar, the two ambience controllers and `[MASTER]`.
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using static Host.Make;

namespace Host
{
    static partial class GameScene
    {
        /// <summary>
        /// The same two colours go to GameControls, Timelord, MSGMotor and GUIRaySense.
        /// </summary>
        static readonly Color Gold = new Color(1f, 0.81f, 0.02f), Green = new Color(0.3f, 1f, 0.4f);

        public static void Build()
        {
            // Built first so that GameInit lays the level (and sets WorldLoad) before the other scripts start.
            var game = Obj("[GAME]");
            var init = game.Add<GameInit>();
            var lord = game.Add<Timelord>();
            var loading = game.Add<LoadingInit>();
            var tex = game.Add<TexAssigner>();
            var controls = game.Add<GameControls>();
            var order = game.Add<LevelOrder>();
            // modList starts as six null entries.
            var random = game.Add<RandomMod>(r => r.modList = new string[6]);

            // The master gives back the SoundGen, whose sourcePrefab GameInit also receives. The
            // loader object is passed to the GUI camera and to LoadingInit.
            var sounder = Common.Master(lord);
            var loader = Common.Loader();
            var cam = GameCamera(lord);
            // The GUI camera needs the Timelord, RandomMod, SoundGen and loader, so it is built
            // after all of them.
            var gui = GuiCamera(lord, random, sounder, loader);

            init.Tile = Tile();
            init.Player = Player();
            init.Block = Block();
            init.Camera = cam.gameObject;
            init.sourcePrefab = sounder.sourcePrefab;
            init.controls = controls;
            init.sounder = sounder;
            // The decor is stored under this resource path, so a lookup by that path finds it.
            Engine.Resources["DecorWorlds/MainGame_Tut1_1"] = Decor();

            // The loading script moves the GUI camera's transform with an eased curve at a speed
            // of 0.5.
            loading.cam = gui.transform;
            loading.Loader = loader;
            loading.curveLoad = Common.Ease();
            loading.speedLoad = 0.5f;

            // Each public TexAssigner field gets a texture named after the field itself.
            foreach (var f in typeof(TexAssigner).GetFields())
                f.SetValue(tex, Tex(f.Name));

            // These are GameControls' tuning values. The spacing of 10 matches the 10-unit tiles
            // the game camera looks down on.
            controls.tileSpacing = 10;
            controls.playerSpeed = 0.15f; controls.playerDeathSpeed = 0.3f; controls.playerRewindSpeed = 0.15f;
            controls.camSpeed = 0.3f; controls.trailCreateSpeed = 0.15f; controls.anim_CreateBlockSpeed = 0.2f;
            controls.winPlaySpeed = 0.1f; controls.anim_ChangeGrillSpeed = 0.2f; controls.anim_ChangeGrillCoverSpeed = 0.2f;
            controls.anim_ScaleRedSpeed = 0.2f; controls.anim_ChangeQBlockSpeed = 0.2f;
            controls.ghostStep = 7;
            controls.ghostCol = new Color(1f, 1f, 1f, 0.3f);
            controls.goldCol = Gold;
            controls.timeCol = new Color(0.3f, 0.8f, 1f);
            controls.grillCol = new Color(1f, 0.52f, 0f);
            controls.anim_CreateBlock = Common.Ease(); controls.anim_ReturnBlock = Common.Ease();
            controls.anim_ChangeGrill = Common.Ease(); controls.anim_ChangeGrillCover = Common.Ease();
            controls.anim_ChangeQNum = Common.Ease();

            lord.controls = controls;
            lord.cam = cam;
            lord.texAssign = tex;
            // ProgressGUI, GameWin and MSGMotor are looked up on the GUI camera, so GuiCamera must
            // already have added them.
            lord.gameWin = gui.GetComponent<GameWin>();
            lord.gui = gui.GetComponent<ProgressGUI>();
            lord.msg = gui.GetComponent<MSGMotor>();
            // Each ambience controller sits on its own root object.
            lord.ambCtrl = Obj("[AMB_CTRL]").Add<AmbienceController>();
            lord.ambCtrl2 = Obj("[AMB_CTRL2]").Add<AmbienceController>();
            lord.order = order;
            lord.sounder = sounder;
            lord.Trail = Trail();
            lord.Col_gold = Gold;
            lord.Col_green = Green;
        }

        // GUICam (the main camera, which the icons are clicked through): the pause icon and rewind numbers of `<Top_GUI>`,
        // the progress bar, the level intro, and the signs with the exit, resume, next and restart icons over their colliders.
        static GameObject GuiCamera(Timelord lord, RandomMod random, SoundGen sounder, GameObject loader)
        {
            // The GUI camera sits 1000 below the origin, away from the level.
            var cam = Cam("GUICam", size: 60).gameObject;
            cam.transform.position = new Vector3(0, -1000, 0);
            // The camera is not rotated, so 20 along local z places the GUI in front of it.
            var gui = Obj("<GUI>", cam, 0, 0, 20);

            var top = Obj("<Top_GUI>", gui);
            var iconLeft = Obj("Icon_Left", top, -107, 50);
            // The pause collider is tagged GUIIcons and has a 12-unit box. It sits 12 right of the
            // left icon, which is at x -107.
            Quad("<PauseCollide>", iconLeft, 12).gameObject.Tagged("GUIIcons").Box(12, 12, 12);
            var iconRight = Obj("Icon_Right", top, 107, 50);
            lord.rewindNum_1 = Text("RewindNum_1", iconRight, "", -12);
            // The second rewind number sits 0.1 behind the first.
            lord.rewindNum_2 = Text("RewindNum_2", iconRight, "", -12, 0, 0.1f);
            var blockerLeft = Quad("Blocker_Left", top, -107).transform;
            var blockerRight = Quad("Blocker_Right", top, 107).transform;

            var elements = Obj("<GUIElements>", gui, 0, 20, -3);
            var bottom = Obj("<BottomProgress>", elements, 0, -72);
            Transform Bar(string name, float x = 0)
            {
                var t = Quad(name, bottom, x, 0, -0.1f).transform;
                // Each bar starts with a y scale of 0, so it has no height until it is rescaled.
                t.localScale = new Vector3(1, 0, 1);
                return t;
            }
            cam.Add<ProgressGUI>(p =>
            {
                p.baseTexRenderer = Quad("<ProgressBase>", bottom);
                p.progressT = Bar("<Progress>");
                // The three gold bars sit at x -10, 0 and 10 on the bottom bar.
                p.goldA = Bar("<GoldA>", -10); p.goldB = Bar("<GoldB>"); p.goldC = Bar("<GoldC>", 10);
                p.moverT = Quad("<Mover>", bottom, -30, 0, -0.2f).transform;
                p.progressCurve = Common.Ease(); p.goldCurve = Common.Ease(); p.moverCurve = Common.Ease();
            });
            cam.Add<GUIScalerControl>(s =>
            {
                s.BottomProgress = bottom.transform;
                s.Icon_Left = iconLeft.transform; s.Icon_Right = iconRight.transform;
                s.Blocker_Left = blockerLeft; s.Blocker_Right = blockerRight;
            });

            var intro = Obj("<LevelIntro>", gui);
            // The intro golds land at x -8, 0 and 8 for i = 1 to 3, and all start inactive.
            GameObject IntroGold(int i) => Quad("IntroGold" + i, intro, (i - 2) * 8, -20).gameObject.Inactive();

            // The signs hold their slides in local z, which the holder turns to the screen's height.
            var signs = Obj("<Signs>", gui, 0, 0, -5);
            // -90° about x.
            signs.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            var signTop = Obj("<SignTop>", signs).Inactive();
            var signBottom = Obj("<SignBottom>", signs).Inactive();
            var signMiddle = Obj("<SignMiddle>", signs).Inactive();
            // The sign icons sit 20 toward the camera on the bottom sign and start inactive. Exit
            // and Restart1 share x -20, and Restart2, Resume and Next share x +20.
            GameObject Icon(string name, float x) => Quad(name, signBottom, x, 0, -20).gameObject.Inactive();
            var exit = Icon("<Icon_Exit>", -20);
            var restart2 = Icon("<Icon_Restart2>", 20);
            // Restart2's click area is this tagged child collider.
            Quad("<DeathCollide>", restart2, 0, 1).gameObject.Tagged("GUIIcons").Box(12, 12, 12);
            // A button is an invisible tagged collider with a particle system and no quad.
            ParticleSystem Button(string name, float x)
            {
                var b = Obj(name, signBottom, x, -0.5f, -20).Tagged("GUIIcons");
                b.Box(12, 12, 12);
                return b.Add<ParticleSystem>();
            }
            var crystalBase = new Transform[3];
            var crystal = new Transform[3];
            var crystalParticles = new ParticleSystem[3];
            for (int i = 0; i < 3; i++)
            {
                // The crystal bases are spaced 15 apart at x -15, 0 and 15. Each has a particle
                // system and an inactive crystal quad.
                crystalBase[i] = Obj("CrystalBase" + (i + 1), signMiddle, (i - 1) * 15).transform;
                crystal[i] = Quad("Crystal" + (i + 1), crystalBase[i].gameObject).gameObject.Inactive().transform;
                crystalParticles[i] = crystalBase[i].gameObject.Add<ParticleSystem>();
            }

            var msg = cam.Add<MSGMotor>(m =>
            {
                m.lord = lord; m.sounder = sounder;
                m.signTop = signTop.transform; m.signBottom = signBottom.transform; m.signMiddle = signMiddle.transform;
                m.guiElements = elements.transform;
                // The sign texts are created inside the init callback: the top text 10 along local
                // z, the bottom text -10.
                m.textTop = Text("TextTop", signTop, "", 0, 0, 10);
                m.textBottom = Text("TextBottom", signBottom, "", 0, 0, -10);
                m.levelIntro = intro;
                m.icon_Exit = exit;
                m.icon_Resume = Icon("<Icon_Resume>", 20);
                m.icon_Next = Icon("<Icon_Next>", 20);
                m.icon_Restart1 = Icon("<Icon_Restart1>", -20);
                m.icon_Restart2 = restart2;
                m.introGold1 = IntroGold(1); m.introGold2 = IntroGold(2); m.introGold3 = IntroGold(3);
                m.goldCrystal_Base1 = crystalBase[0]; m.goldCrystal_Base2 = crystalBase[1]; m.goldCrystal_Base3 = crystalBase[2];
                m.goldCrystal1 = crystal[0]; m.goldCrystal2 = crystal[1]; m.goldCrystal3 = crystal[2];
                m.goldCrystal_Particle1 = crystalParticles[0]; m.goldCrystal_Particle2 = crystalParticles[1];
                m.goldCrystal_Particle3 = crystalParticles[2];
                m.progressParticle = Obj("<ProgressParticle>", bottom).Add<ParticleSystem>();
                // The rewind particle starts with its emission turned off.
                m.rewindParticle = Obj("<RewindParticle>", gui).Add<ParticleSystem>(r => r.enableEmission = false);
                m.greenTextCol = Green;
                m.goldTextCol = Gold;
                m.redTextCol = new Color(1f, 0.2f, 0.2f);
                m.signCurve = Common.Ease();
                // The four intro numbers are stacked 0.1 apart in depth.
                m.introNum1 = Text("IntroNum1", intro, "", 0, 10);
                m.introNum2 = Text("IntroNum2", intro, "", 0, 10, 0.1f);
                m.introNum3 = Text("IntroNum3", intro, "", 0, 10, 0.2f);
                m.introNum4 = Text("IntroNum4", intro, "", 0, 10, 0.3f);
                m.introName = Text("IntroName", intro);
            });
            cam.Add<GUIRaySense>(r =>
            {
                r.lord = lord; r.randomMod = random; r.msg = msg; r.sounder = sounder; r.Loader = loader;
                // Of the two exit doors under the exit icon, only the first starts active.
                r.exit_door1 = Quad("<ExitDoor1>", exit).gameObject;
                r.exit_door2 = Quad("<ExitDoor2>", exit).gameObject.Inactive();
                r.camLoad = cam.transform;
                r.curveNext = Common.Ease(); r.curveExit = Common.Ease(); r.curveRestart = Common.Ease();
                r.speedNext = 0.5f; r.speedExit = 0.5f; r.speedRestart = 0.3f;
                r.greenCol = Green; r.goldCol = Gold;
                r.particles_Base1 = Button("<ButtonCollide1>", -20);
                r.particles_Base2 = Button("<ButtonCollide2>", 20);
            });
            // MSGMotor is added before GUIRaySense, so its reference to the ray sensor is filled
            // in here, afterwards.
            msg.rayMotor = cam.GetComponent<GUIRaySense>();
            cam.Add<GameWin>(w => w.msg = msg);
            cam.Add<temp_SetPref>();
            // The camera object is returned so Build can fetch its GUI components.
            return cam;
        }

        // The game camera on its pivot (CameraMotor moves the pivot over the player's tile), looking down on the tiles.
        static CameraMotor GameCamera(Timelord lord)
        {
            // The pivot starts at y 10. The target is a separate root object at the origin.
            var pivot = Obj("<CamPivot>");
            pivot.transform.position = new Vector3(0, 10, 0);
            var target = Obj("<CamTarget>");
            // GameCam is left untagged, so GUICam stays the main camera for clicks.
            var cam = Cam("GameCam", pivot, size: 60, tag: "Untagged");
            var camObj = cam.gameObject;
            // The camera sits 100 above the pivot and is turned 90° about x to look straight down
            // at the level.
            camObj.transform.localPosition = new Vector3(0, 100, 0);
            camObj.transform.localRotation = Quaternion.Euler(90, 0, 0);
            camObj.Add<Animator>();
            // The game's screenshots use the "Screenshot_" prefix at size 1, in the same folder
            // the editor uses.
            camObj.Add<temp_Screenshot>(s =>
            {
                s.folder = System.IO.Path.GetFullPath(System.IO.Path.Combine(Engine.DataPath, "Screenshots"));
                s.name = "Screenshot_";
                s.extension = "png";
                s.size = 1;
            });
            return camObj.Add<CameraMotor>(m =>
            {
                m.lord = lord;
                m.pivotPoint = pivot.transform;
                m.targetPoint = target.transform;
                // Colour correction, motion blur, contrast and edge detection are added disabled.
                // Bloom and Lens are left as added.
                m.effect_cc = camObj.Add<ColorCorrectionCurves>(e => e.enabled = false);
                m.effect_mb = camObj.Add<MotionBlur>(e => e.enabled = false);
                m.effect_ce = camObj.Add<ContrastEnhance>(e => e.enabled = false);
                m.effect_ed = camObj.Add<EdgeDetection>(e => e.enabled = false);
                m.effect_b = camObj.Add<Bloom>();
                m.effect_l = camObj.Add<MorePPEffects.Lens>();
            });
        }
    }
}
