/*
 * Deactivates its GameObject on wake unless the current SDK reports m_needBt1.
 */
using UnityEngine;

public class HideISBN : MonoBehaviour {

	void Awake ()
	{
		if(!FenriVio.SDK.current.m_needBt1)
		{
			gameObject.SetActive(false);
		}
	}
}
