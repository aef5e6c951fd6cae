/*
 * Shows its GameObject only on the first start after Pref1 exists, writing Pref2 then so that
 * every later start hides it.
 */
using UnityEngine;

public class LevelSelect_EndText2 : MonoBehaviour
{
public string Pref1;
public string Pref2;

    void Start ()
    {
        if(!PlayerPrefs.HasKey(Pref1))
        {
            gameObject.active = false;
        }
        else if(!PlayerPrefs.HasKey(Pref2))
        {
            PlayerPrefs.SetInt(Pref2, 1);
        }
        else
        {
            gameObject.active = false;
        }
    }
}
