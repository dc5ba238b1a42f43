/*
 * Runs a numbered, step-by-step in-game guide in which one shared step number decides which UI
 * element a TutorialBG mask spotlights under a dedicated tutorial camera. readTable loads per-step
 * display settings (character position, arrow, sentence) from a tab-separated table, initSteps
 * registers one handler per step number, and stepRelations maps each step to the one that follows
 * it. Callers move the guide with setStep, overrideTutorialStep, finishStep or
 * tryFinishCurrentStep; finishing a step looks up its successor and runs that step's handler
 * through showStep. Most handlers wait briefly, find a target by its full scene path and highlight
 * it, retrying while the target is missing. Delayed actions recheck that the step has not moved on
 * before they touch the mask.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Section start numbers, used only to label entries in stepRelations and initSteps. The
	/// running order comes from stepRelations, not from these values, and the numbers need not rise
	/// along the chain: 1050 leads to 1000, and 1008 leads to 1051.
	/// </summary>
	const int FIGHT_STEP_BEGIN = 0;
	const int HIRE_STEP_BEGIN = 200;
	const int FORMATION_STEP_BEGIN = 300;
	const int BATTLE_STEP_BEGIN = 400;
	const int EQUIP_STEP_BEGIN = 500;
	const int EQUIP_ENHANCE_STEP_BEGIN = 600;
	const int EQUIP_FORGE_STEP_BEGIN = 700;
	const int EQUIP_CHANGE_STEP_BEGIN = 800;
	const int SKILL_LVLUP_STEP_BEGIN = 900;
	const int CHEST_STEP_BEGIN = 1000;
	const int EXPLORE_STEP_BEGIN = 1100;
	const int HEROADVANCE_STEP_BEGIN = 1180;
	const int ELITEINSTANCE_STEP_BEGIN = 1170;
	const int ARENA_STEP_BEGIN = 1200;
	const int MINE_STEP_BEGIN = 1300;
	/// <summary>
	/// Any step at or above this value counts as finished for isTutorialFinish and makes setStep
	/// return early.
	/// </summary>
	const int ALL_STEP_FINISH = 9999;
	
	/// <summary>
	/// Value of currentStep before loadStep or setStep assigns one; setStep accepts a step without
	/// override only from this state.
	/// </summary>
	public const int TUTORIAL_STEP_UNINITIALIZED = -1;

	/// <summary>
	/// Named steps compared with currentStep as ints. T_END is the end of the whole chain; the
	/// *_END steps that quests set come after it.
	/// </summary>
	public class TutorialStep
	{
		public const int DungeonTutorial = EXPLORE_STEP_BEGIN;
		public const int T_END = ALL_STEP_FINISH;
		/// <summary>
		/// Every *_END value is above ALL_STEP_FINISH, so once currentStep holds one,
		/// isTutorialFinish is true and setStep ignores further calls.
		/// </summary>
		public const int REFINE_END = ALL_STEP_FINISH + 1;
		public const int CHANGE_JOB_END = ALL_STEP_FINISH + 2;
		public const int MAGIC_UP_END = ALL_STEP_FINISH + 3;
		public const int COMPLETE_QUEST_END = ALL_STEP_FINISH + 4;
		public const int ROLE_STRENGTHEN_END = ALL_STEP_FINISH + 5;
		public const int EQUIP_STRENGTHEN_END = ALL_STEP_FINISH + 6;
		public const int EQUIP_ENCHANT_END = ALL_STEP_FINISH + 7;
		public const int EQUIP_REFINE_END = ALL_STEP_FINISH + 8;
		public const int COMPLETE_EQUIP_UP_QUEST_END = ALL_STEP_FINISH + 9;
	}

	/// <summary>
	/// Mine steps that other screens finish.
	/// </summary>
	public class Step
	{
		/// <summary>
		/// Successor of 1301 in stepRelations and the last step before ALL_STEP_FINISH, so
		/// finishing it ends the chain.
		/// </summary>
		public const int MineFight = 1304;
	}

	/// <summary>
	/// Shop steps: opening a box in the first (wooden) and second (silver) round, then flipping
	/// its card (the ShopResultCell steps).
	/// </summary>
	public class TASStep
	{
		/// <summary>
		/// In stepRelations 1003 leads to 1005, and 1006 leads to 1008.
		/// </summary>
		public const int FinishOpenBox = 1003;
		public const int FinishCounterBox = 1006;
		public const int FinishOpenBox_2 = 1004;
		public const int FinishCounterBox_2 = 1007;
	}

	/// <summary>
	/// Shop steps finished by choosing a box type: the wooden box button, then the silver one.
	/// </summary>
	public class E_Name
	{
		/// <summary>
		/// In stepRelations 1002 leads to 1003 and 1005 leads to 1006, the open-box steps listed in
		/// TASStep.
		/// </summary>
		public const int Once_ReceiveFreeBox = 1002;
		public const int Once_SelectBox = 1005;
	}

	/// <summary>
	/// Resource path handed to ABLoader.loadTable in readTable.
	/// </summary>
	private const string tutorialTablePath = "Table/Client/Tutorial";
	/// <summary>
	/// Resources path of the prefab that Instance instantiates; the prefab must carry a
	/// TutorialManager component for Instance to work.
	/// </summary>
	private static string tmPrefabPath = "UI/UIRoot/Tutorial";

	/// <summary>
	/// Created lazily by Instance; static members read this field directly so they can skip UI work
	/// without creating the manager.
	/// </summary>
	static TutorialManager _instance = null;
	
	/// <summary>
	/// Its active state also serves as the flag that a step is on screen: setStepEvent's wrapper
	/// turns it on, finishStep and failed lookups turn it off, and isActive reads it.
	/// </summary>
	public Camera tutorialCam ;

	/// <summary>
	/// Mask that draws the spotlight; every highlight, full-screen cover and character display here
	/// goes through it.
	/// </summary>
	public TutorialBG bgMask;

	/// <summary>
	/// Per-step handlers built by setStepEvent, keyed by step number and filled once by initSteps
	/// when Instance first creates the manager.
	/// </summary>
	private Dictionary<int, ShowTutorialStep> steps = new Dictionary<int, ShowTutorialStep>();

	/// <summary>
	/// Highlight scale passed for targets inside the UITexture book-page hierarchy, the
	/// UI_BookPgeaManager paths.
	/// </summary>
	static Vector2 bookScale = new Vector2(.84f, .86f);
	/// <summary>
	/// Backing value for currentStep. It is static, so it holds progress without an instance and
	/// keeps its value if Instance creates a new manager.
	/// </summary>
	private static int _currentStep = TUTORIAL_STEP_UNINITIALIZED;
	/// <summary>
	/// Display settings per step from readTable; when a step has no row, setTutorialElements hides
	/// the character instead.
	/// </summary>
	private static Dictionary<int, TutorialDisplayInfo> elementSettings = new Dictionary<int, TutorialDisplayInfo>();
	/// <summary>
	/// Successor map used by finishStep and tryFinishCurrentStep: the value becomes current once
	/// the key step is finished. Several keys can share a successor, for example 213 and 214 both
	/// lead to 211. The hire section runs 2, 200, 215, 216, 217, 201, 202, 213, 211, 212, then 300.
	/// A step with no key here is a dead end: finishing it hides the camera but leaves currentStep
	/// unchanged.
	/// </summary>
	private static Dictionary<int, int> stepRelations = new Dictionary<int, int>(){
		// 战斗
		{FIGHT_STEP_BEGIN, 1},
		{1, 2},
		// hireMe
		{2, HIRE_STEP_BEGIN},
		{HIRE_STEP_BEGIN, 215},
		{215, 216},
		{216, 217},
		{217, 201},
		{201, 202},
		{202, 213},
		{213, 211},
		{214, 211},
		{211, 212},
		{212, FORMATION_STEP_BEGIN},
		
		// formation
		{FORMATION_STEP_BEGIN, 301},
		{301, 302},
		{302, 303},
		{303, 304},
		{304, 308},
		{307,308},
		{308, 305},
		{305,306},
		{306, 312},
		{312,311},
		{311, EQUIP_STEP_BEGIN},
		
		// equip
		{EQUIP_STEP_BEGIN, 501},
		{501, 502},
		{502, 601},
		
		{EQUIP_ENHANCE_STEP_BEGIN, 604},
		
		{604, 602},
		{601, 602},
		{602, 603},
		{603, 605},
		{605, 313},
		{315, 313},
		{313, 314},
		{314, 699},
		{699, EQUIP_FORGE_STEP_BEGIN},
		{316, 312},
		{317, 314},
		{EQUIP_FORGE_STEP_BEGIN, 710},
		{710, 701},
		{701, 703},
		{703, 704},
		{704, 705},
		
		{705, EQUIP_CHANGE_STEP_BEGIN},
		{EQUIP_CHANGE_STEP_BEGIN, 801},
		{801, 802},
		{802, 803},
		{803, 804},
		{804, 805},
		{805, 806},
		{806, 807},
		
		{807, SKILL_LVLUP_STEP_BEGIN},
		{SKILL_LVLUP_STEP_BEGIN, 901},
		{901, 903},
		{902, 903},
		{903, 904},
		{904, 905},
		{905, 906},
		{906, 907},
		{907,908},
		{908, 1050},
		{1050, CHEST_STEP_BEGIN},
		{1051, 1052},
		{1052, EXPLORE_STEP_BEGIN},
		// shop
		{CHEST_STEP_BEGIN, 1002},
		{1001, 1002},
		{1002, 1003},
		{1003, 1005},
		{1005, 1006},
		{1006, 1008},
		{1008, 1051},
		// basic explore
		{EXPLORE_STEP_BEGIN, HEROADVANCE_STEP_BEGIN},
		{HEROADVANCE_STEP_BEGIN, 1181},
		{1181, 1182},
		
		// elite explore
		{1171, 1172},
		{1172, 1173},
		{1173, 1174},
		{ELITEINSTANCE_STEP_BEGIN, 1171},

		
		{1182, 1101},
		{1101, 1102},
		{1102, 1103},
		{1103, 1105},
		{1105, 1199},
		{1199, 1198},
		{1198, ARENA_STEP_BEGIN},
		// arena
		{ARENA_STEP_BEGIN, 1201},
		{1201,1202},
		{1202,1203},
		{1203,1204},
		{1204,1208},
		{1208,1299},
		{1299, MINE_STEP_BEGIN},
		// crystal mine
		{MINE_STEP_BEGIN, 1301},
		{1301,1304},
		{1304, ALL_STEP_FINISH}
	};
	
	
	/// <summary>
	/// Creates the manager on first access by loading the prefab, placing it at (2000, 2000, 2000)
	/// and running initSteps, so the step handlers exist before any handler lookup. Later accesses
	/// return the same object. Static methods that touch Instance, such as showStep and finishStep,
	/// create the manager as a side effect.
	/// </summary>
	public static TutorialManager Instance
	{
		get{
			if(_instance==null)
			{
				GameObject go = Resources.Load< GameObject>(tmPrefabPath);
				_instance = ((GameObject)Instantiate(go,Vector3.one*2000f, Quaternion.identity)).GetComponent<TutorialManager>();
				_instance.initSteps();
			}
			
			return _instance;
		}
	}

    public static bool isActive
    {
        get
        {
            // True only while an instance exists and its tutorial camera is active; unlike
            // Instance, this never creates the manager.
            return _instance != null && _instance.tutorialCam.gameObject.activeSelf;
        }
    }

	public static int currentStep {
		get{ return TutorialManager._currentStep;}
		// Every write restarts the mask's timeout when the manager exists; writes before that only
		// store the value.
		set{
			TutorialManager._currentStep=value;
			if(_instance!=null)
			{
				_instance.bgMask.resetTimeout();
			}
		}
	}
	
	/// <summary>
	/// Coroutine that loads the table through ABLoader, waits for it, then rebuilds
	/// elementSettings. The first IndexOffSet (3) lines and the final line are skipped, so a
	/// 10-line file yields rows 3 to 8, which is six entries. Columns are tab-separated: step ID,
	/// x, y, flipped flag, show-character flag, arrow position, and a string ID.
	/// </summary>
	public static IEnumerator readTable() {
		ABLoader textLoader = new ABLoader ();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(tutorialTablePath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;

		try {
			if(txt)
			{				
				// Collapsing CRLF to CR first means files with CRLF or CR line endings split into
				// the same lines.
				string[] strLines = txt.text.Replace("\r\n", "\r").Split(new char[] { '\r' });
				if (strLines==null || strLines.Length == 0) {
					throw new System.Exception();
				}
				int offset = IndexOffSet;
				// Rows read equal total lines minus the header rows minus one trailing line. With
				// fewer than 4 lines this is zero or negative, so the loop does nothing, but
				// elementSettings is still cleared below.
				int arraySize = strLines.Length - offset;
				arraySize--;

				// Cleared before parsing, so a parse error partway through leaves only the rows
				// before the bad one; the catch below logs the error and stops.
				elementSettings.Clear();
				for (int i=0; i < arraySize; i++) {
					strLines[i + offset] = strLines[i + offset].Replace("\r", string.Empty);
					TutorialDisplayInfo tdi = new TutorialDisplayInfo();  
					string[] contents = strLines[i + offset].Split(new char[] { '\t' });
					// Coordinates are parsed with the invariant culture, so a decimal point reads
					// the same under every device locale.
					float xpos = float.Parse(contents[1], CultureInfo.InvariantCulture);
					float ypos = float.Parse(contents[2], CultureInfo.InvariantCulture);
					tdi.charPosition = new Vector2(xpos, ypos);
					// flipped and shouldShowChar are true only for the value 1; any other number
					// gives false.
					tdi.flipped = int.Parse(contents[3])==1;
					tdi.shouldShowChar = int.Parse(contents[4])==1;
					tdi.arrowPos = (TutorialDisplayInfo.ArrowPosition)(int.Parse(contents[5]));
					// Column 6 holds a string ID, not text. The sentence is resolved through
					// Global.GetString at load time and stays fixed until readTable runs again.
					tdi.sentence = Global.GetString(int.Parse(contents[6]));
					// A repeated step ID overwrites the earlier row.
					elementSettings[int.Parse(contents[0])] = tdi;
				}
			}
			else
			{
				Debug.LogError(string.Format("ERROR : file {0} can't be found", tutorialTablePath));
			}
		} catch (System.Exception e) {
			Debug.LogError("The Tutorial.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}
	
	
	/// <summary>
	/// Signature of step handlers and of the callbacks passed to delayedTrigger and
	/// delayedFunction.
	/// </summary>
	delegate void ShowTutorialStep();

	/// <summary>
	/// True once currentStep is at or above ALL_STEP_FINISH, including the quest-set *_END values;
	/// the uninitialized value -1 counts as not finished.
	/// </summary>
	public static bool  isTutorialFinish()
	{
		if (currentStep < ALL_STEP_FINISH)
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Number of header lines readTable skips before the first data row.
	/// </summary>
	static int IndexOffSet = 0+3;
	
	public static bool showingTutorialTargetSelection = false;
	
	/// <summary>
	/// Runs the registered handler only when step is the current step and has a handler, so a call
	/// for a past or future step does nothing. Reaching Instance here creates the manager if
	/// needed. BookInstanceClickPrompt.isActive is cleared only when a handler actually ran.
	/// </summary>
	public static void showStep(int step)
	{
		if (currentStep == step && TutorialManager.Instance.steps.ContainsKey(step))
		{
			Debug.Log( string.Format("showstep: {0}", step));
			TutorialManager.Instance.steps[step]();
			
			BookInstanceClickPrompt.isActive = false;
		}
	}
	
	/// <summary>
	/// Wraps trigger so that, when invoked, it rechecks that the captured step is still current,
	/// applies the step's table settings, turns the tutorial camera on, and only then runs trigger.
	/// Assigning null first makes a second registration for the same step replace the earlier
	/// handler instead of chaining onto it.
	/// </summary>
	void setStepEvent(int step, ShowTutorialStep trigger)
	{
		steps[step] = null;
		steps[step] += delegate {
			if(currentStep == step) {
				setTutorialElements(step);
				tutorialCam.gameObject.SetActive(true);
				trigger();
			}
		};
	}

	/// <summary>
	/// Character, arrow and sentence come from readTable's row; without a row the character
	/// elements are hidden, so the step shows a bare highlight.
	/// </summary>
	private void setTutorialElements(int stepID){
		if (elementSettings.ContainsKey(stepID)) {
			bgMask.tdi = elementSettings[stepID];
		}
		else {
			bgMask.setCharElementsActive(false);
		}
	}
	
	/// <summary>
	/// Forces the step even when one is already set, but still does nothing once the tutorial is
	/// finished.
	/// </summary>
	public static void overrideTutorialStep(int step)
    {
        setStep(step, true);
	}

    /// <summary>
    /// Without override, only the first assignment takes effect. For example, with currentStep at
    /// 301, setStep(500) is ignored, while overrideTutorialStep(500) moves to 500. At 9999 or above
    /// every call returns early, with or without override. This method does not show the new step;
    /// showStep does that.
    /// </summary>
    public static void setStep(int step, bool shouldOverride = false)
    {
        if (currentStep >= ALL_STEP_FINISH)
        {
            return;
        }

        if (currentStep == TUTORIAL_STEP_UNINITIALIZED || shouldOverride)
        {
            currentStep = step;
            Debug.Log("current step is: " + currentStep);
        }
    }

    /// <summary>
    /// Sends the step ID in a CXTutorialSetStep packet; it does not change currentStep or
    /// PlayerPrefs.
    /// </summary>
    public static void saveStep(int step)
    {
        CXTutorialSetStep setStep = new CXTutorialSetStep();
        setStep.stepID = step;
        setStep.SetHeaderData();
        ClientDataManager.SendGamePacket(setStep);
    }
	
	/// <summary>
	/// Reads the step from the PlayerPrefs key tutstep and defaults to HIRE_STEP_BEGIN (200) when
	/// none is stored, so a fresh profile starts at the hire section rather than at step 0. It
	/// assigns directly, bypassing setStep's guards.
	/// </summary>
	public static void loadStep()
	{
		currentStep = PlayerPrefs.GetInt("tutstep", HIRE_STEP_BEGIN);
		Debug.Log("tutorial step is : " + currentStep);
	}
	
	/// <summary>
	/// Removes the stored key so the next loadStep returns 200; currentStep itself is not changed.
	/// </summary>
	public static void clearStep()
	{
		PlayerPrefs.DeleteKey("tutstep");
	}
	
	public static void finishStep()
	{
		// Passes the current step, so the equality check in the overload always passes.
		finishStep(currentStep);
	}

	/// <summary>
	/// Does nothing unless stepID is the current step, so late or repeated callbacks cannot skip
	/// ahead. It hides the camera, moves to the successor from stepRelations and, when
	/// shouldContinue is true, shows that step. For example, finishStep(1003) makes 1005 current
	/// and runs its handler, which highlights the silver box button after 0.2 s. For a step without
	/// a successor, such as 1205, the camera is hidden and currentStep stays the same.
	/// </summary>
	public static void finishStep(int stepID, bool shouldContinue = true)
	{
		if (currentStep == stepID)
		{
			TutorialManager.Instance.tutorialCam.gameObject.SetActive(false);
			Debug.Log( string.Format("stepComplete: {0}", stepID));
			if (stepRelations.ContainsKey(stepID))
			{
				currentStep = stepRelations[stepID];
				if (shouldContinue)
				{
					showStep(currentStep);
				}
			}
		}
	}
	
	/// <summary>
	/// Works like finishStep on the current step, but it is gated by isActive instead of a step ID.
	/// It does nothing unless a step is visibly shown, and it always goes on to the successor's
	/// handler.
	/// </summary>
	public static void tryFinishCurrentStep()
	{
		if (isActive)
		{
			int stepID = currentStep;
			// The camera is hidden even when the current step has no successor, and that step then
			// stays current.
			TutorialManager.Instance.tutorialCam.gameObject.SetActive(false);
			Debug.Log(string.Format("stepComplete: {0}", stepID));
			if (stepRelations.ContainsKey(stepID))
			{
				currentStep = stepRelations[stepID];
				showStep(currentStep);
			}
		}
	}

	/// <summary>
	/// Reapplies the highlight every frame so the spotlight tracks a moving target. The loop stops
	/// once another TrySetHighLightRect call changes currentHighlightGameObject or clears
	/// tutorialShouldFollowTarget.
	/// </summary>
	IEnumerator highlightCoroutine(GameObject target, float fixX = 0f, float fixY=0f, bool blockTouch=false, float scalex=1f, float scaley=1f)
	{
		while(target == currentHighlightGameObject && tutorialShouldFollowTarget)
		{
			bgMask.highlightRect(target, fixX, fixY, blockTouch, scalex, scaley);
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Set from TrySetHighLightRect's follow argument; when false, any running highlightCoroutine
	/// loop ends.
	/// </summary>
	bool tutorialShouldFollowTarget = false;
	/// <summary>
	/// Latest target looked up by TrySetHighLightRect, even when the lookup found nothing;
	/// highlightCoroutine compares against it to know when to stop.
	/// </summary>
	GameObject currentHighlightGameObject = null;
	Vector3 previousTargetPosition = Vector3.one * 958f;
	IEnumerator currentHighlightCoroutine;

	/// <summary>
	/// Looks up the target by full scene path and highlights it, once or every frame when follow is
	/// true. If the target is missing, it retries every WaitTimeAdd seconds while the accumulated
	/// WaitTime is at most WaitTimeMax. With the defaults of 1 and 5, attempts come at about 0, 1,
	/// 2, 3, 4, 5 and 6 seconds, after which the tutorial camera is hidden. Retries pass follow as
	/// false.
	/// </summary>
	void TrySetHighLightRect(string ObjName, float fixX = 0f, float fixY=0f, bool blockTouch=false, float scalex=1f, float scaley=1f, float WaitTimeAdd = 1f, float WaitTimeMax = 5f, float WaitTime = 0f, bool follow = false)
	{
		GameObject go = GameObject.Find(ObjName);
		// Assigned before the null check, so a failed lookup also stops an earlier follow
		// coroutine.
		currentHighlightGameObject = go;

		if(go != null){
			tutorialShouldFollowTarget = follow;
			if(follow)
				StartCoroutine(highlightCoroutine(go, fixX, fixY, blockTouch, scalex, scaley));
			else
				bgMask.highlightRect(go, fixX, fixY, blockTouch, scalex, scaley);
		}
		else{
			// Each retry runs through delayedTrigger, which covers the whole screen and hides the
			// character while it waits, and drops the retry if the step changed in the meantime.
			if(WaitTime <= WaitTimeMax)
				StartCoroutine(delayedTrigger(WaitTimeAdd, delegate {
					TrySetHighLightRect(ObjName, fixX, fixY, blockTouch, scalex, scaley, WaitTimeAdd, WaitTimeMax, WaitTime + WaitTimeAdd, false);
				}));
			else
				TutorialManager.Instance.tutorialCam.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Registers one handler per step number through setStepEvent, and Instance calls it once. Most
	/// handlers wait a short delay through delayedTrigger and then highlight a target by path. The
	/// description coroutines step through several highlights and finish their own step.
	/// </summary>
	public void initSteps()
	{
		// 战斗
		setStepEvent(FIGHT_STEP_BEGIN, delegate{
			// Pauses the game clock and the battle. While timeScale is 0, WaitForSeconds delays,
			// including TrySetHighLightRect's retries, do not advance until the scale is raised
			// again.
			Time.timeScale = 0;
			BattleScene.Active.suspend();
            TrySetHighLightRect("/UI Root Mountain Tutorial(2D)(Clone)/Camera/Anchor-Bottom/NewSimpleAttribute0");
		});
		
		
		setStepEvent(1, delegate{
			Time.timeScale = 0;
			BattleScene.Active.suspend();
			// Looks for a living enemy whose HERO_ID is 6000004; if none is found, the step is
			// finished at once.
			Actor actor = BattleScene.Active.m_enemyActorList.Find(enemy=>(enemy.HERO_ID == 6000004 && !enemy.IsDead()));
			if(actor!=null)
			{
				GameObject go = actor.gameObject;
				if(go == null)
				{
					finishStep(1);
				}
				// Places the highlight 50 units up in y from the actor.
				bgMask.highlightRect(go, 0, 50);
			}
			else
			{
				// Advances to step 2 and runs its handler immediately.
				finishStep(1, true);
			}
		});
		
		// hero info
		setStepEvent(2, delegate{
			TrySetHighLightRect("/UI Root Mountain Tutorial(2D)(Clone)/Camera/Anchor-Bottom/NewSimpleAttribute4");
		});
		
		// hireMe
		setStepEvent(HIRE_STEP_BEGIN, delegate{
            TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
		});
		
		setStepEvent(201, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate {
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		setStepEvent(202, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate {
                TrySetHighLightRect("/UI Root QuestAndTalk (3D)(Clone)/Camera/TalkBackGround/Group/RightButton");
			}));
		});
		
		
		setStepEvent(210, delegate{
			// Shows two panels with touch blocked, then the coroutine finishes step 210 itself.
			StartCoroutine(hireSceneElementsDescription());
		});
		
		setStepEvent(213, delegate{
            TrySetHighLightRect("/UI Root Recruit(Clone)/Camera/RoleList/RaceButtons/WeaponType2");
		});
		setStepEvent(214, delegate{
            TrySetHighLightRect("/UI Root Recruit(Clone)/Camera/RoleList/Scroll View/Grid/RecruitItem1");
		});
		setStepEvent(211, delegate{
            TrySetHighLightRect("/UI Root Recruit(Clone)/Camera/RecruitButton");
		});
		setStepEvent(212, delegate{
            TrySetHighLightRect("/UI Root Recruit(Clone)/Camera/BackButton");
		});
		setStepEvent(215, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate{
                TrySetHighLightRect("UI Root MainCity(2D)(Clone)/Camera/DownMainMenu/MenuItem 9");
			}));
		});
		
		setStepEvent(216, delegate{
			StartCoroutine(delayedTrigger(0.5f, delegate{
                TrySetHighLightRect("UI Root PanelManager (3D)(Clone)/Camera/Temple(Clone)/Chain/Hook/BasePanelFrame/BoxBase/2/BtnOpen");
			}));
		});
		setStepEvent(217, delegate{
			StartCoroutine(delayedTrigger(0.5f, delegate{
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/Temple(Clone)/Chain/Hook/Close/COBJ/HOBJ/CloseButton");
			}));
		});
		

		// formation
		setStepEvent(FORMATION_STEP_BEGIN, delegate{
            TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/DownMainMenu/MenuItem 2");
		});
		setStepEvent(301, delegate{
			StartCoroutine(delayedTrigger(0.5f, delegate{
                // follow is true here, so the spotlight is re-placed on the head icon every frame
                // until another highlight replaces it.
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/FormationPanel(Clone)/Chain/Hook/Scroll View/Grid/HeadIcon 1",0,0,false,1,1,1, 5, 0, true);
			}));
		});
		setStepEvent(302, delegate{
            TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/FormationPanel(Clone)/Chain/Hook/Scene/RolePos3/StonePlatform/Taizi");
		});
		setStepEvent(303, delegate{
            TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/FormationPanel(Clone)/Chain/Hook/BasePanelFrame/CloseButton");
		});
		setStepEvent(304, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate {
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		setStepEvent(307, delegate{
            TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
		});
		
		setStepEvent(308, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate {
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		// Steps 315, 316 and 317 all use the same head-icon highlight; in stepRelations they
		// rejoin the chain at 313, 312 and 314.
		setStepEvent(315, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate {
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		setStepEvent(316, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate {
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		setStepEvent(317, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate {
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		setStepEvent(305, delegate{
            StartCoroutine(delayedTrigger(0.25f, delegate {
                // Looked up once instead of through TrySetHighLightRect, so a missing map entry
                // skips the step through finishStep rather than retrying.
                GameObject go = GameObject.Find("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root MapP(2D)(Clone)/CustomsPass/1_Transcript_xiaer");
                if (go)
                {
                    bgMask.highlightRect(go, 0f, 0f, false, bookScale.x, bookScale.y);
                }
                else
                {
                    finishStep(305, true);
                }
			}));
		});
		setStepEvent(306, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate{
                TrySetHighLightRect("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root InstanceP(2D)(Clone)/Reward/Combat_PK", 0f,0f,false,bookScale.x, bookScale.y);
			}));
		});
		
		setStepEvent(311, delegate{
			StartCoroutine(delayedTrigger(1.25f, delegate {
                TrySetHighLightRect("/UI Root Book(2D)(Clone)/Camera/Close_Button/Background");
			}));
		});
		
		setStepEvent(312, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate{
                TrySetHighLightRect("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root InstanceP(2D)(Clone)/Reward/Combat_PK",0f,0f,false,bookScale.x, bookScale.y);
			}));
		});
		
		setStepEvent(313, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate{
                TrySetHighLightRect("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root InstanceP(2D)(Clone)/Reward/Combat_PK", 0f, 0f, false, bookScale.x, bookScale.y);
			}));
		});
		
		setStepEvent(314, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate{
                TrySetHighLightRect("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root InstanceP(2D)(Clone)/Reward/Combat_PK", 0f, 0f, false, bookScale.x, bookScale.y);
			}));
		});
		
		// equip
		setStepEvent(EQUIP_STEP_BEGIN, delegate{
            TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/DownMainMenu/MenuItem 0");
		});
		setStepEvent(501, delegate{
			StartCoroutine(delayedTrigger(1f, delegate {
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/Chain/Hook/AttrPanel/EquipPanel/EquipBG1");
			}));
		});
		setStepEvent(502, delegate{
			StartCoroutine(delayedTrigger(1f, delegate{
                TrySetHighLightRect("/UI Root Bag Function Click(Clone)/Camera/BagClickPanel/root/EquipMenu(Clone)/root/equip panel/equip root/Uiscrollview/Grid/Equip0/Button");
			}));
		});
		
		// In stepRelations step 600 leads to 604 and then 602, joining the path that comes from
		// 601.
		setStepEvent(EQUIP_ENHANCE_STEP_BEGIN, delegate{
            TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/DownMainMenu/MenuItem 0");
		});
		
		setStepEvent(601, delegate{
            TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/Chain/Hook/AttrPanel/EquipPanel/EquipBG1");
		});
		setStepEvent(602, delegate{
			StartCoroutine(delayedTrigger(0.7f, delegate{
                TrySetHighLightRect("/UI Root Bag Function Click(Clone)/Camera/BagClickPanel/root/EquipMenu(Clone)/root/meun panel/meun root/LevelUpBtn");
			}));
		});
		setStepEvent(603, delegate{
			// Closes the bag function popup before pointing at the role panel's close button.
			UIBagFuntionClick.Active.Close();
            TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/Chain/Hook/BasePanelFrame/CloseButton");
		});
		
		setStepEvent(604, delegate{
			StartCoroutine(delayedTrigger(1f, delegate {
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/Chain/Hook/AttrPanel/EquipPanel/EquipBG0");
			}));
		});
		
		setStepEvent(605, delegate{
			StartCoroutine(delayedTrigger(0.5f, delegate{
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		// Only covers the screen and hides the character; no highlight is set, and nothing here
		// finishes the step.
		setStepEvent(606, delegate{
			StartCoroutine(delayedTrigger(1f, delegate {
			}));
		});
		
		setStepEvent(699, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate {
                TrySetHighLightRect("/UI Root Book(2D)(Clone)/Camera/Close_Button/Background");
			}));
		});
		
		setStepEvent(EQUIP_FORGE_STEP_BEGIN, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		setStepEvent(710, delegate{
			StartCoroutine(delayedTrigger(1f, delegate {
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		setStepEvent(701, delegate{
			StartCoroutine(delayedTrigger(0.8f, delegate {
                TrySetHighLightRect("/UI Root QuestAndTalk (3D)(Clone)/Camera/TalkBackGround/Group/RightButton");
			}));
		});
		setStepEvent(702, delegate{
			StartCoroutine(forgeScreenElementsDescription());
		});
		setStepEvent(703, delegate{
			StartCoroutine(delayedTrigger(1f, delegate {
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/CombinePanel(Clone)/Chain/Hook/FramPanel/propBackGroud0/ButtonGroup/Button0");
			}));
		});
		
		setStepEvent(704, delegate{
			StartCoroutine(delayedTrigger(1f, delegate {
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/CombinePanel(Clone)/Chain/Hook/FramPanel/EquipCompose/Huolu/ItemCombine");
			}));
		});
		
		setStepEvent(705, delegate{
			// Waits 3 s, allows closing the combine view by input, simulates a screen touch on it,
			// and then points at the close button.
			StartCoroutine(delayedTrigger(3f, delegate{						   
				Combine.Active.canCloseCombineViaInput = true;
		    	Combine.Active.TouchScreenClick(null);
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/CombinePanel(Clone)/Chain/Hook/FramPanel/ItemClass/CloseButton");
			}));
		});
		
		setStepEvent(EQUIP_CHANGE_STEP_BEGIN, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/DownMainMenu/MenuItem 0");
			}));
		});
		setStepEvent(801, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/Chain/Hook/AttrPanel/EquipPanel/EquipBG0");
			}));
		});
		
		setStepEvent(802, delegate{
			StartCoroutine(delayedTrigger(.5f, delegate{
                TrySetHighLightRect("/UI Root Bag Function Click(Clone)/Camera/BagClickPanel/root/EquipMenu(Clone)/root/meun panel/meun root/ChangeButton");
			}));
		});
		
		setStepEvent(803, delegate{
			StartCoroutine(delayedTrigger(.5f, delegate{
                TrySetHighLightRect("/UI Root Bag Function Click(Clone)/Camera/BagClickPanel/root/EquipMenu(Clone)/root/equip panel/equip root/Uiscrollview/Grid/Equip0/Button");
			}));
		});
		
		setStepEvent(804, delegate{
            TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/Chain/Hook/BasePanelFrame/CloseButton");
		});
		
		setStepEvent(805, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		setStepEvent(806, delegate{
			// Same full-screen cover with no highlight as step 606.
			StartCoroutine(delayedTrigger(.35f, delegate {
			}));
		});
		
		setStepEvent(807, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate {
                TrySetHighLightRect("/UI Root Book(2D)(Clone)/Camera/Close_Button/Background");
			}));
		});
		setStepEvent(SKILL_LVLUP_STEP_BEGIN, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/DownMainMenu/MenuItem 0");
			}));
		});
		
		setStepEvent(901, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/Chain/Hook/AttrPanel/AttrPanel/SkillIcon");
			}));
		});
		
		setStepEvent(902, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/SkillPanelNew/Functional/skillIcons/skill1/bg");
			}));
		});
		
		setStepEvent(903, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/SkillPanelNew/Functional/Info/SkillLevelupButton");
			}));
		});
		
		setStepEvent(904, delegate{
            TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/SkillPanelNew/Functional/CloseButton");
		});
		
		setStepEvent(905, delegate{
            TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/Chain/Hook/BasePanelFrame/CloseButton");
		});
		
		setStepEvent(906, delegate{
			StartCoroutine(delayedTrigger(.5f, delegate{
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		setStepEvent(907, delegate{
			// Same full-screen cover with no highlight as step 606.
			StartCoroutine(delayedTrigger(1f, delegate {
				
			}));
		});
		
		setStepEvent(908, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root Book(2D)(Clone)/Camera/Close_Button/Background");
			}));
		});
		
		setStepEvent(CHEST_STEP_BEGIN, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/DownMainMenu/MenuItem 5");
			}));
		});
		setStepEvent(1001, delegate{
			
			StartCoroutine(shopScreenDescription());
		});
		
		setStepEvent(1002, delegate{
			StartCoroutine(delayedTrigger(2.2f, delegate{
                // Uses highlightRectWithoutChild on a direct Find with no retry, unlike the
                // TrySetHighLightRect steps.
                bgMask.highlightRectWithoutChild(UnityEngine.GameObject.Find("MaincityElements/UI Root Shop (3D)/UI Root Shop (3D)/Shop/ShopContent(Clone)/ngui elements/SwitchButtons/button_wooden"));
			}));
		});
		
		setStepEvent(1003, delegate{
			StartCoroutine(delayedTrigger(1f, delegate{
				// Shows a fixed screen rectangle instead of a found object; step 1006 uses the
				// same rectangle for the second box.
				bgMask.showRect(new Rect(40, -100, 200, 200));
			}));
		});
		
		setStepEvent(1004, delegate{
			StartCoroutine(delayedTrigger(1.5f, delegate{
                TrySetHighLightRect("MaincityElements/UI Root Shop (3D)/cellRoot/CellPanel/ShopResultCell(Clone)");
			}));
		});
		
		setStepEvent(1014, delegate{
			// Opens the mask to a 2000 by 2000 rectangle and hides the shrink circle; step 1017
			// does the same for the second round.
			bgMask.showRect(new Rect(-300, -170, 2000, 2000));
			bgMask.shrinkCircle.gameObject.SetActive(false);
		});
		
		setStepEvent(1010, delegate{
            TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/DownMainMenu/MenuItem 5");
		});
		
		setStepEvent(1005, delegate{
			StartCoroutine(delayedTrigger(.2f, delegate{
				bgMask.highlightRectWithoutChild(UnityEngine.GameObject.Find("MaincityElements/UI Root Shop (3D)/UI Root Shop (3D)/Shop/ShopContent(Clone)/ngui elements/SwitchButtons/button_silver"));
			}));
		});
		
		setStepEvent(1006, delegate{
			StartCoroutine(delayedTrigger(1f, delegate{
				bgMask.showRect(new Rect(40, -100, 200, 200));
			}));
		});
		
		setStepEvent(1007, delegate{
			StartCoroutine(delayedTrigger(1.5f, delegate{
				TrySetHighLightRect("MaincityElements/UI Root Shop (3D)/cellRoot/CellPanel/ShopResultCell(Clone)");
			}));
		});
		
		setStepEvent(1017, delegate{
			bgMask.showRect(new Rect(-300, -170, 2000, 2000));
			bgMask.shrinkCircle.gameObject.SetActive(false);
		});
		
		setStepEvent(1008, delegate{
			StartCoroutine(delayedTrigger(1f, delegate{
                TrySetHighLightRect("MaincityElements/UI Root Shop (3D)/UI Root Shop (3D)/Shop/ShopContent(Clone)/ngui elements/CloseButton");
			}));
		});
		
		setStepEvent(1050, delegate{
			StartCoroutine(delayedTrigger(1.5f, delegate {
				TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		setStepEvent(1051, delegate{
			// Same full-screen cover with no highlight as step 606.
			StartCoroutine(delayedTrigger(1f, delegate {
			}));
		});
		setStepEvent(1052, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root Book(2D)(Clone)/Camera/Close_Button/Background");
			}));
		});
		
		setStepEvent(EXPLORE_STEP_BEGIN, delegate{
			StartCoroutine(delayedTrigger(.5f, delegate {
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		
		// Step 1100 leads here, so the hero-advance steps 1180, 1181 and 1182 run before the
		// explore steps from 1101 onward.
		setStepEvent(HEROADVANCE_STEP_BEGIN, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/DownMainMenu/MenuItem 0");
			}));
		});
		
		setStepEvent(1181, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/Chain/Hook/AttrPanel/AttrPanel/TalentIcon");
			}));
		});
		
		setStepEvent(1182, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/RolePanel(Clone)/Promote/Functional/JinJie");
			}));
		});
		
		// The trigger is empty, but the wrapper still applies the table row and turns the camera
		// on.
		setStepEvent(1101, delegate{

		});
		
		setStepEvent(1102, delegate{
			StartCoroutine(delayedTrigger(1f, delegate{
				TrySetHighLightRect("/UI Root Book(2D)(Clone)/Camera/Explore_Button");
			}));
		});
		
		setStepEvent(1103, delegate{
			StartCoroutine(delayedTrigger(1.5f, delegate{
                TrySetHighLightRect("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root DiscoveryP(2D)(Clone)/Explore/Button_Enter", 0f, 0f, false, bookScale.x, bookScale.y);
			}));
		});
		
		setStepEvent(1104, delegate{
			// The coroutine finishes 1104, which has no successor in stepRelations, so currentStep
			// stays 1104 afterwards.
			StartCoroutine(discoveryDescription());
		});
		
		setStepEvent(1105, delegate{
			StartCoroutine(delayedTrigger(.2f, delegate{
				TrySetHighLightRect("/TBCellArray/TBCell(Clone)_1_0");
			}));
		});
		
		
		

        // elite
        setStepEvent(ELITEINSTANCE_STEP_BEGIN, delegate {
            // In stepRelations 1170 leads to 1171, then 1172, 1173 and 1174; 1174 has no
            // successor.
            StartCoroutine(delayedTrigger(1f, delegate {
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
            }));
        });

        setStepEvent(1171, delegate {
            StartCoroutine(delayedTrigger(1f, delegate {
                TrySetHighLightRect("/UI Root Book(2D)(Clone)/Camera/Elite");
            }));
        });

        setStepEvent(1172, delegate {
            StartCoroutine(delayedTrigger(0.25f, delegate {
                // Same direct lookup and skip-on-missing as step 305.
                GameObject go = GameObject.Find("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root MapP(2D)(Clone)/CustomsPass/1_Transcript_xiaer"); 
                if (go)
                {
                    bgMask.highlightRect(go, 0f, 0f, false, bookScale.x, bookScale.y);
                }
                else
                {
                    finishStep(1172, true);
                }
            }));
        });

        setStepEvent(1173, delegate {
            StartCoroutine(delayedTrigger(0.8f, delegate {
                TrySetHighLightRect("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root InstanceP(2D)(Clone)/Reward/Combat_PK", 0f, 0f, false, bookScale.x, bookScale.y);
            }));
        });

        setStepEvent(1174, delegate {
            // Same full-screen cover with no highlight as step 606.
            StartCoroutine(delayedTrigger(1f, delegate {
            }));
        });

        setStepEvent(1199, delegate {
            // Only logs; the wrapper still turns the camera on and applies any table row.
            Debug.Log("step 1199");
        });
		
		setStepEvent(1198, delegate{
			StartCoroutine(delayedTrigger(.75f, delegate{
                TrySetHighLightRect("/UI Root Book(2D)(Clone)/Camera/Close_Button/Background");
			}));
		});
		
		
		setStepEvent(ARENA_STEP_BEGIN, delegate{
			StartCoroutine(delayedTrigger(1f, delegate {
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		setStepEvent(1201, delegate{
			StartCoroutine(delayedTrigger(1f, delegate {
                TrySetHighLightRect("/UI Root MainCity(2D)(Clone)/Camera/UpMainMenu/TargetHeadIcon/m_Headmonster");
			}));
		});
		
		setStepEvent(1202, delegate{
			StartCoroutine(delayedTrigger(.8f, delegate {
                // Steps 1202 and 1203 each highlight with touch blocked and finish themselves
                // after 2 s, which moves 1202 to 1203 and 1203 to 1204.
                discoverUIDialog();
			}));
		});
		
		setStepEvent(1203, delegate{
            discoverUIGirl();
		});
		
		setStepEvent(1204, delegate{
            TrySetHighLightRect("/UI Root QuestAndTalk (3D)(Clone)/Camera/TalkBackGround/Group/RightButton");
		});
		
		setStepEvent(1205, delegate{
			StartCoroutine(delayedTrigger(1f, delegate {
                discoverArenaTeamInfo();
			}));
		});
		
		setStepEvent(1206, delegate{
            discoverArenaEnemySelection();
		});
		
		setStepEvent(1207, delegate{
            discoverArenaProgress();
		});
		
		setStepEvent(1208, delegate{
			StartCoroutine(delayedTrigger(1f, delegate {
				// Looks up the attack button directly; if it is missing, the camera is hidden
				// without a retry and the step stays current.
				if(GameObject.Find("/UI Root PanelManager (3D)(Clone)/Camera/ArenaPanel(Clone)/Chain/Hook/FunctionPanel/Opponents/EnemyList/EnemyCell4/Button_Attack")!=null)
					bgMask.highlightRect(GameObject.Find("/UI Root PanelManager (3D)(Clone)/Camera/ArenaPanel(Clone)/Chain/Hook/FunctionPanel/Opponents/EnemyList/EnemyCell4/Button_Attack"));
				else
					tutorialCam.gameObject.SetActive(false);
			}));
		});
		
		setStepEvent(1299, delegate{
			Debug.Log("step 1299");
		});
		
		setStepEvent(MINE_STEP_BEGIN, delegate{
			StartCoroutine(delayedTrigger(.5f, delegate{
				// MINE_STEP_BEGIN (1300) follows 1299, the end of the arena section.
				TrySetHighLightRect("/UI Root Book(2D)(Clone)/Camera/Arena_Button");
			}));
		});
		
		setStepEvent(1301, delegate{
			StartCoroutine(delayedTrigger(1.5f, delegate{
                TrySetHighLightRect("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root ArenaP(2D)(Clone)/Mine/Button_Enter", 0f, 0f, false, bookScale.x, bookScale.y);
			}));
		});
		
		setStepEvent(1302, delegate{
			StartCoroutine(delayedTrigger(1.5f, delegate {
				discoverMineInfo();
			}));
		});
		
		setStepEvent(1303, delegate{
            discoverMinePVP();
		});
		
		setStepEvent(1304, delegate{
			StartCoroutine(delayedTrigger(1.5f, delegate{
				// Last handler before ALL_STEP_FINISH; finishing 1304 sets currentStep to 9999.
				TrySetHighLightRect("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root TrialMine(2D)(Clone)/Reward/Combat_PK", 0f, 0f, false, bookScale.x, bookScale.y);
			}));
		});
	}
	
	/// <summary>
	/// Waits delay seconds and calls function without a step check, unlike delayedTrigger; the
	/// discover methods rely on finishStep's own step check instead.
	/// </summary>
	IEnumerator delayedFunction(float delay, ShowTutorialStep function)
	{
		yield return new WaitForSeconds(delay);
		function();
	}
	
	/// <summary>
	/// Before waiting, it opens the mask to full screen and hides the character, so the previous
	/// spotlight is cleared during the delay. It calls function only if the step recorded at the
	/// start is still current, so a step finished during the wait does not get a stale highlight.
	/// </summary>
	IEnumerator delayedTrigger(float delay, ShowTutorialStep function)
	{
		bgMask.showRect(new Vector2(2000f, 2000f), 0f, 0f);		
		bgMask.setCharElementsActive(false);
		int step = currentStep;
		yield return new WaitForSeconds(delay);
		if (currentStep == step)
		{
			function();
		}
	}
	
	
	/// <summary>
	/// After a 0.5 s full-screen cover, highlights three Discovery panels for 2 s each with touch
	/// blocked, then finishes step 1104, about 6.5 s in total.
	/// </summary>
	IEnumerator discoveryDescription()
	{
		bgMask.showRect(new Vector2(2000f, 2000f), 0f, 0f);
		yield return new WaitForSeconds(0.5f);
		bgMask.highlightRect(GameObject.Find("/UI Root Discovery(Clone)/Camera/StaminaInfo"), 0f, 0f, true);
		yield return new WaitForSeconds(2f);
		
		bgMask.highlightRect(GameObject.Find("/UI Root Discovery(Clone)/Camera/BoxInfo"), 0f, 0f, true);
		yield return new WaitForSeconds(2f);		
		
		bgMask.highlightRect(GameObject.Find("/UI Root Discovery(Clone)/Camera/SelectDiscovery"), 0f, 0f, true);
		yield return new WaitForSeconds(2f);
		finishStep(1104, true);	
	}
	
	/// <summary>
	/// Covers the screen for 2 s, highlights the box switch buttons for 2 s, shows a fixed 300 by
	/// 300 rectangle for 2 s, then finishes 1001, which leads to 1002.
	/// </summary>
	IEnumerator shopScreenDescription()
	{
		bgMask.showRect(new Vector2(2000f, 2000f), 0f, 0f);
		yield return new WaitForSeconds(2f);
		bgMask.highlightRect(GameObject.Find("MaincityElements/UI Root Shop (3D)/Shop/ShopContent(Clone)/ngui elements/SwitchButtons"), 0f, 0f, true);
		yield return new WaitForSeconds(2f);
		
		bgMask.showRect(new Rect(-95, -150, 300, 300), true);
		yield return new WaitForSeconds(2f);
		finishStep(1001, true);
	}
	
	/// <summary>
	/// Highlights the video frame and then the info frame for 2 s each with touch blocked, then
	/// finishes 210; unlike the other descriptions, it does not start with a full-screen cover.
	/// </summary>
	IEnumerator hireSceneElementsDescription()
	{
		bgMask.highlightRect(GameObject.Find("/UI Root Recruit(Clone)/Camera/Video/Frame"), 0f, 0f, true);
		yield return new WaitForSeconds(2f);
		
		bgMask.highlightRect(GameObject.Find("/UI Root Recruit(Clone)/Camera/Info/Frame"), 0f, 0f, true);
		yield return new WaitForSeconds(2f);
		finishStep(210, true);
	}
	
	
	/// <summary>
	/// Shows a 1 s full-screen cover, then the toggles and the class table for 2 s each, then
	/// finishes 702, which has no successor in stepRelations.
	/// </summary>
	IEnumerator forgeScreenElementsDescription()
	{
		bgMask.showRect(new Vector2(2000f, 2000f), 0f, 0f);
		yield return new WaitForSeconds(1f);
		bgMask.highlightRect(GameObject.Find("/UI Root PanelManager (3D)(Clone)/Camera/CombinePanel(Clone)/Chain/Hook/FramPanel/Toggles"), 0f, 0f, true);
		yield return new WaitForSeconds(2f);
		
		bgMask.highlightRect(GameObject.Find("/UI Root PanelManager (3D)(Clone)/Camera/CombinePanel(Clone)/Chain/Hook/FramPanel/ItemClass/ClassScroll View/Table"), 0f, 0f, true);
		yield return new WaitForSeconds(2f);
		finishStep(702, true);
	}

	private bool hasFinishedQuest(int questID)
	{
		// True when the new-player quest data holds an entry with this quest ID and status 4.
		return ClientDataManager.CurrNewPlayerData.m_sQuestData.Find(qd => qd.m_nQuestID == questID && qd.m_nStatus == 4) != null;
	}

	void Start()
	{
	}
	
	/// <summary>
	/// Highlights the dialog's left button with touch blocked and finishes 1202 after 2 s; because
	/// finishStep checks the step, the timer does nothing if the step has already moved on.
	/// </summary>
	void discoverUIDialog()
	{
        TrySetHighLightRect("/UI Root QuestAndTalk (3D)(Clone)/Camera/TalkBackGround/Group/LeftButton", 0f, 0f, true);
		StartCoroutine(delayedFunction(2f, delegate {
			finishStep(1202, true);
		}));
	}
	
	void discoverUIGirl()
	{
		TrySetHighLightRect("/UI Root QuestAndTalk (3D)(Clone)/Camera/TalkBackGround/Group/MiddleButton", 0f, 0f, true);
		StartCoroutine(delayedFunction(2f, delegate {
			finishStep(1203, true);
		}));
	}
	
	/// <summary>
	/// Arena steps 1205 to 1207 follow the same pattern: highlight a panel with touch blocked, then
	/// finish the step 2 s later. None of these steps has a successor in stepRelations, so each
	/// finish only hides the camera.
	/// </summary>
	void discoverArenaTeamInfo()
	{

		TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/ArenaPanel(Clone)/Chain/Hook/FunctionPanel/TeamInfo", 0f, 0f, true);
		StartCoroutine(delayedFunction(2f, delegate {
			finishStep(1205, true);
		}));
	}
	
	void discoverArenaEnemySelection()
	{
		TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/ArenaPanel(Clone)/Chain/Hook/FunctionPanel/Opponents", 0f, 0f, true);
		
		StartCoroutine(delayedFunction(2f, delegate {
			finishStep(1206, true);
		}));
	}
	
	void discoverArenaProgress()
	{
		TrySetHighLightRect("/UI Root PanelManager (3D)(Clone)/Camera/ArenaPanel(Clone)/Chain/Hook/FunctionPanel/Progress", 0f, 0f, true);
		
		StartCoroutine(delayedFunction(2f, delegate {
			finishStep(1207, true);
		}));
	}
	
	/// <summary>
	/// Mine versions of the same pattern for steps 1302 and 1303, scaled by bookScale; neither step
	/// has an entry in stepRelations.
	/// </summary>
	void discoverMineInfo()
	{
		TrySetHighLightRect("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root MineP(2D)(Clone)/MineInfo", 0f,0f,true, bookScale.x, bookScale.y);

		StartCoroutine(delayedFunction(2f, delegate {
			finishStep(1302, true);
		}));
	}
	
	void discoverMinePVP()
	{
		TrySetHighLightRect("MaincityElements/BatteleEnterPos/UI_BookPgeaManager(2D)/Camera_UI/Camera_Ground/UITexture/UI Root MineP(2D)(Clone)/PVP", 0f, 0f, true, bookScale.x, bookScale.y);

		StartCoroutine(delayedFunction(2f, delegate {
			finishStep(1303, true);
		}));
	}
}
