/*
 * Holds Inspector references to a blank object and to the pack objects; it has no behaviour of its
 * own.
 */
using UnityEngine;

public class LevelSelect_Worlds : MonoBehaviour
{
public GameObject Blank;
public GameObject MainGame_Pack1;
public GameObject MainGame_Pack2;
public GameObject MainGame_Pack3;
public GameObject MainGame_Pack4;
public GameObject MainGame_Pack5;
public GameObject MainGame_Pack6;
public GameObject Seasonal_Christmas2016;
}
