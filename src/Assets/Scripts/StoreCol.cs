/*
 * Holds a public colour array that is set in the inspector; it has no logic of its own.
 */
using UnityEngine;

public class StoreCol : MonoBehaviour {

	public Color[] colStore;
}
