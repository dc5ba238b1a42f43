/*
 * Hooks a fight button found by a fixed scene path and, on click, sends a CXCanInstance request
 * for the player's current InstanceID.
 */
using UnityEngine;

public class Conbat_Pk : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		GameObject Combat_PK = GameObject.Find ("BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI_BookTe(2D)(Clone)/Button/Combat_PK");

		UIEventListener.Get(Combat_PK).onClick = StartFighting;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private void OnClick()
	{

	}

	private void StartFighting( GameObject Button )
	{
		// 副本ID
		int instanceID = ClientDataManager.CurrNewPlayerData.InstanceID;
		// A zero or negative ID only logs.
		if (instanceID > 0)
		{
			// 发起战斗信息
			CXCanInstance go = new CXCanInstance();
			go.InstanceID = instanceID;
			go.FillRoleObjID();
			go.SetHeaderData();
			ClientDataManager.SendGamePacket(go);
		}
		else
		{
			Debug.Log("please select Instance then press fight button!!!");
		}
	}
}
