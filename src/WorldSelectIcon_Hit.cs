/*
 * Shows the icon's material at full opacity for On and at 0.627 alpha for Off.
 */
using UnityEngine;

public class WorldSelectIcon_Hit : MonoBehaviour {
	
	
	public void On () 
	{
		GetComponent<MeshRenderer>().material.color = new Color(1f,1f,1f,1f);
	}
	
	public void Off ()
	{
		GetComponent<MeshRenderer>().material.color = new Color(1f,1f,1f, .627f);
	}
}
