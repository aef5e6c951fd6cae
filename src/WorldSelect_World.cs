/*
 * Sets in Start whether a world tile may load and picks its progress texture and material from
 * saved keys.
 */
using UnityEngine;
public class WorldSelect_World : MonoBehaviour {

	
	public string LevelType;
	public int World;
	public bool isFirst;
	
	public GameObject progress;
	public bool allowLoad = false;
	
	public Material goldMat;
	public Material greenMat;
	
	Texture tex;
	
	// Use this for initialization
	void Start () {
		
		// An unlock key or isFirst allows loading and selects the free texture.
		if(PlayerPrefs.HasKey("U_"+LevelType+"_"+World) || isFirst) {
			tex = (Texture)Resources.Load("ProgressMat/Progress_Free", typeof(Texture));
			allowLoad = true;
		}


		// This runs after the unlock check, so a W_ key overrides the texture with green, and a
		// stored 2 upgrades it to gold.
		if(PlayerPrefs.HasKey("W_"+LevelType+"_"+World)) {
			tex = (Texture)Resources.Load("ProgressMat/Progress_Green", typeof(Texture));
			base.gameObject.GetComponent<MeshRenderer>().material = greenMat;
			if(PlayerPrefs.GetInt("W_"+LevelType+"_"+World) == 2) {
				tex = (Texture)Resources.Load("ProgressMat/Progress_Gold", typeof(Texture));
				base.gameObject.GetComponent<MeshRenderer>().material = goldMat;
			}
		}
		// With no key and isFirst false, tex is still null when it is assigned.
		progress.GetComponent<MeshRenderer>().material.mainTexture = tex;
		
	}
	
	
	
	
}
