/*
 * Plays a scripted intro before a battle with three monsters and fire effects. Start hides the
 * explosion effect, battle camera group and UI, lifts every unit with a NavMeshAgent 100 units,
 * and sets a static value to 17. Public methods play named clips, show the explosion or stop fire
 * emission. AnimationOver restores camera, audio, UI and units and calls BattleScene, so it should
 * run once per Start.
 */
using UnityEngine;

public class NewBattle_CunZhuang2Animation : MonoBehaviour {
	public GameObject monster_A1_R;
	public GameObject monster_A1_L;
	public GameObject monster_A2;
	
	public GameObject FireEffect;
	public GameObject ExplodeEffect;
	
	[HideInInspector]
	public static float GandaofuSkillCDReduce;
	
	[HideInInspector]
	public GameObject BattleCameraGroup;
	
	[HideInInspector]
	public GameObject BattleCamera;
	
	[HideInInspector]
	public GameObject BattleUI;
	
	public static NewBattle_CunZhuang2Animation Active = null;
	// Use this for initialization
	void Start () 
	{
		Active = this;
		BattleCameraGroup = GameObject.Find("/CameraGroup");
		BattleCamera = GameObject.Find("/CameraGroup/Main Camera");
		BattleUI = BattleScene.Active.m_BattleUI;
		
		// The explosion stays hidden until FireExplode activates it.
		if(ExplodeEffect != null)
		{
			ExplodeEffect.SetActive(false);
		}
		if(BattleCameraGroup != null)
		{
			BattleCameraGroup.SetActive(false);
		}
		if(BattleUI != null)
		{
			BattleUI.SetActive(false);
		}
		
		// Agents are disabled before the lift because an enabled NavMeshAgent drives the
		// transform; AnimationOver subtracts the same 100.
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
		
		GandaofuSkillCDReduce = 17;
	}
	
	/// <summary>
	/// Each clip method plays or cross-fades one named clip on its monster and does nothing while
	/// that monster is unassigned. The left and right monsters use different clip names for
	/// matching steps.
	/// </summary>
	public void monster_A1_RVibration()
	{
		if(monster_A1_R != null)
		{
			monster_A1_R.GetComponent<Animation>().CrossFade("vibration");
		}
	}
	
	public void monster_A1_RVibration_01()
	{
		if(monster_A1_R != null)
		{
			monster_A1_R.GetComponent<Animation>().Play("vibration_01");
		}
	}
	
	public void monster_A1_RGetUp()
	{
		if(monster_A1_R != null)
		{
			monster_A1_R.GetComponent<Animation>().Play("GetUp");
		}
	}
	
	public void monster_A1_RIdleNormal()
	{
		if(monster_A1_R != null)
		{
			monster_A1_R.GetComponent<Animation>().CrossFade("IdleNormal");
		}
	}
	
	public void monster_A1_RSkill()
	{
		if(monster_A1_R != null)
		{
			monster_A1_R.GetComponent<Animation>().Play("Skill2");
		}
	}
	
	public void monster_A1_LVibration()
	{
		if(monster_A1_L != null)
		{
			monster_A1_L.GetComponent<Animation>().CrossFade("vibration02");
		}
	}
	
	public void monster_A1_LVibration_01()
	{
		if(monster_A1_L != null)
		{
			monster_A1_L.GetComponent<Animation>().Play("vibration02-01");
		}
	}
	
	public void monster_A1_LGetUp()
	{
		if(monster_A1_L != null)
		{
			monster_A1_L.GetComponent<Animation>().CrossFade("GetUp02");
		}
	}
	
	public void monster_A1_LIdleNormal()
	{
		if(monster_A1_L != null)
		{
			monster_A1_L.GetComponent<Animation>().CrossFade("IdleNormal");
		}
	}
	
	public void monster_A1_LSkill()
	{
		if(monster_A1_L != null)
		{
			monster_A1_L.GetComponent<Animation>().Play("Skill2");
		}
	}
	
	public void monster_A2Vibration()
	{
		if(monster_A2 != null)
		{
			monster_A2.GetComponent<Animation>().CrossFade("vibration");
		}
	}
	
	public void monster_A2Vibration_01()
	{
		if(monster_A2 != null)
		{
			monster_A2.GetComponent<Animation>().Play("vibration01");
		}
	}
	
	public void monster_A2IdleNormal()
	{
		if(monster_A2 != null)
		{
			monster_A2.GetComponent<Animation>().CrossFade("IdleNormal");
		}
	}
	
	public void monster_A2GetUp()
	{
		if(monster_A2 != null)
		{
			monster_A2.GetComponent<Animation>().Play("GetUp");
		}
	}
	
	/// <summary>
	/// Activates the explosion object hidden in Start.
	/// </summary>
	public void FireExplode()
	{
		if(ExplodeEffect != null)
		{
			ExplodeEffect.SetActive(true);
		}
	}
	
	/// <summary>
	/// Turns off emission on every child ParticleSystem, so new particles stop while those already
	/// alive finish their lifetime.
	/// </summary>
	public void FireStop()
	{
		if(FireEffect != null)
		{
			ParticleSystem[] emitters = FireEffect.GetComponentsInChildren<ParticleSystem>();
			for(int i=0;i<emitters.Length;i++)
			{	
				emitters[i].enableEmission = false;
			}	
		}
	}
	
	/// <summary>
	/// Listeners swap only if the camera group was found, leaving one active AudioListener. Units
	/// are lowered by 100 before their agents are re-enabled and resumed.
	/// </summary>
	public void AnimationOver()
	{
		if(BattleCameraGroup != null)
		{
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
		// Notifies the battle scene last, once everything is restored.
		BattleScene.Active.SceneAnimationOver();
	}
}
