/*
 * Shows one theme-pack option as a TextMesh label and, when hit, saves it to PlayerPrefs as either
 * the chosen pack or the random choice, dimming every sibling label under mods.
 */
using UnityEngine;
using System;
using System.Text;

public class ModObj_Select : MonoBehaviour {

	public string pref;
	public string name;
	public Transform mods;

	private TextMesh text;
	private bool allowHit;
	public bool isRandom;

	void Start () 
	{
		text = GetComponent<TextMesh>();

		// The label only shows its name, and Hit only works, once the pref key exists or the entry
		// is "None"; random entries pass Hit either way.
		if (PlayerPrefs.HasKey(pref) || name == "None")
		{
			text.text = name;
			allowHit = true;
		}

		// The pack id is the third underscore-separated part of pref, so pref needs at least two
		// underscores.
		if ((PlayerPrefs.GetString("Mod_ThemePack") == pref.Split('_')[2] && !PlayerPrefs.HasKey("RandomMod")) || (PlayerPrefs.HasKey("RandomMod") && isRandom)) {
			text.color = Color.white;
		} else {
			text.color = new Color (1.0f, 1.0f, 1.0f, 0.196f);
		}
	}

	public void Hit ()
	{
		if (allowHit || isRandom)
		{
			foreach (Transform trans in mods)
			{
				trans.GetComponent<TextMesh>().color = new Color (1.0f, 1.0f, 1.0f, 0.196f);
			}
			text.color = Color.white;

			if (isRandom) {
				PlayerPrefs.SetInt("RandomMod", 1);
			} else {
				PlayerPrefs.SetString("Mod_ThemePack", pref.Split('_')[2]);
				PlayerPrefs.DeleteKey("RandomMod");
			}

		}
	}
}
