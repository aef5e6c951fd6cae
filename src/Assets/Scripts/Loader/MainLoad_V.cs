/*
 * Prepares saved settings at startup: it may wipe PlayerPrefs, writes one-time defaults guarded by
 * marker keys, records the mode, deploy type and verNum, sets a 60 fps target and saves.
 */
using UnityEngine;

public class MainLoad_V : MonoBehaviour
{
public enum Modes { Full, Demo }
public Modes mode;
public enum Deploys { Compiled, Debug}
public Deploys deploy;

public float verNum;
	void Start ()
    {
        // If either the pa_2.0 or the pa_5.0 marker is missing, every saved key is deleted before
        // the markers are written below; on a first run this deletes nothing, and the blocks below
        // then write every default.
        if (!PlayerPrefs.HasKey("pa_2.0") || !PlayerPrefs.HasKey("pa_5.0"))
        {
            PlayerPrefs.DeleteAll();
        }


        if (!PlayerPrefs.HasKey("pa_2.0"))
        {
            PlayerPrefs.SetInt("pa_2.0", 1);
        }

        // Each of these blocks runs only while its marker key is absent and then writes that
        // marker, so its defaults are applied once and later starts keep the player's own values.
        if (!PlayerPrefs.HasKey("pa_3.0")){
        PlayerPrefs.SetInt("pa_3.0", 1);
        PlayerPrefs.SetString("PackMenuLoad", "MainGame_1");
        }

        if (!PlayerPrefs.HasKey("pa_4.0"))
        {
            PlayerPrefs.SetInt("pa_4.0", 1);
            // An existing U_MainGame_1 value is kept; the key is only created when absent.
            if (!PlayerPrefs.HasKey("U_MainGame_1"))
            {
                PlayerPrefs.SetInt("U_MainGame_1", 1);
            }
        }

        if (!PlayerPrefs.HasKey("pa_5.0"))
        {
            PlayerPrefs.SetInt("pa_5.0", 1);
        }

        if (!PlayerPrefs.HasKey("pa_7.0"))
        {
            PlayerPrefs.SetInt("pa_7.0", 1);
            PlayerPrefs.SetString("Mod_ThemePack", "Normal");
            PlayerPrefs.SetString("PlayerDecal", "Normal");
            PlayerPrefs.SetFloat("PlayerColor_R", 0f);
            PlayerPrefs.SetFloat("PlayerColor_G", 0f);
            PlayerPrefs.SetFloat("PlayerColor_B", 0f);
        }

        if (!PlayerPrefs.HasKey("pa_8.0"))
        {
            PlayerPrefs.SetInt("pa_8.0", 1);
            PlayerPrefs.SetInt("SpeedRun", 1);
        }

        // These keys are rewritten on every start from the Inspector settings; MainMenu_Init reads
        // V_Deploy.
        if(mode == Modes.Full)
        {
            PlayerPrefs.SetString("V_Mode", "Full");
        }

        if (mode == Modes.Demo)
        {
            PlayerPrefs.SetString("V_Mode", "Demo");
        }

        if (deploy == Deploys.Compiled)
        {
            PlayerPrefs.SetString("V_Deploy", "Compiled");
        }

        if (deploy == Deploys.Debug)
        {
            PlayerPrefs.SetString("V_Deploy", "Debug");
        }
        
        PlayerPrefs.SetFloat("VersionNumber", verNum);

		Application.targetFrameRate = 60;
        PlayerPrefs.Save();
	}
}
