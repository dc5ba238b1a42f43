/*
 * Relays actor events to every script on this GameObject and its children through
 * BroadcastMessage, which finds receivers by method name only; DontRequireReceiver skips objects
 * lacking that method without error. Start hands the inherited m_actor to every SetActor receiver,
 * and the AI scripts read it in their handlers.
 */
using UnityEngine;

//广播形AI事件管理器
public class MonsterAIBase : BaseManager
{
	void Start ()
	{
        // A receiver whose SetActor is renamed keeps a null m_actor, and no error is reported.
        this.gameObject.BroadcastMessage("SetActor", m_actor,SendMessageOptions.DontRequireReceiver);
	}

	public void BroadcastOnBorn ()
	{
	
	}

    public void BroadcastOnGetSkillCastID(int ID)
    {
        this.gameObject.BroadcastMessage("OnGetSkillCastData", ID, SendMessageOptions.DontRequireReceiver);
    }

	/// <summary>
	/// Advise AI
	/// </summary>
	public void BroadcastOnDie (Actor Attacker)
	{
        this.gameObject.BroadcastMessage("OnDie", Attacker, SendMessageOptions.DontRequireReceiver);
	}

	public void BroadcastOnChangeMesh (GameObject Obj, ClientDefine.S_Role roleData)
	{
		// BroadcastMessage carries one argument, so both values are wrapped in a single object.
		ChangeMeshEventPara para = new ChangeMeshEventPara ();
		para.Obj = Obj;
		para.roleData = roleData;
		this.gameObject.BroadcastMessage ("OnChangeMesh", para, SendMessageOptions.DontRequireReceiver);
	}

    public void BroadcastOnChangeMeshOver(GameObject Obj, ClientDefine.S_Role roleData)
    {
        ChangeMeshOverEventPara para = new ChangeMeshOverEventPara();
        para.Obj = Obj;
        para.roleData = roleData;
        this.gameObject.BroadcastMessage("OnChangeMeshOver", para, SendMessageOptions.DontRequireReceiver);
    }

	public void BroadcastOnHpPercentUpdate (float percent)
	{
		// Zero or negative values are never forwarded, so receivers only see positive percentages.
		if(percent > 0)
		{
			this.gameObject.BroadcastMessage("OnHpPercentUpdate", percent, SendMessageOptions.DontRequireReceiver);	
		}
	}

	public void BroadcastOnSkillOver (int SkillID)
	{
        this.gameObject.BroadcastMessage("OnSkillOver", SkillID, SendMessageOptions.DontRequireReceiver);
	}

	public void BroadcastOnChangeState (Actor.Actor_State State)
	{
        this.gameObject.BroadcastMessage("OnChangeState", State, SendMessageOptions.DontRequireReceiver);
	}

	public void BroadcastOnChangeMovementState (MovementManager.Movement MoveState)
	{
		this.gameObject.BroadcastMessage("OnChangeMovementState", MoveState, SendMessageOptions.DontRequireReceiver);	
	}
}
