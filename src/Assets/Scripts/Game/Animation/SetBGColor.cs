/*
 * Prepares a level's backgrounds at start and exposes the Timelord and allowCheck flag that
 * PolyActivate and the text fade scripts poll. Start tints each background and gives it a
 * BGParallax that follows the camera. It then scatters DECOR children vertically for some theme
 * packs.
 */
using UnityEngine;

public class SetBGColor : MonoBehaviour
{
    public Timelord lord;
    public bool allowCheck;
    public MeshRenderer[] backgrounds;
    /// <summary>
    /// These amounts are added to the r, g and b channels of each background's colour.
    /// </summary>
    public Vector3 shift;

    private void Start()
    {
        foreach (var r in backgrounds)
        {
            Color col = r.material.color;
            col.r += shift.x;
            col.g += shift.y;
            col.b += shift.z;

            r.material.color = col;

            // The BGParallax target is set before Run is called.
            r.gameObject.AddComponent<BGParallax>();
            r.gameObject.GetComponent<BGParallax>().targetPoint = lord.cam.transform;
            r.tag = "PolyUpdate";
            r.gameObject.GetComponent<BGParallax>().Run();
        }

        // Only the 3DWorld, FPS and Funky packs move decor; other packs leave the children in
        // place.
        if(PlayerPrefs.GetString("Mod_ThemePack") == "3DWorld" || PlayerPrefs.GetString("Mod_ThemePack") == "FPS" || PlayerPrefs.GetString("Mod_ThemePack") == "Funky")
        {
            // Iterates direct children only and picks decor by name.
            foreach (Transform t in transform)
            {
                if (t.name.Contains("DECOR"))
                {
                    Vector3 p = t.transform.localPosition;
                    p.y = Random.Range(-0.35714287f, 1.0714285f);
                    t.transform.localPosition = p;
					
		            if(PlayerPrefs.GetString("Mod_ThemePack") == "Funky")
		            {
                        // Funky spreads decor further: pieces placed above 0 rise by another 0.1
                        // to 6, and the rest sink by 0.1 to 0.2. Each also gets a LookatPlayer
                        // with contrainTop set.
                        if (p.y > 0)
                        {
                            p.y += Random.Range(0.1f, 6);
                        }
                        else
                        {
                            p.y -= Random.Range(0.1f, 0.2f);
                        }

                        t.transform.localPosition = p;

                        t.gameObject.AddComponent<LookatPlayer>();
                        t.GetComponent<LookatPlayer>().lord = lord;
                        t.GetComponent<LookatPlayer>().contrainTop = true;
                    }
                }
            }
        }
    }
}
