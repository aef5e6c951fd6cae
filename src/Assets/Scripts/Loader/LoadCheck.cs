/*
 * A one-shot flag: the Update after isLoad is set clears it, marks this object's LevelSelectInit
 * as loaded and starts its Unlock_WorldSelect's RunCheck.
 */
using UnityEngine;

public class LoadCheck : MonoBehaviour
{
public bool isLoad;

	void Update ()
	{
		if (isLoad)
		{
			isLoad = false;

			LevelSelectInit levelSelect = GetComponent<LevelSelectInit>();
			if (levelSelect)
			{
				levelSelect.loaded = true;
			}

			Unlock_WorldSelect unlock = GetComponent<Unlock_WorldSelect>();
			if (unlock)
			{
				unlock.StartCoroutine(unlock.RunCheck());
			}
		}
	}
}
