/*
 * Holds the textures for level pieces, set in the inspector, and in Awake swaps them for the
 * Minimal theme pack when Mod_ThemePack names it. Any other value, including Normal, keeps the
 * inspector set. Because the swap runs in Awake, it is finished before any Start in the scene
 * runs.
 */
using UnityEngine;

public class TexAssigner : MonoBehaviour
{
    public Texture FlatPlatform;
    public Texture WhitePlatform;
    public Texture BlackPlatform;
    public Texture GoldPlatform;
    public Texture Block_Decor_90;
    public Texture Block_Decor;
    public Texture TimeButton;
    public Texture GrillBase;
    public Texture GrillTop;
    public Texture RedZone_On;
    public Texture RedZone_Top;
    public Texture Breakhole;
    public Texture QBlock_Base;
    public Texture QBlock_Top;
    /// <summary>
    /// Not loaded from the pack; whatever the inspector assigns here replaces both decor textures
    /// under Minimal.
    /// </summary>
    public Texture None;

    void Awake()
    {
        string str = PlayerPrefs.GetString("Mod_ThemePack");

        if (str != "Normal")
        {
            if(str == "Minimal")
            {
                // Each texture loads from the Resources path ThemePacks/Minimal/<name>.
                // Resources.Load returns null for a missing asset, and the cast keeps that null.
                BlackPlatform = (Texture2D)Resources.Load("ThemePacks/" + str + "/BlackPlatform");
                GoldPlatform = (Texture2D)Resources.Load("ThemePacks/" + str + "/GoldPlatform");
                FlatPlatform = (Texture2D)Resources.Load("ThemePacks/" + str + "/FlatPlatform");
                WhitePlatform = (Texture2D)Resources.Load("ThemePacks/" + str + "/WhitePlatform");
                Block_Decor_90 = (Texture2D)Resources.Load("ThemePacks/" + str + "/Block_Decor_90");
                Block_Decor = (Texture2D)Resources.Load("ThemePacks/" + str + "/Block_Decor");
                TimeButton = (Texture2D)Resources.Load("ThemePacks/" + str + "/TimeButton");
                GrillBase = (Texture2D)Resources.Load("ThemePacks/" + str + "/GrillBase");
                GrillTop = (Texture2D)Resources.Load("ThemePacks/" + str + "/GrillTop");
                RedZone_On = (Texture2D)Resources.Load("ThemePacks/" + str + "/RedZone_On");
                RedZone_Top = (Texture2D)Resources.Load("ThemePacks/" + str + "/RedZone_Top");
                Breakhole = (Texture2D)Resources.Load("ThemePacks/" + str + "/Breakhole");
                QBlock_Base = (Texture2D)Resources.Load("ThemePacks/" + str + "/QBlock_Base");
                QBlock_Top = (Texture2D)Resources.Load("ThemePacks/" + str + "/QBlock_Top");
                // After loading, most pieces reuse FlatPlatform or None. Under Minimal, only
                // FlatPlatform, BlackPlatform, TimeButton, GrillTop, Breakhole and QBlock_Top keep
                // their own loaded texture.
                WhitePlatform = FlatPlatform;

                // disable decors
                Block_Decor_90 = None;
                Block_Decor = None;
                GrillBase = FlatPlatform;
                GoldPlatform = FlatPlatform;
                RedZone_On = FlatPlatform;
                RedZone_Top = FlatPlatform;
                QBlock_Base = FlatPlatform;
                QBlock_Top = (Texture2D)Resources.Load("ThemePacks/" + str + "/QBlock_Top");
            }
        }
    }
}
