/*
 * Picks a theme pack the player has unlocked by checking PlayerPrefs keys. It stores the pack's
 * name under Mod_ThemePack, which SetBGColor and TexAssigner read.
 */
using UnityEngine;

public class RandomMod : MonoBehaviour
{
    public string[] modList;
    public string mod;

    void Awake()
    {
        // Awake writes six fixed keys, so modList must have at least six slots.
        modList[0] = "U_Mod_3DWorld";
        modList[1] = "U_Mod_Minimal";
        modList[2] = "U_Mod_Funky";
        modList[3] = "U_Mod_FPS";
        modList[4] = "U_Mod_Robotic";
        modList[5] = "U_Mod_RainbowTrail";
    }

    public void RunRandom()
    {
        bool ok = false;
        int b = 0;
        // Makes up to 100 random draws. A hit keeps the third underscore-separated part, e.g.
        // "U_Mod_Funky" gives "Funky".
        while (!ok && b < 100)
        {
            b++;
            int a = Random.Range(0, modList.Length);
            if (PlayerPrefs.HasKey(modList[a]))
            {
                mod = modList[a].Split("_"[0])[2];
                ok = true;
            }
        }

        if (!ok)
        {
            Debug.Log("change 6 for more mods");
            // Falls back to scanning the first six keys, where the last one found wins; with none
            // found, the pack is "Normal".
            for (int i = 0; i < 6; i++)
            {
                if (PlayerPrefs.HasKey(modList[i]))
                {
                    mod = modList[i].Split("_"[0])[2];
                    ok = true;
                }
            }
        }

        if (!ok)
            mod = "Normal";

        PlayerPrefs.SetString("Mod_ThemePack", mod);
    }
}
