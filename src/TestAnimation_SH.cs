/*
 * Stages a cutscene over the running battle and restores the battle afterwards. Start hides the
 * battle camera, UI and enemies, and swaps in the animation lightmaps. It records each ally's
 * position in m_PosList, then moves allies to start markers or lifts them out of view. The public
 * methods switch materials, shake the camera group and toggle effects during the cutscene.
 * AnimationIsOver puts the saved positions, materials, lightmaps and time scale back. m_PosList is
 * matched by index to BattleScene.Active.m_myselfActorList, so the ally list must not change size
 * between the two calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestAnimation_SH : MonoBehaviour {
	public GameObject BattleCamera;
	public GameObject AnimationCamera;
	public GameObject AnimationCameraGroup;
	public GameObject BattleUI;
	public GameObject HeatPlane;
	public GameObject FireHeatPlane;
	public MonoBehaviour WaveEffect;
	public Light WaveLight;
	public Light ShadowLight;
	public List<GameObject> m_MoveStartList = new List<GameObject>();
	public List<GameObject> m_MoveEndList = new List<GameObject>();
	public List<Vector3> m_PosList = new List<Vector3>();
	public GameObject LongObj;
	public MonoBehaviour DepthOfField;

	public Texture2D[] AnimationLightmapTexture2D;
	public Texture2D[] BattleLightmapTexture2D;

	// Use this for initialization
	public static TestAnimation_SH Active = null;
	/// <summary>
	/// Publishes this instance through Active. Time runs at 0.8 of the base game speed until
	/// AnimationIsOver sets it back to 1 times that speed.
	/// </summary>
	void Start () {
		Active = this;
		Time.timeScale = 0.8f * UIMountain.m_GameBaseSpeed;
		if(BattleCamera != null)
		{
			BattleCamera.SetActive(false);
			// This object's listener is enabled only in the branch that hides the battle camera,
			// and AnimationIsOver reverses both in the same branch.
			gameObject.GetComponent<AudioListener>().enabled = true;
		}
		BattleUI = BattleScene.Active.m_BattleUI;
		if(BattleUI != null)
		{
			BattleUI.SetActive(false);
		}
		FxPool.preloadDragonBossFx();

		//场景灯光贴图效果
		if(AnimationLightmapTexture2D != null)
			BattleScene.Active.ChangeSceneLightmaps(AnimationLightmapTexture2D);

		//动画玩家阵营
		for(int i=0;i<BattleScene.Active.m_myselfActorList.Count;i++)
		{
			//存储模型正确位置
			m_PosList.Add(BattleScene.Active.m_myselfActorList[i].gameObject.transform.position);

			// An ally is placed only if a start marker exists at the same index. Otherwise it is
			// lifted 200 units and its agent is disabled, so allies beyond the marker list stay
			// off screen.
			if(m_MoveStartList.Count > i && m_MoveStartList[i]!=null)
			{
				BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>().Warp(m_MoveStartList[i].transform.position);
				BattleScene.Active.m_myselfActorList[i].gameObject.transform.rotation = m_MoveStartList[i].transform.rotation;
			}
			else
			{
				// The agent is turned off before the transform offset, so the raised position is
				// not tied back to the navmesh.
				BattleScene.Active.m_myselfActorList[i].m_navMeshAgent.enabled = false;
				BattleScene.Active.m_myselfActorList[i].gameObject.transform.position += new Vector3(0,200,0);
			}
		}
		//停止动画敌人动画
		for(int i=0;i<BattleScene.Active.m_enemyActorList.Count;i++)
		{
			BattleScene.Active.m_enemyActorList[i].gameObject.SetActive(false);
		}

	}

	//勇烈变身
	public void ChangeRoleMaterial()
	{
		for(int i=0;i<BattleScene.Active.m_myselfActorList.Count;i++)
		{
			// Allies at indices past m_MoveEndList keep their current material and do not move. A
			// null entry inside the list would still be dereferenced.
			if(m_MoveEndList.Count > i)
			{
				BattleScene.Active.m_myselfActorList[i].m_meshRenderManager.ChangeMaterialType(MeshRenderManager.Material_Type.ANIMATION);
				BattleScene.Active.m_myselfActorList[i].MoveToAnimationPoint(m_MoveEndList[i].transform.position);
				BattleScene.Active.m_myselfActorList[i].m_actionManager.SetCurrAnimationSpeed(1.3f);
			}
		}
		if(FireHeatPlane != null)
			FireHeatPlane.SetActive(false);
	}

	public void CameraGroupShakeBig()
	{
		if(AnimationCameraGroup != null)
		{
			Animation m_Animation = AnimationCameraGroup.GetComponent<Animation>();
			m_Animation.Play("Big Shake");
		}

		// Each big shake lowers LongObj by another 100 units, so calling this twice drops it 200.
		LongActive();
	}
	public void LongActive()
	{
		if( LongObj != null)
		{
			LongObj.transform.position -= new Vector3(0,100,0);
		}
	}


	public void CameraGroupShakeBigBig()
	{
		if(AnimationCameraGroup != null)
		{
			Animation m_Animation = AnimationCameraGroup.GetComponent<Animation>();
			m_Animation.Play("Big Big Shake");
		}

		if(ShadowLight != null)
		{
			ShadowLight.enabled = true;
		}
	}
	public void CameraGroupShakeSmall()
	{
		if(AnimationCameraGroup != null)
		{
			Animation m_Animation = AnimationCameraGroup.GetComponent<Animation>();
			m_Animation.Play("Small Shake");
		}
	}

	public void SoundWaveBegin()
	{
		if(WaveEffect != null)
			WaveEffect.enabled = true;

		for(int i=0;i<BattleScene.Active.m_myselfActorList.Count;i++)
		{
			BattleScene.Active.m_myselfActorList[i].m_meshRenderManager.AnimationDiffuseSunShineSthonger();
		}
	}

	public void AnimationIsOver()
	{
		if(BattleCamera != null)
		{
			gameObject.GetComponent<AudioListener>().enabled = false;
			BattleCamera.SetActive(true);
		}
		if(BattleUI != null)
		{
			BattleUI.SetActive(true);
		}

		//场景灯光贴图效果
		if(BattleLightmapTexture2D != null)
			BattleScene.Active.ChangeSceneLightmaps(BattleLightmapTexture2D);

		for(int i=0;i<BattleScene.Active.m_myselfActorList.Count;i++)
		{
			// The agent is re-enabled for every ally, including those hidden in Start, before the
			// warp back to the stored position.
			BattleScene.Active.m_myselfActorList[i].m_navMeshAgent.enabled = true;
			// Indexes m_battleSelfPosList by ally index, so it needs at least as many entries as
			// there are allies. A null entry skips the position restore for that ally.
			if(BattleScene.Active.m_battleSelfPosList[i]!=null)
			{
				BattleScene.Active.m_myselfActorList[i].gameObject.GetComponent<NavMeshAgent>().Warp(m_PosList[i]);
				BattleScene.Active.m_myselfActorList[i].gameObject.transform.rotation = BattleScene.Active.m_battleSelfPosList[i].transform.rotation;
			}
			BattleScene.Active.m_myselfActorList[i].m_movementManager.StopCurrMovement();
			BattleScene.Active.m_myselfActorList[i].m_meshRenderManager.ChangeMaterialType(MeshRenderManager.Material_Type.BASE);
		}

		for(int i=0;i<BattleScene.Active.m_enemyActorList.Count;i++)
		{
			BattleScene.Active.m_enemyActorList[i].gameObject.SetActive(true);
		}
		//调整速度
		Time.timeScale = 1 * UIMountain.m_GameBaseSpeed;

		// Called last, after allies, enemies, lightmaps and time scale are back in their battle
		// state.
		BattleScene.Active.SceneAnimationOver();
	}


}
