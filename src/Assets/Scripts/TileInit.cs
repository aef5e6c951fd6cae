/*
 * Builds one map tile when Init is called. It picks a corner jitter radius from the theme setting,
 * warps the base mesh's first four vertices, and chooses a base texture by type. Then it creates
 * the child objects that type needs (underlays, overlays, number text) and attaches a TileRun plus
 * a type-specific motor, wiring them to the Timelord and to those children. SetProperties hands
 * its children to AddCode through storage, storage2 and storageNum, so it must run first. Half a
 * second later only this component is destroyed, and the tile and its added components stay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TileInit : MonoBehaviour {

/// <summary>
/// Shared Timelord that receives this tile's registrations, keyed by coords, and its goal and gold
/// counts.
/// </summary>
public Timelord lord;
public GameObject blockObj;
public GameObject TimeText;
public Transform baseObj;
public MeshFilter baseMesh;
public MeshRenderer baseRender;

/// <summary>
/// type picks the branch in every method (1 to 8). typeID is that type's parameter: time button
/// number, grill start state, QBlock count and sign, or red zone on or off.
/// </summary>
public int type;
public int typeID;
public int sub;
public int subID;
/// <summary>
/// Index 0 and 1 are read as the grid x and y and become the Vector2 key for the Timelord
/// collections.
/// </summary>
public List<int> coords = new List<int>();
/// <summary>
/// One value per corner, read at indices 0 to 3, so at least four entries are required; each is
/// scaled by 360 into an angle in degrees.
/// </summary>
public List<float> distortion;
public Vector3[] vertices;

public TexAssigner texList;

/// <summary>
/// Init overrides this before distorting: 0 for the Robotic theme (no warp), 0.16 for Funky,
/// otherwise 0.09.
/// </summary>
private float radius = 0.09f;
/// <summary>
/// Scratch x and y offset for the vertex being moved; cleared on every SetVert call.
/// </summary>
public List<float> posChange = new List<float>();

private GameObject storage; //For items that need to be saved
private GameObject storage2; //Second list for items with two extra things
/// <summary>
/// Fixed tints used by SetProperties for the gold underlay, the grill (active and pass) and the
/// QBlock states (before, pass, after).
/// </summary>
private Color colourGold = new Color(1f, 0.80784315f, 0.019607844f, 1f);
private Color colourGrill = new Color(1f, 0.5176471f, 0f, 1f);
private Color colourGrill_Pass = new Color(0.50980395f, 0.50980395f, 0.50980395f, 1f);
private Color colourQBlock_Before = new Color(0f, 0.30588236f, 1f, 1f);
private Color colourQBlock_Pass = new Color(0f, 0.21176471f, 0.03529412f, 1f);
private Color colourQBlock_After = new Color(1f, 0f, 0f, 1f);
/// <summary>
/// Set only for grills: 1 shows the active grill colour, 0 the grey pass colour; AddCode passes it
/// on as reverseState.
/// </summary>
private int storageNum; //For items that just need to save a number

/// <summary>
/// Caller must set type, typeID, coords, distortion, lord, texList and prefabs first. SetProperties
/// must precede AddCode because the motors read the children it stores.
/// </summary>
public void Init() {
	if(PlayerPrefs.GetString("Mod_ThemePack") == "Robotic") {
		radius = 0;
	}
	if(PlayerPrefs.GetString("Mod_ThemePack") == "Funky") {
		radius = 0.16f;
	}
	
	DistortMap(baseMesh);
	SetMat();
	SetProperties();
	AddCode();
	CollectAdd();
	StartCoroutine(DeleteThis());
}

public void DistortMap(MeshFilter meshEdit) { //Edit vertices position on spawn to give map "shape"
	// Unity returns a copy of the vertex array, so edits only apply once assigned back below.
	// Reading .mesh also gives this tile its own mesh instance, so other tiles are not warped.
	vertices = meshEdit.mesh.vertices;
	// Only the four quad corners are moved; any further vertices keep their place.
	for (int a = 0; a < 4; a++) {
		SetVert(a);
	}
	meshEdit.mesh.vertices = vertices;
}

public void SetVert(int vert) {
	float angle = distortion[vert] * 360; //The angle is made out via trial and error, so it was fine to be inprecise as it's this beautiful-ish shape in the end
	posChange.Clear();
	posChange.Add(radius * Mathf.Sin(angle * Mathf.Deg2Rad)); //Random angle pos
	posChange.Add(radius * Mathf.Cos(angle * Mathf.Deg2Rad));
	// Offset is radius along a circle in mesh x and y; z stays. Example: distortion 0.5 gives
	// 180°, sin 0 and cos -1, so with radius 0.09 the corner moves by (0, -0.09).
	vertices[vert] = vertices[vert] + new Vector3(posChange[0], posChange[1], 0); //Vertices are modified based on the above changes
}

/// <summary>
/// Each type sets only the base texture. Type 2 is white only at the origin (0,0) and black
/// elsewhere; type 8 sets a texture only when typeID is 1.
/// </summary>
public void SetMat() { //Texture management - Fixed to one position to save space
	if(type == 1) {
		baseRender.material.mainTexture = texList.WhitePlatform;
	}
	if(type == 2) {
		if(coords[0] == 0 && coords[1] == 0) {
			baseRender.material.mainTexture = texList.WhitePlatform;
		}
		else {
			baseRender.material.mainTexture = texList.BlackPlatform;
		}
	}
	if(type == 3) {
		baseRender.material.mainTexture = texList.BlackPlatform;
	}
	if(type == 4) {
		baseRender.material.mainTexture = texList.TimeButton;
	}
	
	if(type == 5) {
		baseRender.material.mainTexture = texList.GrillBase;
	}
	if(type == 6) {
		baseRender.material.mainTexture = texList.QBlock_Base;
	}
	if(type == 7) {
		baseRender.material.mainTexture = texList.Breakhole;
	}
	
	if(type == 8) {
		if(typeID == 1) {
			baseRender.material.mainTexture = texList.RedZone_On;
		}
	}
}

public void SetProperties() { //Additional stuff like rotation and colour are managed here
	if(type == 2) {
		// The parity test holds when x+y is even, giving a checkerboard. Abs is needed because C#
		// % keeps the sign: -1 % 2 is -1, so (-1,1) would otherwise fail. Example: (1,3) rotates,
		// (1,2) does not.
		if(Mathf.Abs(coords[0])%2 == Mathf.Abs(coords[1])%2) {
			baseObj.rotation = Quaternion.Euler(90, 90, 0);
		}
	}
	
	if(type == 3) {
		// The underlay is a copy of the base placed 0.3 below, shrunk by 1.5 and tinted gold; it
		// follows the base's checkerboard rotation.
		GameObject underlay = Instantiate(baseObj.gameObject, new Vector3(0f, 0f, 0f), Quaternion.identity); //New copy to show the spin
		underlay.name = "Underlay_Gold";
		underlay.transform.parent = transform;
		underlay.transform.localPosition = new Vector3(0f, -0.3f, 0f);
		underlay.transform.localScale /= 1.5f;
		underlay.GetComponent<MeshRenderer>().material.mainTexture = texList.FlatPlatform;
		underlay.GetComponent<MeshRenderer>().material.color = colourGold;
		if(Mathf.Abs(coords[0])%2 == Mathf.Abs(coords[1])%2) { //Alternate colours per line visually
			baseObj.rotation = Quaternion.Euler(90, 90, 0);
			underlay.transform.rotation = Quaternion.Euler(90, 90, 0);
		}
		else {
			underlay.transform.rotation = Quaternion.Euler(90, 0, 0);
		}
		storage = underlay;
	}
	
	if(type == 4) {
		baseRender.material.color = Color.white;
		GameObject textBut = Instantiate(TimeText, new Vector3(0f, 0f, 0f), Quaternion.identity); //Text needs to be flat on top
		textBut.transform.parent = transform;
		textBut.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		textBut.transform.rotation = Quaternion.Euler(90, 0f, 0f);
		string rep = typeID.ToString();
		// Font shrinks with digit count: "7" gets 60, "12" gets 40, "123" gets 25. Four or more
		// characters keep the prefab size. A negative like "-5" counts its sign, giving 40.
		if(rep.Length == 1) {
			textBut.GetComponent<TextMesh>().fontSize = 60;
		}
		if(rep.Length == 2) {
			textBut.GetComponent<TextMesh>().fontSize = 40;
		}
		if(rep.Length == 3) {
			textBut.GetComponent<TextMesh>().fontSize = 25;
		}
		textBut.GetComponent<TextMesh>().text = typeID.ToString();
	}
	
	if(type == 5) {
		GameObject overlay = Instantiate(baseObj.gameObject, new Vector3(0f, 0f, 0f), Quaternion.identity); //Overlay texture won't fit the direction of the base
		overlay.name = "Overlay_Grill";
		overlay.transform.parent = transform;
		overlay.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		overlay.GetComponent<MeshRenderer>().material.mainTexture = texList.GrillTop;
		if(Mathf.Abs(coords[0])%2 == Mathf.Abs(coords[1])%2) {
			baseObj.rotation = Quaternion.Euler(90, 90, 0);
			overlay.transform.rotation = Quaternion.Euler(90, 90, 0);
		}
		else {
			overlay.transform.rotation = Quaternion.Euler(90, 0, 0);
		}
		// storageNum is the checkerboard parity combined with typeID==1. On even cells typeID 1
		// gives 1; on odd cells it flips. Example: (2,1) is odd, so typeID 1 gives 0 and a grey
		// overlay.
		if(Mathf.Abs(coords[0])%2 == Mathf.Abs(coords[1])%2) {
			if(typeID == 1) {
				storageNum = 1;
			}
			else {
				storageNum = 0;
			}
		}
		else {
			if(typeID == 1) {
				storageNum = 0;
			}
			else {
				storageNum = 1;
			}
		}
		if(storageNum == 0) {
			overlay.GetComponent<MeshRenderer>().material.color = colourGrill_Pass;
		}
		else {
			overlay.GetComponent<MeshRenderer>().material.color = colourGrill;
		}
		storage = overlay; //Used for saving renders
	}
	
	if(type == 6) {
		GameObject overlay = Instantiate(baseObj.gameObject, new Vector3(0f, 0f, 0f), Quaternion.identity); //Overlay texture won't fit the direction of the base
		overlay.name = "Overlay_QBlock";
		overlay.transform.parent = transform;
		overlay.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		overlay.GetComponent<MeshRenderer>().material.mainTexture = texList.QBlock_Top;
		overlay.transform.rotation = Quaternion.Euler(90, 0, 0);
		// Overlay colour follows the sign of typeID: positive blue, zero green, negative red. The
		// text above shows the absolute value, so -7 reads "7" on red.
		if(typeID == 0) {
			overlay.GetComponent<MeshRenderer>().material.color = colourQBlock_Pass;
		}
		if(typeID < 0) {
			overlay.GetComponent<MeshRenderer>().material.color = colourQBlock_After;
		}
		if(typeID > 0) {
			overlay.GetComponent<MeshRenderer>().material.color = colourQBlock_Before;
		}
		storage = overlay; //Used for saving renders
		GameObject textBut = Instantiate(TimeText, new Vector3(0f, 0f, 0f), Quaternion.identity); //Text needs to be flat on top
		textBut.transform.parent = transform;
		// Text sits 2 units up, well above the overlay at 0.1; storage2 keeps it so AddCode can
		// hand its TextMesh and renderer to the motor.
		textBut.transform.localPosition = new Vector3(0f, 2f, 0f);
		textBut.transform.rotation = Quaternion.Euler(90, 0f, 0f);
		string rep = Mathf.Abs(typeID).ToString();
		if(rep.Length == 1) {
			textBut.GetComponent<TextMesh>().fontSize = 50;
		}
		if(rep.Length == 2) {
			textBut.GetComponent<TextMesh>().fontSize = 36;
		}
		if(rep.Length == 3) {
			textBut.GetComponent<TextMesh>().fontSize = 26;
		}
		textBut.GetComponent<TextMesh>().text = Mathf.Abs(typeID).ToString();
		storage2 = textBut;
	}
	
	if(type == 7) {
		// Breaker underlay is a base copy 1 unit below at 0.3 scale; its transform becomes the
		// motor's breakerPos.
		GameObject underlay = Instantiate(baseObj.gameObject, new Vector3(0f, 0f, 0f), Quaternion.identity);
		underlay.name = "Underlay_Breaker";
		underlay.transform.parent = transform;
		underlay.transform.localPosition = new Vector3(0f, -1f, 0f);
		underlay.transform.localScale *= 0.3f;
		underlay.GetComponent<MeshRenderer>().material.mainTexture = texList.FlatPlatform;
		underlay.transform.rotation = Quaternion.Euler(90, 0, 0);
		storage = underlay;
	}
	
	if(type == 8) {
		baseRender.material.color = Color.white;
		GameObject overlay = Instantiate(baseObj.gameObject, new Vector3(0f, 0f, 0f), Quaternion.identity); //Overlay texture won't fit the direction of the base
		overlay.name = "Overlay_RedZone";
		overlay.transform.parent = transform;
		overlay.transform.localPosition = new Vector3(0f, 0.1f, 0f);
		// Red zone overlay is doubled in scale. typeID 0 tints it white and 1 red; any other value
		// keeps the copied material colour.
		overlay.transform.localScale = new Vector3(2f, 2f, 2f);
		overlay.GetComponent<MeshRenderer>().material.mainTexture = texList.RedZone_Top;
		if(typeID == 0) {
			overlay.GetComponent<MeshRenderer>().material.color = Color.white;
		}
		if(typeID == 1) {
			overlay.GetComponent<MeshRenderer>().material.color = Color.red;
		}
		overlay.transform.rotation = Quaternion.Euler(90, 0, 0);
		storage = overlay;
	}
}

public void AddCode() {
	// Every tile gets a TileRun registered in lord.TilesUpdate under its coords before any motor
	// is added.
	gameObject.AddComponent<TileRun>();
	lord.TilesUpdate.Add(new Vector2(coords[0], coords[1]), gameObject.GetComponent<TileRun>());
	gameObject.GetComponent<TileRun>().type = type;
	gameObject.GetComponent<TileRun>().coords = new Vector2(coords[0], coords[1]);
	
	// Types 1 and 2 share one motor, which is told the type to tell them apart.
	if(type == 1 || type == 2) {
		gameObject.AddComponent<TileMotor_12>();
		gameObject.GetComponent<TileMotor_12>().lord = lord;
		gameObject.GetComponent<TileMotor_12>().platformPos = baseObj;
		gameObject.GetComponent<TileMotor_12>().blockObj = blockObj;
		gameObject.GetComponent<TileMotor_12>().coords = new Vector2(coords[0], coords[1]);
		gameObject.GetComponent<TileMotor_12>().type = type;
		gameObject.GetComponent<TileMotor_12>().SetData();
	}
	if(type == 3) {
		gameObject.AddComponent<TileMotor_3>();
		gameObject.GetComponent<TileMotor_3>().lord = lord;
		gameObject.GetComponent<TileMotor_3>().platformPos = baseObj;
		gameObject.GetComponent<TileMotor_3>().blockObj = blockObj;
		gameObject.GetComponent<TileMotor_3>().coords = new Vector2(coords[0], coords[1]);
		gameObject.GetComponent<TileMotor_3>().SetData();
	}
	if(type == 4) {
		gameObject.AddComponent<TileMotor_4>();
		gameObject.GetComponent<TileMotor_4>().lord = lord;
		gameObject.GetComponent<TileMotor_4>().platformPos = baseObj;
		gameObject.GetComponent<TileMotor_4>().blockObj = blockObj;
		gameObject.GetComponent<TileMotor_4>().coords = new Vector2(coords[0], coords[1]);
		gameObject.GetComponent<TileMotor_4>().SetData();
	}
	if(type == 5) {
		gameObject.AddComponent<TileMotor_5>();
		// Grills register in two Timelord collections; the state entry starts as (typeID, 0).
		lord.GrillTilesUpdate.Add(new Vector2(coords[0], coords[1]), gameObject.GetComponent<TileMotor_5>());
		lord.GrillTileStates.Add(new Vector2(coords[0], coords[1]), new Vector2(typeID, 0));
		gameObject.GetComponent<TileMotor_5>().lord = lord;
		gameObject.GetComponent<TileMotor_5>().platformPos = baseObj;
		gameObject.GetComponent<TileMotor_5>().blockObj = blockObj;
		gameObject.GetComponent<TileMotor_5>().coords = new Vector2(coords[0], coords[1]);
		gameObject.GetComponent<TileMotor_5>().grillState = typeID;
		// Relies on the overlay that SetProperties put in storage for type 5.
		gameObject.GetComponent<TileMotor_5>().grillRender = storage.GetComponent<MeshRenderer>();
		gameObject.GetComponent<TileMotor_5>().reverseState = storageNum;
		gameObject.GetComponent<TileMotor_5>().SetData();
	}
	if(type == 6) {
		gameObject.AddComponent<TileMotor_6>();
		lord.QBlockTilesUpdate.Add(new Vector2(coords[0], coords[1]), gameObject.GetComponent<TileMotor_6>());
		lord.QBlockStates.Add(new Vector2(coords[0], coords[1]), new Vector2(typeID, 0));
		gameObject.GetComponent<TileMotor_6>().lord = lord;
		gameObject.GetComponent<TileMotor_6>().platformPos = baseObj;
		gameObject.GetComponent<TileMotor_6>().blockObj = blockObj;
		gameObject.GetComponent<TileMotor_6>().coords = new Vector2(coords[0], coords[1]);
		gameObject.GetComponent<TileMotor_6>().SetData();
		gameObject.GetComponent<TileMotor_6>().topRender = storage.GetComponent<MeshRenderer>();
		gameObject.GetComponent<TileMotor_6>().textLayer = storage2.GetComponent<TextMesh>();
		gameObject.GetComponent<TileMotor_6>().textRender = storage2.GetComponent<MeshRenderer>();
		gameObject.GetComponent<TileMotor_6>().qNum_origin = typeID;
	}
	if(type == 7) {
		gameObject.AddComponent<TileMotor_7>();
		gameObject.GetComponent<TileMotor_7>().lord = lord;
		gameObject.GetComponent<TileMotor_7>().platformPos = baseObj;
		gameObject.GetComponent<TileMotor_7>().blockObj = blockObj;
		gameObject.GetComponent<TileMotor_7>().coords = new Vector2(coords[0], coords[1]);
		gameObject.GetComponent<TileMotor_7>().breakerPos = storage.transform;
		gameObject.GetComponent<TileMotor_7>().SetData();
	}
	if(type == 8) {
		gameObject.AddComponent<TileMotor_8>();
		gameObject.GetComponent<TileMotor_8>().lord = lord;
		gameObject.GetComponent<TileMotor_8>().platformPos = baseObj;
		gameObject.GetComponent<TileMotor_8>().blockObj = blockObj;
		gameObject.GetComponent<TileMotor_8>().coords = new Vector2(coords[0], coords[1]);
		gameObject.GetComponent<TileMotor_8>().redState = typeID;
		gameObject.GetComponent<TileMotor_8>().redTop = storage.transform;
		// TileRun gets its own flag: true only when typeID is 1.
		gameObject.GetComponent<TileRun>().redState = (typeID == 1);
		gameObject.GetComponent<TileMotor_8>().SetData();
	}
	// Funky theme adds LookatPlayer to each tile, whatever its type.
	if(PlayerPrefs.GetString("Mod_ThemePack") == "Funky") {
		gameObject.AddComponent<LookatPlayer>();
		gameObject.GetComponent<LookatPlayer>().lord = lord;
	}
}

/// <summary>
/// Type 1 tiles add to the goal count and type 3 tiles to the gold count; other types add nothing.
/// </summary>
private void CollectAdd() {
	if(type == 1) {
		lord.goalAmount += 1;
	}
	if(type == 3) {
		lord.goldAmount += 1;
	}
}

/// <summary>
/// Destroy(this) removes only this component after 0.5 seconds; the GameObject, its children and
/// the added TileRun, motor and LookatPlayer stay.
/// </summary>
private IEnumerator DeleteThis () {
	yield return new WaitForSeconds(0.5f);
	Destroy(this);
}
}
