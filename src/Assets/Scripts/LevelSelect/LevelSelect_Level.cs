/*
 * Per-button data read by LevelSelect_Progress and LevelSelect_RaySense: the level key, the level
 * whose record unlocks this one, and the mode.
 */
using UnityEngine;

public class LevelSelect_Level : MonoBehaviour
{
public string level;
public string lastLevel;
public string mode;
}
