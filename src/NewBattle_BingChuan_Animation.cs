/*
 * Plays a scripted intro before a battle. Start hides the battle camera group and UI and lifts
 * every unit that has a NavMeshAgent 100 units. Public methods play boss clips and drive iTween
 * fades on the snow, sword and black-screen materials. AnimationOver restores the camera, UI and
 * units and hands control to BattleScene. Each AnimationOver call lowers units by another 100, so
 * it should run once per Start.
 */
using UnityEngine;
using System.Collections;

public class NewBattle_BingChuan_Animation : MonoBehaviour {
	public GameObject Boss_5000001;
	public GameObject SnowObj;
	/// <summary>
	/// Material instances cached in Start; the tween callbacks skip the write while these are null.
	/// </summary>
	private Material SnowMaterial;
	public GameObject Sword;
	private Material SwordMaterial;
	public GameObject BlackQuad;
	private Material BlackMaterial;
	
	[HideInInspector]
	public GameObject BattleCameraGroup;
	[HideInInspector]
	public GameObject BattleCamera;
	[HideInInspector]
	public GameObject BattleUI;
	
	public float SnowTime = 1.5f;
	public float SwordTime = 5.0f;
	public float BlackTime = 1.0f;
	
	/// <summary>
	/// Static handle to the most recently started instance; nothing here clears it.
	/// </summary>
	public static NewBattle_BingChuan_Animation Active = null;
	// Use this for initialization
	void Start () {
		Active = this;
		BattleCameraGroup = GameObject.Find("/CameraGroup");
		BattleCamera = GameObject.Find("/CameraGroup/Main Camera");
		BattleUI = BattleScene.Active.m_BattleUI;
		// Reading .material gives each renderer its own instance, so the fades change only these
		// objects. A missing MeshRenderer or unassigned object throws here.
		SnowMaterial = SnowObj.GetComponent<MeshRenderer>().material;
		SwordMaterial = Sword.GetComponent<MeshRenderer>().material;
		BlackMaterial = BlackQuad.GetComponent<MeshRenderer>().material;
		
		if(BattleCameraGroup != null)
		{
			BattleCameraGroup.SetActive(false);
		}
		if(BattleUI != null)
		{
			BattleUI.SetActive(false);
		}
		
		// Each agent is disabled before the move, since an enabled NavMeshAgent drives its
		// transform. AnimationOver subtracts the same 100 units.
		for(int i=0;i<BattleScene.Active.m_myselfObjList.Count;i++)
		{
			if(BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>() != null)
			{
				BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>().enabled = false;
				BattleScene.Active.m_myselfActorList[i].gameObject.transform.position += new Vector3(0,100,0);
			}
		}
		for(int i=0;i<BattleScene.Active.m_enemyObjList.Count;i++)
		{
			if(BattleScene.Active.m_enemyObjList[i].gameObject.GetComponent<NavMeshAgent>() != null)
			{
				BattleScene.Active.m_enemyObjList[i].gameObject.GetComponent<NavMeshAgent>().enabled = false;
				BattleScene.Active.m_enemyObjList[i].gameObject.transform.position += new Vector3(0,100,0);
			}
		}
	}
	
	/// <summary>
	/// Each clip method plays one named clip on the boss's Animation component and does nothing
	/// while the boss is unassigned.
	/// </summary>
	public void Boss_5000001_Seat()
	{
		if(Boss_5000001 != null)
		{
			Boss_5000001.GetComponent<Animation>().Play("seat");
		}
	}
	
	public void Boss_5000001_Walk()
	{
		if(Boss_5000001 != null)
		{
			Boss_5000001.GetComponent<Animation>().Play("walk");
		}
	}
	
	public void Boss_5000001_Rower()
	{
		if(Boss_5000001 != null)
		{
			Boss_5000001.GetComponent<Animation>().Play("Rower");
		}
	}
	public void Boss_5000001_Jujian()
	{
		if(Boss_5000001 != null)
		{
			Boss_5000001.GetComponent<Animation>().Play("Jujian");
		}
	}
	
	public void Boss_5000001_Jujiandaiji()
	{
		if(Boss_5000001 != null)
		{
			Boss_5000001.GetComponent<Animation>().Play("Jujian daiji");
		}
	}
	
