using UnityEngine;
using System.IO;
 
 
public class temp_Screenshot : MonoBehaviour {
 
	// Override the destination folder as desired.
	public string folder;
	public int size = 8;
 
	// Override the name as desired. The number will be appended.
	public string name;
 
	// Override this as desired.
	public string extension;
 
	int iteration;
 
	void Update() {
		if(Input.GetKeyDown(KeyCode.F12)) {
			// Counting restarts at 0 on each press, so the first unused number is taken, including
			// gaps left by deleted files.
			iteration = 0;
 
			// Make sure we don't overwrite any existing screenshot
			while (File.Exists ( folder+"/"+name+iteration+"."+extension)) {
				++iteration;
			}
			// size is the supersampling factor, so 8 captures at eight times the screen
			// resolution.
			Application.CaptureScreenshot(folder+"/"+name+iteration+"."+extension,size);
			Debug.Log("saved screenshot: "+folder+"/"+name+iteration+"."+extension);
			iteration++;
		}
	}
}
