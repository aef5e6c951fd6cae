using UnityEngine;

///<summary>
///Spawns the assigned Object at the world origin.
///</summary>
public class AutoSpawn : MonoBehaviour {
	
	///<summary>
	///Object to spawn. Must be applied in the Inspector.
	///</summary>
	public GameObject Obj;
	
	/// <summary>
	/// Initialize this component.
	/// </summary>
	void Start () {
		// Spawns once, with no rotation. Nothing keeps a reference to the copy.
		Instantiate(Obj, new Vector3(0,0,0), Quaternion.identity);
	}
}
