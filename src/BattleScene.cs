/*
 * Runs one dungeon battle in a Unity scene: it loads the battle UI, preloads every model the
 * dungeon needs, spawns the player's roles, an optional protect or base unit and each enemy wave,
 * then drives the fight through a status state machine. Start awaits InitBattleScene, which awaits
 * PreLoadAllModleInDungeon, before NormalModeInit places actors from the preloaded instances.
 * Update advances that machine through UpdateStatus, and BeginStatus performs each entry action:
 * Video or Move, then ShowTime, Fighting and End, which leads either to CameraMove and EnemyMove
 * for the next wave or to EndShow and Result. m_nowBattleIndex is a 1-based wave number that
 * indexes the per-group tables, and m_timer and Flag are reused by whichever status is current.
 * Dialogue, pause and skill freezes all pass through BeginStatus and the Suspend/Resume pair, and
 * the static Active points at the most recently awoken instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base battle controller; many branches test the runtime type of Active against other scene types
/// (Mine, WarComing, Arena, Tutorial, Discovery) to switch per-mode behaviour, and virtual members
/// let those types change init, status and dialogue handling.
/// </summary>
public class BattleScene : MonoBehaviour
{
	/// <summary>
	/// Spawn data for one enemy slot, built per wave by SetEnemyIDList; the extra rates are copied
	/// from the group and may include the server fix additions.
	/// </summary>
	public class EnemyInfo
	{
		public int id;

		public short level;

		public float extraRateHP;

		public float extraRatePA;

		public float extraRateMA;

		public float extraRatePD;

		public float extraRateMD;
	}

	/// <summary>
	/// Instances created during preload; EnemyModelList is indexed [wave - 1][slot] and
	/// MyselfModelMap is keyed by role table ID.
	/// </summary>
	public class DungeonRoleModelPreload
	{
		public GameObject EnemyBaseModel;

		public GameObject MyselfBaseModel;

		public List<List<GameObject>> EnemyModelList = new List<List<GameObject>>();

		public Dictionary<int, GameObject> MyselfModelMap = new Dictionary<int, GameObject>();

		public List<GameObject> SkillModelList = new List<GameObject>();
	}

	public enum FirstPosition
	{
		None = 0,
		Stand = 1,
		Move = 2
	}

	public enum Result
	{
		None = 0,
		Win = 1,
		Lost = 2
	}

	/// <summary>
	/// Normal order is Video or Move, ShowTime, Fighting, End, then CameraMove and EnemyMove back
	/// to ShowTime for another wave, or EndShow and Result when the run is over; Pause can
	/// interrupt any of them.
	/// </summary>
	public enum Status
	{
		None = -1,
		Video = 0,
		Move = 1,
		ShowTime = 2,
		Fighting = 3,
		Pause = 4,
		End = 5,
		CameraMove = 6,
		ChangeScene = 7,
		EnterNextScene = 8,
		EnemyMove = 9,
		EndShow = 10,
		Result = 11
	}

	/// <summary>
	/// Replaced in InitBattleScene from player data unless m_isDebugModel is set, so the inspector
	/// value only matters in debug mode.
	/// </summary>
	public int DungeonID = 1;

	/// <summary>
	/// Chest spawned on an enemy slot in battle type 4; EndShow plays its "Open" animation on a
	/// win.
	/// </summary>
	protected GameObject m_boxObj;

	[HideInInspector]
	public List<BattleTimer> m_TimerList = new List<BattleTimer>();

	/// <summary>
	/// Read only in debug mode, where each ID is created as a level-20 own role in slot order.
	/// </summary>
	public List<int> m_myselfIdList = new List<int>();

	/// <summary>
	/// Rebuilt for each wave; the list index is the enemy formation slot and null marks an empty
	/// slot.
	/// </summary>
	public List<EnemyInfo> m_enemyInfoList = new List<EnemyInfo>();

	/// <summary>
	/// Kept index-aligned with m_myselfActorList because both are appended together;
	/// DeleteSkillMonster depends on that pairing.
	/// </summary>
	[HideInInspector]
	public List<GameObject> m_myselfObjList = new List<GameObject>();

	[HideInInspector]
	public List<Actor> m_myselfActorList = new List<Actor>();

	/// <summary>
	/// Filled together with m_enemyActorList, so the two counts match; entries may be fewer than
	/// slots because empty or failed slots are skipped.
	/// </summary>
	[HideInInspector]
	public List<GameObject> m_enemyObjList = new List<GameObject>();

	[HideInInspector]
	public List<Actor> m_enemyActorList = new List<Actor>();

	public bool m_isDebugModel;

	/// <summary>
	/// Forward step along z applied to every position marker when moving to the next wave; negated
	/// when OppositeMap is set.
	/// </summary>
	public float m_battleDistance = 7.5f;

	/// <summary>
	/// How far back along z walking-in units start: own units at -z, enemies at +z, so both sides
	/// close in on their markers.
	/// </summary>
	public float m_runDistance = 6f;

	public float m_PreCSDistance = 4.5f;

	public float m_PosCDDistance = 6.5f;

	[HideInInspector]
	public Vector3 m_initCameraPos = Vector3.zero;

	[HideInInspector]
	public Vector3 m_initSpawnerPos = Vector3.zero;

	[HideInInspector]
	public int m_nowBattleIndex = 1;

	/// <summary>
	/// Own position markers indexed by formation slot; CameraMove shifts them forward each wave.
	/// </summary>
	public List<GameObject> m_battleSelfPosList = new List<GameObject>();

	public List<GameObject> m_battleEnemyPosList = new List<GameObject>();

	/// <summary>
	/// Indexed by the scene module ID of the first enemy group with data; that entry sets the
	/// starting camera and spawner position.
	/// </summary>
	public List<Transform> m_InitPos = new List<Transform>();

	[HideInInspector]
	public List<Actor> m_battleSkillMonsterList = new List<Actor>();

	/// <summary>
	/// Actor highlighted by the current press; cleared on every touch end.
	/// </summary>
	private Actor m_enemyColor;

	/// <summary>
	/// Target chosen by tapping an enemy; reset by ClearSelectEnemyData at each wave.
	/// </summary>
	private Actor m_enemySelected;

	/// <summary>
	/// True while actors are frozen; TryResume lifts it once m_totalTimer passes m_SuspendTime.
	/// </summary>
	private bool m_Suspend;

	private float m_SuspendTime;

	public string BGName = "BattleSceneBG_Normal";

	/// <summary>
	/// Number of lightmaps last installed by ChangeSceneLightmaps.
	/// </summary>
	private int indexNum = 1;

	[HideInInspector]
	public Actor EnemyStoneActor;

	[HideInInspector]
	public Actor MyselfStoneActor;

	[HideInInspector]
	public float EnemyStoneDamageReduce;

	[HideInInspector]
	public float MyselfStoneDamageReduce;

	/// <summary>
	/// One-shot guard so Move, CameraMove and EnemyMove issue their move orders only once; reset
	/// when those statuses begin.
	/// </summary>
	protected bool Flag;

	/// <summary>
	/// Recomputed each frame during movement statuses: true until some own unit is found still
	/// moving.
	/// </summary>
	protected bool SelfStatusFlag;

	protected bool EnemyStatusFlag;

	private bool OneSelfStatus;

	private bool OneEnemyStatus;

	private LightmapData[] lightDataFirst;

	private LightmapData[] lightDataSecond;

	private Color m_colorStart = Color.white;

	/// <summary>
	/// Darkened tint applied to map materials by SkillColorChangeBegin, lerped back to the stored
	/// originals afterwards.
	/// </summary>
	private Color m_colorEnd = new Color(1f, 1f, 1f, 1f);

	private float m_beginTime;

	/// <summary>
	/// Seconds of fade back to the original colors, after the hold time in m_colorGray.
	/// </summary>
	private float m_colorDuration = 0.8f;

	/// <summary>
	/// Hold time at full darkness before the fade starts; each SkillColorChangeBegin replaces it
	/// with its blackTime.
	/// </summary>
	private float m_colorGray = 0.6f;

	private bool m_isColorBegin;

	/// <summary>
	/// These three lists are parallel: original material, material actually tinted, and its color
	/// when collected by ResetMaterial.
	/// </summary>
	private List<Material> m_shareMaterialList = new List<Material>();

	private List<Material> m_tempMaterialList = new List<Material>();

	private List<Color> m_tempMaterialColor = new List<Color>();

	/// <summary>
	/// Objects tagged "MapMesh", gathered by ResetMaterial.
	/// </summary>
	private GameObject[] mapMeshGroup;

	public GameObject TeamAIPrefab;

	/// <summary>
	/// Created once on the first wave and kept for later waves; the tag on its object marks the
	/// side for GetOpposeObj.
	/// </summary>
	[HideInInspector]
	public TeamAIManager m_myselfTeamAI;

	[HideInInspector]
	public TeamAIManager m_enemyTeamAI;

	public Transform m_Spawner;

	public bool m_showHPChangeAnimation = true;

	[HideInInspector]
	public List<SkillEffectPreload> m_skillEffectObjList = new List<SkillEffectPreload>();

	[HideInInspector]
	public bool m_pause = true;

	/// <summary>
	/// Seconds spent in ShowTime before Fighting begins.
	/// </summary>
	protected float m_beginWaitTime = 0.5f;

	/// <summary>
	/// Seconds into End before dead enemies fade out, which happens only on a win with another wave
	/// left.
	/// </summary>
	protected float m_DeadEnemyFadeOutTime = 2f;

	/// <summary>
	/// Seconds spent in End before moving on to CameraMove or EndShow.
	/// </summary>
	protected float m_endWaitTime = 2.5f;

	/// <summary>
	/// Seconds spent in EndShow before Result.
	/// </summary>
	protected float m_endShowWaitTime = 1f;

	[HideInInspector]
	public bool SelfEnterScence = true;

	[HideInInspector]
	public bool EnemyEnterScence = true;

	/// <summary>
	/// Assigned at the very end of BeginStatus, after that status's entry actions have run.
	/// </summary>
	public Status m_currStatus = Status.None;

	/// <summary>
	/// Ensures the dead-enemy fade fires once per End; cleared when a wave is won.
	/// </summary>
	protected bool FadeOutBegin;

	protected DungeonRoleModelPreload PreloadModelGameObjectGroup = new DungeonRoleModelPreload();

	/// <summary>
	/// Set on a win whose End status has dialogue, to m_endWaitTime - 0.5; End starts its timer
	/// there, so with 2.5 the timer starts at 2.0 and only 0.5 s remains after the talk.
	/// </summary>
	private float m_DialoguesEndWaitTimeFix;

	public Color m_SkyColor = Color.gray;

	/// <summary>
	/// Shared elapsed time for whichever status is running; statuses that use it reset it on entry.
	/// </summary>
	protected float m_timer;

	/// <summary>
	/// Scaled game time accumulated in Update; the clock for skill freezes.
	/// </summary>
	private float m_totalTimer;

	/// <summary>
	/// Counts Update calls, not seconds; after Start resets it, the gated work first runs on the
	/// fourth frame (value 4 &gt; 3).
	/// </summary>
	private float m_totalUpdateTimer;

	protected Vector2 m_clickPos = Vector2.zero;

	[HideInInspector]
	public int m_winSteak;

	protected DungeonsData DungeonsInfo;

	/// <summary>
	/// Opening animation object, activated by the Video status and hidden when m_videoOver is set.
	/// </summary>
	public GameObject SceneAnimation;

	/// <summary>
	/// Mirrors the layout: the distance fields are negated and camera drag and angle limits are
	/// flipped.
	/// </summary>
	public bool OppositeMap;

	/// <summary>
	/// Set by SceneAnimationOver; the Video status waits on it.
	/// </summary>
	protected bool m_videoOver;

	[HideInInspector]
	public Result m_result;

	public GameObject m_BattleUI;

	[HideInInspector]
	public GameObject m_AnimationUI;

	public PostProcessBase m_PPEffect;

	public GameObject m_ProtectPos;

	public int m_ProtectID;

	public Actor m_ProtectActor;

	public GameObject m_boxEffectPrefab;

	public GameObject m_BasePos;

	public int m_BaseID;

	public Actor m_BaseActor;

	/// <summary>
	/// Mage count times MageDamageAdd, recomputed each wave by ActorDamageInfoCount.
	/// </summary>
	public float m_myselfMageDamageRise;

	public float m_enemyMageDamageRise;

	public EnemyGroupData m_currEnemyGroupInfo;

	/// <summary>
	/// Status whose entry was deferred for dialogue; talkComplete begins it.
	/// </summary>
	private Status tempStatus_dialogue = Status.None;

	/// <summary>
	/// True while a dialogue panel is up, which stops checkDialogue from starting another one.
	/// </summary>
	private bool talking;

	public Status tempStatus_Pause = Status.None;

	/// <summary>
	/// Status saved by suspend so resume can re-enter it.
	/// </summary>
	private Status prePauseStatus;

	private readonly List<bool> isRoleCloseToPosList = new List<bool>();

	/// <summary>
	/// Last instance that ran Awake; most members and other scene types reach the battle through
	/// it.
	/// </summary>
	public static BattleScene Active = null;

	/// <summary>
	/// Static, so it outlives the scene; scene names whose opening animation has already played.
	/// </summary>
	public static List<string> m_SceneAnimationList = new List<string>();

	/// <summary>
	/// Hook run in Start after the first wave has been set up.
	/// </summary>
	protected virtual void InitFinished()
	{
	}

	/// <summary>
	/// Hook run every gated frame, suspended or not.
	/// </summary>
	protected virtual void SpecialBattleUpdate()
	{
	}

	/// <summary>
	/// Awake runs before any Start, so Active is already set when InitBattleScene tests its type.
	/// </summary>
	private void Awake()
	{
		Active = this;
		GlobalFunction.ResetCreatedSkeleton();
		LoadScene.disableLoadingListener();
	}

	/// <summary>
	/// Awaits full init and preload before spawning anything, so NormalModeInit always finds its
	/// preloaded instances.
	/// </summary>
	private IEnumerator Start()
	{
		yield return StartCoroutine(InitBattleScene());
		// These modes use fixed dungeon records that replace the one loaded in InitBattleScene.
		if (Active is BattleSceneMine)
		{
			DungeonsInfo = DataTables.GetDungeonsData(101);
		}
		if (Active is BattleSceneWarComing)
		{
			DungeonsInfo = DataTables.GetDungeonsData(50001);
		}
		// Without a dungeon record nothing is spawned and the status stays None.
		if (DungeonsInfo == null)
		{
			yield break;
		}
		NormalModeInit();
		// Restarts the frame gate so Update's battle logic waits a few frames after setup.
		m_totalUpdateTimer = 0f;
		InitFinished();
		ResetMaterial();
		InstanceTextLabel();
		preloadActorsFinished();
		Actor.shouldReduceRoleCD = true;
		Camera.main.backgroundColor = m_SkyColor;
	}

	/// <summary>
	/// Builds the UI, settles DungeonID, preloads every model, mirrors distances if needed and
	/// positions the camera rig; Start relies on all of this being done before NormalModeInit.
	/// </summary>
	public virtual IEnumerator InitBattleScene()
	{
		m_boxEffectPrefab = (GameObject)Resources.Load("Effect/Particles/BoxOpenEffect");
		GameObject mountainPrefab;
		if (Active is BattleSceneTutorial)
		{
			mountainPrefab = Resources.Load<GameObject>("UI/UIRoot/BattleScene/UI Root Mountain Tutorial(2D)");
		}
		else
		{
			mountainPrefab = Resources.Load<GameObject>("UI/UIRoot/BattleScene/UI Root Mountain (2D)");
		}
		if (mountainPrefab != null)
		{
			m_BattleUI = UnityEngine.Object.Instantiate(mountainPrefab, Vector3.zero * 100f, Quaternion.identity) as GameObject;
		}
		// The result screen is created hidden and handed to the mountain UI, which shows it later.
		GameObject resultPrefab = Resources.Load<GameObject>("UI/UIRoot/UI Root Result");
		if (resultPrefab != null)
		{
			GameObject resultUI = UnityEngine.Object.Instantiate(resultPrefab, Vector3.zero * 100f, Quaternion.identity) as GameObject;
			if (resultUI != null)
			{
				m_BattleUI.GetComponent<UIMountain>().UIRootResult = resultUI;
				resultUI.SetActive(false);
			}
		}
		// Tutorial scenes hide the boss health bar and look up their name panel under the tutorial
		// UI root by path.
		if (Active is BattleSceneTutorial)
		{
			BattleSceneTutorial tutScene = Active as BattleSceneTutorial;
			UIMountain.Active.BossBloodCurrent.SetActive(false);
			UIMountain.Active.shouldShowBossHealthBar = false;
			tutScene.nameSetter = GameObject.Find("/UI Root Mountain Tutorial(2D)(Clone)/Camera/NamePanel");
			tutScene.getCameras();
		}
		// DungeonID source in priority order: trial or challenge, professional challenge, social
		// delegate, then the ordinary current dungeon.
		if (!m_isDebugModel)
		{
			if (ClientDataManager.CurrNewPlayerData.m_fromTrialToBattle || ClientDataManager.CurrNewPlayerData.m_fromChallengeToBattle)
			{
				DungeonID = ClientDataManager.CurrNewPlayerData.m_markTrialDungeonID;
			}
			else if (ClientDataManager.CurrNewPlayerData.m_IsProfessionalChallage)
			{
				DungeonID = ClientDataManager.CurrNewPlayerData.m_GuildProfessionalInstanceID;
			}
			else if (ClientDataManager.CurrNewPlayerData.m_fromSocialDelegateToBattle)
			{
				DungeonID = ClientDataManager.CurrNewPlayerData.m_dungeonID;
			}
			else
			{
				DungeonID = ClientDataManager.CurrNewPlayerData.DungeonID;
			}
		}
		DungeonsInfo = DataTables.GetDungeonsData(DungeonID);
		// Must complete first: it fills EnemyModelList, MyselfModelMap and the protect or base
		// model, and sets m_ProtectPos.
		yield return StartCoroutine(PreLoadAllModleInDungeon());
		// Negating the four distances turns every later z offset around, e.g. 7.5 becomes -7.5 for
		// each wave step.
		if (OppositeMap)
		{
			m_battleDistance = 0f - m_battleDistance;
			m_runDistance = 0f - m_runDistance;
			m_PreCSDistance = 0f - m_PreCSDistance;
			m_PosCDDistance = 0f - m_PosCDDistance;
		}
		if (DungeonsInfo != null)
		{
			// Only the first group with table data positions the rig; the loop breaks after it
			// whether or not its module ID was in range.
			for (int i = 0; i < DungeonsInfo.m_GroupCount; i++)
			{
				int GroupID = DungeonsInfo.m_EnemyGroupList[i];
				EnemyGroupData EnemyGroupInfo = DataTables.GetEnemyGroupData(GroupID);
				if (EnemyGroupInfo != null)
				{
					int initPosID = 0;
					initPosID = EnemyGroupInfo.m_SceneModuleID;
					// An out-of-range module ID leaves the camera group and spawner where the
					// scene placed them.
					if (initPosID < m_InitPos.Count)
					{
						CameraControl.Active.CameraGroup.transform.position = m_InitPos[initPosID].position;
						m_Spawner.position = m_InitPos[initPosID].position;
					}
					break;
				}
			}
		}
		// Battle type 2 takes the base marker from a child of the spawner, after the spawner has
		// been moved.
		if (DungeonsInfo != null && DungeonsInfo.m_BattleType == 2)
		{
			m_BasePos = m_Spawner.transform.FindChild("battleSelfBase").gameObject;
		}
		if (UIMountain.Active)
		{
			UIMountain.Active.InitUIMountain();
		}
	}

	/// <summary>
	/// Turns a held drag into camera motion: sliding the camera along local z for battle types 2
	/// and 6, otherwise rolling the camera group within a narrow band. m_clickPos is reset to the
	/// current point after each applied step, so motion follows the per-frame drag, not the total
	/// from the press.
	/// </summary>
	public virtual void UpdateCameraRotate(float deltaTime)
	{
		// No camera control during the video, in the listed modes, or when the dungeon uses camera
		// type 1.
		if (m_currStatus == BattleScene.Status.Video || Active is BattleSceneMine || Active is BattleSceneWarComing || Active is BattleSceneArena || DungeonsInfo.m_CameraType == 1)
		{
			return;
		}
		if (GameInput.OnPressed(0))
		{
			m_clickPos = GameInput.GetMousePoint(0);
		}
		if (GameInput.OnHeld(0))
		{
			float rotateSpeed = 2f;
			Vector2 mousePoint = GameInput.GetMousePoint(0);
			float dragDistance = Vector2.Distance(m_clickPos, mousePoint);
			// Horizontal drag moves the camera 0.01 units per pixel; e.g. 50 px to the right gives
			// -0.5 on a normal map and +0.5 on a mirrored one, then z is kept within -2..2.
			if (DungeonsInfo.m_BattleType == 2)
			{
				float dragX = mousePoint.x - m_clickPos.x;
				float moveFactor = 0.01f;
				Vector3 localPosition = CameraControl.Active.GetComponent<Camera>().transform.localPosition;
				if (dragDistance > 0f)
				{
					float offset = 0f;
					offset = ((!OppositeMap) ? ((0f - dragX) * moveFactor) : (dragX * moveFactor));
					float newZ = localPosition.z + offset;
					if (newZ > 2f)
					{
						newZ = 2f;
					}
					if (newZ < -2f)
					{
						newZ = -2f;
					}
					CameraControl.Active.GetComponent<Camera>().transform.localPosition = new Vector3(localPosition.x, localPosition.y, newZ);
					m_clickPos = mousePoint;
				}
			}
			else if (DungeonsInfo.m_BattleType == 6)
			{
				float dragX2 = mousePoint.x - m_clickPos.x;
				float moveFactor2 = 0.01f;
				Vector3 localPosition2 = CameraControl.Active.GetComponent<Camera>().transform.localPosition;
				if (dragDistance > 0f)
				{
					float offset2 = 0f;
					offset2 = ((!OppositeMap) ? ((0f - dragX2) * moveFactor2) : (dragX2 * moveFactor2));
					float newZ2 = localPosition2.z + offset2;
					if (newZ2 > 2f)
					{
						newZ2 = 2f;
					}
					// Battle type 6 allows a longer track, -16..2.
					if (newZ2 < -16f)
					{
						newZ2 = -16f;
					}
					CameraControl.Active.GetComponent<Camera>().transform.localPosition = new Vector3(localPosition2.x, localPosition2.y, newZ2);
					m_clickPos = mousePoint;
				}
			}
			else
			{
				// Roll step is dragDistance * deltaTime * 2, its sign set by whether the pointer
				// moved up; e.g. 100 px up at deltaTime 0.02 on a normal map gives -4 degrees, and
				// each step is clamped to ±20.
				Vector3 localEulerAngles = CameraControl.Active.CameraGroup.transform.localEulerAngles;
				if (dragDistance > 0f)
				{
					float angleDelta = 0f;
					angleDelta = ((!OppositeMap) ? ((!(m_clickPos.y < mousePoint.y)) ? (dragDistance * deltaTime * rotateSpeed) : ((0f - dragDistance) * deltaTime * rotateSpeed)) : ((!(m_clickPos.y < mousePoint.y)) ? ((0f - dragDistance) * deltaTime * rotateSpeed) : (dragDistance * deltaTime * rotateSpeed)));
					if (angleDelta > 20f)
					{
						angleDelta = 20f;
					}
					if (angleDelta < -20f)
					{
						angleDelta = -20f;
					}
					float newAngle = localEulerAngles.z + angleDelta;
					// Normalises to 0..360, e.g. -3 becomes 357.
					newAngle = ((!(newAngle < 0f)) ? (newAngle % 360f) : ((newAngle %= 360f) + 360f));
					if (OppositeMap)
					{
						// Mirrored maps allow only 340..360 or 0: values in [180,340) snap to 340
						// and values in (0,180) snap to 0.
						if (newAngle >= 180f && newAngle < 340f)
						{
							newAngle = 340f;
						}
						if (newAngle > 0f && newAngle < 180f)
						{
							newAngle = 0f;
						}
					}
					else
					{
						// Normal maps allow 0..20: values in (20,180) snap to 20 and anything past
						// 180 (such as 357) snaps back to 0.
						if (newAngle > 20f && newAngle < 180f)
						{
							newAngle = 20f;
						}
						if (newAngle < 0f || newAngle > 180f)
						{
							newAngle = 0f;
						}
					}
					CameraControl.Active.CameraGroup.transform.localEulerAngles = new Vector3(localEulerAngles.x, localEulerAngles.y, newAngle);
					m_clickPos = mousePoint;
				}
			}
		}
	}

	/// <summary>
	/// Every frame: accumulate time, handle camera drag, and count frames; all other battle logic
	/// waits for the frame gate.
	/// </summary>
	private void Update()
	{
		m_totalTimer += Time.deltaTime;
		UpdateCameraRotate(Time.deltaTime);
		m_totalUpdateTimer += 1f;
		if (m_totalUpdateTimer > 3f)
		{
			// Checked before the status update so an expired skill freeze lifts in the same frame.
			TryResume();
			if (!m_Suspend)
			{
				// Timers and the status machine stop while suspended; map tint, input and the
				// subclass hook keep running.
				UpdateTimer();
				UpdateStatus();
			}
			UpdateMapColor();
			UpdateInput();
			SpecialBattleUpdate();
		}
	}

	private void ChangeToDay()
	{
		LightmapSettings.lightmaps = lightDataFirst;
	}

	private void ChangeToNight()
	{
		LightmapSettings.lightmaps = lightDataSecond;
	}

	/// <summary>
	/// Installs one lightmap per texture using the far slot only; a null array keeps the current
	/// set and an empty array installs none.
	/// </summary>
	public void ChangeSceneLightmaps(Texture2D[] LightTexture)
	{
		if (LightTexture == null)
		{
			return;
		}
		indexNum = LightTexture.Length;
		LightmapData[] array = new LightmapData[indexNum];
		for (int i = 0; i < indexNum; i++)
		{
			LightmapData lightmapData = new LightmapData();
			lightmapData.lightmapFar = LightTexture[i];
			array[i] = lightmapData;
		}
		LightmapSettings.lightmaps = array;
	}

	/// <summary>
	/// Order matters: the enemy appear type and enemy list are read for the current
	/// m_nowBattleIndex, while own-unit entry is decided only on the first wave.
	/// </summary>
	public void TestDataInit()
	{
		if (m_nowBattleIndex == 1)
		{
			SetSelfEnterScence();
		}
		SetEnemyEnterScence();
		SetEnemyIDList();
	}

	/// <summary>
	/// Fight length in seconds comes from the first dungeon value whatever the battle type.
	/// </summary>
	public int GetFightSeconds()
	{
		int result = 0;
		if (DungeonsInfo.m_BattleType == 0)
		{
			result = DungeonsInfo.m_ValueList[0];
		}
		else
		{
			result = DungeonsInfo.m_ValueList[0];
		}
		return result;
	}

	/// <summary>
	/// Spawns one wave from the preloaded instances. On wave 1 (from Start) it also places own
	/// roles, the protect and base units and creates both team AIs; on later waves (from
	/// CameraMove, after the index has been incremented) it only replaces the enemy side.
	/// </summary>
	public virtual void NormalModeInit()
	{
		// Damage counters are cleared with the flag set only on the first wave.
		GlobalFunction.clearDamageCounts(m_nowBattleIndex == 1);
		int fightTimeSec = 0;
		fightTimeSec = GetFightSeconds();
		m_BattleUI.GetComponent<UIMountain>().SetFightTime(fightTimeSec);
		TestDataInit();
		ClearSelectEnemyData();
		// Own roles are spawned once and carried through later waves.
		if (m_nowBattleIndex == 1)
		{
			if (!m_isDebugModel)
			{
				ClientDefine.S_Formation curFormation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
				if (curFormation != null)
				{
					// Counts every formation entry, null ones included, so an empty slot still
					// uses up its marker; slots follow the dictionary's enumeration order.
					int formationPos = 0;
					foreach (ClientDefine.S_Role role in curFormation.unitMap.Values)
					{
						if (role != null)
						{
							ClientDataManager.CurrNewPlayerData.CalRoleRunTime(role);
							role.m_rData.m_battlePos = formationPos;
							GameObject roleObj = GetMyselfModleObjInPreload(role.m_tableID);
							// Warp puts the agent on its marker, then a second warp pulls it back
							// by m_runDistance when it is to walk in.
							roleObj.GetComponent<NavMeshAgent>().Warp(m_battleSelfPosList[formationPos].transform.position);
							if (SelfEnterScence)
							{
								roleObj.GetComponent<NavMeshAgent>().Warp(new Vector3(roleObj.transform.position.x, roleObj.transform.position.y, roleObj.transform.position.z - m_runDistance));
							}
							roleObj.transform.rotation = m_battleSelfPosList[formationPos].transform.rotation;
							GlobalFunction.SetAllLayer(roleObj, Global.LAYER_MYSELF);
							roleObj.tag = "Myself";
							Actor roleActor = roleObj.GetComponent<Actor>();
							m_myselfObjList.Add(roleObj);
							roleActor.Init(role);
							roleActor.m_indexInFormation = formationPos;
							// Position in m_myselfObjList, which is the same index as in
							// m_myselfActorList.
							roleActor.m_indexInStorage = m_myselfObjList.IndexOf(roleObj);
							m_myselfActorList.Add(roleActor);
							roleActor.initManagers();
						}
						formationPos++;
					}
				}
			}
			else
			{
				// Debug roles are created at level 20 in m_myselfIdList order and placed by
				// transform rather than by Warp.
				for (int i = 0; i < m_myselfIdList.Count; i++)
				{
					ClientDefine.S_Role s_Role = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_myselfIdList[i], 20, false);
					if (s_Role != null)
					{
						ClientDataManager.CurrNewPlayerData.CalRoleRunTime(s_Role);
						s_Role.m_rData.m_battlePos = i;
						GameObject myselfModleObjInPreload2 = GetMyselfModleObjInPreload(s_Role.m_tableID);
						if (SelfEnterScence)
						{
							myselfModleObjInPreload2.transform.position = m_battleSelfPosList[i].transform.position;
							myselfModleObjInPreload2.transform.position = new Vector3(myselfModleObjInPreload2.transform.position.x, myselfModleObjInPreload2.transform.position.y, myselfModleObjInPreload2.transform.position.z - m_runDistance);
						}
						else
						{
							myselfModleObjInPreload2.transform.position = m_battleSelfPosList[i].transform.position;
						}
						myselfModleObjInPreload2.transform.rotation = m_battleSelfPosList[i].transform.rotation;
						GlobalFunction.SetAllLayer(myselfModleObjInPreload2, Global.LAYER_MYSELF);
						myselfModleObjInPreload2.tag = "Myself";
						Actor component2 = myselfModleObjInPreload2.GetComponent<Actor>();
						m_myselfObjList.Add(myselfModleObjInPreload2);
						component2.Init(s_Role);
						component2.m_indexInFormation = i;
						component2.m_indexInStorage = m_myselfObjList.IndexOf(myselfModleObjInPreload2);
						m_myselfActorList.Add(component2);
						component2.initManagers();
						// The agent was moved by transform; disabling and re-enabling it makes it
						// pick up that new position.
						component2.GetComponent<NavMeshAgent>().enabled = false;
						component2.GetComponent<NavMeshAgent>().enabled = true;
					}
				}
			}
			// Protect unit level: 1 in debug mode, otherwise the third dungeon value.
			short level = 1;
			if (!m_isDebugModel)
			{
				level = (short)DungeonsInfo.m_ValueList[2];
			}
			ClientDefine.S_Role s_Role2 = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_ProtectID, level, false);
			if (s_Role2 != null)
			{
				ClientDataManager.CurrNewPlayerData.CalRoleRunTime(s_Role2);
				// Protect and base both use the single preloaded MyselfBaseModel; preload fills it
				// with whichever of the two the battle type needs.
				GameObject myselfBaseModel = PreloadModelGameObjectGroup.MyselfBaseModel;
				myselfBaseModel.transform.position = m_ProtectPos.transform.position;
				myselfBaseModel.transform.rotation = m_ProtectPos.transform.rotation;
				if (SelfEnterScence)
				{
					myselfBaseModel.transform.position = new Vector3(myselfBaseModel.transform.position.x, myselfBaseModel.transform.position.y, myselfBaseModel.transform.position.z - m_runDistance);
				}
				if (myselfBaseModel.GetComponent<NavMeshAgent>() != null)
				{
					myselfBaseModel.GetComponent<NavMeshAgent>().Warp(myselfBaseModel.transform.position);
				}
				GlobalFunction.SetAllLayer(myselfBaseModel, Global.LAYER_MYSELF);
				myselfBaseModel.tag = "Myself";
				m_ProtectActor = myselfBaseModel.GetComponent<Actor>();
				m_ProtectActor.Init(s_Role2);
				m_ProtectActor.initManagers();
				// Has the protect actor run its manual-skill check every second, starting one
				// second in.
				m_ProtectActor.InvokeRepeating("protectorCheckManualSkill", 1f, 1f);
			}
			if (DungeonsInfo.m_BattleType == 2)
			{
				short level2 = 1;
				if (!m_isDebugModel)
				{
					level2 = (short)DungeonsInfo.m_ValueList[2];
				}
				ClientDefine.S_Role s_Role3 = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_BaseID, level2, false);
				if (s_Role3 != null)
				{
					ClientDataManager.CurrNewPlayerData.CalRoleRunTime(s_Role3);
					GameObject myselfBaseModel2 = PreloadModelGameObjectGroup.MyselfBaseModel;
					myselfBaseModel2.transform.position = m_BasePos.transform.position;
					myselfBaseModel2.transform.rotation = m_BasePos.transform.rotation;
					GlobalFunction.SetAllLayer(myselfBaseModel2, Global.LAYER_MYSELF);
					myselfBaseModel2.tag = "Myself";
					m_BaseActor = myselfBaseModel2.GetComponent<Actor>();
					m_BaseActor.Init(s_Role3);
				}
			}
		}
		// Later waves get fresh enemy lists, so the previous wave's actors are no longer in them.
		if (m_nowBattleIndex > 1)
		{
			m_enemyObjList = new List<GameObject>();
			m_enemyActorList = new List<Actor>();
		}
		// j is the formation slot; empty info or a missing model skips the slot, so
		// m_indexInFormation, not the list position, is what links an actor to its marker.
		for (int j = 0; j < m_enemyInfoList.Count; j++)
		{
			if (m_enemyInfoList[j] == null)
			{
				continue;
			}
			GameObject enemyModleObjInPreload = GetEnemyModleObjInPreload(j);
			if (enemyModleObjInPreload == null)
			{
				continue;
			}
			ClientDefine.S_Role s_Role4 = ClientDataManager.CurrNewPlayerData.CreateNewRole(m_enemyInfoList[j].id, m_enemyInfoList[j].level, true);
			if (s_Role4 == null)
			{
				Debug.LogError(m_enemyInfoList[j].id + " roleData can not be found");
				continue;
			}
			// Battle type 4 puts a gold chest, scaled 7.5, under the enemy's marker.
			if (DungeonsInfo != null && DungeonsInfo.m_BattleType == 4)
			{
				GameObject gameObject = null;
				gameObject = (GameObject)Resources.Load("ScenePrefab/Discovery/TB_cell_boxGold");
				if (gameObject != null)
				{
					m_boxObj = UnityEngine.Object.Instantiate(gameObject);
					m_boxObj.transform.localScale = new Vector3(7.5f, 7.5f, 7.5f);
					m_boxObj.transform.parent = m_battleEnemyPosList[j].transform;
					m_boxObj.transform.localPosition = Vector3.zero;
					m_boxObj.transform.localEulerAngles = Vector3.zero;
				}
				enemyModleObjInPreload.transform.localEulerAngles = Vector3.zero;
			}
			enemyModleObjInPreload.SetActive(true);
			enemyModleObjInPreload.transform.rotation = m_battleEnemyPosList[j].transform.rotation;
			enemyModleObjInPreload.name += "_Enemy";
			enemyModleObjInPreload.GetComponent<NavMeshAgent>().Warp(m_battleEnemyPosList[j].transform.position);
			if (EnemyEnterScence)
			{
				// Enemies that walk in start m_runDistance further along +z, opposite to own
				// units.
				enemyModleObjInPreload.GetComponent<NavMeshAgent>().Warp(new Vector3(enemyModleObjInPreload.transform.position.x, enemyModleObjInPreload.transform.position.y, enemyModleObjInPreload.transform.position.z + m_runDistance));
			}
			GlobalFunction.SetAllLayer(enemyModleObjInPreload, Global.LAYER_ENEMY);
			enemyModleObjInPreload.tag = "Enemy";
			Actor component3 = enemyModleObjInPreload.GetComponent<Actor>();
			m_enemyObjList.Add(enemyModleObjInPreload);
			component3.Init(s_Role4);
			component3.m_indexInFormation = j;
			component3.m_indexInStorage = m_enemyObjList.IndexOf(enemyModleObjInPreload);
			component3.initManagers();
			m_enemyActorList.Add(component3);
		}
		// Both team AIs are created on wave 1 and parented here; the enemy one is refilled with
		// each new wave's members below.
		if (m_nowBattleIndex == 1)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate(TeamAIPrefab);
			gameObject2.transform.parent = base.transform;
			gameObject2.tag = "Enemy";
			m_enemyTeamAI = gameObject2.GetComponent<TeamAIManager>();
		}
		m_enemyTeamAI.InitMemberList(m_enemyObjList);
		if (m_nowBattleIndex == 1)
		{
			GameObject gameObject3 = UnityEngine.Object.Instantiate(TeamAIPrefab);
			gameObject3.transform.parent = base.transform;
			gameObject3.tag = "Myself";
			m_myselfTeamAI = gameObject3.GetComponent<TeamAIManager>();
			m_myselfTeamAI.InitMemberList(m_myselfObjList);
			if (m_ProtectActor != null)
			{
				m_myselfTeamAI.m_protectMember = m_ProtectActor.gameObject;
			}
			ClientDefine.S_Instance currInstance = ClientDataManager.CurrNewPlayerData.GetCurrInstance();
			// Video plays only when an animation exists and this scene name is being seen for the
			// first time; the check records the name as a side effect.
			if (SceneAnimation != null && IsFirstTimeDisplayAnimation(Application.loadedLevelName))
			{
				BeginStatus(Status.Video);
			}
			else
			{
				BeginStatus(Status.Move);
			}
		}
		if (m_BaseActor != null)
		{
			m_enemyTeamAI.m_baseTarget = m_BaseActor.gameObject;
		}
		// Later waves clear the own team's queued team skills.
		if (m_nowBattleIndex > 1)
		{
			m_myselfTeamAI.ResetTeamSkillCastList();
		}
		if (DungeonsInfo.m_BattleType == 3)
		{
			if (m_ProtectActor != null)
			{
				UIMountain.Active.m_protectActor = m_ProtectActor;
			}
		}
		else if (DungeonsInfo.m_BattleType == 2 && m_BaseActor != null)
		{
			UIMountain.Active.m_baseActor = m_BaseActor;
		}
		// Mage bonuses are recounted because the enemy side has changed.
		ActorDamageInfoCount();
	}

	/// <summary>
	/// Counts actors whose table ID lies strictly inside 3000000..4000000 or 9030000..9040000 on
	/// each side; e.g. 2 such own actors with MageDamageAdd 0.05 give an own rise of 0.1.
	/// </summary>
	protected virtual void ActorDamageInfoCount()
	{
		int myselfMageCount = 0;
		int enemyMageCount = 0;
		for (int i = 0; i < m_myselfActorList.Count; i++)
		{
			if (m_myselfActorList[i] == null || m_myselfActorList[i].m_roleData == null)
			{
				continue;
			}
			if (m_myselfActorList[i].m_roleData.m_tableID > 3000000 && m_myselfActorList[i].m_roleData.m_tableID < 4000000)
			{
				myselfMageCount++;
			}
			else if (m_myselfActorList[i].m_roleData.m_tableID > 9030000 && m_myselfActorList[i].m_roleData.m_tableID < 9040000)
			{
				myselfMageCount++;
			}
		}
		for (int j = 0; j < m_enemyActorList.Count; j++)
		{
			if (m_enemyActorList[j] == null || m_enemyActorList[j].m_roleData == null)
			{
				continue;
			}
			if (m_enemyActorList[j].m_roleData.m_tableID > 3000000 && m_enemyActorList[j].m_roleData.m_tableID < 4000000)
			{
				enemyMageCount++;
			}
			else if (m_enemyActorList[j].m_roleData.m_tableID > 9030000 && m_enemyActorList[j].m_roleData.m_tableID < 9040000)
			{
				enemyMageCount++;
			}
		}
		m_myselfMageDamageRise = (float)myselfMageCount * ClientDataManager.CurrNewPlayerData.MageDamageAdd;
		m_enemyMageDamageRise = (float)enemyMageCount * ClientDataManager.CurrNewPlayerData.MageDamageAdd;
	}

	/// <summary>
	/// Hook run last in Start; by default it just removes the loading mask.
	/// </summary>
	protected virtual void preloadActorsFinished()
	{
		LoadScene.hideLoadingMask();
	}

	/// <summary>
	/// Registers a load whose callback writes into list[index], so the caller must already have
	/// added that slot. Instances are parked inactive at y = 100 until NormalModeInit activates
	/// them; a failed load leaves the slot null and that enemy is skipped.
	/// </summary>
	protected virtual void PreloadEnemyWrapper(Preloader loader, int id, string prefab, List<GameObject> list, int index)
	{
		loader.AddLoader(id, prefab, delegate(GameObject _prefab)
		{
			if (_prefab == null)
			{
				Debug.LogError(prefab + " load failed");
			}
			else
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(_prefab);
				gameObject.transform.position = new Vector3(0f, 100f, 0f);
				gameObject.SetActive(false);
				list[index] = gameObject;
			}
		});
	}

	/// <summary>
	/// Keyed by role table ID, so a second role with the same ID replaces the first instance. The
	/// instance is left active where instantiated until NormalModeInit warps it.
	/// </summary>
	protected void PreloadSelfMapWrapper(Preloader loader, int id, string prefab, int tid)
	{
		loader.AddLoader(id, prefab, delegate(GameObject _prefab)
		{
			if (_prefab == null)
			{
				Debug.LogError(prefab + " load failed");
			}
			else
			{
				GameObject value = UnityEngine.Object.Instantiate(_prefab);
				PreloadModelGameObjectGroup.MyselfModelMap[tid] = value;
			}
		});
	}

	/// <summary>
	/// Last completed load wins the single MyselfBaseModel slot; parked at y = 100.
	/// </summary>
	protected void PreloadSelfBaseWrapper(Preloader loader, int id, string prefab)
	{
		loader.AddLoader(id, prefab, delegate(GameObject _prefab)
		{
			if (_prefab == null)
			{
				Debug.LogError(prefab + " load failed");
			}
			else
			{
				GameObject gameObject = UnityEngine.Object.Instantiate(_prefab);
				gameObject.transform.position = new Vector3(0f, 100f, 0f);
				PreloadModelGameObjectGroup.MyselfBaseModel = gameObject;
			}
		});
	}

	/// <summary>
	/// Registers every load the dungeon needs, then waits for all of them. EnemyModelList gets one
	/// list per group in group order, with exactly one entry per ID in the group, so slot numbers
	/// match m_enemyInfoList for that wave.
	/// </summary>
	protected virtual IEnumerator PreLoadAllModleInDungeon()
	{
		FxPool.enteredBattle(DungeonsInfo.m_BattleType);
		Preloader preloader = new Preloader();
		for (int j = 0; j < DungeonsInfo.m_GroupCount; j++)
		{
			List<GameObject> ModleList = new List<GameObject>();
			int GroupID = 1;
			GroupID = DungeonsInfo.m_EnemyGroupList[j];
			EnemyGroupData EnemyGroupInfo = DataTables.GetEnemyGroupData(GroupID);
			if (EnemyGroupInfo != null)
			{
				for (int i = 0; i < EnemyGroupInfo.m_IDList.Count; i++)
				{
					int id = EnemyGroupInfo.m_IDList[i];
					// IDs of 0 or less keep an empty slot so later slots keep their indices.
					if (id > 0)
					{
						BaseAttributeData bData = DataTables.GetBaseAttributeData(id);
						ModleList.Add(null);
						PreloadEnemyWrapper(preloader, id, bData.m_Prefab, ModleList, i);
					}
					else
					{
						ModleList.Add(null);
					}
				}
			}
			PreloadModelGameObjectGroup.EnemyModelList.Add(ModleList);
		}
		// First empty formation slot, where the protect unit stands; in debug mode it is the slot
		// right after the debug roles, e.g. 3 IDs give slot 3.
		int firstEmptyPos = -1;
		if (m_isDebugModel)
		{
			for (int i = 0; i < m_myselfIdList.Count; i++)
			{
				BaseAttributeData bData2 = DataTables.GetBaseAttributeData(m_myselfIdList[i]);
				PreloadSelfMapWrapper(preloader, m_myselfIdList[i], bData2.m_Prefab, bData2.m_ID);
			}
			firstEmptyPos = m_myselfIdList.Count;
		}
		else
		{
			ClientDefine.S_Formation curFormation = ClientDataManager.CurrNewPlayerData.GetCurrFormation();
			if (curFormation != null)
			{
				foreach (KeyValuePair<int, ClientDefine.S_Role> formationItem in curFormation.unitMap)
				{
					ClientDefine.S_Role roleData = formationItem.Value;
					if (roleData == null)
					{
						if (firstEmptyPos < 0)
						{
							firstEmptyPos = formationItem.Key;
						}
					}
					else
					{
						PreloadSelfMapWrapper(preloader, roleData.m_data.m_ID, roleData.m_data.m_Prefab, (int)roleData.m_tableID);
					}
				}
			}
		}
		// Outside debug mode, dungeon types 3, 0 and 1 take the protect unit ID from the second
		// dungeon value; otherwise the inspector value stays.
		if (!m_isDebugModel && (DungeonsInfo.m_Type == 3 || DungeonsInfo.m_Type == 0 || DungeonsInfo.m_Type == 1))
		{
			m_ProtectID = DungeonsInfo.m_ValueList[1];
		}
		// Battle types 0, 1 and 3 preload the protect unit and give it the empty slot's marker;
		// type 2 preloads a base instead; types 1 and 5 also warm up extra effects.
		if (DungeonsInfo.m_BattleType == 0)
		{
			if (m_ProtectID > 0)
			{
				BaseAttributeData bData3 = DataTables.GetBaseAttributeData(m_ProtectID);
				PreloadSelfBaseWrapper(preloader, m_ProtectID, bData3.m_Prefab);
				if (firstEmptyPos >= 0)
				{
					m_ProtectPos = m_battleSelfPosList[firstEmptyPos];
				}
			}
		}
		else if (DungeonsInfo.m_BattleType == 1)
		{
			if (DungeonsInfo.m_ID == 306)
			{
				FxPool.preloadSkeletonKingFx();
			}
			if (m_ProtectID > 0)
			{
				BaseAttributeData bData4 = DataTables.GetBaseAttributeData(m_ProtectID);
				PreloadSelfBaseWrapper(preloader, m_ProtectID, bData4.m_Prefab);
				if (firstEmptyPos >= 0)
				{
					m_ProtectPos = m_battleSelfPosList[firstEmptyPos];
				}
			}
		}
		else if (DungeonsInfo.m_BattleType == 2)
		{
			m_BaseID = DungeonsInfo.m_ValueList[1];
			if (m_BaseID > 0)
			{
				BaseAttributeData bData5 = DataTables.GetBaseAttributeData(m_BaseID);
				PreloadSelfBaseWrapper(preloader, m_BaseID, bData5.m_Prefab);
			}
		}
		else if (DungeonsInfo.m_BattleType == 3)
		{
			if (m_ProtectID > 0)
			{
				BaseAttributeData bData6 = DataTables.GetBaseAttributeData(m_ProtectID);
				PreloadSelfBaseWrapper(preloader, m_ProtectID, bData6.m_Prefab);
				if (firstEmptyPos >= 0)
				{
					m_ProtectPos = m_battleSelfPosList[firstEmptyPos];
				}
			}
		}
		else if (DungeonsInfo.m_BattleType == 5)
		{
			FxPool.preloadSkeletonKingFx();
		}
		// All load callbacks have run once this returns, so the preload lists are complete.
		yield return StartCoroutine(preloader.wait());
	}

	/// <summary>
	/// Dictionary indexing throws KeyNotFoundException when the role's model was not preloaded.
	/// </summary>
	protected GameObject GetMyselfModleObjInPreload(int tableID)
	{
		return PreloadModelGameObjectGroup.MyselfModelMap[tableID];
	}

	/// <summary>
	/// Looks up the current wave's slot; returns null for an empty slot.
	/// </summary>
	protected GameObject GetEnemyModleObjInPreload(int id)
	{
		if (PreloadModelGameObjectGroup.EnemyModelList[m_nowBattleIndex - 1] != null && PreloadModelGameObjectGroup.EnemyModelList[m_nowBattleIndex - 1][id] != null)
		{
			return PreloadModelGameObjectGroup.EnemyModelList[m_nowBattleIndex - 1][id];
		}
		return null;
	}

	/// <summary>
	/// Enter type 0 means own units start on their markers; any other value means they walk in.
	/// </summary>
	private void SetSelfEnterScence()
	{
		if (DungeonsInfo.m_EnterType == 0)
		{
			SelfEnterScence = false;
		}
		else
		{
			SelfEnterScence = true;
		}
	}

	/// <summary>
	/// Each wave has its own appear type; 0 means enemies start in place.
	/// </summary>
	private void SetEnemyEnterScence()
	{
		int appearType = 0;
		appearType = DungeonsInfo.m_AppearTypeList[m_nowBattleIndex - 1];
		if (appearType == 0)
		{
			EnemyEnterScence = false;
		}
		else
		{
			EnemyEnterScence = true;
		}
	}

	public EnemyGroupData GetCurrEnemyGroupInfo()
	{
		return m_currEnemyGroupInfo;
	}

	/// <summary>
	/// Builds m_enemyInfoList for the current wave from its group, keeping slot positions with
	/// nulls and reading m_LevelList in parallel with m_IDList. When the server config enables the
	/// group fix, its values are added to the extra rates, e.g. HP 0.2 + 0.1 = 0.3.
	/// </summary>
	protected virtual void SetEnemyIDList()
	{
		int groupID = 1;
		groupID = DungeonsInfo.m_EnemyGroupList[m_nowBattleIndex - 1];
		EnemyGroupData enemyGroupData = DataTables.GetEnemyGroupData(groupID);
		m_currEnemyGroupInfo = enemyGroupData;
		if (enemyGroupData != null)
		{
			m_enemyInfoList = new List<EnemyInfo>();
			for (int i = 0; i < enemyGroupData.m_IDList.Count; i++)
			{
				if (enemyGroupData.m_IDList[i] > 0)
				{
					EnemyInfo enemyInfo = new EnemyInfo();
					enemyInfo.id = enemyGroupData.m_IDList[i];
					enemyInfo.level = (short)enemyGroupData.m_LevelList[i];
					enemyInfo.extraRateHP = (float)enemyGroupData.m_ExtraRateHP;
					enemyInfo.extraRatePA = (float)enemyGroupData.m_ExtraRatePA;
					enemyInfo.extraRateMA = (float)enemyGroupData.m_ExtraRateMA;
					enemyInfo.extraRatePD = (float)enemyGroupData.m_ExtraRatePD;
					enemyInfo.extraRateMD = (float)enemyGroupData.m_ExtraRateMD;
					ServerConfig serverConfigData = DataTables.GetServerConfigData(ClientDataManager.CurrNewPlayerData.m_serverID);
					if (serverConfigData != null && serverConfigData.m_EnemyGroupFix == 1)
					{
						enemyInfo.extraRateHP += (float)enemyGroupData.m_HPFix;
						enemyInfo.extraRatePA += (float)enemyGroupData.m_PAFix;
						enemyInfo.extraRateMA += (float)enemyGroupData.m_MAFix;
						enemyInfo.extraRatePD += (float)enemyGroupData.m_PDFix;
						enemyInfo.extraRateMD += (float)enemyGroupData.m_MDFix;
					}
					m_enemyInfoList.Add(enemyInfo);
				}
				else
				{
					m_enemyInfoList.Add(null);
				}
			}
		}
		// A group with boss position -1 gets the ordinary battle music; any other value gets the
		// boss track.
		if (enemyGroupData.m_BossPos == -1)
		{
			GlobalFunction.GetSoundManager().PlayBGM("MJLM_Battle_Base", 1f, 0.5f, isLoop: true);
		}
		else
		{
			GlobalFunction.GetSoundManager().PlayBGM("MJLM_Battle_Boss", 1f, 0.5f, isLoop: true);
		}
	}

	/// <summary>
	/// Called when the talk panel closes: begins the status that was held back and undoes what
	/// showDialogue changed.
	/// </summary>
	public void talkComplete()
	{
		if (tempStatus_dialogue != Status.None)
		{
			BeginStatus(tempStatus_dialogue);
		}
		tempStatus_dialogue = Status.None;
		talking = false;
		Actor.shouldReduceRoleCD = true;
		if (BattleSceneTutorial.shouldSummonSkeletons && Active is BattleSceneTutorial)
		{
			(Active as BattleSceneTutorial).summonSkeleton();
		}
		if (UIMountain.Active != null)
		{
			UIMountain.Active.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// talking must be set before BeginStatus(Pause), otherwise the checkDialogue inside it could
	/// open another talk for the Pause status.
	/// </summary>
	protected void showDialogue(TalkGroupData tgd, Status status)
	{
		if (UIMountain.Active != null)
		{
			UIMountain.Active.gameObject.SetActive(false);
		}
		Actor.shouldReduceRoleCD = false;
		tempStatus_dialogue = status;
		BattleDialogue.Instance.showTalkPanel(tgd);
		talking = true;
		BeginStatus(Status.Pause);
	}

	/// <summary>
	/// Returns true when a dialogue was opened, in which case the requested status is held until
	/// talkComplete. Listed modes never talk, and ordinary scenes skip talk when the last plotted
	/// instance belongs to another dungeon.
	/// </summary>
	public virtual bool checkDialogue(Status status)
	{
		if (Active is BattleSceneMine || Active is BattleSceneArena || Active is BattleSceneDiscovery || Active is BattleSceneWarComing)
		{
			return false;
		}
		if (!(Active is BattleSceneTutorial))
		{
			if (Active is BattleScene && ClientDataManager.CurrNewPlayerData.GetLastInstanceID() > 0 && DungeonID != DataTables.GetMainPlotData(ClientDataManager.CurrNewPlayerData.GetLastInstanceID()).m_DungeonID)
			{
				return false;
			}
		}
		Debug.Log("checkDlg, status: " + status.ToString() + " nowBattleIndex; " + m_nowBattleIndex);
		// Talk is looked up by dungeon, status and wave.
		TalkGroupData talkGroupData = BattleDialogue.Instance.findTalkData(DungeonID, status, m_nowBattleIndex);
		if (talkGroupData != null && !talking)
		{
			// A winning End shortens End's remaining wait; a losing End never shows dialogue.
			if (status == Status.End && m_result == Result.Win)
			{
				m_DialoguesEndWaitTimeFix = m_endWaitTime - 0.5f;
			}
			else if (status == Status.End && m_result != Result.Win)
			{
				return false;
			}
			showDialogue(talkGroupData, status);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Toggles the menu blur component when present.
	/// </summary>
	protected void setBlur(bool shouldBlur)
	{
		PP_MenuOpenBlur component = GetComponent<Camera>().GetComponent<PP_MenuOpenBlur>();
		if (component != null)
		{
			component._enabled = shouldBlur;
		}
	}

	/// <summary>
	/// Remembers the current status so resume can return to it.
	/// </summary>
	public void suspend()
	{
		prePauseStatus = m_currStatus;
		BeginStatus(Status.Pause);
	}

	/// <summary>
	/// Re-entering via BeginStatus reruns that status's entry actions, e.g. ShowTime restarts its
	/// wait.
	/// </summary>
	public void resume()
	{
		BeginStatus(prePauseStatus);
		prePauseStatus = Status.None;
	}

	/// <summary>
	/// Runs the entry actions for a status and then records it; a dialogue for the new status takes
	/// over and returns early.
	/// </summary>
	public virtual void BeginStatus(Status status)
	{
		if (checkDialogue(status))
		{
			return;
		}
		// Leaving Pause re-enables cooldown reduction; TryResume lifts the actor freeze only once
		// m_SuspendTime has passed.
		if (m_currStatus == Status.Pause)
		{
			TryResume();
			Actor.shouldReduceRoleCD = true;
		}
		switch (status)
		{
		case Status.Video:
			m_videoOver = false;
			// The animation is switched on only if not already active, which also stops cooldowns
			// and creates the end-of-animation UI.
			if (SceneAnimation != null && !SceneAnimation.activeSelf)
			{
				SceneAnimation.SetActive(true);
				Actor.shouldReduceRoleCD = false;
				GameObject gameObject = Resources.Load<GameObject>("UI/UIRoot/UI Root Animation End");
				if (gameObject != null)
				{
					m_AnimationUI = (UnityEngine.Object.Instantiate(gameObject, Vector3.one * 100f, Quaternion.identity) as GameObject);
				}
			}
			break;
		case Status.Move:
			// Restores the game speed chosen in the mountain UI.
			Time.timeScale = UIMountain.m_GameSpeed;
			break;
		case Status.ShowTime:
			m_timer = 0f;
			break;
		case Status.Pause:
			Suspend();
			Actor.shouldReduceRoleCD = false;
			break;
		case Status.End:
		{
			// Starts End's timer at the dialogue offset, which is 0 unless checkDialogue set it,
			// then clears the offset for next time.
			m_timer = m_DialoguesEndWaitTimeFix;
			m_DialoguesEndWaitTimeFix = 0f;
			for (int l = 0; l < m_myselfActorList.Count; l++)
			{
				Actor actor2 = m_myselfActorList[l];
				if (!actor2.IsDead())
				{
					actor2.StayIdle();
				}
			}
			for (int m = 0; m < m_enemyActorList.Count; m++)
			{
				Actor actor3 = m_enemyActorList[m];
				if (!actor3.IsDead())
				{
					actor3.StayIdle();
				}
			}
			break;
		}
		case Status.EndShow:
		{
			m_timer = 0f;
			// A win opens the chest (Discovery or battle type 4) and plays win poses for living
			// own units and the protect unit; a loss has the living enemies pose instead.
			if (m_result == Result.Win)
			{
				if (Active is BattleSceneDiscovery || (DungeonsInfo != null && DungeonsInfo.m_BattleType == 4))
				{
					if (m_boxObj != null)
					{
						m_boxObj.GetComponent<Animation>().Play("Open");
						GameObject gameObject2 = UnityEngine.Object.Instantiate(m_boxEffectPrefab);
						gameObject2.transform.position = m_boxObj.transform.position;
					}
				}
				GlobalFunction.GetSoundManager().PlaySoundEffect("SoundWin");
				for (int i = 0; i < m_myselfActorList.Count; i++)
				{
					Actor actor = m_myselfActorList[i];
					if (!actor.IsDead())
					{
						actor.StayWin();
					}
				}
				if (m_ProtectActor != null && !m_ProtectActor.IsDead())
				{
					m_ProtectActor.StayWin();
				}
			}
			else
			{
				GlobalFunction.GetSoundManager().PlaySoundEffect("SoundLost");
				for (int j = 0; j < m_enemyActorList.Count; j++)
				{
					Actor actor2 = m_enemyActorList[j];
					if (!actor2.IsDead())
					{
						actor2.StayWin();
					}
				}
			}
			break;
		}
		case Status.Result:
			if (m_result == Result.Win)
			{
				GlobalFunction.GetSoundManager().PlayBGM("BattleSceneBG_Win", 1f, 0.5f, isLoop: false);
			}
			else
			{
				GlobalFunction.GetSoundManager().PlayBGM("BattleSceneBG_Lost", 1f, 0.5f, isLoop: false);
			}
			break;
		case Status.CameraMove:
			m_timer = 0f;
			Flag = false;
			// Advances the wave before NormalModeInit, which reads the new index for enemy group,
			// appear type and preload slot.
			m_nowBattleIndex++;
			// Every marker moves m_battleDistance along z, except in battle type 2 where the field
			// stays put.
			if (DungeonsInfo.m_BattleType != 2)
			{
				for (int k = 0; k < m_battleEnemyPosList.Count; k++)
				{
					m_battleEnemyPosList[k].transform.position = new Vector3(m_battleEnemyPosList[k].transform.position.x, m_battleEnemyPosList[k].transform.position.y, m_battleEnemyPosList[k].transform.position.z + m_battleDistance);
				}
				for (int n = 0; n < m_battleSelfPosList.Count; n++)
				{
					m_battleSelfPosList[n].transform.position = new Vector3(m_battleSelfPosList[n].transform.position.x, m_battleSelfPosList[n].transform.position.y, m_battleSelfPosList[n].transform.position.z + m_battleDistance);
				}
			}
			// Summoned own units are removed before the next wave is spawned.
			DeleteSkillMonster();
			NormalModeInit();
			break;
		case Status.EnemyMove:
			m_timer = 0f;
			Flag = false;
			break;
		}
		// Set last, so it overrides any status set by calls made inside the switch.
		m_currStatus = status;
	}

	/// <summary>
	/// Per-frame work of the current status; each case decides when to call BeginStatus for the
	/// next one.
	/// </summary>
	public virtual void UpdateStatus()
	{
		switch (m_currStatus)
		{
		case Status.Video:
			if (m_videoOver)
			{
				BeginStatus(Status.Move);
				m_BattleUI.SetActive(true);
				m_BattleUI.GetComponent<UIMountain>().SetPauseButtonClick();
				SceneAnimation.SetActive(false);
				Actor.shouldReduceRoleCD = true;
			}
			break;
		case Status.Move:
			m_timer += Time.deltaTime;
			// After 0.5 s, sends every walking-in unit once to its marker: own roles by
			// m_battlePos, enemies by m_indexInFormation, and the protect unit unless it is a
			// Tower.
			if (m_timer >= 0.5f && !Flag)
			{
				Flag = true;
				if (SelfEnterScence)
				{
					for (int i = 0; i < m_myselfActorList.Count; i++)
					{
						int battlePos = m_myselfActorList[i].m_roleData.m_rData.m_battlePos;
						Vector3 position = m_battleSelfPosList[battlePos].transform.position;
						m_myselfActorList[i].m_navMeshAgent.stoppingDistance = 0.2f;
						m_myselfActorList[i].MoveToBattleSelfPoint(position, m_myselfActorList[i]);
					}
				}
				if (m_ProtectActor != null && !m_ProtectActor.IsDead() && !(m_ProtectActor is Tower))
				{
					Vector3 position2 = m_ProtectPos.transform.position;
					m_ProtectActor.m_navMeshAgent.stoppingDistance = 0.2f;
					m_ProtectActor.MoveToBattleSelfPoint(position2, m_ProtectActor);
				}
				if (EnemyEnterScence)
				{
					for (int j = 0; j < m_enemyActorList.Count; j++)
					{
						Vector3 position3 = m_battleEnemyPosList[m_enemyActorList[j].m_indexInFormation].transform.position;
						m_enemyActorList[j].m_navMeshAgent.stoppingDistance = 0.2f;
						m_enemyActorList[j].MoveToBattleSelfPoint(position3, m_enemyActorList[j]);
					}
				}
			}
			// A side that is not walking in counts as arrived straight away.
			SelfStatusFlag = true;
			if (SelfEnterScence)
			{
				for (int k = 0; k < m_myselfActorList.Count; k++)
				{
					if (m_myselfActorList[k].m_movementManager.IsFinishedMove())
					{
						if (!m_myselfActorList[k].m_movementManager.IsInMoveState(MovementManager.Movement.Idle))
						{
							m_myselfActorList[k].StayIdle();
						}
					}
					else
					{
						SelfStatusFlag = false;
					}
				}
			}
			if (m_ProtectActor != null && !m_ProtectActor.IsDead() && m_ProtectActor.m_movementManager.IsFinishedMove() && !m_ProtectActor.m_movementManager.IsInMoveState(MovementManager.Movement.Idle))
			{
				m_ProtectActor.StayIdle();
			}
			EnemyStatusFlag = true;
			if (EnemyEnterScence)
			{
				// Counts from m_enemyObjList while reading m_enemyActorList; both are filled
				// together so their lengths match.
				for (int m = 0; m < m_enemyObjList.Count; m++)
				{
					if (!(m_enemyActorList[m] != null) || !(m_enemyActorList[m].m_movementManager != null) || !m_enemyActorList[m].m_movementManager.IsFinishedMove())
					{
						EnemyStatusFlag = false;
						continue;
					}
					if (!m_enemyActorList[m].m_movementManager.IsInMoveState(MovementManager.Movement.Idle))
					{
						m_enemyActorList[m].StayIdle();
					}
				}
			}
			// The fight intro starts only when both sides have arrived.
			if (SelfStatusFlag && EnemyStatusFlag)
			{
				BeginStatus(Status.ShowTime);
			}
			break;
		case Status.ShowTime:
			m_timer += Time.deltaTime;
			if (m_timer >= m_beginWaitTime)
			{
				BeginStatus(Status.Fighting);
			}
			break;
		case Status.Fighting:
		{
			bool enemyAllDead = true;
			bool selfAllDead = true;
			// Own side is alive if any listed actor lives, not counting a living base in battle
			// type 2, or if a living protect unit exists outside battle type 2.
			for (int i = 0; i < m_myselfActorList.Count; i++)
			{
				Actor actor = m_myselfActorList[i];
				if (!actor.IsDead())
				{
					if (m_BaseActor != null && m_BaseActor == actor && DungeonsInfo != null && DungeonsInfo.m_BattleType == 2)
					{
						continue;
					}
					selfAllDead = false;
					break;
				}
			}
			if (m_ProtectActor != null && !m_ProtectActor.IsDead() && DungeonsInfo.m_BattleType != 2)
			{
				selfAllDead = false;
			}
			for (int j = 0; j < m_enemyActorList.Count; j++)
			{
				if (!m_enemyActorList[j].IsDead())
				{
					enemyAllDead = false;
					break;
				}
			}
			// Loss conditions besides wipe-out: fight time over, protect unit dead in battle type
			// 3, base dead in battle type 2.
			if (m_BattleUI.GetComponent<UIMountain>().IsTimeOver() || (m_ProtectActor != null && m_ProtectActor.IsDead() && DungeonsInfo.m_BattleType == 3) || (m_BaseActor != null && m_BaseActor.IsDead() && DungeonsInfo.m_BattleType == 2))
			{
				m_result = Result.Lost;
				BeginStatus(Status.End);
			}
			if (enemyAllDead || selfAllDead)
			{
				// If any timer activates, the result waits, so the fight continues this frame.
				if (ActiveAllBornFightTimer())
				{
					break;
				}
				if (enemyAllDead)
				{
					m_result = Result.Win;
					FadeOutBegin = false;
				}
				else
				{
					m_result = Result.Lost;
				}
				BeginStatus(Status.End);
			}
			break;
		}
		case Status.Pause:
			break;
		case Status.End:
			m_timer += Time.deltaTime;
			// With another wave left after a win, dead enemies fade once after
			// m_DeadEnemyFadeOutTime; e.g. with 3 groups, winning wave 2 fades and then goes to
			// CameraMove, while winning wave 3 goes to EndShow.
			if (m_timer >= m_DeadEnemyFadeOutTime && !FadeOutBegin && m_result == Result.Win && m_nowBattleIndex < DungeonsInfo.m_GroupCount)
			{
				for (int i = m_enemyActorList.Count - 1; i >= 0; i--)
				{
					if (m_enemyActorList[i] != null)
					{
						m_enemyActorList[i].ActorDieFadeOut();
					}
				}
				FadeOutBegin = true;
			}
			if (m_timer >= m_endWaitTime)
			{
				if (m_result == Result.Win && m_nowBattleIndex < DungeonsInfo.m_GroupCount)
				{
					BeginStatus(Status.CameraMove);
				}
				else
				{
					BeginStatus(Status.EndShow);
				}
			}
			break;
		case Status.EndShow:
			m_timer += Time.deltaTime;
			if (m_timer >= m_endShowWaitTime)
			{
				BeginStatus(Status.Result);
			}
			break;
		case Status.Result:
			break;
		case Status.CameraMove:
		{
			m_timer += Time.deltaTime;
			// Once per CameraMove: moves the camera to the next battleground (except battle type
			// 2) and sends living own units and the protect unit to the already shifted markers.
			if (!Flag)
			{
				if (DungeonsInfo.m_BattleType != 2)
				{
					CameraControl.Active.MovetoNextBattleGround(m_nowBattleIndex);
				}
				Flag = true;
				for (int l = 0; l < m_myselfActorList.Count; l++)
				{
					if (!m_myselfActorList[l].IsDead())
					{
						int battlePos2 = m_myselfActorList[l].m_roleData.m_rData.m_battlePos;
						Vector3 position3 = m_battleSelfPosList[battlePos2].transform.position;
						m_myselfActorList[l].m_navMeshAgent.stoppingDistance = 0.2f;
						m_myselfActorList[l].MoveToBattleSelfPoint(position3, m_myselfActorList[l]);
					}
				}
				if (m_ProtectActor != null && !m_ProtectActor.IsDead() && !(m_ProtectActor is Tower))
				{
					Vector3 position4 = m_ProtectPos.transform.position;
					m_ProtectActor.m_navMeshAgent.stoppingDistance = 0.2f;
					m_ProtectActor.MoveToBattleSelfPoint(position4, m_ProtectActor);
				}
			}
			// Units that have arrived are turned to their marker's facing and idled; the status
			// ends when no living own unit is still moving.
			SelfStatusFlag = true;
			for (int m = 0; m < m_myselfActorList.Count; m++)
			{
				if (!m_myselfActorList[m].IsDead())
				{
					if (m_myselfActorList[m].m_movementManager.IsFinishedMove())
					{
						m_myselfActorList[m].transform.rotation = m_battleSelfPosList[m].transform.rotation;
						m_myselfActorList[m].StayIdle();
					}
					else
					{
						SelfStatusFlag = false;
					}
				}
			}
			if (m_ProtectActor != null && !m_ProtectActor.IsDead() && !(m_ProtectActor is Tower))
			{
				if (m_ProtectActor.m_movementManager.IsFinishedMove())
				{
					m_ProtectActor.transform.rotation = m_ProtectPos.transform.rotation;
					m_ProtectActor.StayIdle();
				}
				else
				{
					SelfStatusFlag = false;
				}
			}
			if (SelfStatusFlag)
			{
				BeginStatus(Status.EnemyMove);
			}
			break;
		}
		case Status.EnemyMove:
		{
			// If this wave's enemies start in place, both team AIs reset at once and the intro
			// begins.
			if (!EnemyEnterScence)
			{
				m_myselfTeamAI.ResetWhenNewBattle();
				m_enemyTeamAI.ResetWhenNewBattle();
				BeginStatus(Status.ShowTime);
				break;
			}
			m_timer += Time.deltaTime;
			if (!Flag)
			{
				Flag = true;
				// Enemies walk in once to their slot markers, while own units finish settling.
				for (int k = 0; k < m_enemyActorList.Count; k++)
				{
					Vector3 position5 = m_battleEnemyPosList[m_enemyActorList[k].m_indexInFormation].transform.position;
					m_enemyActorList[k].m_navMeshAgent.stoppingDistance = 0.2f;
					m_enemyActorList[k].MoveToBattleSelfPoint(position5, m_enemyActorList[k]);
				}
			}
			EnemyStatusFlag = true;
			for (int l = 0; l < m_enemyActorList.Count; l++)
			{
				if (m_enemyActorList[l].m_movementManager.IsFinishedMove())
				{
					m_enemyActorList[l].StayIdle();
				}
				else
				{
					EnemyStatusFlag = false;
				}
			}
			SelfStatusFlag = true;
			for (int m = 0; m < m_myselfActorList.Count; m++)
			{
				if (!m_myselfActorList[m].IsDead())
				{
					if (m_myselfActorList[m].m_movementManager.IsFinishedMove())
					{
						m_myselfActorList[m].transform.rotation = m_battleSelfPosList[m].transform.rotation;
						m_myselfActorList[m].StayIdle();
					}
					else
					{
						SelfStatusFlag = false;
					}
				}
			}
			if (m_ProtectActor != null && !m_ProtectActor.IsDead() && !(m_ProtectActor is Tower))
			{
				if (m_ProtectActor.m_movementManager.IsFinishedMove() || m_ProtectActor.IsDead())
				{
					m_ProtectActor.transform.rotation = m_ProtectPos.transform.rotation;
					m_ProtectActor.StayIdle();
				}
				else
				{
					SelfStatusFlag = false;
				}
			}
			// Team AIs are reset only after both sides are in place, then the intro begins.
			if (EnemyStatusFlag && SelfStatusFlag)
			{
				m_myselfTeamAI.ResetWhenNewBattle();
				m_enemyTeamAI.ResetWhenNewBattle();
				BeginStatus(Status.ShowTime);
			}
			break;
		}
		}
	}

	/// <summary>
	/// Ticks every battle timer by the scaled frame time.
	/// </summary>
	private void UpdateTimer()
	{
		for (int i = 0; i < m_TimerList.Count; i++)
		{
			m_TimerList[i].UpdateTime(Time.deltaTime);
		}
	}

	/// <summary>
	/// Calls every timer without stopping early, so each one can activate; returns true if any did.
	/// </summary>
	protected bool ActiveAllBornFightTimer()
	{
		bool result = false;
		for (int i = 0; i < m_TimerList.Count; i++)
		{
			bool flag = m_TimerList[i].ActiveBornFightTimer();
			if (flag)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Anything other than Fighting counts as paused.
	/// </summary>
	public bool IsPaused()
	{
		if (m_currStatus == Status.Fighting)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Clears the list, then fills it from the other side's team: "Myself" gets the enemy team, any
	/// other tag gets the own team. Role types other than the four handled leave it empty.
	/// </summary>
	public void GetOpposeObj(string tagStr, Actor.RoleType roleType, ref List<GameObject> opposeObjList)
	{
		opposeObjList.Clear();
		TeamAIManager teamAIManager = null;
		teamAIManager = ((!(tagStr == "Myself")) ? m_myselfTeamAI : m_enemyTeamAI);
		if (roleType == Actor.RoleType.CONTROL)
		{
			opposeObjList.AddRange(teamAIManager.m_controlMemberList);
		}
		else if (roleType == Actor.RoleType.DPS)
		{
			opposeObjList.AddRange(teamAIManager.m_dpsMemberList);
		}
		else if (roleType == Actor.RoleType.HEAL)
		{
			opposeObjList.AddRange(teamAIManager.m_healMemberList);
		}
		else if (roleType == Actor.RoleType.ALL)
		{
			opposeObjList.AddRange(teamAIManager.m_memberList);
		}
	}

	/// <summary>
	/// Returns every member of the opposing team, plus its protect member when one is set.
	/// </summary>
	public void GetOpposeObj(TeamAIManager teamAI, Actor.RoleType roleType, ref List<GameObject> opposeObjList)
	{
		opposeObjList.Clear();
		TeamAIManager teamAIManager = null;
		teamAIManager = ((!teamAI.gameObject.CompareTag("Myself")) ? m_myselfTeamAI : m_enemyTeamAI);
		opposeObjList.AddRange(teamAIManager.m_memberList);
		if (teamAIManager.m_protectMember != null)
		{
			opposeObjList.Add(teamAIManager.m_protectMember);
		}
	}

	/// <summary>
	/// Both team AIs are told, so either side can drop the dead actor.
	/// </summary>
	public virtual void ResetWhenActorDie(Actor deadActor)
	{
		m_enemyTeamAI.ResetWhenActorDie(deadActor);
		m_myselfTeamAI.ResetWhenActorDie(deadActor);
	}

	public void Back()
	{
		LoadScene.GotoScene("MainCity", false);
	}

	/// <summary>
	/// Darkens every collected map material at once; black is raised to at least 0.1, e.g. 0.3
	/// gives color (0.3, 0.3, 0.3, 1), and blackTime becomes the hold before the fade.
	/// </summary>
	public void SkillColorChangeBegin(float black, float blackTime)
	{
		m_beginTime = Time.time;
		m_isColorBegin = true;
		m_colorGray = blackTime;
		if (black < 0.1f)
		{
			black = 0.1f;
		}
		m_colorEnd = new Color(1f * black, 1f * black, 1f * black, 1f);
		for (int i = 0; i < m_tempMaterialList.Count; i++)
		{
			m_tempMaterialList[i].color = m_colorEnd;
		}
	}

	/// <summary>
	/// Holds the dark tint for m_colorGray, then lerps back over m_colorDuration; e.g. with a 0.6
	/// hold, 1.0 s after the start t = (1.0 - 0.6) / 0.8 = 0.5.
	/// </summary>
	private void UpdateMapColor()
	{
		if (!m_isColorBegin)
		{
			return;
		}
		if (Time.time - m_beginTime < m_colorDuration + m_colorGray)
		{
			if (!(Time.time - m_beginTime < m_colorGray))
			{
				float t = (Time.time - m_beginTime - m_colorGray) / m_colorDuration;
				for (int i = 0; i < m_tempMaterialList.Count; i++)
				{
					Material material = m_tempMaterialList[i];
					material.color = Color.Lerp(m_colorEnd, m_tempMaterialColor[m_tempMaterialList.IndexOf(material)], t);
				}
			}
		}
		else
		{
			m_isColorBegin = false;
		}
	}

	/// <summary>
	/// Press highlights a living enemy under the pointer and shows its properties; release hides
	/// them and selects the enemy under the pointer, or removes the press highlight if released
	/// elsewhere.
	/// </summary>
	private void UpdateInput()
	{
		if (JFConst.TouchBegin())
		{
			GameObject gameObject = RayhitControl();
			if (gameObject != null)
			{
				Actor component = gameObject.GetComponent<Actor>();
				if (component.ActorState != Actor.Actor_State.DIE)
				{
					if (m_enemyColor == null)
					{
						m_enemyColor = component;
					}
					component.m_meshRenderManager.SelectMonstor();
					UIMountain.Active.ShowPropertiesOfActor(component);
				}
			}
		}
		if (JFConst.TouchEnd())
		{
			UIMountain.Active.HidePropertiesOfActor();
			GameObject gameObject2 = RayhitControl();
			if (gameObject2 != null)
			{
				Actor component2 = gameObject2.GetComponent<Actor>();
				if (component2.ActorState != Actor.Actor_State.DIE)
				{
					// A tap on this hero while the tutorial is showing target selection completes
					// tutorial step 1.
					if (component2.HERO_ID == 6000004 && TutorialManager.showingTutorialTargetSelection)
					{
						TutorialManager.finishStep(1, true);
					}
					// A new target resets the own team's targeting; tapping the current target
					// again does not.
					if (m_enemySelected == null || m_enemySelected != component2)
					{
						m_enemySelected = component2;
						component2.m_meshRenderManager.SelectMonstor();
						m_myselfTeamAI.ResetWhenSelectEnemy();
					}
					// All other living enemies lose their highlight, so only the selected one
					// stays marked.
					for (int i = 0; i < m_enemyActorList.Count; i++)
					{
						if (m_enemyActorList[i] != m_enemySelected && !m_enemyActorList[i].IsDead())
						{
							m_enemyActorList[i].m_meshRenderManager.CancelSelectMonstor();
						}
					}
				}
			}
			else if (m_enemyColor != null && (m_enemySelected == null || m_enemyColor != m_enemySelected))
			{
				m_enemyColor.m_meshRenderManager.CancelSelectMonstor();
			}
			m_enemyColor = null;
		}
	}

	/// <summary>
	/// True only on a press that lands on a living enemy.
	/// </summary>
	public bool IsSelectActor()
	{
		if (JFConst.TouchBegin())
		{
			GameObject gameObject = RayhitControl();
			if (gameObject != null)
			{
				Actor component = gameObject.GetComponent<Actor>();
				if (component.ActorState != Actor.Actor_State.DIE && component.gameObject.CompareTag("Enemy"))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Casts up to 200 units from the pointer against the enemy layer and accepts the hit only if
	/// it is tagged Enemy and the pointer is not over UI.
	/// </summary>
	private GameObject RayhitControl()
	{
		if (Camera.main != null)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, 200f, LayerMask.GetMask(LayerMask.LayerToName(Global.LAYER_ENEMY))))
			{
				GameObject gameObject = hitInfo.collider.gameObject;
				if (gameObject.CompareTag("Enemy") && !GlobalFunction.IsMouseOverUI)
				{
					return gameObject;
				}
			}
		}
		return null;
	}

	public Actor GetSelectEnemy()
	{
		return m_enemySelected;
	}

	public void ClearSelectEnemyData()
	{
		m_enemyColor = null;
		m_enemySelected = null;
	}

	/// <summary>
	/// Rebuilds both own lists without units created by skills; those get their destroy effect,
	/// scaled to their lossy x scale, and are destroyed. It depends on the object and actor lists
	/// sharing indices, and the own team AI is handed the same new object list.
	/// </summary>
	protected void DeleteSkillMonster()
	{
		List<GameObject> list = new List<GameObject>();
		List<Actor> list2 = new List<Actor>();
		for (int i = 0; i < m_myselfActorList.Count; i++)
		{
			if (!m_myselfActorList[i].m_creatBySkill)
			{
				list.Add(m_myselfObjList[i]);
				list2.Add(m_myselfActorList[i]);
				continue;
			}
			GameObject gameObject = GlobalFunction.CreateEffectObjFromResource(m_myselfActorList[i].m_creatBySkillParam.DestroyEffect, m_myselfActorList[i].transform.position, m_myselfActorList[i].transform.rotation, false);
			GlobalFunction.ChangeParticleScale(gameObject, m_myselfActorList[i].gameObject.transform.lossyScale.x);
			UnityEngine.Object.Destroy(m_myselfActorList[i].gameObject);
		}
		m_myselfObjList = list;
		m_myselfActorList = list2;
		m_myselfTeamAI.m_memberList = list;
	}

	public bool IsTarget(Actor actor)
	{
		if (actor == null || actor.IsDead())
		{
			return false;
		}
		if (m_enemySelected != null && m_enemySelected == actor)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Lifts a freeze only when one is active and its end time has passed.
	/// </summary>
	protected void TryResume()
	{
		if (m_SuspendTime < m_totalTimer && m_Suspend)
		{
			Resume();
		}
	}

	/// <summary>
	/// Freezes every actor on both sides with duration 0; BeginStatus(Pause) uses this.
	/// </summary>
	protected void Suspend()
	{
		m_Suspend = true;
		for (int i = 0; i < m_myselfActorList.Count; i++)
		{
			m_myselfActorList[i].FreezeActor(true, 0f);
		}
		for (int j = 0; j < m_enemyActorList.Count; j++)
		{
			m_enemyActorList[j].FreezeActor(true, 0f);
		}
	}

	/// <summary>
	/// Resume clears any earlier freeze first. Every actor except the caster then freezes for
	/// FreezeTime; e.g. m_totalTimer 12.0 and FreezeTime 1.5 end it on the first gated frame after
	/// 13.5.
	/// </summary>
	public void SkillSuspend(Actor actor, float FreezeTime)
	{
		Resume();
		m_Suspend = true;
		m_SuspendTime = m_totalTimer + FreezeTime;
		GlobalFunction.ProductAnimEffectToObj(actor.gameObject, 1000000, actor.gameObject.transform.localScale.x);
		for (int i = 0; i < m_myselfActorList.Count; i++)
		{
			Actor actor2 = m_myselfActorList[i];
			if (actor != actor2)
			{
				actor2.FreezeActor(bulletFreeze: true, FreezeTime);
			}
		}
		for (int j = 0; j < m_enemyActorList.Count; j++)
		{
			Actor actor3 = m_enemyActorList[j];
			if (actor != actor3)
			{
				actor3.FreezeActor(bulletFreeze: true, FreezeTime);
			}
		}
		// Particle systems under this object pause for the same duration.
		GlobalFunction.ShurikenSystemsPause(base.gameObject, FreezeTime);
	}

	/// <summary>
	/// Reactivates every actor on both sides and restarts the particle systems paused by
	/// SkillSuspend.
	/// </summary>
	private void Resume()
	{
		UnityEngine.Debug.Log("resume");
		m_Suspend = false;
		for (int i = 0; i < m_myselfActorList.Count; i++)
		{
			m_myselfActorList[i].ActiveActor();
		}
		for (int j = 0; j < m_enemyActorList.Count; j++)
		{
			m_enemyActorList[j].ActiveActor();
		}
		GlobalFunction.ShurikenSystemsPlay(base.gameObject);
	}

	public GameObject[] GetAllMapMesh()
	{
		return mapMeshGroup;
	}

	/// <summary>
	/// Called when the opening animation ends; the Video status reacts to m_videoOver on the next
	/// gated frame.
	/// </summary>
	public void SceneAnimationOver()
	{
		m_videoOver = true;
		if (m_AnimationUI != null)
		{
			m_AnimationUI.SetActive(false);
		}
	}

	/// <summary>
	/// Collects every distinct map material using one of the listed diffuse shaders and records its
	/// color, so SkillColorChangeBegin can darken it and UpdateMapColor can restore it; called once
	/// from Start.
	/// </summary>
	public void ResetMaterial()
	{
		m_shareMaterialList.Clear();
		m_tempMaterialList.Clear();
		m_tempMaterialColor.Clear();
		mapMeshGroup = GameObject.FindGameObjectsWithTag("MapMesh");
		for (int i = 0; i < mapMeshGroup.Length; i++)
		{
			GameObject gameObject = mapMeshGroup[i];
			MeshRenderer component = gameObject.GetComponent<MeshRenderer>();
			if (!(component != null))
			{
				continue;
			}
			for (int j = 0; j < component.sharedMaterials.Length; j++)
			{
				Material material = component.sharedMaterials[j];
				if (material.shader.name != "Toon/Basic" && material.shader.name != "Legacy Shaders/Bumped Diffuse" && material.shader.name != "Legacy Shaders/Diffuse" && material.shader.name != "Legacy Shaders/Transparent/Diffuse" && material.shader.name != "Legacy Shaders/Transparent/Cutout/Diffuse" && material.shader.name != "Custom/Diffuse_Unity5" && material.shader.name != "vertexPainter/vB_Diffuse_2tex" && material.shader.name != "vertexPainter/vB_Diffuse_3tex" && material.shader.name != "vertexPainter/vB_Diffuse_4tex")
				{
					continue;
				}
				// First sighting of a material adds it with the material read from the same slot;
				// repeated sightings reuse the existing entry.
				if (!m_shareMaterialList.Contains(material))
				{
					m_shareMaterialList.Add(material);
					Material material2 = component.sharedMaterials[j];
					material2.color = material.color;
					m_tempMaterialList.Add(material2);
					Material[] sharedMaterials = component.sharedMaterials;
					sharedMaterials[j] = m_tempMaterialList[m_shareMaterialList.IndexOf(material)];
					component.sharedMaterials = sharedMaterials;
					m_tempMaterialColor.Add(material2.color);
				}
				else
				{
					Material[] sharedMaterials2 = component.sharedMaterials;
					sharedMaterials2[j] = m_tempMaterialList[m_shareMaterialList.IndexOf(material)];
					component.sharedMaterials = sharedMaterials2;
				}
			}
		}
		if (!(Terrain.activeTerrain != null))
		{
			return;
		}
		// A terrain using the diffuse color shader gets a new Material made from its template, and
		// that copy becomes the template that is tinted.
		Material materialTemplate = Terrain.activeTerrain.materialTemplate;
		if (!(materialTemplate.shader.name == "Nature/Terrain/DiffuseColor") || m_shareMaterialList.Contains(materialTemplate))
		{
			return;
		}
		m_shareMaterialList.Add(materialTemplate);
		Material material3 = new Material(materialTemplate);
		material3.color = materialTemplate.color;
		m_tempMaterialList.Add(material3);
		m_tempMaterialColor.Add(material3.color);
		Terrain.activeTerrain.materialTemplate = material3;
	}

	/// <summary>
	/// Hook for scene-change effects; the base reports it finished at once.
	/// </summary>
	public virtual bool ChangeSceneEffectEnd()
	{
		return true;
	}

	/// <summary>
	/// True only once the battle has reached the Result status.
	/// </summary>
	public bool SetWinAndLost()
	{
		if (m_currStatus == Status.Result)
		{
			return true;
		}
		return false;
	}

	private void InstanceTextLabel()
	{
	}

	/// <summary>
	/// Lets a caller yield on a coroutine that runs on this component.
	/// </summary>
	public IEnumerator startCoroutineSync(IEnumerator routine)
	{
		yield return StartCoroutine(routine);
	}

	/// <summary>
	/// Summoned units are ignored; any dead ordinary own unit gives false.
	/// </summary>
	public bool AllMyselfActorAlive()
	{
		for (int i = 0; i < m_myselfActorList.Count; i++)
		{
			Actor actor = m_myselfActorList[i];
			if (!actor.m_creatBySkill && actor.IsDead())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns true once per scene name per process, recording the name; null gives false.
	/// </summary>
	public bool IsFirstTimeDisplayAnimation(string SceneName)
	{
		if (SceneName == null)
		{
			return false;
		}
		if (m_SceneAnimationList.Contains(SceneName))
		{
			return false;
		}
		m_SceneAnimationList.Add(SceneName);
		return true;
	}

	/// <summary>
	/// Searches Active's enemy list rather than this instance's and returns the first actor in that
	/// slot, or null.
	/// </summary>
	public Actor getEnemyActorByIndexInFormation(int index)
	{
		for (int i = 0; i < Active.m_enemyActorList.Count; i++)
		{
			Actor actor = Active.m_enemyActorList[i];
			if (actor.m_indexInFormation == index)
			{
				return actor;
			}
		}
		return null;
	}
}
