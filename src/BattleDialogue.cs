/*
 * Holds dialogue cues for each dungeon and hands them out during battle. Each LevelDialogue keeps
 * triggers and talk groups in parallel lists, so the trigger at index i plays talkData[i]. Entries
 * come from built-in data when the singleton is created and from SetEnemyGroupDialogue.
 * findTalkData matches a battle state and wave to the first unused trigger, and showTalkPanel
 * spawns the panel that displays it.
 */
using UnityEngine;
using System.Collections.Generic;
//读取对话备选数据 使用剧情管理器 显示对话
public class BattleDialogue
{

	public class LevelDialogue{
		public List<Trigger> triggers = new List<Trigger>();
		public List<TalkGroupData> talkData = new List<TalkGroupData>();
	}

	public class Trigger
	{
		public BattleScene.Status battleState;
		public int waveIndex;
		public Trigger(BattleScene.Status status , int wave)
		{
			battleState = status;
			waveIndex = wave;
		}

		public bool match(BattleScene.Status status , int wave)
		{
			return status == battleState && wave == waveIndex; 
		}
	}

	private static BattleDialogue _instance;
	/// <summary>
	/// Created lazily; fakeData runs once here, so its entries exist before any other call.
	/// </summary>
	public static BattleDialogue Instance{
		get{
			if(_instance == null)
			{
				_instance = new BattleDialogue();
				_instance.fakeData();
			}
			return _instance;
		}
	}

	public Dictionary<int,LevelDialogue> battleDialogues = new Dictionary<int, LevelDialogue>();

	public void fakeData()
	{
		//触发器 和 TalkData通过索引一一对应 达到剧情播放的条件之后 将对应的具体对白数据发送给Dialogue进行展示
		LevelDialogue lvl = new LevelDialogue();
		//该关卡的剧情发生在第0波
		lvl.triggers.Add(new Trigger(BattleScene.Status.Fighting,0));
		lvl.talkData.Add(DataTables.GetTalkGroupData(900001));
		
		battleDialogues.Add(101 ,lvl);
		lvl = new LevelDialogue();
		
		lvl.triggers.Add(new Trigger(BattleScene.Status.Fighting,1));
		lvl.talkData.Add(DataTables.GetTalkGroupData(990001));
		
		lvl.triggers.Add(new Trigger(BattleScene.Status.End,1));
		lvl.talkData.Add(DataTables.GetTalkGroupData(990021));
		
		battleDialogues.Add(9999998 , lvl);
		// Both keys share one LevelDialogue object, so triggers added under either id also appear
		// under the other.
		battleDialogues.Add(9999999 , lvl);
	}
	public void SetEnemyGroupDialogue(int DungeonID, int StartDialogueID, int EndDialogueID, int GroupIndex)
	{
		if(GroupIndex >= 0 && DungeonID >= 0)
		{
			if(StartDialogueID > 0 || EndDialogueID > 0)
			{
				LevelDialogue lvl = new LevelDialogue();
				if(battleDialogues.ContainsKey(DungeonID) && battleDialogues[DungeonID] != null)
				{
					lvl = battleDialogues[DungeonID];
				}
				
				if(StartDialogueID > 0)
				{
				
					// Waves are stored one above the group index, so GroupIndex 0 fires on wave 1;
					// a start cue is added before an end cue, keeping both lists aligned.
					lvl.triggers.Add(new Trigger(BattleScene.Status.Fighting,GroupIndex + 1));
					lvl.talkData.Add(DataTables.GetTalkGroupData(StartDialogueID));
				}
				
				if(EndDialogueID > 0)
				{
					lvl.triggers.Add(new Trigger(BattleScene.Status.End,GroupIndex + 1));
					lvl.talkData.Add(DataTables.GetTalkGroupData(EndDialogueID));
				}
				if(battleDialogues.ContainsKey(DungeonID))
				{
					battleDialogues[DungeonID] = lvl;
				}
				else
				{
					battleDialogues.Add(DungeonID ,lvl);
				}
			}
		}
		
		
	}

	static GameObject talkPrefab = null;
	public void showTalkPanel(TalkGroupData talkData)
	{
		if(talkPrefab == null)
		{
			talkPrefab = Resources.Load<GameObject>("UI/UIRoot/UI Root QuestAndTalk (3D)");
		}
		GameObject t = GameObject.Instantiate(talkPrefab);
		// Moves the instance 1000 units along each axis from the prefab's position.
		t.transform.position += new Vector3( 1000, 1000, 1000);
		t.GetComponent<QuestAndTalk>().SetTalkGroupData(talkData);		
	}

	public void talkComplete()
	{
		if( BattleScene.Active != null ){
			BattleScene.Active.talkComplete();
		}
	}

	/// <summary>
	/// Static, so each trigger fires at most once for the life of the process, even if the same
	/// dungeon is fought again.
	/// </summary>
	static List<Trigger> usedTriggers = new List<Trigger>();
	public TalkGroupData findTalkData(int lvl , BattleScene.Status state , int wave)
	{
		if(battleDialogues.ContainsKey(lvl))
		{
			LevelDialogue temp = battleDialogues[lvl];
			int i=0;
			foreach(Trigger tri in temp.triggers)
			{
				if( tri.match(state , wave) && !usedTriggers.Contains(tri))
				{
					usedTriggers.Add(tri);
					return temp.talkData[i];
				}
				i++;
			}
		}
		return null;
	}
}
