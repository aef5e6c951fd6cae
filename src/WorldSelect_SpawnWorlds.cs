/*
 * Builds the world-select rows at scene start from the saved mode, the version and the unlock
 * keys. The stored VersionNumber sets how many main and seasonal slots to fill. Each slot gets its
 * world prefab if it is unlocked, and otherwise a Locked, Locked_Demo or ComingSoon placeholder.
 * Main slots sit 150 units apart along x, and seasonal slots sit 350 units lower.
 */
using UnityEngine;

public class WorldSelect_SpawnWorlds : MonoBehaviour {

	private string mode;
	
	public GameObject Locked;
	public GameObject Locked_Demo;
	public GameObject ComingSoon;
	
	public GameObject[] MainGame;
	public GameObject[] Seasonal;
	
	// Use this for initialization
	void Start () {	
	
		mode = PlayerPrefs.GetString("V_Mode");
	
		int mainLevelSpacing = 0;
		int seasonalLevelSpacing = 0;
	
		// The float is turned into text, so 1.0 matches "1". A missing key reads as 0, and any
		// value that is not 1 or 2 fills no slots.
		switch(""+PlayerPrefs.GetFloat("VersionNumber")) {
			case "1":
				mainLevelSpacing = 3;
				seasonalLevelSpacing = 0;
				break;
			case "2":
				mainLevelSpacing = 6;
				seasonalLevelSpacing = 6;
				break;				
		}
		
		
		// MAIN LEVELS
		for(int ii=1; ii<=mainLevelSpacing; ii++) {
			// && binds tighter than ||, so this means (ii == 1 and Demo) or Full. Demo opens only
			// slot 1, and any other mode gets Locked_Demo in every slot.
			if(ii == 1 && mode == "Demo" ||  mode == "Full") {
				// Slots past the end of the prefab array show ComingSoon; with six slots and four
				// prefabs, slots 5 and 6 do.
				if(MainGame.Length >= ii) {
					if(PlayerPrefs.HasKey("U_MainGame_"+ii)) {
						// An unlocked slot whose prefab entry is null stays empty.
						if(MainGame[ii - 1]) {
							GameObject b1 = Instantiate(MainGame[ii - 1], new Vector3(0,0,0), Quaternion.identity) as GameObject;
							// x is (ii-1)*150, so slot 3 sits at 300; y and z keep the prefab's
							// values.
							b1.transform.position = new Vector3((ii-1)*150,b1.transform.position.y,b1.transform.position.z);
						}
					} else {
						GameObject b1 = Instantiate(Locked, new Vector3(0,0,0), Quaternion.identity) as GameObject;
						b1.transform.position = new Vector3((ii-1)*150,b1.transform.position.y,b1.transform.position.z);
					}	
				} else {
					GameObject b1 = Instantiate(ComingSoon, new Vector3(0,0,0), Quaternion.identity) as GameObject;
					b1.transform.position = new Vector3((ii-1)*150,b1.transform.position.y,b1.transform.position.z);
				}
			} else {
				GameObject b1 = Instantiate(Locked_Demo, new Vector3(0,0,0), Quaternion.identity) as GameObject;
				b1.transform.position = new Vector3((ii-1)*150,b1.transform.position.y,b1.transform.position.z);
			}
		}


		// SEASONAL
		for(int ii=1; ii<=seasonalLevelSpacing; ii++) {
			// Seasonal worlds appear only in Full mode; in any other mode the row holds a single
			// Locked_Demo at slot 1.
			if(mode == "Full") {
				if(Seasonal.Length >= ii) {
					Debug.Log(Seasonal.Length + " " + (ii - 1));
					if(PlayerPrefs.HasKey("U_Seasonal_"+ii)) {
						GameObject b1 = Instantiate(Seasonal[ii - 1], new Vector3(0,0,0), Quaternion.identity) as GameObject;
						b1.transform.position = new Vector3((ii-1)*150,b1.transform.position.y-350,b1.transform.position.z);
					} else {
						GameObject b1 = Instantiate(Locked, new Vector3(0,0,0), Quaternion.identity) as GameObject;
						b1.transform.position = new Vector3((ii-1)*150,b1.transform.position.y-350,b1.transform.position.z);
					}			
				} else {
					// Past the end of the array only the first slot gets ComingSoon, so an empty
					// Seasonal array yields one tile at x 0.
					if(ii == 1) {
						GameObject b1 = Instantiate(ComingSoon, new Vector3(0,0,0), Quaternion.identity) as GameObject;
						b1.transform.position = new Vector3((ii-1)*150,b1.transform.position.y-350,b1.transform.position.z);
					}
					
				}
			} else {
				if(ii == 1) {
					GameObject b1 = Instantiate(Locked_Demo, new Vector3(0,0,0), Quaternion.identity) as GameObject;
					b1.transform.position = new Vector3((ii-1)*150,b1.transform.position.y-350,b1.transform.position.z);
				}
			}
		}
	}
	
	
}
