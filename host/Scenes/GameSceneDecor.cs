// The first tutorial's decor, which GameInit loads as `DecorWorlds/MainGame_Tut1_1`: SetBGColor over two backgrounds
// (BGParallax moves them with the camera), a DECOR poly that fades in on the middle tile, and the hints on the tiles:
// one fades in at the start and out at the goal, the other, in neon, fades in at the goal.
using System.Collections.Generic;
using UnityEngine;
using static Host.Make;

namespace Host
{
    static partial class GameScene
    {
        static GameObject Decor()
        {
            var decor = Obj("MainGame_Tut1_1");
            var bg = decor.Add<SetBGColor>(s =>
            {
                s.shift = new Vector3(0.1f, -0.1f, 0.05f);
                s.backgrounds = new[] { Quad("<Background1>", decor, -40, -50, 60), Quad("<Background2>", decor, 40, -60, 40) };
                s.backgrounds[0].sharedMaterial.color = new Color(0.4f, 0.6f, 0.8f);
                s.backgrounds[1].sharedMaterial.color = new Color(0.3f, 0.5f, 0.7f);
            });
            var poly = Flat("DECOR_Poly", decor, -2, 6);
            poly.transform.localPosition = new Vector3(-15, -2, 10);
            poly.gameObject.Add<PolyActivate>(p => { p.controls = bg; p.coords = new Vector2(0, 1); p.fadeSpeed = 1; });
            TextMesh Hint(string name, string text, float z, Vector2 shown)
            {
                var t = Text(name, decor, text, 15, 1, z);
                t.transform.localRotation = Quaternion.Euler(90, 0, 0);
                t.gameObject.Add<TextActivate>(a => { a.controls = bg; a.coords = shown; a.otherCoords = new List<Vector2>(); });
                return t;
            }
            var move = Hint("Text_Move", "swipe to move", 0, Vector2.zero);
            move.gameObject.Add<TextDeactivate>(d => { d.controls = bg; d.coords = new Vector2(0, 2); });
            var neon = Hint("Text_Goal", "visit every white tile", 20, new Vector2(0, 2));
            neon.gameObject.Add<NeonText>(n =>
            {
                n.lerpSpeed = 1; n.a = new Color(1, 0.3f, 0.8f); n.b = new Color(0.3f, 0.9f, 1);
                n.activate = neon.GetComponent<TextActivate>();
            });
            return Prefab(decor);
        }
    }
}
