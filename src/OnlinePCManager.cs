/*
 * Spawns a set of player-character actors in the main city and keeps them walking between NPCs.
 * Start loads five copies of the current player's first role through loadRole. loadRole sets each
 * one up with its layer, nav agent and weapon, then adds it to activePCs. moveAroundCoroutine then
 * sends each actor in turn to a random NPC, forever.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OnlinePCManager : MonoBehaviour
{
    private static OnlinePCManager _instance;

    public List<Actor> activePCs = new List<Actor>();

    public static OnlinePCManager Instance
    {
        get
        {
            // The first access with no stored instance creates a new GameObject carrying the
            // component.
            if (_instance == null)
            {
                GameObject go = new GameObject("OnlinePCManager");				
                _instance = go.AddComponent<OnlinePCManager>();
            }
            return _instance;
        }
    }

	private void fakePCList()
	{
		for(int i = 0; i < 5; i++)
		{
        	loadRole(ClientDataManager.CurrNewPlayerData.m_sRoleList[0]);
		}
	}
	
	private void loadRole(ClientDefine.S_Role roleData)
	{
		GameObject prefabObj = Resources.Load(roleData.m_data.m_Prefab) as GameObject;
        
        GameObject obj = NGUITools.AddChild(null, prefabObj);
		
		Actor actor = obj.GetComponent<Actor>();
        actor.m_roleData = roleData;

        GlobalFunction.SetAllLayer(obj, Global.LAYER_ENEMY);

        NavMeshAgent agent = obj.GetComponent<NavMeshAgent>();
        if (agent != null)
        {
            agent.enabled = false;
            agent.enabled = true;
            // Each loaded actor starts at the player's initial position in the main city.
            agent.Warp(MainCityScene.Active.PlayerInitPos.transform.position);
            agent.speed = 1.8f;
            agent.angularSpeed = 144000;
            agent.stoppingDistance = 0.45f;
            agent.radius = 0.1f;
            actor.m_navMeshAgent = agent;
        }

        activePCs.Add(actor);

        PreLoadPrefab loadPrefab = obj.GetComponent<PreLoadPrefab>();
        if (loadPrefab != null)
        {
            loadPrefab.enabled = false;
        }
        // 修改武器
        ClientDefine.S_Equip equip = ClientDataManager.CurrNewPlayerData.GetWeapon(roleData);
        int weaponID = 0; //默认没有武器
        if (equip != null)
        {
            weaponID = equip.m_tableID;  //武器数据ID
        }
        // A weapon ID of 0 means no weapon, so the mesh is changed only for equipment with a
        // positive table ID.
        if (weaponID > 0 && obj.gameObject != null && actor != null && actor.m_meshRenderManager != null)
        {            
            actor.m_meshRenderManager.ChangeWeapon(equip); //修改武器
        }
	}
	
	public IEnumerator moveAroundCoroutine()
	{
		yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
		foreach(Actor actor in activePCs)
		{
			actor.m_eventManager.MovementCompletedEvent += new System.Action<object>(actor.MoveCompleted);
		}
		while(true)
		{
            foreach(Actor actor in activePCs)
            {
                // Removing before adding keeps exactly one MoveCompleted handler per actor, since
                // delegates to the same method on the same target compare equal.
                actor.m_eventManager.MovementCompletedEvent -= new System.Action<object>(actor.MoveCompleted);
                actor.m_eventManager.MovementCompletedEvent += new System.Action<object>(actor.MoveCompleted);
                UIMainCity.NPCTalk npc_talk = UIMainCity.Active.m_NPCTalk[Random.Range(0, UIMainCity.Active.m_NPCTalk.Count)];
                Vector3 targetPos;
                if (npc_talk != null && npc_talk.NPCObj != null)
                {
                    // The target stops one unit short of the NPC on the line from the actor: an
                    // NPC at (5,0,0) and an actor at the origin give (4,0,0).
                    targetPos = npc_talk.NPCObj.transform.position - (npc_talk.NPCObj.transform.position - actor.transform.position).normalized;
                }
                else
                {
                    // Without a linked NPC, the actor returns to the player's start point.
                    targetPos = MainCityScene.Active.PlayerInitPos.transform.position;
                }				
                actor.MoveToMainCityPoint(targetPos);				
				yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
			}
			yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
		}
	}
	
	// Use this for initialization
	void Start ()
	{	
		fakePCList();		
		StartCoroutine(moveAroundCoroutine());
	}
}
