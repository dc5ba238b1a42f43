/*
 * Plays a scripted intro before a battle with one lead monster and six followers. Start hides the
 * battle camera group and UI and lifts every unit with a NavMeshAgent 100 units. Public methods
 * play named clips, fade a black quad in through iTween and show a burst effect. AnimationOver
 * restores camera, audio, UI and units, then notifies BattleScene. The lift and drop are paired,
 * so AnimationOver should run once for each Start.
 */
using UnityEngine;
using System.Collections;

public class NewBattle_Buluo_Animation : MonoBehaviour {
	public GameObject Monster_C01;
	public GameObject Monster_B1_1;
	public GameObject Monster_B1_2;
	public GameObject Monster_B1_3;
	public GameObject Monster_B1_4;
	public GameObject Monster_B1_5;
	public GameObject Monster_B1_6;
	public GameObject BlackQuad;
	/// <summary>
	/// Own instance of the quad's material, taken in Start and written by the fade callback.
	/// </summary>
	private Material BlackMaterial;
	public GameObject BurstPartical;
	
	[HideInInspector]
	public GameObject BattleCameraGroup;
	[HideInInspector]
	public GameObject BattleCamera;
	[HideInInspector]
	public GameObject BattleUI;
	
	public float BlackTime = 1.0f;
	
	/// <summary>
	/// Static handle set to the latest started instance.
	/// </summary>
	public static NewBattle_Buluo_Animation Active = null;
	// Use this for initialization
	void Start () {
		Active = this;
		BattleCameraGroup = GameObject.Find("/CameraGroup");
		BattleCamera = GameObject.Find("/CameraGroup/Main Camera");
		BattleUI = BattleScene.Active.m_BattleUI;
		// Reading .material copies the material for this renderer only. An unassigned BlackQuad or
		// a missing MeshRenderer throws here, before the camera and UI are hidden.
		BlackMaterial = BlackQuad.GetComponent<MeshRenderer>().material;
		
		if(BattleCameraGroup != null)
		{
			BattleCameraGroup.SetActive(false);
		}
		if(BattleUI != null)
		{
			BattleUI.SetActive(false);
		}
		
		// Agents are disabled before the 100-unit lift so they do not drive the transform back.
		// AnimationOver undoes both in reverse order.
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
	/// Play switches clips at once, while the CrossFade calls used for IdleNormal, Burst01 and
	/// Stand blend from the current clip. Each method does nothing while its monster is unassigned.
	/// </summary>
	public void Monster_C01Stand()
	{
		if(Monster_C01 != null)
		{
			Monster_C01.GetComponent<Animation>().Play("Stand");
		}
	}
	
	public void Monster_C01Jump()
	{
		if(Monster_C01 != null)
		{
			Monster_C01.GetComponent<Animation>().Play("Jump");
		}
	}
	
	public void Monster_C01IdleNormal()
	{
		if(Monster_C01 != null)
		{
			Monster_C01.GetComponent<Animation>().CrossFade("IdleNormal");
		}
	}
	
	public void Monster_C01Cool()
	{
		if(Monster_C01 != null)
		{
			Monster_C01.GetComponent<Animation>().Play("Cool");
		}
	}
	
	public void Monster_C01Burst()
	{
		if(Monster_C01 != null)
		{
			Monster_C01.GetComponent<Animation>().Play("Burst");
		}
	}
	
	public void Monster_C01Burst01()
	{
		if(Monster_C01 != null)
		{
			Monster_C01.GetComponent<Animation>().CrossFade("Burst01");
		}
	}
	
	/// <summary>
	/// The six follower pairs are identical apart from their target: Stand blends in, while Walk
	/// starts immediately.
	/// </summary>
	public void Monster_B1_1Stand()
	{
		if(Monster_B1_1 != null)
		{
			Monster_B1_1.GetComponent<Animation>().CrossFade("Stand");
		}
	}
	
	public void Monster_B1_1Walk()
	{
		if(Monster_B1_1 != null)
		{
			Monster_B1_1.GetComponent<Animation>().Play("Walk");
		}
	}
	
	public void Monster_B1_2Stand()
	{
		if(Monster_B1_2 != null)
		{
			Monster_B1_2.GetComponent<Animation>().CrossFade("Stand");
		}
	}
	
	public void Monster_B1_2Walk()
	{
		if(Monster_B1_2 != null)
		{
			Monster_B1_2.GetComponent<Animation>().Play("Walk");
		}
	}
	
	public void Monster_B1_3Stand()
	{
		if(Monster_B1_3 != null)
		{
			Monster_B1_3.GetComponent<Animation>().CrossFade("Stand");
		}
	}
	
	public void Monster_B1_3Walk()
	{
		if(Monster_B1_3 != null)
		{
			Monster_B1_3.GetComponent<Animation>().Play("Walk");
		}
	}
	
	public void Monster_B1_4Stand()
	{
		if(Monster_B1_4 != null)
		{
			Monster_B1_4.GetComponent<Animation>().CrossFade("Stand");
		}
	}
	
	public void Monster_B1_4Walk()
	{
		if(Monster_B1_4 != null)
		{
			Monster_B1_4.GetComponent<Animation>().Play("Walk");
		}
	}
	
	public void Monster_B1_5Stand()
	{
		if(Monster_B1_5 != null)
		{
			Monster_B1_5.GetComponent<Animation>().CrossFade("Stand");
		}
	}
	
	public void Monster_B1_5Walk()
	{
		if(Monster_B1_5 != null)
		{
			Monster_B1_5.GetComponent<Animation>().Play("Walk");
		}
	}
	
	public void Monster_B1_6Stand()
	{
		if(Monster_B1_6 != null)
		{
			Monster_B1_6.GetComponent<Animation>().CrossFade("Stand");
		}
	}
	
	public void Monster_B1_6Walk()
	{
		if(Monster_B1_6 != null)
		{
			Monster_B1_6.GetComponent<Animation>().Play("Walk");
		}
	}
	
	/// <summary>
	/// iTween calls BlackMatChangeUpdate by name each frame with a value rising linearly from 0 to
	/// 1 over BlackTime. With the default 1 second, alpha is 0.25 after a quarter second.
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
	
	/// <summary>
	/// Activates the burst particle object; nothing in this class deactivates it again.
	/// </summary>
	public void BurstParticalBegine()
	{
		BurstPartical.SetActive(true);
	}
	
	/// <summary>
	/// Order matters here: the camera group comes back first, then listeners are swapped, then the
	/// UI returns, then units are lowered and their agents resumed.
	/// </summary>
	public void AnimationOver()
	{
		if(BattleCameraGroup != null)
		{
			// Turning this listener off as the camera group returns keeps a single active
			// AudioListener.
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
				// Subtracts the 100 added in Start before the agent is re-enabled, so the agent
				// attaches at the unit's ground position.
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
		// Called last, after units and UI are back.
		BattleScene.Active.SceneAnimationOver();
	}
}
