/*
 * Hides its GameObject at scene start unless PlayerPrefs has the key named by Pref.
 */
using UnityEngine;

public class LevelSelect_EndText : MonoBehaviour
{
public string Pref;

    void Start ()
    {
        if(!PlayerPrefs.HasKey(Pref))
        {
            gameObject.active = false;
        } 
    }
}
