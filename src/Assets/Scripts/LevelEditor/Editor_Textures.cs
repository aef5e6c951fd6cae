/*
 * Holds textures assigned in the Inspector and has no logic of its own; Editor_ToolSelect reads
 * the eraser and _Large entries to show the current tool's icon.
 */
using UnityEngine;

public class Editor_Textures : MonoBehaviour {
	public Texture EraserTool;
	public Texture StartPlatform;
	public Texture WhitePlatform;
	public Texture BlackPlatform;
	public Texture GoldPlatform;
		public Texture TimeButton;
		public Texture Grill_On;
		public Texture Grill_Off;
	public Texture QBlock_Before;
	public Texture QBlock_Pass;
	public Texture QBlock_After;
	public Texture Breakhole;
	public Texture RedZone_On;
	public Texture RedZone_Off;
	
	/// <summary>
	/// Every Select_ method in Editor_ToolSelect except the eraser's picks one of these larger
	/// variants.
	/// </summary>
	public Texture WhitePlatform_Large;
	public Texture GoldPlatform_Large;
	public Texture PathPlatform_Large;
		public Texture TimeButton_Large;
		public Texture Grill_Off_Large;
		public Texture Grill_On_Large;
	public Texture QBlock_Before_Large;
	public Texture QBlock_Pass_Large;
	public Texture QBlock_After_Large;
	public Texture Breakhole_Large;
	public Texture RedZone_On_Large;
}
