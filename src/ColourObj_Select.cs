using UnityEngine;

///<summary>
///Handles toggling between selected and unselected colours in the player's colour selection grid.
///</summary>
public class ColourObj_Select : MonoBehaviour {
	
	///<summary>
	///The colour this object represents.
	///</summary>
	public Color colour;
	
	///<summary>
	///Set number to check if the player has that set.
	///</summary>
	public int set;
	
	///<summary>
	///A game object that serves as the selection display to the player.
	///</summary>
	public GameObject outline;
	
	///<summary>
	///A reference to the RaySense script of this scene.
	///</summary>
	public WorldSelect_RaySense raySense;
	
	/// <summary>
	/// Initialize this component.
	/// </summary>
	void Start () {
		GetComponent<MeshRenderer>().material.color = colour;
		// Hidden unless the key for this colour set exists; the stored value is not read.
		gameObject.active = PlayerPrefs.HasKey("U_Colour_Set"+set);
		
		// Exact float match on the saved RGB, alpha ignored. The match becomes the initial
		// selection for raySense.
		if(PlayerPrefs.GetFloat("PlayerColor_R") == colour.r && PlayerPrefs.GetFloat("PlayerColor_G") == colour.g && PlayerPrefs.GetFloat("PlayerColor_B") == colour.b) {
			On();
			raySense.lastSelect_colour = this;
		}
	}
	
	/// <summary>
	/// Displays the selection outline.
	/// </summary>
	public void On() {
		outline.active = true;
	}
	
	/// <summary>
	/// Hides the selection outline.
	/// </summary>
	public void Off() {
		outline.active = false;
	}
}
