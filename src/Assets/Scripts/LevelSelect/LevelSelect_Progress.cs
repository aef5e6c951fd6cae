/*
 * Picks the progress texture for one level button and decides whether it may be loaded. It builds
 * PlayerPrefs keys of the form W_<mode>_<level> from the LevelSelect_Level on the same object. It
 * sets allowLoad, which LevelSelect_RaySense checks before loading, and puts the chosen texture on
 * this object's material.
 */
using UnityEngine;

public class LevelSelect_Progress : MonoBehaviour
{
private Texture tex;
public bool allowLoad;

	void Start ()
	{
	string modeName = GetComponent<LevelSelect_Level>().mode;
	string levelName = GetComponent<LevelSelect_Level>().level;
	string lastLevelName = GetComponent<LevelSelect_Level>().lastLevel;
	// Example: mode A and level 3 give the key W_A_3; a stored value of 0, 1, 2 or 3 chooses
	// Green, GoldA, GoldB or Gold, and any other value leaves tex null.
	string doesExist = "W_" + modeName + "_" + levelName;
    string doesExist2 = string.Empty;
    if (lastLevelName != string.Empty)
    {
        doesExist2 = "W_" + modeName + "_" + lastLevelName;
    }
	
	if(PlayerPrefs.HasKey(doesExist))
	{
        allowLoad = true;
        switch (PlayerPrefs.GetInt(doesExist))
		{
		
		  case 0:
    		tex = Resources.Load("ProgressMat/Progress_Green", typeof(Texture)) as Texture;
  		  break;

		  case 1:
    		tex = Resources.Load("ProgressMat/Progress_GoldA", typeof(Texture)) as Texture;
  		  break;

          case 2:
              tex = Resources.Load("ProgressMat/Progress_GoldB", typeof(Texture)) as Texture;
          break;

		  case 3:
    		tex = Resources.Load("ProgressMat/Progress_Gold", typeof(Texture)) as Texture;
  		  break;
		
		 }
	}
	else if (PlayerPrefs.HasKey(doesExist2) || doesExist2 == string.Empty)
	{
	  // A level with no record of its own is still open when the preceding level has a record or
	  // when lastLevel is empty; otherwise it stays locked with allowLoad false and the None
	  // texture.
	  allowLoad = true;
      tex = Resources.Load("ProgressMat/Progress_Free", typeof(Texture)) as Texture;
	}
	else
	{
	  tex = Resources.Load("ProgressMat/Progress_None", typeof(Texture)) as Texture;
	}

	gameObject.GetComponent<MeshRenderer>().material.mainTexture = tex;
	}
}
