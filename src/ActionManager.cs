/*
 * Plays named actions, each a sequence of animation clips, on every Animation found on the owner's
 * meshes, and reports their end through the owner's event manager. PlayBase looks up a name in
 * ActionList, stores the current action, clip index, repeat count and base speed, and starts the
 * first clip. Update then polls the Animations each frame and calls PlayOver once none is playing;
 * PlayOver steps to the next clip, loops the sequence, repeats it or sends Action_Over. The speed
 * methods rescale clips per action type and share m_SpeedScale and m_speedBak with PlayBase, while
 * Suspend and Resume freeze and restore speeds.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionManager : BaseManager {

	/// <summary>
	/// Meshes whose Animation components are driven together. AssignMesh appends to this list, so
	/// it must be cleared before being filled again.
	/// </summary>
	public List<GameObject> m_meshObjectList = new List<GameObject>();

	public bool IsShowUiFlag;
	public bool IsShowNormalAction;
	public bool IsShowSkillAction;
	public bool IsShowHurtAction;
	public bool IsShowShowTimeAction;

	/// <summary>
	/// Actions are looked up by Name, and the first entry with a matching name wins. Each entry's
	/// animationSequenceSpeed needs a value for every clip index that is read from
	/// animationSequence.
	/// </summary>
	public List<ActionData> ActionList = new List<ActionData>();
	/// <summary>
	/// Indexes into ActionList and into that action's animationSequence; -1 means no action has
	/// been matched yet, and PlayNext and PlayOver return at once while either is negative.
	/// </summary>
	private int m_currentActionIdx = -1;
	private int m_currentAnimIdx = -1;

	/// <summary>
	/// Remaining plays of a non-looping action. PlayOver decrements it at each end of the sequence
	/// and sends Action_Over when it reaches zero.
	/// </summary>
	public int PlayActionCount = 1;

	public float LoopActionLastTime = 0;

	public bool m_isPlaying = false;

	/// <summary>
	/// Speed passed to the most recent matched PlayBase call. The speed setters and PlayNext
	/// multiply clip speeds by it, so it applies to every action's clips, not only the current one.
	/// </summary>
	private float m_speedBak = 1.0f;

	/// <summary>
	/// Compares names with string.Equals, which is ordinal and case-sensitive.
	/// </summary>
	public bool IsPlaying(string str)
	{
		if(m_isPlaying && m_playingActionName.Equals(str))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Valid only after PlayBase has matched an action; while the index is still -1 the list
	/// indexer throws.
	/// </summary>
	public string CurrentActionName{
		get{
			return ActionList[m_currentActionIdx].Name;
		}
	}

	public string CurrentClipName{
		get{
			return ActionList[m_currentActionIdx].animationSequence[m_currentAnimIdx];
		}
	}


	/// <summary>
	/// One multiplier per action type, indexed by the integer value of ActionData.Type, with four
	/// slots; PlayBase folds it into the first clip's speed.
	/// </summary>
	private float[] m_SpeedScale = {1.0f,1.0f,1.0f,1.0f};

	/// <summary>
	/// Name of the action being played, or empty when none is. PlayBase reports it in Action_Over
	/// when a new action replaces it.
	/// </summary>
	public string m_playingActionName = string.Empty;

	// Use this for initialization
	void Start () {
		// Meshes are gathered before the idle loop is requested, since PlayBase only drives
		// Animations in m_meshObjectList. An empty ActionList is logged, but the idle request
		// still runs and just warns that the name is missing.
		AssignMesh();
		if(ActionList.Count <= 0)
		{
			Debug.LogError("Error! Miss ActionList data " + gameObject.name);
		}

		PlayLoop(Global.ActionIdle);
	}

	public override void Reset()
	{
		//清理原有状态信息
		m_meshObjectList.Clear();
		AssignMesh();
		this.Stop();
		m_currentActionIdx = -1;
		m_currentAnimIdx = -1;
		m_speedBak = 1.0f;
		m_isSuspended = false;
		// With m_isPlaying false, the PlayLoop below sends no Action_Over for the action that was
		// cut off.
		m_isPlaying = false;
		m_playingActionName = string.Empty;

		//初始化默认状态
		PlayLoop(Global.ActionIdle);
	}

	/// <summary>
	/// Takes the actor's main mesh plus its base meshes when an actor is set, otherwise the NPC's
	/// mesh. The NPC's mesh is added without a null check, and the loops over the list skip null
	/// entries.
	/// </summary>
	private void AssignMesh()
	{
		if(m_actor != null)
		{
			if(m_actor.m_meshObject != null)
			{
				m_meshObjectList.Add(m_actor.m_meshObject);
			}
			if(m_actor.m_BaseMeshObjList.Count > 0)
			{
				m_meshObjectList.AddRange(m_actor.m_BaseMeshObjList);
			}
		}
		else if(m_npcBase != null)
		{
			m_meshObjectList.Add(m_npcBase.m_meshObject);
		}
	}

	// The mesh's own Animation, else one in its children, as PlayBase finds it; null when there is none.
	private Animation MeshAnimation(GameObject meshObject)
	{
		if(meshObject == null)
		{
			return null;
		}
		Animation animation = meshObject.GetComponent<Animation>();
		if(animation == null)
		{
			animation = meshObject.GetComponentInChildren<Animation>();
		}
		return animation;
	}

	// Update is called once per frame
	void Update () {
		// The sequence counts as finished once no mesh's Animation reports isPlaying. If the list
		// is empty or no mesh has an Animation, hasPlaying stays false and PlayOver runs on the
		// first frame after a play starts.
		if(m_isPlaying)
		{
			bool hasPlaying = false;
			for(int i = 0; i < m_meshObjectList.Count; i++)
			{
				GameObject meshObject = m_meshObjectList[i];
				Animation animation = MeshAnimation(meshObject);
				if(animation != null && animation.isPlaying)
				{
					hasPlaying = true;
					break;
				}
			}
			if(!hasPlaying)
			{
				PlayOver();
			}
		}
	}

	/// <summary>
	/// Each public overload only fixes the crossfade, queue, wrap mode, speed and count arguments
	/// of PlayBase. The loop variants leave the count at 1 because PlayOver never reads it for
	/// looping actions.
	/// </summary>
	public bool PlayLoop(string actionName)
	{
		return PlayBase(actionName,false,false,WrapMode.Loop,1.0f,1);
	}
	
	public bool PlayLoop(string actionName, float speed)
	{
		return PlayBase(actionName,false,false,WrapMode.Loop,speed,1);
	}

	public bool Play(string actionName)
	{
		return PlayBase(actionName,false,false,WrapMode.Once,1.0f,1);
	}

	public bool Play(string actionName, float speed)
	{
		return PlayBase(actionName,false,false,WrapMode.Once,speed,1);
	}

	public bool Play(string actionName, float speed, int count)
	{
		return PlayBase(actionName,false,false,WrapMode.Once,speed,count);
	}

	public bool CrossFade(string actionName)
	{
		return PlayBase(actionName,true,false,WrapMode.Once,1.0f,1);
	}

	public bool CrossFade(string actionName, float speed, int count)
	{
		return PlayBase(actionName,true,false,WrapMode.Once,speed,count);
	}
	
	public bool CrossFadeLoop(string actionName)
	{
		return PlayBase(actionName,true,false,WrapMode.Loop,1.0f,1);
	}
	
	public bool CrossFadeLoop(string actionName, float speed)
	{
		return PlayBase(actionName,true,false,WrapMode.Loop,speed,1);
	}

	public bool PlayQueued(string actionName)
	{
		return PlayBase(actionName,false,true,WrapMode.Once,1.0f,1);
	}

	public bool PlayQueuedLoop(string actionName)
	{
		return PlayBase(actionName,false,true,WrapMode.Loop,1.0f,1);
	}
	
	/// <summary>
	/// Unlike the one-argument overload, this one passes crossfade as true, so PlayBase takes the
	/// CrossFadeQueued branch.
	/// </summary>
	public bool PlayQueuedLoop(string actionName, float speed)
	{
		return PlayBase(actionName,true,true,WrapMode.Loop,speed,1);
	}

	/// <summary>
	/// Always crossfades; with isQueued true this also takes the CrossFadeQueued branch.
	/// </summary>
	public bool Play(string actionName, bool isQueued,WrapMode wrapmode)
	{
		return PlayBase(actionName,true,isQueued,wrapmode,1.0f,1);
	}

	/// <summary>
	/// Starts the matched action's first clip on every mesh with an Animation and returns true,
	/// even when no mesh had one. It returns false with a warning when no name matches or the first
	/// clip is absent from a mesh. It returns false without a warning when the matched action has
	/// an empty sequence.
	/// </summary>
	private bool PlayBase(string actionName, bool isCrossFade, bool isQueued, WrapMode wrapmode, float speed, int playCount)
	{
		bool succFlag = false;
		LoopActionLastTime = 0;

		for(int i=0;i<ActionList.Count;i++)
		{
			if(ActionList[i].Name.Equals(actionName))
			{
				// State is overwritten before the sequence is checked, so a match with an empty
				// sequence still moves the current indices, count and speed.
				m_currentActionIdx = i;
				m_currentAnimIdx = 0;
				PlayActionCount = playCount;
				m_speedBak = speed;

				if(ActionList[i].animationSequence.Count > m_currentAnimIdx)
				{
					for(int k = 0; k < m_meshObjectList.Count; k++)
					{
						GameObject meshObject = m_meshObjectList[k];

						if(meshObject == null)
						{
							continue;
						}

						Animation animation = meshObject.GetComponent<Animation>();

						if(animation == null)
						{
							animation = meshObject.GetComponentInChildren<Animation>();
							if(animation == null)
							{
								continue;
							}
						}
						// Keeps the clips animating while the mesh is off-screen.
						animation.cullingType = AnimationCullingType.AlwaysAnimate;

						// Recorded per action so PlayOver later knows whether to restart the
						// sequence or count it down.
						ActionList[i].IsLoop = (wrapmode == WrapMode.Loop) ? true : false;

						// Set wrapMode for every aniation clip
						for(int j=0; j<ActionList[i].animationSequence.Count; j++)
						{
							if(animation[ActionList[i].animationSequence[j]]!= null)
							{
								animation[ActionList[i].animationSequence[j]].wrapMode = wrapmode;
							}
						}

						// A missing first clip aborts the whole call. Meshes earlier in the list
						// have already been started, and m_isPlaying and m_playingActionName keep
						// their previous values.
						if(animation[ActionList[i].animationSequence[m_currentAnimIdx]] == null)
						{
							Debug.LogWarning("Error! No animation name clip name in: " + gameObject.name + ", Animation State Name:" + ActionList[i].animationSequence[m_currentAnimIdx]);
							return false;
						}


						// An action still playing when it is replaced gets its Action_Over here.
						// m_isPlaying is only updated after the mesh loop, so with several meshes
						// the event is sent once per mesh that reaches this point.
						if(m_isPlaying)
						{
							if(m_actor != null)
							{
								m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Action_Over,m_playingActionName);
							}
							else if (m_npcBase != null)
							{
								m_npcBase.m_eventManager.RespondEvent(EventManager.Event_Type.Action_Over,m_playingActionName);
							}
						}
	
						// Only the first clip's speed is set here, as sequence speed × call speed
						// × type multiplier; for example, 1.2 × 0.5 × 1.0 = 0.6. Later clips get
						// their speed in PlayNext.
						animation[ActionList[i].animationSequence[m_currentAnimIdx]].speed = ActionList[i].animationSequenceSpeed[m_currentAnimIdx] * speed * m_SpeedScale[(int)ActionList[i].type];
						if(isQueued && isCrossFade)
						{
							animation.CrossFadeQueued(ActionList[i].animationSequence[m_currentAnimIdx]);
						}
						else if(isQueued)
						{
							animation.PlayQueued(ActionList[i].animationSequence[m_currentAnimIdx]);
						}
						else if(isCrossFade)
						{
							animation.CrossFade(ActionList[i].animationSequence[m_currentAnimIdx]);
						}
						else
						{
							// The plain path stops every clip on this Animation before playing, so
							// nothing from the previous action blends in.
							animation.Stop();
							animation.Play(ActionList[i].animationSequence[m_currentAnimIdx]);
						}
					}
					m_isPlaying = true;
					m_playingActionName = actionName;
					succFlag = true;
					// Reached after the mesh loop even if every mesh was skipped.
					return true;
				}
				return false;
			}
		}
		// Reached only when no entry's Name matched.
		if(!succFlag)
		{
			Debug.LogWarning("Error! No action name or wrong animation clip name in: " + (m_actor != null ? m_actor.name : string.Empty) + " " + gameObject.name + ", ActionName:" + actionName);
		}
		return false;
	}

	/// <summary>
	/// Sets every type's multiplier to 0.00001, which scales every clip to 0.00001 of its played
	/// speed. The flag is raised after that call because SetCurrAnimationSpeed returns early while
	/// m_isSuspended is set.
	/// </summary>
	public override void Suspend()
	{
		if(!m_isSuspended)
		{
			SetCurrAnimationSpeed(0.00001f);
			m_isSuspended = true;
		}
	}

	/// <summary>
	/// Stays suspended while the actor's mesh render manager reports IsFrezz. m_isSuspended is
	/// cleared before recovering because RecoverCurrAnimationSpeed returns early while it is set.
	/// </summary>
	public override void Resume()
	{
		if(m_isSuspended && (m_actor == null || !m_actor.m_meshRenderManager.IsFrezz()))
		{
			m_isSuspended = false;
			RecoverCurrAnimationSpeed();
		}
	}
	
	/// <summary>
	/// Resets every type's multiplier to 1 and sets every clip of every action to its sequence
	/// speed × m_speedBak; for example, 0.8 × 1.5 = 1.2.
	/// </summary>
	public void RecoverCurrAnimationSpeed()
	{
		if(m_isSuspended) return;
		for(int i=0; i<ActionList.Count; i++)
		{
			ActionData.Type type = ActionList[i].type;
			m_SpeedScale[(int)type] = 1.0f;

			for(int j = 0; j < m_meshObjectList.Count; j++)
			{
				GameObject meshObject = m_meshObjectList[j];

				Animation animation = MeshAnimation(meshObject);
				if(animation == null) continue;

				for(int k=0; k<ActionList[i].animationSequence.Count; k++)
				{
					if(animation[ActionList[i].animationSequence[k]] != null)
					{
						animation[ActionList[i].animationSequence[k]].speed = ActionList[i].animationSequenceSpeed[k] * m_speedBak;
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies one multiplier to all action types, so each clip becomes sequence speed × m_speedBak
	/// × SpeedScale; for example, 1.0 × 2.0 × 0.5 = 1.0. PlayBase also reads the stored multipliers
	/// on the next play.
	/// </summary>
	public void SetCurrAnimationSpeed(float SpeedScale)
	{
		if(m_isSuspended) return;
		for(int i=0; i<ActionList.Count; i++)
		{
			ActionData.Type type = ActionList[i].type;
			m_SpeedScale[(int)type] = SpeedScale;

			for(int j = 0; j < m_meshObjectList.Count; j++)
			{
				GameObject meshObject = m_meshObjectList[j];
				Animation animation = MeshAnimation(meshObject);
				if(animation == null) continue;
				for(int k=0; k<ActionList[i].animationSequence.Count; k++)
				{
					if(animation[ActionList[i].animationSequence[k]] != null)
					{
						animation[ActionList[i].animationSequence[k]].speed = ActionList[i].animationSequenceSpeed[k] * m_speedBak * SpeedScale;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Works like SetCurrAnimationSpeed but only for actions of the given type. If no action in
	/// ActionList has that type, m_SpeedScale is left unchanged, because the store happens inside
	/// the loop.
	/// </summary>
	public void SetAnimationSpeed(ActionData.Type type,float SpeedScale)
	{
		if(m_isSuspended) return;
		for(int i=0; i<ActionList.Count; i++)
		{
			ActionData.Type actionType = ActionList[i].type;
			if(actionType != type) continue;

			m_SpeedScale[(int)type] = SpeedScale;
			
			for(int j = 0; j < m_meshObjectList.Count; j++)
			{
				GameObject meshObject = m_meshObjectList[j];
				Animation animation = MeshAnimation(meshObject);
				if(animation == null) continue;
				for(int k=0; k<ActionList[i].animationSequence.Count; k++)
				{
					if(animation[ActionList[i].animationSequence[k]] != null)
					{
						animation[ActionList[i].animationSequence[k]].speed = ActionList[i].animationSequenceSpeed[k] * m_speedBak * SpeedScale;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Undoes SetAnimationSpeed for one type, with the same rule that a type with no actions keeps
	/// its multiplier.
	/// </summary>
	public void RecoverAnimationSpeed(ActionData.Type type)
	{
		if(m_isSuspended) return;
		for(int i=0; i<ActionList.Count; i++)
		{
			ActionData.Type actionType = ActionList[i].type;
			if(actionType != type) continue;
			m_SpeedScale[(int)type] = 1.0f;
			
			for(int j = 0; j < m_meshObjectList.Count; j++)
			{
				GameObject meshObject = m_meshObjectList[j];

				Animation animation = MeshAnimation(meshObject);
				if(animation == null) continue;

				for(int k=0; k<ActionList[i].animationSequence.Count; k++)
				{
					if(animation[ActionList[i].animationSequence[k]] != null)
					{
						animation[ActionList[i].animationSequence[k]].speed = ActionList[i].animationSequenceSpeed[k] * m_speedBak;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Moves to the next clip of the current action and restarts it on each mesh at sequence speed
	/// × m_speedBak. It does nothing on the last clip.
	/// </summary>
	public void PlayNext()
	{
		if(m_currentActionIdx < 0 || m_currentAnimIdx < 0)
		{
			return;
		}
		
		if(ActionList[m_currentActionIdx] != null)
		{
			if(m_currentAnimIdx < ActionList[m_currentActionIdx].animationSequence.Count - 1)
			{
				m_currentAnimIdx ++;
				
				for(int j = 0; j < m_meshObjectList.Count; j++)
				{
					GameObject meshObject = m_meshObjectList[j];
					Animation animation = MeshAnimation(meshObject);
					if(animation == null) continue;
					AnimationState animstate = animation[ActionList[m_currentActionIdx].animationSequence[m_currentAnimIdx]];
					if(animstate != null)
					{
						animation[ActionList[m_currentActionIdx].animationSequence[m_currentAnimIdx]].speed = ActionList[m_currentActionIdx].animationSequenceSpeed[m_currentAnimIdx] * m_speedBak;
						animation.Stop();
						animation.Play(ActionList[m_currentActionIdx].animationSequence[m_currentAnimIdx]);
					}
					else
					{
						// When a mesh lacks the next clip, the index jumps to the last clip and
						// PlayOver decides between looping, repeating and ending. The remaining
						// meshes in the loop then read that last clip.
						m_currentAnimIdx = ActionList[m_currentActionIdx].animationSequence.Count - 1;
						PlayOver();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Update and PlayNext call this. It returns while suspended, so no clip is advanced and no
	/// Action_Over is sent until Resume.
	/// </summary>
	public void PlayOver()
	{
		if(m_isSuspended) return;
		if(m_currentActionIdx < 0 || m_currentAnimIdx < 0)
		{
			return;
		}
		
		if(ActionList[m_currentActionIdx] != null)
		{
			// 如果剩余sequenceclip 数大于0
			if(m_currentAnimIdx < ActionList[m_currentActionIdx].animationSequence.Count - 1)
			{
				PlayNext();
			}
			else if(ActionList[m_currentActionIdx].IsLoop)
			{      
					// A looping action restarts from its first clip. With only one clip nothing is
					// replayed, because the Loop wrap mode set in PlayBase keeps that clip
					// running.
					m_currentAnimIdx = 0;
					Animation animation;
					for(int j = 0; j < m_meshObjectList.Count; j++)
					{
						GameObject meshObject = m_meshObjectList[j];
						if(meshObject != null)
						{
							animation = MeshAnimation(meshObject);
							if(animation == null) continue;
							if(ActionList[m_currentActionIdx].animationSequence.Count == 1)
							{
							}
							else
							{
								animation.Stop();
								animation[ActionList[m_currentActionIdx].animationSequence[m_currentAnimIdx]].speed = ActionList[m_currentActionIdx].animationSequenceSpeed[m_currentAnimIdx] * m_speedBak;
								animation.Play(ActionList[m_currentActionIdx].animationSequence[m_currentAnimIdx]);
							}
						}
						else
						{
							Debug.Log(string.Empty);
						}
					}
			}
			else
			{
				// Suppose Play(name, 1f, 2) is called. At the first end the count drops to 1 and
				// clip 0 is replayed. At the second end it drops to 0, Action_Over is sent with
				// the action name, and playing stops.
				PlayActionCount--;
				if(PlayActionCount <= 0)
				{
					if(m_actor != null)
					{
						m_actor.m_eventManager.RespondEvent(EventManager.Event_Type.Action_Over,ActionList[m_currentActionIdx].Name);
					}
					else if(m_npcBase != null)
					{
						m_npcBase.m_eventManager.RespondEvent(EventManager.Event_Type.Action_Over,ActionList[m_currentActionIdx].Name);
					}
					m_isPlaying = false;
					m_playingActionName = string.Empty;
				}
				else
				{
					m_currentAnimIdx = 0;
					for(int i = 0; i < m_meshObjectList.Count; i++)
					{
						GameObject meshObject = m_meshObjectList[i];
						Animation animation = MeshAnimation(meshObject);
						if(animation == null) continue;
						animation.Stop();
						animation.Play(ActionList[m_currentActionIdx].animationSequence[m_currentAnimIdx]);
					}
				}
			}
		}
	} 
	
	/// <summary>
	/// Stops only an Animation on the mesh itself, not one in its children as MeshAnimation would
	/// find. It sets the clip index to 0 without clearing m_isPlaying, so while that flag is true,
	/// Update may hand control to PlayOver.
	/// </summary>
	public void Stop()
	{
		m_currentAnimIdx = 0;
		for(int i = 0; i < m_meshObjectList.Count; i++)
		{
			GameObject meshObject = m_meshObjectList[i];
			if(meshObject && meshObject.GetComponent<Animation>())
			{
				meshObject.GetComponent<Animation>().Stop();
			}
		}
	}
}
