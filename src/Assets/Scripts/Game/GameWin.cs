/*
 * Records the best gold total for the current level under "W_<LevelType>_<LevelLoad>" and then
 * shows the win message. A stored value is only replaced by a strictly higher total.
 */
using UnityEngine;

public class GameWin : MonoBehaviour {
	public MSGMotor msg;
	private bool setNew;

	public void Win (int goldAmount) {
		string levelKey = "W_"+PlayerPrefs.GetString("LevelType")+"_"+PlayerPrefs.GetString("LevelLoad");

		if (PlayerPrefs.HasKey(levelKey)) {
			if(PlayerPrefs.GetInt(levelKey) < goldAmount) {
				setNew = true;
			}
		} else {
			setNew = true;
			// Only a level with no stored record counts as a new win.
			msg.newWin = true;
		}
		if (setNew) {
			PlayerPrefs.SetInt(levelKey, goldAmount);
		}
		PlayerPrefs.Save();

		msg.gold = goldAmount;
		msg.GameWin();
	}
}