	public void Boss_5000001_Booms()
	{
		if(Boss_5000001 != null)
		{
			Boss_5000001.GetComponent<Animation>().Play("Booms");
		}
	}
	
	public void Boss_5000001_IdleNormal()
	{
		if(Boss_5000001 != null)
		{
			Boss_5000001.GetComponent<Animation>().Play("IdleNormal");
		}
	}
	
	/// <summary>
	/// iTween calls SnowMatChangeUpdate by name on this object each frame with a value falling
	/// linearly from 1 to 0 over SnowTime, so renaming that method stops the fade.
	/// </summary>
	public void SnowMatChange()
	{
		Hashtable args = new Hashtable();
		args["onupdate"] = "SnowMatChangeUpdate";
		args["onupdatetarget"] = gameObject;
		args["from"] = 1f;
		args["to"] = 0f;
		args["time"] = SnowTime;
		args["easetype"] = iTween.EaseType.linear;
		iTween.ValueTo(gameObject, args);
	}
	void SnowMatChangeUpdate(float value)
	{
		if(SnowMaterial != null)
		{
			SnowMaterial.SetFloat("_AlphaSet",value);
		}
	}
	
	/// <summary>
	/// Same pattern rising 0 to 1 into _IceSet. With the default 5 seconds, the value is 0.4 after
	/// 2 seconds.
	/// </summary>
	public void SwordMatChange()
	{
		Hashtable args = new Hashtable();
		args["onupdate"] = "SwordMatChangeUpdate";
		args["onupdatetarget"] = gameObject;
		args["from"] = 0f;
		args["to"] = 1f;
		args["time"] = SwordTime;
		args["easetype"] = iTween.EaseType.linear;
		iTween.ValueTo(gameObject, args);
	}
	void SwordMatChangeUpdate(float value)
	{
		if(SwordMaterial != null)
		{
			SwordMaterial.SetFloat("_IceSet", value);
		}
	}
	
	/// <summary>
	/// The black quad's alpha climbs 0 to 1 over BlackTime, so it is 0.5 halfway through the
	/// default 1 second.
	/// </summary>
	public void BlackMatChange()
	{
		Hashtable args = new Hashtable();
		args["onupdate"] = "BlackMatChangeUpdate";
		args["onupdatetarget"] = gameObject;
		args["from"] = 0f;
		args["to"] = 1f;
		args["time"] = BlackTime;
		args["easetype"] = iTween.EaseType.linear;
		iTween.ValueTo(gameObject, args);
	}
	void BlackMatChangeUpdate(float value)
	{
		if(BlackMaterial != null)
		{
			BlackMaterial.SetColor("_Color",new Color(0,0,0,value));
		}
	}
	
	public void AnimationOver()
	{
		if(BattleCameraGroup != null)
		{
			// This object's AudioListener is switched off only when the camera group was found, so
			// one listener stays active once the main camera's is enabled.
			gameObject.GetComponent<AudioListener>().enabled = false;
			BattleCameraGroup.SetActive(true);
		}
		
		if(BattleCamera != null)
		{
			BattleCamera.GetComponent<AudioListener>().enabled = true;
		}
		
		if(BattleUI != null)
		{
			BattleUI.SetActive(true);
		}
		
		for(int i=0;i<BattleScene.Active.m_myselfObjList.Count;i++)
		{
			if(BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>() != null)
			{
				// Units drop by the 100 added in Start before their agents are re-enabled, so each
				// agent starts again at its ground position and then resumes.
				BattleScene.Active.m_myselfActorList[i].gameObject.transform.position -= new Vector3(0,100,0);
				BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>().enabled = true;
				BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>().Resume();
			}
		}
		for(int i=0;i<BattleScene.Active.m_enemyObjList.Count;i++)
		{
			if(BattleScene.Active.m_enemyObjList[i].gameObject.GetComponent<NavMeshAgent>() != null)
			{
				BattleScene.Active.m_enemyObjList[i].gameObject.transform.position -= new Vector3(0,100,0);
				BattleScene.Active.m_enemyObjList[i].gameObject.GetComponent<NavMeshAgent>().enabled = true;
				BattleScene.Active.m_enemyObjList[i].gameObject.GetComponent<NavMeshAgent>().Resume();
			}
		}
		BattleScene.Active.SceneAnimationOver();
	}
}
