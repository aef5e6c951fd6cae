/*
 * Groups inspector-set transforms, mesh renderers and mesh filters for a blocker's ghost block,
 * kill block, detail and player ghost parts; it has no logic.
 */
using UnityEngine;

public class BlockerProperties : MonoBehaviour {
	
	public Transform ghostBlockPos;
	public Transform killBlockPos;
	public Transform detailPos;
	public Transform playerGhost;
	
	public MeshRenderer ghostBlockRenderer;
	public MeshRenderer killBlockRenderer;
	public MeshRenderer detailRenderer;
	public MeshRenderer playerGhostRenderer;
	
	public MeshFilter ghostBlockFilter;
	public MeshFilter killBlockFilter;
	public MeshFilter detailFilter;
	
}
