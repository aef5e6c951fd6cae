/*
 * Shows an unlock popup for a key string passed to ChangeAnim. ChangeAnim stores the key in change
 * and fills the palette renderers through SetProperties. The first call opens the popup directly.
 * Later calls close the current popup, swap which child object is shown, and reopen it. allowNext
 * is set back to true half a second after each open, and callers wait for it before sending the
 * next key. ChangeUnlock also writes PlayerPrefs flags that WorldSelect_Init polls to show its
 * new-item pointers.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;

public class Unlock_Handler : MonoBehaviour {

	public Transform baseParent;
	public Animator baseAnim;

	public GameObject TheInfernoUnlock;
	public GameObject TechnullgUnlock;
	public GameObject playerColoursUnlock;
	public GameObject playerDecalsUnlock;
	public GameObject minimalThemeUnlock;
	public GameObject world3DModUnlock;
	public GameObject funkyModUnlock;
	public GameObject rainbowModUnlock;
	public GameObject robotModUnlock;
	public GameObject inceptionModUnlock;
	public GameObject Credits1;

	public MeshRenderer[] ColourPalette;
	public MeshRenderer[] DecalPalette;

	public Color[] ColourSet1;
	public Color[] ColourSet2;
	public Color[] ColourSet3;
	public Color[] ColourSet4;
	public Color[] ColourSet5;
	public Color[] ColourSet6;

	public Texture[] DecalSet1;
	public Texture[] DecalSet2;
	public Texture[] DecalSet3;
	public Texture[] DecalSet4;
	public Texture[] DecalSet5;
	public Texture[] DecalSet6;

	private string change;
	public SoundGen sounder;

	/// <summary>
	/// True until the first PlayAnim run, which waits one second and then enables the popup root;
	/// after that ChangeAnim goes through HideCurrent.
	/// </summary>
	private bool firstTime = true;
	public bool allowNext = true;

	void Start () {
		// The root stays hidden until the first PlayAnim activates it.
		baseParent.gameObject.active = false;
		// Needs a scene object named "[MASTER]" carrying a SoundGen.
		sounder = GameObject.Find("[MASTER]").GetComponent<SoundGen>();
	}	
	
	public void ChangeAnim(string changeType)
	{
		change = changeType;
		// SetProperties runs before either coroutine, so the palette materials are already set
		// when the matching child is switched on.
		SetProperties();

		if (!firstTime)
		{
			StartCoroutine(HideCurrent(changeType));
		} else {
			StartCoroutine(PlayAnim(changeType));
		}

	}

	void HideChildren ()
	{
		foreach (Transform child in baseParent)
		{
			child.gameObject.active = false;
		}	
	}

	IEnumerator PlayAnim (string changeType)
	{

		if (firstTime)
		{
			ChangeUnlock();
			firstTime = false;

			yield return new WaitForSeconds(1f);
			baseParent.gameObject.active = true;
			baseAnim.enabled = true;
		}

		// For "OFF", ChangeUnlock has hidden every child and matched no key, so the open animation
		// plays over an empty root and skips the sound and haptic.
		if (PlayerPrefs.GetInt("Sound_Off") != 1 && changeType != "OFF")
		{
			sounder.Play(SoundGen.SoundMode.Unlock_Open,0);
			iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.ImpactHeavy);
		}

		baseAnim.Play("UnlockAnim");
		
		yield return new WaitForSeconds(.5f);
		// Re-arms callers half a second after the open starts; the driving scripts clear allowNext
		// when they advance, so each popup blocks input for at least this long.
		allowNext = true;
	}

	IEnumerator HideCurrent (string changeType)
	{
		baseAnim.Play("UnlockAnim_Close");

		if (PlayerPrefs.GetInt("Sound_Off") != 1)
		{
			sounder.Play(SoundGen.SoundMode.Unlock_Close,0);
			iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
		}

		// The 0.4 s wait lets the close animation and sound run before the contents are swapped
		// and reopened.
		yield return new WaitForSeconds(.4f);
		ChangeUnlock();

		StartCoroutine(PlayAnim(changeType));
	}

	void ChangeUnlock ()
	{
		// Every child is hidden first, so that only the panels matching change stay visible.
		HideChildren ();
		baseParent.localScale = Vector3.zero;

		// Credits keys match by prefix, e.g. "Credits_v" followed by the stored version number.
		if (change.StartsWith("Credits_v"))
		{
			Credits1.active = true;
		}

		if (change == "AU_MainGame_1")
		{
			TheInfernoUnlock.active = true;
		}
		if (change == "AU_MainGame_2")
		{
			TechnullgUnlock.active = true;
		}

		// Any colour-set key, e.g. "AU_Colour_Set3", shows the same panel, whose palette
		// SetProperties has already filled. The flag makes WorldSelect_Init show the player
		// pointer.
		if (change.Contains("AU_Colour"))
		{
			playerColoursUnlock.active = true;
			PlayerPrefs.SetInt("New_WorldSelect_Player", 1);
		}
		if (change.Contains("AU_Decal"))
		{
			playerDecalsUnlock.active = true;
			PlayerPrefs.SetInt("New_WorldSelect_Player", 1);
		}

		// Any key containing "AU_Mod" raises the mod flag. The exact comparisons below then choose
		// which mod panel to show, and a mod key matching none of them shows no panel.
		if (change.Contains("AU_Mod"))
		{
			PlayerPrefs.SetInt("New_WorldSelect_Mod", 1);
		}

		if (change == "AU_Mod_Minimal")
		{
			minimalThemeUnlock.active = true;
		}
		if (change == "AU_Mod_Robotic") 
		{
			robotModUnlock.active = true;
		}
		if (change == "AU_Mod_3DWorld") 
		{
			world3DModUnlock.active = true;
		}
		if (change == "AU_Mod_Funky") 
		{
			funkyModUnlock.active = true;
		}
		if (change == "AU_Mod_FPS") 
		{
			inceptionModUnlock.active = true;
		}
		if (change == "AU_Mod_RainbowTrail") 
		{
			rainbowModUnlock.active = true;
		}

	}

	/// <summary>
	/// Copies entries 0 to 2 of the matching ColourSetN or DecalSetN into the three palette
	/// renderers, so each palette and set needs at least three items. Any other key leaves the
	/// materials unchanged.
	/// </summary>
	void SetProperties() 
	{
		if (change == "AU_Colour_Set1")
		{
			ColourPalette[0].material.color = ColourSet1[0];
			ColourPalette[1].material.color = ColourSet1[1];
			ColourPalette[2].material.color = ColourSet1[2];
		}

		if (change == "AU_Decal_Set1")
		{
			DecalPalette[0].material.mainTexture = DecalSet1[0];
			DecalPalette[1].material.mainTexture = DecalSet1[1];
			DecalPalette[2].material.mainTexture = DecalSet1[2];
		}		

		if (change == "AU_Colour_Set2")
		{
			ColourPalette[0].material.color = ColourSet2[0];
			ColourPalette[1].material.color = ColourSet2[1];
			ColourPalette[2].material.color = ColourSet2[2];
		}
		
		if (change == "AU_Decal_Set2")
		{
			DecalPalette[0].material.mainTexture = DecalSet2[0];
			DecalPalette[1].material.mainTexture = DecalSet2[1];
			DecalPalette[2].material.mainTexture = DecalSet2[2];
		}				

		if (change == "AU_Colour_Set3")
		{
			ColourPalette[0].material.color = ColourSet3[0];
			ColourPalette[1].material.color = ColourSet3[1];
			ColourPalette[2].material.color = ColourSet3[2];
		}

		if (change == "AU_Decal_Set3")
		{
			DecalPalette[0].material.mainTexture = DecalSet3[0];
			DecalPalette[1].material.mainTexture = DecalSet3[1];
			DecalPalette[2].material.mainTexture = DecalSet3[2];
		}	

		if (change == "AU_Colour_Set4")
		{
			ColourPalette[0].material.color = ColourSet4[0];
			ColourPalette[1].material.color = ColourSet4[1];
			ColourPalette[2].material.color = ColourSet4[2];
		}

		if (change == "AU_Decal_Set4")
		{
			DecalPalette[0].material.mainTexture = DecalSet4[0];
			DecalPalette[1].material.mainTexture = DecalSet4[1];
			DecalPalette[2].material.mainTexture = DecalSet4[2];
		}	

		if (change == "AU_Colour_Set5")
		{
			ColourPalette[0].material.color = ColourSet5[0];
			ColourPalette[1].material.color = ColourSet5[1];
			ColourPalette[2].material.color = ColourSet5[2];
		}

		if (change == "AU_Decal_Set5")
		{
			DecalPalette[0].material.mainTexture = DecalSet5[0];
			DecalPalette[1].material.mainTexture = DecalSet5[1];
			DecalPalette[2].material.mainTexture = DecalSet5[2];
		}

		if (change == "AU_Colour_Set6")
		{
			ColourPalette[0].material.color = ColourSet6[0];
			ColourPalette[1].material.color = ColourSet6[1];
			ColourPalette[2].material.color = ColourSet6[2];
		}

		if (change == "AU_Decal_Set6")
		{
			DecalPalette[0].material.mainTexture = DecalSet6[0];
			DecalPalette[1].material.mainTexture = DecalSet6[1];
			DecalPalette[2].material.mainTexture = DecalSet6[2];
		}		
		
	}

}
