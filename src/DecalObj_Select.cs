using UnityEngine;

///<summary>
///Handles toggling between selected and unselected decals in the player's decal selection grid.
///</summary>
public class DecalObj_Select : MonoBehaviour {
	
	///<summary>
	///Name of the decal resource to be used in the player's decal selection grid.
	///</summary>
	public string type;
	
	///<summary>
	///Set number to check if the player has that set.
	///</summary>
	public int set;
	
	///<summary>
	///A reference to the RaySense script of this scene.
	///</summary>
	public WorldSelect_RaySense raySense;
	
	/// <summary>
	/// Initialize this component.
	/// </summary>
	void Start () {
		// type must match a Decal_ resource under PlayerDecal for the cast to yield a texture.
		GetComponent<MeshRenderer>().material.mainTexture = (Texture2D)Resources.Load("PlayerDecal/Decal_"+type);
		
		// Locked sets show Decal_Locked but keep type, so a saved locked decal is still selected
		// below.
		if(!PlayerPrefs.HasKey("U_Decal_Set"+set)) {
			GetComponent<MeshRenderer>().material.mainTexture = (Texture2D)Resources.Load("PlayerDecal/Decal_Locked");
		}

		if(PlayerPrefs.GetString("PlayerDecal") == type) {
			On();
			raySense.lastSelect_decal = this;
		}
	}
	
	/// <summary>
	/// Shows the decal at full opacity.
	/// </summary>
	public void On() {
		// Checks set 1 regardless of this object's set; without it On leaves the colour unchanged.
		if(PlayerPrefs.HasKey("U_Decal_Set1")) {
			GetComponent<MeshRenderer>().material.color = new Color(1.0f,1.0f,1.0f,1.0f);
		}
	}
	
	/// <summary>
	/// Dims the decal.
	/// </summary>
	public void Off() {
		// Alpha 0.28 dims the decal; On restores full opacity.
		GetComponent<MeshRenderer>().material.color = new Color(1.0f,1.0f,1.0f,0.28f);
	}
}
