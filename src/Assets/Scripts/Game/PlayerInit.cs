/*
 * One-shot setup for the player object. Init first shifts the first nine vertices of three meshes
 * by offsets that depend on levelID. It then applies the saved decal, colour and theme settings
 * from PlayerPrefs, adds a PlayerMotor wired to this component's references, and finally removes
 * this component. Every step reads the inspector fields, so they must be assigned before Init
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerInit : MonoBehaviour
{
	public Timelord lord;
	public GameObject playerBase;
	public GameObject playerTop;
	public GameObject playerTop2;

	public GameObject fpsCams;

	public ParticleSystem particles;
	public ParticleSystem rewindParticles;
	
	public int levelID;
	
	Vector3[] vertices;

	/// <summary>
	/// The distance each vertex moves, in mesh units. Because the offset is radius·sin and
	/// radius·cos of the same angle, every vertex moves exactly this far within the XZ plane.
	/// </summary>
	private float radius = 0.02f;
	/// <summary>
	/// Scratch list that SetVert clears and refills for every vertex; it holds the X offset at
	/// index 0 and the Z offset at index 1.
	/// </summary>
	private List<float> posChange = new List<float>();

	public void Init()
	{
		DistortMap (playerBase.GetComponent<MeshFilter>());
		DistortMap (playerTop.GetComponent<MeshFilter>());
		DistortMap (playerTop2.GetComponent<MeshFilter>());

		SetProperties ();
		AddCode ();
		DeleteThis ();
	}

	/// <summary>
	/// Reads the vertices into the shared vertices field and lets SetVert shift indices 0 to 8.
	/// Writing the array back is what applies the change to the mesh. The mesh needs at least nine
	/// vertices, or SetVert indexes past the end of the array.
	/// </summary>
	public void DistortMap (MeshFilter meshEdit)
	{
		vertices = meshEdit.mesh.vertices;
		for (int a = 0; a < 8 + 1; a++)
		{
			SetVert (a);
		}
		meshEdit.mesh.vertices = vertices;
	}

	public void SetVert (int vert)
	{
		// The angle in degrees grows with both levelID and the vertex index. For example, levelID
		// 2 and vert 3 give 150°, so the offset is about (0.01, 0, -0.0173). With levelID 0 every
		// vertex gets the same offset of (0, 0, 0.02).
		float angle = levelID * vert * 25;
		posChange.Clear ();
		posChange.Add (radius * Mathf.Sin (angle * Mathf.Deg2Rad));
		posChange.Add (radius * Mathf.Cos (angle * Mathf.Deg2Rad));
		
		vertices [vert] += new Vector3 (posChange [0], 0, posChange [1]);
	}

	private void SetProperties ()
	{
		playerBase.GetComponent<MeshRenderer>().material.color = Color.white;
		playerTop.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load ("PlayerDecal/Decal_" + PlayerPrefs.GetString ("PlayerDecal")) as Texture2D;
		playerTop2.GetComponent<MeshRenderer>().material.mainTexture = Resources.Load ("PlayerDecal/Decal_" + PlayerPrefs.GetString ("PlayerDecal")) as Texture2D;
		// PlayerPrefs returns 0 for float keys that were never saved, so a missing colour channel
		// is treated as 0 and an unsaved colour gives black.
		playerTop.GetComponent<MeshRenderer>().material.color = new Color (PlayerPrefs.GetFloat ("PlayerColor_R"), PlayerPrefs.GetFloat ("PlayerColor_G"), PlayerPrefs.GetFloat ("PlayerColor_B"));
		playerTop2.GetComponent<MeshRenderer>().material.color = new Color (PlayerPrefs.GetFloat ("PlayerColor_R"), PlayerPrefs.GetFloat ("PlayerColor_G"), PlayerPrefs.GetFloat ("PlayerColor_B"));
		// The first-person camera rig is shown only when the saved theme pack is exactly "FPS";
		// any other value hides it.
		if (PlayerPrefs.GetString ("Mod_ThemePack") == "FPS") {
			fpsCams.SetActive (true);
		} else {
			fpsCams.SetActive (false);
		}
	}

	public void AddCode ()
	{
		// The new PlayerMotor is given the same references this component was given in the
		// inspector.
		this.gameObject.AddComponent<PlayerMotor> ();
		this.gameObject.GetComponent<PlayerMotor> ().lord = lord;
		this.gameObject.GetComponent<PlayerMotor> ().playerBase = playerBase;
		this.gameObject.GetComponent<PlayerMotor> ().playerInner = playerTop;
		this.gameObject.GetComponent<PlayerMotor> ().playerInner2 = playerTop2;
		this.gameObject.GetComponent<PlayerMotor> ().particles = particles;
		this.gameObject.GetComponent<PlayerMotor> ().rewindParticles = rewindParticles;
	}
	
	public void DeleteThis ()
	{
		// Destroy removes only this component, not its GameObject, so the PlayerMotor added by
		// AddCode stays on the object.
		Destroy (this);
	}
}
