/*
 * On start, tints the camera background and the particle materials by the pack stored in
 * PackMenuLoad. It also moves the camera to that pack's slot and applies the saved player colour
 * and decal. Each frame it switches on the new-item pointers whenever Unlock_Handler has left a
 * flag, then deletes the flag so it acts once.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class WorldSelect_Init : MonoBehaviour {

	public Camera cam;
	public ParticleSystemRenderer particle;
	public ParticleSystemRenderer particle2;
	public GameObject Icon_Player;
	public GameObject Icon_World;
	public GameObject Pointer_Player;
	public GameObject Pointer_World;
	public MeshRenderer playerDecalRend;

	/// <summary>
	/// Keys take the form "Group_Number" and must match PackMenuLoad exactly; a missing key makes
	/// the lookups in Start throw.
	/// </summary>
	public Dictionary<string, Color> BG_Col = new Dictionary<string, Color>()
	{
		{"MainGame_1",new Color(0.73f, .184f,.898f)},
		{"MainGame_2",new Color(0.79f, .42f, .24f)},
		{"MainGame_3",new Color(0.12f, .5f, 1f)},
		{"MainGame_4",new Color(0.79f, .42f, .24f)},
		{"MainGame_5",new Color(0.79f, .42f, .24f)},
		{"MainGame_6",new Color(0.79f, .42f, .24f)},
		{"Seasonal_1",new Color(0f, .706f, .267f)}
	};

	void Start () {
		
		string[] LastLevel = PlayerPrefs.GetString("PackMenuLoad").Split('_');

		// The background uses 60% of the pack colour, particle 80% with alpha forced to 1, and
		// particle2 the full colour.
		cam.backgroundColor = BG_Col[PlayerPrefs.GetString("PackMenuLoad")]*.6f;
		Vector2 pos;
		Color col = BG_Col[PlayerPrefs.GetString("PackMenuLoad")]*.8f;
		col.a = 1f;
		particle.material.color = col;
		particle2.material.color = BG_Col[PlayerPrefs.GetString("PackMenuLoad")];

		// E.g. "MainGame_3" gives x = (3 - 1) * 150 + 40 = 340, while pack 1 is reset to 0 below.
		// The part after the underscore must parse as an int.
		pos.x = (int.Parse(LastLevel[1])-1) * 150 + 40;
		pos.y = 0f;

		if (LastLevel[0] == "MainGame") {
			pos.y = 0;
		}

		if (LastLevel[0] == "Seasonal") {
			pos.y = 0;
		}

		
		if (int.Parse(LastLevel[1]) == 1)
		{
			pos.x = 0f;
		}
		
		// The first visit centres the camera at the origin and saves the flag straight away.
		if (!PlayerPrefs.HasKey("First_WorldSelect"))
		{
			PlayerPrefs.SetInt("First_WorldSelect",1);
			PlayerPrefs.Save();
			pos.x = 0f;
			pos.y = 0f;
		}
		
		Vector3 lookAtNew = new Vector3(pos.x,pos.y,0f);
		cam.transform.position = lookAtNew;

		if (PlayerPrefs.HasKey("PlayerColor_R"))
		{
			// Only the R key is checked; GetFloat gives 0 for a missing G or B.
			playerDecalRend.material.color = new Color(PlayerPrefs.GetFloat("PlayerColor_R"), PlayerPrefs.GetFloat("PlayerColor_G"), PlayerPrefs.GetFloat("PlayerColor_B"));
		}

		if (PlayerPrefs.HasKey("PlayerDecal"))
		{
			// Loads Resources/PlayerDecal/Decal_ plus the saved name; the as-cast yields null if
			// the result isn't a Texture2D.
			playerDecalRend.material.mainTexture = Resources.Load("PlayerDecal/Decal_" + PlayerPrefs.GetString("PlayerDecal")) as Texture2D;
		}
	}

	void Update () 
	{
		if (PlayerPrefs.HasKey("New_WorldSelect_Mod"))
		{
			Pointer_World.active = true;
			PlayerPrefs.DeleteKey("New_WorldSelect_Mod");
		}
		if (PlayerPrefs.HasKey("New_WorldSelect_Player"))
		{
			Pointer_Player.active = true;
			PlayerPrefs.DeleteKey("New_WorldSelect_Player");
		}
	}
}
