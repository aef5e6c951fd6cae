/*
 * Builds a level when the scene starts. It reads the level type and name from PlayerPrefs, derives
 * a numeric level ID and a tint color, and loads one text line per tile, then spawns a tile for
 * each line that contains a comma. Start runs the steps in a fixed order: LoadData must fill
 * coordsData and levelID first, every tile is instantiated before any TileInit.Init runs, and the
 * Timelord receives the ID and color before the player and camera are set up. The component then
 * destroys itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class GameInit : MonoBehaviour {
	public GameObject Tile, Player, Block, Camera, sourcePrefab;
	public GameControls controls;
	List<GameObject> Tiles = new List<GameObject>();
	Timelord lord;
	List<int> coords = new List<int>();
	public string[] coordsData;
	int tileSpacing;
	System.Random rand = new System.Random();
	/// <summary>
	/// Four distortion floats per tile, keyed "x,y" and filled by SetSeed.
	/// </summary>
	Dictionary<string, List<float>> DistortData = new Dictionary<string, List<float>>();
	int levelID;
	string levelName, modeName;
	Color levelCol;
	/// <summary>
	/// Tint per level group, looked up by LoadData as "LevelType_suffix".
	/// </summary>
	Dictionary<string, Color> LevelCol = new Dictionary<string, Color>(){
		//BASICS
		{"MainGame_Bas1",new Color(0.8f,0.8f,0.8f)},{"MainGame_Bas2",new Color(0.8f,0.8f,0.8f)},{"MainGame_Bas3",new Color(0.8f,0.8f,0.8f)},{"MainGame_Bas4",new Color(0.8f,0.8f,0.8f)},{"MainGame_Bas5",new Color(0.8f,0.8f,0.8f)},{"MainGame_Bas6",new Color(0.8f,0.8f,0.8f)},

		//TUTORIALS
		{"MainGame_Tut1",new Color(0.663f,0.874f,1f)},{"MainGame_Tut2",new Color(0.663f,0.874f,1f)},{"MainGame_Tut3",new Color(0.663f,0.874f,1f)},
		{"MainGame_Tut4",new Color(0.663f,0.874f,1f)},{"MainGame_Tut5",new Color(0.663f,0.874f,1f)},{"MainGame_Tut6",new Color(0.663f,0.874f,1f)},

		//STAGE LIGHTS
		{"MainGame_1",new Color(1f,0f,1f)},{"MainGame_2",new Color(1f,0.212f,0f)},{"MainGame_3",new Color(0f,0.874f,1f)},{"MainGame_4",new Color(1f,0.2f,0f)},{"MainGame_5",new Color(1f,0.2f,0f)},{"MainGame_6",new Color(1f,0.2f,0f)},

		//SEASONAL
		{"Seasonal_1",new Color(0f,0.706f,0.267f)}
	};

	public SoundGen sounder;
	bool isCredits;

	void Start () {
		Debug.Log("TASK: < pack 1 level backgrounds >");
		Debug.Log("TASK: < pack 2 level backgrounds >");
		PlayerPrefs.SetInt("GameInit",1);
		lord = this.gameObject.GetComponent<Timelord>();
		LoadData();
		AddAmbience();
		// Every tile object is created before any of them is initialised.
		for (int i = 0; i < coordsData.Length; i++) {
			SetupTile(coordsData[i]);
		}
		for (int i = 0; i < Tiles.Count; i++) {
			Tiles[i].GetComponent<TileInit>().Init();
		}
		SetupLord();
		SetupDecor();
		SetupPlayer();
		SetupCam();
		// Destroy removes only this component, at the end of the frame, so the remaining setup
		// calls still run.
		DeleteThis();
		SetWorldData();
		FinalPrefs();
	}

	void FinalPrefs () {
		if (PlayerPrefs.HasKey("EndCutscene")) {
			PlayerPrefs.DeleteKey("EndCutscene");
		}
	}

	/// <summary>
	/// levelID is the sum of twice each character code, so "ab" gives 97*2+98*2 = 390. Any
	/// LevelType other than LevelEditor, MainGame or Seasonal keeps the coordsData already assigned
	/// on the component.
	/// </summary>
	void LoadData () {
		modeName = PlayerPrefs.GetString("LevelType");
		levelName = PlayerPrefs.GetString("LevelLoad");
		foreach (char c in levelName) {
			int n = c;
			levelID += n*2;
		}
		if (levelName == "Credits") {
			isCredits = true;
			levelCol = new Color(0.8f,0.8f,0.8f);
			Debug.Log("setting creds to true");
		} else if (modeName == "LevelEditor") {
			levelCol = new Color(0.663f,0.874f,1f);
		} else {
			// Only the part before the first underscore picks the color.
			string levelString = PlayerPrefs.GetString("LevelLoad").Split("_"[0])[0];

			// "Tut3_x" looks up "MainGame_Tut3", while "W2_5" uses only its last character and
			// looks up "MainGame_2". A key not in LevelCol makes the dictionary throw.
			if (levelString.Contains("Tut")||levelString.Contains("Bas")) {
				levelCol = LevelCol[PlayerPrefs.GetString("LevelType")+"_"+levelString];
			} else {
				levelCol = LevelCol[PlayerPrefs.GetString("LevelType")+"_"+levelString[levelString.Length-1]];
			}
		}

		if (PlayerPrefs.GetString("LevelType") == "LevelEditor") {
			coordsData = File.ReadAllLines(Application.persistentDataPath+"/LevelKeys/"+modeName+"_"+levelName+".txt");
		}
		if (PlayerPrefs.GetString("LevelType") == "MainGame" || PlayerPrefs.GetString("LevelType") == "Seasonal") {
			TextAsset assetData = (TextAsset)Resources.Load("StaticLevelKeys/"+modeName+"_"+levelName);
			coordsData = assetData.text.Split("\n"[0]);
		}
	}

	/// <summary>
	/// Expects "x,y,baseHeight_baseType,subHeight_subType". Lines without a comma, such as blank
	/// ones, are skipped. A repeated x,y makes Dictionary.Add throw.
	/// </summary>
	void SetupTile (string data) {
		if (data.Contains(",")) {
			string[] tileData = data.Split(","[0]);
			int x = int.Parse(tileData[0]);
			int y = int.Parse(tileData[1]);
			coords.Clear();
			coords.Add(x);coords.Add(y);
			string[] heightData = tileData[2].Split("_"[0]);
			int baseHeight = int.Parse(heightData[0]);
			int baseTypeID = int.Parse(heightData[1]);
			string[] subData = tileData[3].Split("_"[0]);
			int subHeight = int.Parse(subData[0]);
			int subTypeID = int.Parse(subData[1]);

			// SetSeed reads the shared coords list, so it must run after coords is refilled for
			// this tile.
			SetSeed();
			lord.MapData.Add(tileData[0]+","+tileData[1],new List<int>(){baseHeight,baseTypeID,subHeight,subTypeID});
			tileSpacing = controls.tileSpacing;
			// Grid cell (2,3) with a spacing of 4 lands at world (8, 0, 12).
			GameObject newTileObj = (GameObject)Instantiate(Tile, new Vector3(x*tileSpacing, 0, y*tileSpacing), Quaternion.identity);
			TileInit newTile = newTileObj.GetComponent<TileInit>();
			newTile.lord = lord;
			newTile.blockObj = Block;
			newTile.type = baseHeight;
			newTile.typeID = baseTypeID;
			newTile.sub = subHeight;
			newTile.subID = subTypeID;
			newTile.distortion = DistortData[coords[0]+","+coords[1]];
			newTile.texList = this.GetComponent<TexAssigner>();
			newTile.coords.Add(coords[0]);
			newTile.coords.Add(coords[1]);
			
			Tiles.Add(newTileObj);
		}
	}

	/// <summary>
	/// Each value is ((3x+5y+3i+7+2*levelID)/100 % 0.4)*5 - 1, which gives -1 up to just under 1
	/// when the sum is non-negative. For x=1, y=2, i=0 and levelID 0, the sum is 20, so 0.2 % 0.4 =
	/// 0.2, times 5 is 1, minus 1 is 0.
	/// </summary>
	void SetSeed () {
		List<float> seedData = new List<float>();
			for (int i = 0; i < 4; i++) {
				seedData.Add((((coords[0]*3)+(coords[1]*5)+(i*3)+7+(levelID*2))/100f%0.4f)*5-1f);
			}
		string key = coords[0]+","+coords[1];
		DistortData.Add(key, seedData);
	}

	void SetupDecor () {
		// Decor is optional and is only spawned when a prefab named after the mode and level
		// exists.
		if (Resources.Load("DecorWorlds/"+modeName+"_"+levelName) != null) {
			GameObject decor = (GameObject)Instantiate(Resources.Load("DecorWorlds/"+modeName+"_"+levelName), new Vector3(0f,0f,0f), Quaternion.identity);

			decor.GetComponent<SetBGColor>().lord = lord;
			decor.GetComponent<SetBGColor>().allowCheck = true;
		}
	}

	void SetupLord () {
		lord.levelID = levelID;
		lord.levelCol = levelCol;
	}

	void SetupPlayer () {
		GameObject player = (GameObject)Instantiate(Player, new Vector3(0f, 0f, 0f), Quaternion.identity);
		PlayerInit playerInit = player.GetComponent<PlayerInit>();
		playerInit.levelID = levelID;
		playerInit.lord = lord;
		playerInit.Init();
	}

	void SetupCam () {
		Camera.GetComponent<CameraMotor>().lord = lord;
		Camera.GetComponent<CameraMotor>().Init();
		// Dividing the color by 1.3 darkens it and also scales alpha, so gray 0.8 becomes about
		// 0.615.
		Camera.GetComponent<Camera>().backgroundColor = levelCol/1.3f;
		if (isCredits) {
			Camera.GetComponent<Camera>().backgroundColor = Color.black;
		}
	}

	void SetWorldData () {
		if (!isCredits) {
			// Non-digits are stripped from the first name segment, so "Tut3_x" stores world 3. A
			// segment with no digits makes int.Parse throw.
			int w = int.Parse(System.Text.RegularExpressions.Regex.Replace(PlayerPrefs.GetString("LevelLoad").Split("_"[0])[0], "[^0-9]", string.Empty));
			PlayerPrefs.SetInt("WorldLoad",w);
		}
	}

	/// <summary>
	/// Both sources lose their AudioDestruct component so they persist.
	/// </summary>
	void AddAmbience () {
		GameObject sourceObj = (GameObject)Instantiate(sourcePrefab);
		GameObject sourceObj2 = (GameObject)Instantiate(sourcePrefab);

		AudioSource source = sourceObj.GetComponent<AudioSource>();
		AudioSource compSource = sourceObj2.GetComponent<AudioSource>();

		Destroy(sourceObj.GetComponent<AudioDestruct>());
		Destroy(sourceObj2.GetComponent<AudioDestruct>());
		
		// WorldLoad is read as it stands here; SetWorldData updates it later in Start.
		string key = PlayerPrefs.GetString("LevelType")+"_World"+PlayerPrefs.GetInt("WorldLoad");
		float initPitch = 0f;
		float initVol = 0f;
		// Worlds without a match keep this clip with pitch and volume 0.
		string play = "Ambience_A";

		if (key == "MainGame_World1") {
			play = "CrinolineDreams";
			initPitch = UnityEngine.Random.Range(0.92f,1.2f);
			initVol = 0.4f;
		}
		if (key == "MainGame_World2") {
			play = "RetroFutureClean";
			initPitch = UnityEngine.Random.Range(0.92f,1.1f);
			initVol = 0.15f;
		}
		if (key == "MainGame_World3") {
			play = "DirtRhodes";
			initPitch = UnityEngine.Random.Range(0.92f,1.1f);
			initVol = 0.35f;
		}

		// Credits override any world choice because this check comes last.
		if (isCredits) {
			play = "LongStroll";
			initPitch = UnityEngine.Random.Range(0.92f,1.1f);
			initVol = 0.4f;
		}

		sounder.Ambience(source,play,initPitch,initVol);

		lord.ambCtrl.ambience = source;
		lord.ambCtrl.initVol = initVol;
		lord.ambCtrl.initPitch = initPitch;
		lord.ambCtrl.loaded = true;
		lord.ambCtrl.lord = lord;
	}

	void DeleteThis () {
		Destroy(this);
	}

}
