using UnityEngine;
using System.Collections;

public class TrailMotor : MonoBehaviour {
	
	public Timelord lord;
	public int turn;
	
	public void RefreshTrail () { //Hidden while its turn is rewound, shown again once reached
		Material mat = GetComponent<MeshRenderer>().material;
		Color col = mat.color;
		col.a = (lord.turn < turn) ? 0f : 1f;
		mat.color = col;
	}
}
