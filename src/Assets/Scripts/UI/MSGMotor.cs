/*
 * Runs the in-level overlay: a level intro card on start, plus the sliding pause, win and death
 * signs. PauseSwitch, GameWin and GameLost only record an AnimType and increment animID. Update
 * compares animID with animCurr and, while allow is true, starts the matching coroutine once. Each
 * coroutine slides signTop and signBottom along local Z over signSpeed seconds, shaped by
 * signCurve, and then stores the actions of the two shown buttons in iconModes. Only PauseAnim
 * sets allow back to true, so after a win or death sign no other animation starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class MSGMotor : MonoBehaviour
{
	public Timelord lord;
	public GUIRaySense rayMotor;
	public SoundGen sounder;
	public Transform signTop;
	public Transform signBottom;
	public Transform signMiddle;
	public Transform guiElements;
	public TextMesh textTop;
	public TextMesh textBottom;
	public GameObject levelIntro;
	
	public GameObject icon_Exit;
	public GameObject icon_Resume;
	public GameObject icon_Next;
	public GameObject icon_Restart1;
	public GameObject icon_Restart2;

	public GameObject introGold1;
	public GameObject introGold2;
	public GameObject introGold3;
	
	public Transform goldCrystal_Base1;
	public Transform goldCrystal_Base2;
	public Transform goldCrystal_Base3;
	public Transform goldCrystal1;
	public Transform goldCrystal2;
	public Transform goldCrystal3;
	public ParticleSystem goldCrystal_Particle1;
	public ParticleSystem goldCrystal_Particle2;
	public ParticleSystem goldCrystal_Particle3;
	public ParticleSystem progressParticle;
	public ParticleSystem rewindParticle;
	
	/// <summary>
	/// Actions for the two sign buttons. Update sets both to Nothing when an animation begins, and
	/// they are filled only when the slide-in finishes, so no button action is offered
	/// mid-animation.
	/// </summary>
	public IconModes[] iconModes = new IconModes[2];
	public Color greenTextCol;
	public Color goldTextCol;
	public Color redTextCol;

	private bool pauseState;
	/// <summary>
	/// allow stops Update from starting a new animation while one is running. pauseAllow, winAllow
	/// and deathAllow gate the public requests; a win and a death are each accepted only once per
	/// instance.
	/// </summary>
	private bool allow = true;
	private bool pauseAllow = true;
	private bool winAllow = true;
	private bool deathAllow = true;
	/// <summary>
	/// animID counts requests and animCurr records the last one started. A request made while allow
	/// is false is not lost: it starts once allow returns, using whatever animType was set last.
	/// </summary>
	private int animID;
	private int animCurr;

	/// <summary>
	/// Start and end local Z offsets of the current slide. The top half sits at +offset and the
	/// bottom half at -offset; the coroutines use 50 for apart and 0 for together.
	/// </summary>
	private float signPos;
	private float signNewPos;
	private AnimType animType;
	/// <summary>
	/// Duration in seconds of each slide. WinAnim halves it before the crystal pops, and the halved
	/// value stays on this instance.
	/// </summary>
	private float signSpeed = 0.3f;
	public AnimationCurve signCurve;
	public int gold;

	/// <summary>
	/// Set by the caller before GameLost; DeathAnim reads it to choose the top text and the sounds.
	/// </summary>
	public Timelord.NextControl deathType;
	public TextMesh introNum1;
	public TextMesh introNum2;
	public TextMesh introNum3;
	public TextMesh introNum4;
	public TextMesh introName;
	/// <summary>
	/// Keys are LevelType, the world number, a dot and the level number, for example "MainGame2.5".
	/// Start throws KeyNotFoundException for any level that is not listed here.
	/// </summary>
	private Dictionary<string, string> LevelNames = new Dictionary<string, string>
	{
		{"MainGame1.1", "Space Core"},
		{"MainGame1.2", "Celestrial Path"},
		{"MainGame1.3", "Lunar Caves I"},
		{"MainGame1.4", "Lunar Caves II"},
		{"MainGame1.5", "Mother Ship I"},
		{"MainGame1.6", "Mother Ship II"},
		{"MainGame1.7", "The Egg"},
		{"MainGame1.8", "Star Lands I"},
		{"MainGame1.9", "Star Lands II"},
		{"MainGame1.10", "Satellitech I"},
		{"MainGame1.11", "Satellitech II"},
		{"MainGame1.12", "Satellitech III"},
		{"MainGame1.13", "Starman Valley"},
		{"MainGame1.14", "Astronic Dreams"},
		{"MainGame1.15", "Drifting Cosmos I"},
		{"MainGame1.16", "Drifting Cosmos II"},
		{"MainGame1.17", "Wormhole I"},
		{"MainGame1.18", "Wormhole II"},
		{"MainGame1.19", "Rocky Trail"},
		{"MainGame1.20", "Galactic Maze"},
		
		{"MainGame2.1", "Flame Core"},
		{"MainGame2.2", "Scrap Shuttle I"},
		{"MainGame2.3", "Scrap Shuttle II"},
		{"MainGame2.4", "Scrap Shuttle III"},
		{"MainGame2.5", "HellCruiser Engine"},
		{"MainGame2.6", "The HellCruiser I"},
		{"MainGame2.7", "The HellCruiser II"},
		{"MainGame2.8", "The HellCruiser III"},
		{"MainGame2.9", "Demon Shard I"},
		{"MainGame2.10", "Demon Shard II"},
		{"MainGame2.11", "Demon Shard III"},
		{"MainGame2.12", "Demon Shard IV"},
		{"MainGame2.13", "Fire Serpent I"},
		{"MainGame2.14", "Fire Serpent II"},
		{"MainGame2.15", "Fire Serpent III"},
		{"MainGame2.16", "Bone Yard I"},
		{"MainGame2.17", "Bone Yard II"},
		{"MainGame2.18", "Junkbox"},
		{"MainGame2.19", "Eye of the Beast"},
		{"MainGame2.20", "The Edge of Hell"},
		
		{"MainGame3.1", "Tech Core"},
		{"MainGame3.2", "SQR"},
		{"MainGame3.3", "TRI"},
		{"MainGame3.4", "Hexfield I"},
		{"MainGame3.5", "Hexfield II"},
		{"MainGame3.6", "Citytropolis I"},
		{"MainGame3.7", "Wall of Glass"},
		{"MainGame3.8", "Citytropolis II"},
		{"MainGame3.9", "Citytropolis III"},
		{"MainGame3.10", "AdSpace"},
		{"MainGame3.11", "Arctic BioSphr"},
		{"MainGame3.12", "Forest BioSphr"},
		{"MainGame3.13", "Water BioSphr"},
		{"MainGame3.14", "Lava BioSphr"},
		{"MainGame3.15", "The Terminal"},
		{"MainGame3.16", "Virus.exe"},
		{"MainGame3.17", "BAD MEMORY"},
		{"MainGame3.18", "V3RY.B4D.M3M0RY"},
		{"MainGame3.19", "ACCESS.DENIED"},
		{"MainGame3.20", "Final Frontier"},
		
		{"MainGame4.1", "Untitled"},
		{"MainGame4.2", "Untitled"},
		{"MainGame4.3", "Untitled"},
		{"MainGame4.4", "Untitled"},
		{"MainGame4.5", "Untitled"},
		{"MainGame4.6", "Untitled"},
		{"MainGame4.7", "Untitled"},
		{"MainGame4.8", "Untitled"},
		{"MainGame4.9", "Untitled"},
		{"MainGame4.10", "Untitled"},
		{"MainGame4.11", "Untitled"},
		{"MainGame4.12", "Untitled"},
		{"MainGame4.13", "Untitled"},
		{"MainGame4.14", "Untitled"},
		{"MainGame4.15", "Untitled"},
		{"MainGame4.16", "Untitled"},
		{"MainGame4.17", "Untitled"},
		{"MainGame4.18", "Untitled"},
		{"MainGame4.19", "Untitled"},
		{"MainGame4.20", "Untitled"}
	};
	public bool newWin;

	void Start ()
	{
		// The intro is skipped when HideLevelIntro is set, in the level editor, or when LevelLoad
		// contains "Bas" or "Tut". HideLevelIntro is then deleted, so it hides the intro for one
		// load only.
		if (PlayerPrefs.HasKey ("HideLevelIntro") || PlayerPrefs.GetString ("LevelType") == "LevelEditor"
		    || PlayerPrefs.GetString ("LevelLoad").Contains ("Bas") || PlayerPrefs.GetString ("LevelLoad").Contains ("Tut")) {
			PlayerPrefs.DeleteKey ("HideLevelIntro");
			levelIntro.SetActive (false);
		} else {
			if (PlayerPrefs.GetString ("LevelLoad") == "Credits") {
				introName.text = "Credits";
				introNum1.text = "The";
				introGold1.SetActive (true);
				introGold2.SetActive (true);
				introGold3.SetActive (true);
			} else {
				// The level number is the second '_'-separated part of LevelLoad. For example,
				// WorldLoad 2 and LevelLoad "X_5" give "2 . 5"; with LevelType "MainGame" the name
				// becomes "HellCruiser Engine". A LevelLoad with no underscore makes Split(...)[1]
				// throw.
				introNum1.text = PlayerPrefs.GetInt ("WorldLoad") + " . " + PlayerPrefs.GetString ("LevelLoad").Split ('_') [1];
				introName.text = LevelNames [PlayerPrefs.GetString ("LevelType") + PlayerPrefs.GetInt ("WorldLoad") + "." + PlayerPrefs.GetString ("LevelLoad").Split ('_') [1]];
				// Reads the stored crystal count for this level. A count of 1 or more shows the
				// first crystal, 2 or more shows the second, and only exactly 3 shows the third.
				introGold1.SetActive (PlayerPrefs.GetInt ("W_" + PlayerPrefs.GetString ("LevelType") + "_" + PlayerPrefs.GetString ("LevelLoad")) >= 1);
				introGold2.SetActive (PlayerPrefs.GetInt ("W_" + PlayerPrefs.GetString ("LevelType") + "_" + PlayerPrefs.GetString ("LevelLoad")) >= 2);
				introGold3.SetActive (PlayerPrefs.GetInt ("W_" + PlayerPrefs.GetString ("LevelType") + "_" + PlayerPrefs.GetString ("LevelLoad")) == 3);
			}
			// All four number meshes receive the same text.
			introNum4.text = introNum3.text = introNum2.text = introNum1.text;
			sounder.Play (SoundGen.SoundMode.Level_Load);
		}
	}
	
	public void RewindParticleOn()
	{
		// Both rewind methods reach the particles through lord.player, so the Timelord must
		// already hold a player when they are called.
		lord.player.rewindParticles.enableEmission = true;
	}
	public void RewindParticleOff()
	{
		lord.player.rewindParticles.enableEmission = false;
	}

	public void PauseSwitch()
	{
		// Ignored while rewinding and while an earlier pause slide is still running, because
		// pauseAllow is restored only at the end of PauseAnim.
		if (pauseAllow && lord.gameState != Timelord.GameState.Rewinding) {
			pauseAllow = false;
			pauseState = !pauseState;
			// The ray sensor gets the new pause state at once, before the sign has moved.
			rayMotor.SetPause (pauseState);
			animType = AnimType.Pause;
			animID++;
		}
	}

	public void GameWin()
	{
		if (winAllow) {
			// The win sound plays immediately, even if a running pause slide delays the start of
			// the win sign.
			sounder.Play (SoundGen.SoundMode.GUIMenu_Win, 1);
			winAllow = false;
			animType = AnimType.Win;
			animID++;
		}
	}

	public void GameLost()
	{
		if (deathAllow) {
			deathAllow = false;
			animType = AnimType.Death;
			animID++;
		}
	}
	
	void Update ()
	{
		if (animID != animCurr && allow) {
			allow = false;
			animCurr = animID;

			// Both button actions are cleared before any coroutine starts, so a click during the
			// slide finds Nothing.
			iconModes[0] = IconModes.Nothing;
			iconModes[1] = IconModes.Nothing;

			switch (animType)
			{
			case AnimType.Pause:
				levelIntro.SetActive (false);
				StartCoroutine (PauseAnim());
				break;
			case AnimType.Win:
				levelIntro.SetActive (false);
				StartCoroutine (WinAnim());
				break;
			case AnimType.Death:
				levelIntro.SetActive (false);
				StartCoroutine (DeathAnim());
				break;
			}
		}
	}

	private enum AnimType
	{
		Pause,
		Win,
		Death
	}

	IEnumerator PauseAnim()
	{
		// Opening slides the halves from 50 to 0 and turns on the sign, its text and the Exit and
		// Resume icons first. Closing slides them from 0 to 50 and leaves everything visible until
		// the slide ends.
		if (pauseState) {
			sounder.Play (SoundGen.SoundMode.GUIMenu_Open);
			signNewPos = 0;
			signPos = 50;
			signTop.gameObject.SetActive (pauseState);
			signBottom.gameObject.SetActive (pauseState);
			textTop.text = "this is";
			textBottom.text = "paused";
			
			icon_Exit.SetActive (pauseState);
			icon_Resume.SetActive (pauseState);
		} else {
			sounder.Play (SoundGen.SoundMode.GUIMenu_Close, 0);
			signPos = 0;
			signNewPos = 50;
		}
		
		float elapsedTime = 0;
		while (elapsedTime < signSpeed)
		{
			// With a linear curve, at 0.15 s of 0.3 the offset is 25: the top half sits at z 25,
			// the bottom half at -25, and guiElements at y 10.
			float signCurrent = Mathf.Lerp (signPos, signNewPos, signCurve.Evaluate (elapsedTime / signSpeed));
			signTop.localPosition = new Vector3 (0, 0, signCurrent);
			signBottom.localPosition = new Vector3 (0, 0, -signCurrent);
			guiElements.localPosition = new Vector3 (0, signCurrent / 2.5f, -3);
			
			elapsedTime += Time.deltaTime;
			yield return null;
			
			// The last frame's interpolation stops short of the end, so the final positions are
			// set exactly here; the loop then exits.
			if (elapsedTime >= signSpeed)
			{
				signTop.localPosition = new Vector3 (0, 0, signNewPos);
				signBottom.localPosition = new Vector3 (0, 0, -signNewPos);
				guiElements.localPosition = new Vector3 (0, signNewPos / 2.5f, -3);
				
				// When closing, the sign, icons and text are hidden only now, after the halves
				// have slid apart.
				if (!pauseState) {
					signTop.gameObject.SetActive (pauseState);
					signBottom.gameObject.SetActive (pauseState);
					icon_Exit.SetActive (pauseState);
					icon_Resume.SetActive (pauseState);
					textTop.text = string.Empty;
					textBottom.text = string.Empty;
				} else {
					iconModes [0] = IconModes.Exit;
					iconModes [1] = IconModes.Resume;
				}
				// Releases both locks. If signSpeed is zero or less, the loop body never runs and
				// these flags are never restored.
				pauseAllow = true;
				allow = true;
			}
		}
	}

	IEnumerator WinAnim()
	{
		signNewPos = 0;
		signPos = 50;
		
		signTop.gameObject.SetActive (true);
		signBottom.gameObject.SetActive (true);
		signMiddle.gameObject.SetActive (true);
		textTop.text = "level";
		// The level counts as "aced", in gold, only when goldAmount equals goldCurrent; otherwise
		// it shows "won" in green.
		if (lord.goldAmount == lord.goldCurrent)
		{
			textBottom.text = "aced";
			textBottom.color = goldTextCol;
		} else {
			textBottom.text = "won";
			textBottom.color = greenTextCol;
		}
		
		icon_Restart1.SetActive (true);
		icon_Next.SetActive (true);
		
		float elapsedTime = 0;
		while (elapsedTime < signSpeed)
		{
			float signCurrent = Mathf.Lerp (signPos, signNewPos, signCurve.Evaluate (elapsedTime / signSpeed));
			signTop.localPosition = new Vector3 (0, 0, signCurrent);
			signBottom.localPosition = new Vector3 (0, 0, -signCurrent);
			// The crystal bases grow as the sign closes: an offset of 50 gives scale 0, 25 gives
			// 0.5, and 0 gives 1.
			float crystalSize = 1 - signCurrent / 50;
			Vector3 crystalBaseVector = new Vector3 (crystalSize, crystalSize, crystalSize);
			goldCrystal_Base1.localScale = crystalBaseVector;
			goldCrystal_Base2.localScale = crystalBaseVector;
			goldCrystal_Base3.localScale = crystalBaseVector;
			
			elapsedTime += Time.deltaTime;
			yield return null;
			
			if (elapsedTime >= signSpeed)
			{
				crystalBaseVector = new Vector3 (1, 1, 1);
				goldCrystal_Base1.localScale = crystalBaseVector;
				goldCrystal_Base2.localScale = crystalBaseVector;
				goldCrystal_Base3.localScale = crystalBaseVector;
				signTop.localPosition = new Vector3 (0, 0, signNewPos);
				signBottom.localPosition = new Vector3 (0, 0, -signNewPos);
				
				iconModes [0] = IconModes.Restart;
				iconModes [1] = IconModes.Next;
			}
		}
		
		// Crystal pops take half the slide time, which is 0.15 s with the default of 0.3.
		signSpeed /= 2;
		int crystalAmount = lord.goldTotal;
		
		// An aced level always shows 3 crystals. Otherwise goldTotal is used, capped at 2: a
		// goldTotal of 3 gives 2, a goldTotal of 1 gives 1, and 0 or less shows none.
		if (lord.goldAmount == lord.goldCurrent)
		{
			crystalAmount = 3;
		} else if (crystalAmount >= 3)
		{
			crystalAmount = 2;
		}

		for (int crystal = 1; crystal <= crystalAmount; crystal++)
		{
			// Each crystal plays a sound tagged with its index and triggers haptic feedback before
			// it grows from scale 0 to 1.
			sounder.Play (SoundGen.SoundMode.GUIMenu_Gold, crystal);
			iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.ImpactMedium);
			elapsedTime = 0;
			if (crystal == 1)
			{
				goldCrystal1.gameObject.SetActive (true);
			}
			if (crystal == 2)
			{
				goldCrystal2.gameObject.SetActive (true);
			}
			if (crystal == 3)
			{
				goldCrystal3.gameObject.SetActive (true);
			}

			while (elapsedTime < signSpeed)
			{
				float crystalCurrent = Mathf.Lerp (0, 1, signCurve.Evaluate (elapsedTime / signSpeed));
				Vector3 crystalVector = new Vector3 (crystalCurrent, crystalCurrent, crystalCurrent);
				if (crystal == 1)
				{
					goldCrystal1.localScale = crystalVector;
				}
				if (crystal == 2)
				{
					goldCrystal2.localScale = crystalVector;
				}
				if (crystal == 3)
				{
					goldCrystal3.localScale = crystalVector;
				}
				
				elapsedTime += Time.deltaTime;
				yield return null;
				
				// When a crystal reaches full size it snaps to scale 1 and emits 60 particles from
				// its own particle system.
				if (elapsedTime >= signSpeed)
				{
					crystalVector = new Vector3 (1, 1, 1);
					if (crystal == 1)
					{
						goldCrystal1.localScale = crystalVector;
						goldCrystal_Particle1.Emit (60);
					}
					if (crystal == 2)
					{
						goldCrystal2.localScale = crystalVector;
						goldCrystal_Particle2.Emit (60);
					}
					if (crystal == 3)
					{
						goldCrystal3.localScale = crystalVector;
						goldCrystal_Particle3.Emit (60);
					}
				}
			}
		}

		// Makes sure every shown crystal ends at full size, including any whose grow loop did not
		// run.
		if (crystalAmount > 0)
		{
			goldCrystal1.localScale = new Vector3 (1, 1, 1);
		}
		if (crystalAmount > 1)
		{
			goldCrystal2.localScale = new Vector3 (1, 1, 1);
		}
		if (crystalAmount > 2)
		{
			goldCrystal3.localScale = new Vector3 (1, 1, 1);
		}
	}

	IEnumerator DeathAnim()
	{
		// The 0.1 s wait before the text and sound and the 0.4 s wait after them delay the sign
		// slide by 0.5 s in total.
		yield return new WaitForSeconds (0.1f);
		textBottom.text = "death";
		// Only these four death types set the top text. Red and RedWhite play no sound here, and
		// any other type keeps the previous top text.
		if (deathType == Timelord.NextControl.Death_Flattened)
		{
			sounder.Play (SoundGen.SoundMode.Death_Flattened);
			textTop.text = "a crushing";
		}
		if (deathType == Timelord.NextControl.Death_Grilled)
		{
			sounder.Play (SoundGen.SoundMode.Death_Grilled);
			sounder.Play (SoundGen.SoundMode.Platform_Grill);
			textTop.text = "a sizzling";
		}
		if (deathType == Timelord.NextControl.Death_Red)
		{
			textTop.text = "a red";
		}
		if (deathType == Timelord.NextControl.Death_RedWhite)
		{
			textTop.text = "a white";
		}
		yield return new WaitForSeconds (0.4f);
		
		signNewPos = 0;
		signPos = 50;
		
		signTop.gameObject.SetActive (true);
		signBottom.gameObject.SetActive (true);
		// The text colour is set each time here because WinAnim may have left textBottom gold or
		// green.
		textBottom.color = redTextCol;
		
		icon_Exit.SetActive (true);
		icon_Restart2.SetActive (true);
		
		float elapsedTime = 0;
		while (elapsedTime < signSpeed)
		{
			float signCurrent = Mathf.Lerp (signPos, signNewPos, signCurve.Evaluate (elapsedTime / signSpeed));
			signTop.localPosition = new Vector3 (0, 0, signCurrent);
			signBottom.localPosition = new Vector3 (0, 0, -signCurrent);
			
			elapsedTime += Time.deltaTime;
			yield return null;
			
			if (elapsedTime >= signSpeed)
			{
				signTop.localPosition = new Vector3 (0, 0, signNewPos);
				signBottom.localPosition = new Vector3 (0, 0, -signNewPos);
				
				// Exit and Restart become available only after the slide-in completes.
				iconModes [0] = IconModes.Exit;
				iconModes [1] = IconModes.Restart;
			}
		}
	}

	/// <summary>
	/// Actions a sign button can carry; Nothing means the slot does nothing.
	/// </summary>
	public enum IconModes
	{
		Nothing,
		Exit,
		Resume,
		Next,
		Restart
	}
}
