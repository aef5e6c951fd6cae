using UnityEngine;
using System.Collections.Generic;

public class LevelOrder : MonoBehaviour {
	List<string> OrderList = new List<string>(){
		//Tutorial 1 - World Change
		"Tut1_1,MainGame","Bas1_A,MainGame","Tut1_2,MainGame","Bas1_B,MainGame","Tut1_3,MainGame","Bas1_C,MainGame","Tut1_4,MainGame","Bas1_D,MainGame","NEXT_WinP1Tut,WorldSelect",

		//World 1
		"Level1_1,MainGame","Level1_2,MainGame","Level1_3,MainGame","Level1_4,MainGame","Level1_5,MainGame","Level1_6,MainGame","Level1_7,MainGame","Level1_8,MainGame","Level1_9,MainGame","Level1_10,MainGame",
		"Level1_11,MainGame","Level1_12,MainGame","Level1_13,MainGame","Level1_14,MainGame","Level1_15,MainGame","Level1_16,MainGame","Level1_17,MainGame","Level1_18,MainGame","Level1_19,MainGame","Level1_20,MainGame",
		"NEXT_WinP1,LevelSelect",
		//Tutorial 2
		"Tut2_1,MainGame","Bas2_A,MainGame","Tut2_2,MainGame","Bas2_B,MainGame","NEXT_WinP2Tut,WorldSelect",
		//World 2
		"Level2_1,MainGame","Level2_2,MainGame","Level2_3,MainGame","Level2_4,MainGame","Level2_5,MainGame","Level2_6,MainGame","Level2_7,MainGame","Level2_8,MainGame","Level2_9,MainGame","Level2_10,MainGame",
		"Level2_11,MainGame","Level2_12,MainGame","Level2_13,MainGame","Level2_14,MainGame","Level2_15,MainGame","Level2_16,MainGame","Level2_17,MainGame","Level2_18,MainGame","Level2_19,MainGame","Level2_20,MainGame",
		"NEXT_WinP2,LevelSelect",
		//Tutorial 3
		"Tut3_1,MainGame","Bas3_A,MainGame","NEXT_WinP3Tut,WorldSelect",
		//World 3
		"Level3_1,MainGame","Level3_2,MainGame","Level3_3,MainGame","Level3_4,MainGame","Level3_5,MainGame","Level3_6,MainGame","Level3_7,MainGame","Level3_8,MainGame","Level3_9,MainGame","Level3_10,MainGame",
		"Level3_11,MainGame","Level3_12,MainGame","Level3_13,MainGame","Level3_14,MainGame","Level3_15,MainGame","Level3_16,MainGame","Level3_17,MainGame","Level3_18,MainGame","Level3_19,MainGame","Level3_20,MainGame",
		"Credits,MainGame",
		// NEXT WORLD PAGE
		"NEXT,WorldSelect",
	};

	/// <summary>
	/// Returns -1 when the entry is absent.
	/// </summary>
	public int GetIndex(string value) {
		return OrderList.IndexOf(value);
	}
	/// <summary>
	/// Throws for an index outside the list.
	/// </summary>
	public string GetValue(int index) {
		return OrderList[index];
	}

	/// <summary>
	/// Entries are "Name,Scene", so "Level1_3,MainGame" is looked up as "W_MainGame_Level1_3". This
	/// returns the first entry in list order, skipping index levelNum, that has a saved value other
	/// than 3. It returns "None" when no entry qualifies.
	/// </summary>
	public string FindNextWon(int levelNum) {
		bool foundNext = false;
		string nextValue = "None";
		for (int i = 0; i < OrderList.Count; i++)
		{
			string value = OrderList[i];
			if (!foundNext && i != levelNum) {
				// Every entry splits into two parts, including the "NEXT" markers and "Credits".
				// They are tested like levels.
				if (value.Split(","[0]).Length == 2
					&& PlayerPrefs.HasKey("W_"+value.Split(","[0])[1]+"_"+value.Split(","[0])[0])
					&& PlayerPrefs.GetInt("W_"+value.Split(","[0])[1]+"_"+value.Split(","[0])[0]) != 3) {
					foundNext = true;
					nextValue = value;
					Debug.Log("FOUND THE NEXT: "+value+" using the prefkey: W_"+value.Split(","[0])[1]+"_"+value.Split(","[0])[0]);
				}
			Debug.Log("checking: "+value);
			}
		}
		return nextValue;
	}

}
