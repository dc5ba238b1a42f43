/*
 * Runs the main city scene. On Start it loads the player's lead role model asynchronously,
 * restores whatever UI the player left for a battle or other mode (read from flags on
 * ClientDataManager.CurrNewPlayerData), and starts a small status machine. In MOVE status, a press
 * or hold of CAMERA_MOVE_2 casts a ray from the main camera. A hit on an object whose tag is in
 * clickableTags either sends the player to the hit point or selects an NPC to talk to or walk to.
 * The camera follows the player at m_offset, which a pinch gesture blends between near and far
 * offsets. When a move completes, MoveCompleted opens the book view at the battle entry point or
 * starts the NPC talk.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainCityScene : MonoBehaviour
{
	/// <summary>
	/// Multiplier written to the speed of the loaded player model's "Run" clip in LoadRole.
	/// </summary>
	const float WALK_SPD_MODIFIER = 1.6f;
	
/// <summary>
/// Scene key given to LoadScene.toWhichMenu once the delayed load in Update fires; the delay starts
/// only when StartLoadScene sets LoadingStart.
/// </summary>
string map = "Scene3";
	
	public GameObject PlayerInitPos = null;	
	public GameObject PlayerObj = null;
	
	/// <summary>
	/// Actor on PlayerObj, assigned in LoadRole; it stays null until the role prefab has finished
	/// loading.
	/// </summary>
	Actor PlayerActor = null;
	/// <summary>
	/// Table ID of the weapon shown on the player model, 0 when none is equipped;
	/// RefreshMainActorWeapon compares against it to skip needless swaps.
	/// </summary>
	int m_weaponID = 0;
	
	/// <summary>
	/// Most recently clicked or targeted object; MoveCompleted reads it on arrival to choose
	/// between opening the book and starting a talk.
	/// </summary>
	GameObject SelectedObj = null;
	/// <summary>
	/// Arrival point for the battle entry, MoveToBook or MissionMove; MoveCompleted opens the book
	/// only if the player is within 1 unit of it.
	/// </summary>
	Vector3 m_selectedObjPos = Vector3.zero;
	
	public string selectedObjName
	{
		get
		{
			if(SelectedObj != null)
			{
				return SelectedObj.name;
			}
			return string.Empty;
			
		}
	}
	
	public GameObject MainCamera = null;
	
	public GameObject UIRootShop;
	
	public GameObject m_BagFunction;
	
	
	Vector3 m_offset = Vector3.zero;
	/// <summary>
	/// Only the first instance registers itself; a later Awake leaves the existing value in place.
	/// </summary>
	public static MainCityScene Active = null;
	
	/// <summary>
	/// A raycast hit is handled only if its transform carries one of these tags; all other hits are
	/// ignored.
	/// </summary>
	public List<string> clickableTags = new List<string>();
	
	[HideInInspector]
	public int m_NpcIndex = -1;
	
	public GameObject MainCityUI;
	
	public OpenBook BookScript;
	
	[HideInInspector]
	public bool IsBookOpen = false;
	
	public GameObject BookUI;
	
	
	/// <summary>
	/// Seconds since StartLoadScene; once above 0.66 Update starts loading "LoadScene_New".
	/// </summary>
	float Load_timer = 0f;
	
	bool LoadingStart = false;
	
	public Texture2D[] m_LightMapDay;
	public Material m_SkyMeterialDay;
	public Texture2D[] m_LightMapNight;
	public Material m_SkyMeterialNight;
	public GameObject m_NightParticle;
	
	public Actor MainActor;
	
	void Awake()
	{
		if(Active == null)
		{
			Active = this;
		}
		
		// The loading mask itself stays up until RecoverItemDropPanel hides it after the role has
		// loaded.
		LoadScene.disableLoadingListener();
	}
	
	/// <summary>
	/// Time accumulated in INIT status; MOVE starts after m_initDelayTime (0.1 s) and only once
	/// PlayerObj exists.
	/// </summary>
	float m_timer = 0.0f;
	float m_initDelayTime = 0.1f;
	
	// Use this for initialization
	void Start ()
	{
		// Shop and bag roots are found by scene path and hidden; RecoverItemDropPanel may show the
		// bag root again.
		UIRootShop = GameObject.Find("MaincityElements/UI Root Shop (3D)");
		setShopObjActive(false);
		
		m_BagFunction = GameObject.Find("UI Root Bag Function Click(Clone)");
		setBagObjActive(false);
		
		GameObject loadFinishCamera = GameObject.Find("Persistent/LoadFinishCamera");
		loadFinishCamera.SetActive(false); 

		
		
		
		Preloader.preloadCurrentFormation(true);
		
		// LoadRole runs as a coroutine, so PlayerObj and PlayerActor are still null for the rest
		// of Start.
		RefreshMainActor();
		
		// Coming back from battle, mine or discovery reopens the book instead of the city view:
		// city UI and main camera off, book background camera on, map hidden. UpdateStatus clears
		// these flags after the INIT delay.
		if(BookMenu.GetInBattle || BookMenu.GetInMine || BookMenu.GetInDiscovery)
		{
			IsBookOpen = true;
			MainCityUI.SetActive(false);
			BookScript.IsBookOpen = true;
			BookScript.gameObject.GetComponent<Animation>().Play("Book When Come Back");
			// AlwaysAnimate keeps the book clip playing even while its renderers are not visible
			// to a camera.
			BookScript.gameObject.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
			MainCamera.GetComponent<Camera>().enabled = false;
			BookScript.CameraBackGroud.GetComponent<Camera>().enabled = true;
			BookScript.needHideNpcRoot = true;
			// The NPC root is hidden only after enough NPCs have loaded; see delayHideNpcRoot.
			StartCoroutine(delayHideNpcRoot());
			BookScript.MapRoot.SetActive(false);
			// Makes RecoverItemDropPanel wait MainCityUIDelay before hiding the loading mask.
			m_needDelay = true;
		}
		else
		{
			BookPageManager.Active.gameObject.SetActive(false);
		}
		
		StartCoroutine(RecoverItemDropPanel());
		
		// INIT reads MainCamera, PlayerInitPos and the near/far camera transforms, so those must
		// be assigned in the scene.
		BeginStatus(SceneStatus.INIT);
		
		int iID = ClientDataManager.CurrNewPlayerData.GetLastInstanceID();
		DataTables.SetTalkTriggerInMainPlot(iID);
		
		StartCoroutine(CheckIsRecruitNewRole());
	}
	
	/// <summary>
	/// Polls once per frame until m_loadedNpcCount reaches 6, then hides NpcRoot only if
	/// needHideNpcRoot is still set at that moment.
	/// </summary>
	IEnumerator delayHideNpcRoot()
	{
		while(m_loadedNpcCount < 6)
		{
			yield return null;
		}
		if(BookScript.needHideNpcRoot)
		{
			BookScript.NpcRoot.SetActive(false);
		}
	}
	
	public void setShopObjActive(bool active)
	{
		UIRootShop.SetActive(active);
	}
	
	public void setBagObjActive(bool active)
	{
		m_BagFunction.SetActive(active);
	}
	
	IEnumerator CheckIsRecruitNewRole()
	{
		// Clearing the flag before showing the box means the message appears once per recruit.
		yield return new WaitForSeconds(0.2f);
		if(ClientDataManager.CurrNewPlayerData.m_HasRecruitNewRole)
		{
			ClientDataManager.CurrNewPlayerData.m_HasRecruitNewRole = false;
			
			MsgBox.Active.SetMsgBox(Global.GetErrorString("1000012"), MsgBox.MsgBoxType.RecruitNewRole);
		}
	}
	
	bool m_needDelay = false;
	/// <summary>
	/// Waits one frame, then checks each "returned from mode X" flag in turn. A matching branch
	/// turns off the city tutorial, opens that mode's panel through UIPanelManager and asks the
	/// panel to restore its state. The checks are independent ifs, so more than one branch can run
	/// in one pass.
	/// </summary>
	IEnumerator RecoverItemDropPanel()
	{
		yield return null;
		// Read before the branches run, and used as the wait time when any branch set m_needDelay.
		float delay_time = ClientDataManager.CurrNewPlayerData.MainCityUIDelay;
		// The tutorial is on by default; each restoring branch turns it off.
		ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = true;
		if(ClientDataManager.CurrNewPlayerData.m_fromCombineToBattle)
		{
			setBagObjActive(true);
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			UIPanelManager.Active.OpenPanel(9, true, false);
			if(Combine.Active)
			{
				Combine.Active.Recover();
			}
			m_needDelay = true;
		}
		
		if(ClientDataManager.CurrNewPlayerData.m_fromEquipToBattle)
		{
			setBagObjActive(true);
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			ClientDataManager.CurrNewPlayerData.m_fromEquipToBattle = false;
			UIPanelManager.Active.OpenPanel(0, true, true);
			UIMainCity.Active.HideButtonList();
			if(RoleInfo.Active)
			{
				RoleInfo.Active.Recover();
			}
			m_needDelay = true;
		}
		
		if(ClientDataManager.CurrNewPlayerData.m_fromPromoteToBattle)
		{
			setBagObjActive(true);
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			ClientDataManager.CurrNewPlayerData.m_fromPromoteToBattle = false;
			UIPanelManager.Active.OpenPanel(0, true, true);
			if(RoleInfo.Active)
			{
				RoleInfo.Active.PromoteRecover();
			}
			m_needDelay = true;
		}
		
		if(ClientDataManager.CurrNewPlayerData.m_fromTrialToBattle)
		{
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			ClientDataManager.CurrNewPlayerData.m_fromTrialToBattle = false;
			UIMainCity.Active.HideButtonList();
			UIPanelManager.Active.OpenPanel(14, true, false);
			if(Trial.Active)
			{
				Trial.Active.Recover(false);
			}
			m_needDelay = true;
			
		}
		
		// BossFight is keyed on m_fromToFormation rather than a bool, and is reset to None here.
		if(ClientDataManager.CurrNewPlayerData.m_fromToFormation == ClientDefine.FromToFormation.BossFight)
		{
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			ClientDataManager.CurrNewPlayerData.m_fromToFormation = ClientDefine.FromToFormation.None;
			UIMainCity.Active.HideButtonList();
			UIPanelManager.Active.OpenPanel(20, true, false);
			if(WarPanel.Active != null)
			{
				WarPanel.Active.m_needAnimation = false;
				WarPanel.Active.ClickWowHit();
			}
			m_needDelay = true;
			
		}
		
		if(ClientDataManager.CurrNewPlayerData.m_fromChallengeToBattle)
		{
			
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			ClientDataManager.CurrNewPlayerData.m_fromChallengeToBattle = false;
			UIMainCity.Active.HideButtonList();
			UIPanelManager.Active.OpenPanel(16, true, false);
			if(Challenge.Active)
			{
				Challenge.Active.Recover(false);	
			}
			m_needDelay = true;
			
		}
		
		if(ClientDataManager.CurrNewPlayerData.m_fromMissionToBattle)
		{
			setBagObjActive(true);
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			ClientDataManager.CurrNewPlayerData.m_fromMissionToBattle = false;
			UIPanelManager.Active.OpenPanel(7, true, false);
			if(Mission.Active)
			{
				Mission.Active.Recover();
			}
			m_needDelay = true;
		}
		
		// SocialMember restores InstanceID from m_markInstanceID; the fight type itself is cleared
		// at the end of this coroutine.
		if(ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.SocialMember)
		{
			ClientDataManager.CurrNewPlayerData.InstanceID = ClientDataManager.CurrNewPlayerData.m_markInstanceID;
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			ClientDataManager.CurrNewPlayerData.m_guildMemberChallage = false;
			UIMainCity.Active.HideButtonList();
			UIPanelManager.Active.OpenPanel(3, true, true);
			
			if(HasSocial.Active)
			{
				HasSocial.Active.m_InitSocialPanel[0].SetActive(true);
			}	
			m_needDelay = true;
		}
		
		// Same social panel as above, but with entry 4 of m_InitSocialPanel enabled and the
		// professional challenge view refreshed.
		if (ClientDataManager.CurrNewPlayerData.m_IsProfessionalChallage){
			
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			ClientDataManager.CurrNewPlayerData.m_IsProfessionalChallage = false;
			UIMainCity.Active.HideButtonList();
			UIPanelManager.Active.OpenPanel(3, true, true);
			
			if(HasSocial.Active)
			{
				HasSocial.Active.m_InitSocialPanel[4].SetActive(true);
				ProfessionalChallage.Active.RefreshUI();
			}	
			m_needDelay = true;
		}
		
		
		if(ClientDataManager.CurrNewPlayerData.m_fromSocialDelegateToBattle)
		{
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			ClientDataManager.CurrNewPlayerData.m_fromSocialDelegateToBattle = false;
			UIMainCity.Active.HideButtonList();
			UIPanelManager.Active.OpenPanel(3, true, true);
			if(HasSocial.Active)
			{
				HasSocial.Active.m_InitSocialPanel[3].SetActive(true);
				SocialDelegation.Active.sendBountyTaskService(0);
			}
			m_needDelay = true;
		}
		
		if(ClientDataManager.CurrNewPlayerData.m_fromBagToBattle)
		{
			setBagObjActive(true);
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
			ClientDataManager.CurrNewPlayerData.m_fromBagToBattle = false;
			UIMainCity.Active.HideButtonList();
			UIPanelManager.Active.OpenPanel(1, true, false);
			// Reopens the item drop view for the bag item recorded in m_markBagItemID.
			UIInstanceItemDrop.Active.OpenInstanceItemDropFromBag(ClientDataManager.CurrNewPlayerData.m_markBagItemID);
			m_needDelay = true;
			
		}
		
		// Mine returns only suppress the tutorial; Start has already reopened the book for them.
		if(ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.Mine)
		{
			ClientDataManager.CurrNewPlayerData.m_ShowMainCityUIToturial = false;
		}
		
			
		if(ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.WarExpedition)
		{
			ClientDataManager.CurrNewPlayerData.InstanceID = ClientDataManager.CurrNewPlayerData.m_markInstanceID;
			
			UIMainCity.Active.HideButtonList();
			UIPanelManager.Active.OpenPanel(20, true, true);
			if(WarPanel.Active)
			{
				WarPanel.Active.m_needAnimation = false;
				WarPanel.Active.sendGetExpedition();
			}
			
			m_needDelay = true;
		}
		
		if(ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.Guild)
		{
			ClientDataManager.CurrNewPlayerData.InstanceID = ClientDataManager.CurrNewPlayerData.m_markInstanceID;
			ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.None;
			UIMainCity.Active.HideButtonList();
			UIPanelManager.Active.OpenPanel(3, true, true);
			if (HasSocial.Active != null)
			{
				HasSocial.Active.RefreshUI();
				HasSocial.Active.SendGuildCompetition();
			}
			
			m_needDelay = true;
		}
		
		// Unlike most other branches, this one null-checks UIMainCity.Active before each use.
		if(ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.CrossCompet)
		{
			ClientDataManager.CurrNewPlayerData.InstanceID = ClientDataManager.CurrNewPlayerData.m_markInstanceID;
			ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.None;
			if(UIMainCity.Active != null)
			{
				UIMainCity.Active.HideButtonList();
			}
			UIPanelManager.Active.OpenPanel(26, true, false);	
			if (UIMainCity.Active != null)
			{
				UIMainCity.Active.QuestCrossWinInfo();
			}
			
			m_needDelay = true;			
		}
		
		if (BookMenu.GetInArena)
		{
			if (UIMainCity.Active != null)
			{
				UIMainCity.Active.HideButtonList();
			}
			UIPanelManager.Active.OpenPanel(12, true, false);
			BookMenu.GetInArena = false;
			
			m_needDelay = true;
		}
		// Resets the fight type for every case, so the next scene load does not replay these
		// branches.
		ClientDataManager.CurrNewPlayerData.m_FightType = ClientDefine.FightType.None;
		
		if(m_needDelay)
		{
			yield return new WaitForSeconds (delay_time);
			m_needDelay = false;
		}
		
		// The mask is hidden only after LoadRole sets m_isRoleFinish, which happens once the
		// prefab has loaded and been placed.
		while(!m_isRoleFinish)
		{
			yield return null;
		}
		LoadScene.hideLoadingMask();
	}
	
	
	
	/// <summary>
	/// Only INIT does work: it registers the pinch recognizer, starts the city music and records
	/// the starting camera-to-player offset. MOVE and TALK only record the status.
	/// </summary>
	void BeginStatus(SceneStatus status)
	{
		
		if(status == SceneStatus.INIT)
		{
			initRecognizers();
			
			GlobalFunction.GetSoundManager().PlayBGM("MJLM_MainCity_1", 1.0f, 1.0f, true);
			
			// Example: a camera at (0,5,-6) and an init point at (0,0,0) give m_offset (0,5,-6),
			// which the camera keeps relative to the player every frame.
			m_offset = MainCamera.transform.position - PlayerInitPos.transform.position;
		}
		else if(PlayerObj != null && status == SceneStatus.MOVE)
		{
		}
		else if(status == SceneStatus.TALK)
		{
		}
		
		m_currStatus = status;
		
	}
	
	void UpdateStatus()
	{
		if(m_currStatus == SceneStatus.INIT)
		{
			m_timer += Time.deltaTime;
			// Because PlayerObj is also required, the BookMenu flags and INIT status persist for
			// as long as the role is still loading.
			if(m_timer >= m_initDelayTime && PlayerObj != null)
			{
				if(BookMenu.GetInBattle)
				{
					BookMenu.GetInBattle = false;
				}
				
				if(BookMenu.GetInMine)
				{
					BookMenu.GetInMine = false;
				}
				
				if(BookMenu.GetInDiscovery)
				{
					BookMenu.GetInDiscovery = false;
				}
				
				m_timer = 0.0f;
				BeginStatus(SceneStatus.MOVE);
			}
		}
		else if(m_currStatus == SceneStatus.MOVE)
		{
			// A fresh press is a click; a hold sets longPressed, which makes NPC hits walk to the
			// NPC instead of talking at once and stops the ground effect from restarting.
			bool moveskill = false;
			bool longPressed = false;
			if(GameInput.OnPressed(GameInputEventCode.CAMERA_MOVE_2))
			{
				moveskill = true;
				longPressed = false;
			}
			else if(GameInput.OnHeld(GameInputEventCode.CAMERA_MOVE_2))
			{
				moveskill = true;
				longPressed = true;
			}
			if(MainCamera.GetComponent<Camera>().GetComponent<PP_MenuOpenBlur>().IsBlur()) // 系统弹出, 模糊当前画面, 角色停止移动,动画也暂停
			{
				// PauseAnimations captures NPC components only on the first blurred frame; later
				// blurred frames just return here.
				PauseAnimations();
				return;
			}
			// Does nothing unless a pause was captured, so calling it on every unblurred frame is
			// harmless.
			ResumeAnimations();
			// Input is ignored unless pressed or held, not over UI, and inside the camera's view.
			if(!moveskill || GlobalFunction.IsMouseOverUI || 
				!GlobalFunction.CheckInputPosInCamera(Input.mousePosition, MainCamera.GetComponent<Camera>()))
			{
				return;
			}
			
			Ray ray = MainCamera.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			RaycastHit[] hits = Physics.RaycastAll(ray);
			
			// An NPC hit breaks both loops, so a click handles at most one NPC. Ground hits do not
			// break, so every clickable ground hit issues a move and the last one processed wins.
			bool checkClickTalk = false;
			foreach(RaycastHit hit in hits)
			{
				Vector3 effectPos = Vector3.zero;
				
				foreach(string tag in clickableTags)
				{
					if(hit.transform.CompareTag(tag))
					{
						// Returns from the whole update, not just this hit, so a pinch or an open
						// book never also moves the player.
						if(IsBookOpen || zooming || Input.touchCount > 1)
						{
							return;
						}
						SelectedObj = hit.collider.gameObject;
					
						NpcNormal temp = SelectedObj.GetComponent<NpcNormal>();
						if(temp == null)
						{
							Vector3 destination = new Vector3(hit.point.x, 
																	hit.point.y, 
																	hit.point.z);
																	
							// For the battle entry, height is fixed at 0.5 and the point is stored
							// so MoveCompleted can check arrival distance against it.
							if(SelectedObj.name == "BatteleEnterPos")
							{
								destination = new Vector3(hit.point.x, 
																	0.5f,
																	hit.point.z);
																	
								m_selectedObjPos = destination;
							}
							
							PlayerActor.MoveToMainCityPoint(destination);
							effectPos = destination;
						}
						else
						{
							// Records the NPC's m_NPCTalk index in m_NpcIndex before talking or
							// walking.
							GetTalkGameObject(SelectedObj);
							
							effectPos = SelectedObj.transform.position;
							checkClickTalk = true;
							if(longPressed)
							{
								PlayerActor.MoveToActor_MainCity(SelectedObj);
							}
							else
							{
								SelectedObj.GetComponent<NpcNormal>().TalkBegine();
								
								DataTables.BagHeroData();
							}
						}
						// The ground marker is created once and reused. Resetting the timer keeps
						// it alive for HIT_EFFECT_LAST_TIME seconds after the latest click.
						if(m_hitGroundEffect == null)
						{
							m_hitGroundEffect = GlobalFunction.CreateEffectObjFromResource("Skill/HitGround", effectPos, Quaternion.Euler(-90.0f, 0.0f, 0.0f), false);
							m_hitEffectTimer = 0.0f;
							
						}
						else
						{
							m_hitGroundEffect.transform.position = effectPos;
							m_hitEffectTimer = 0.0f;
							
							if(!longPressed)
							{
								// Toggling the object off and on restarts its effect on a fresh
								// click; a hold only moves it along.
								m_hitGroundEffect.SetActive(false);
								m_hitGroundEffect.SetActive(true);
							}
						}
						if(checkClickTalk)
						{
							break;
						}
					}
				}
				
				if(checkClickTalk)
				{
					break;	
				}
			}	
		}
		
		else if(m_currStatus == SceneStatus.TALK)
		{
			
		}
		
		
	}
	
	/// <summary>
	/// Linear search by reference; the first matching entry wins.
	/// </summary>
	public void GetTalkGameObject(GameObject obj)
	{
		for(int i=0;i<UIMainCity.Active.m_NPCTalk.Count;i++)
		{
			if(UIMainCity.Active.m_NPCTalk[i].NPCObj == obj)
			{
				m_NpcIndex = i;
				break;
			}
		}
	}
	
	
	
	float m_hitEffectTimer = 0.0f;
	/// <summary>
	/// Lifetime in seconds of the ground marker; Update destroys it once m_hitEffectTimer reaches
	/// this.
	/// </summary>
	float HIT_EFFECT_LAST_TIME = 2.0f;
	
	
	GameObject m_hitGroundEffect = null;
	
	int m_totalUpdateTimer = 0;
	
	
	
	/// <summary>
	/// A non-null array means NPCs are currently paused; ResumeAnimations replays and clears it.
	/// </summary>
	Animation[] m_npcAnimation = null;
	NpcNormal[] m_npcScript = null;
	
	/// <summary>
	/// Replays every cached NPC animation, resumes NPC scripts, clears both caches and reactivates
	/// the main actor. It reapplies the nav speeds used in LoadRole and warps the agent to its own
	/// transform position to resync it.
	/// </summary>
	void ResumeAnimations(){
		if(m_npcAnimation != null) {
			Debug.Log("resume npc");
			for(int i=0; i<m_npcAnimation.Length; i++) {
				if(m_npcAnimation[i] != null) {
					m_npcAnimation[i].Play();
				}
			}
			m_npcAnimation = null;
			
			if(m_npcScript != null) {
				for(int i=0; i<m_npcScript.Length; i++) {
				if(m_npcScript[i] != null) {
					m_npcScript[i].Resume();
				}
			}
			m_npcScript = null;
			}
			
			if(MainActor != null)
			{
				MainActor.ActiveActor();
				NavMeshAgent nav = MainActor.GetComponent<NavMeshAgent>();
				nav.speed = 3.2f;
				nav.angularSpeed = 144000f;
				nav.Warp(MainActor.transform.position);
				
			}
		}
	}
	
	/// <summary>
	/// Stops all animations and pauses all NpcNormal scripts under NpcRoot, then freezes the main
	/// actor; the null check captures this only once per pause.
	/// </summary>
	void PauseAnimations(){
		if(m_npcAnimation == null) {
			Debug.Log("pause npc");
			m_npcAnimation = BookScript.NpcRoot.GetComponentsInChildren<Animation>();
			for(int i=0; i<m_npcAnimation.Length; i++) {
				m_npcAnimation[i].Stop();
			}
			
			m_npcScript = BookScript.NpcRoot.GetComponentsInChildren<NpcNormal>();
			for(int i=0; i<m_npcScript.Length; i++) {
				m_npcScript[i].Pause();
			}
			
			if(MainActor)
			{	
				MainActor.FreezeActor(true, 0.0f);
			}
			
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		UpdateStatus();
		
		m_hitEffectTimer += Time.deltaTime;
		m_totalUpdateTimer++;
		if(m_hitEffectTimer >= HIT_EFFECT_LAST_TIME)
		{
			m_hitEffectTimer = 0.0f;
			Destroy(m_hitGroundEffect);
		}
		
		if(LoadingStart)
		{
			Load_timer += Time.deltaTime;
			if(Load_timer>0.66f)
			{
				LoadScene.toWhichMenu = map;
				
				Application.LoadLevel("LoadScene_New");
			}
		}
		
		if(PlayerObj != null)
		{
			MainCamera.transform.position = PlayerObj.transform.position + m_offset;
			MainCamera.transform.LookAt(PlayerObj.transform.position + charCenter);
		}
		else
		{
			// Before the model exists, the camera follows the saved last position so the view
			// starts where the player left.
			ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
			if(playerInfo != null)
			{
				MainCamera.transform.position = playerInfo.m_lastPosition + m_offset;
				MainCamera.transform.LookAt(playerInfo.m_lastPosition + charCenter);
			}
		}
		
		// While blurred, a moving player has its selection cleared, so MoveCompleted does nothing
		// on arrival, and is held idle indefinitely.
		if(MainCamera.GetComponent<Camera>().GetComponent<PP_MenuOpenBlur>().IsBlur())
		{
			if(PlayerActor != null && !PlayerActor.m_movementManager.IsInMoveState(MovementManager.Movement.None))
			{
				ClearSelectedObj();
				PlayerActor.m_movementManager.StayIdle(float.PositiveInfinity);
				PlayerActor.StopMove();
			}
		}
	}
	
	/// <summary>
	/// Repeats the follow after all Updates, so the camera uses the player's final position for the
	/// frame.
	/// </summary>
	void LateUpdate()
	{
		if(PlayerObj != null)
		{
			MainCamera.transform.position = PlayerObj.transform.position + m_offset;
			MainCamera.transform.LookAt(PlayerObj.transform.position + charCenter);
		}
	}
	
	public void ClearSelectedObj()
	{
		SelectedObj = null;
	}
	
	/// <summary>
	/// Subscribed to the actor's MovementCompletedEvent in LoadRole; param carries the finished
	/// MovementManager.Movement value.
	/// </summary>
	void MoveCompleted(object param)
	{
		MovementManager.Movement actorState = (MovementManager.Movement)param;
		
		
		if(SelectedObj == null)
		{
			return;	
		}
		
		// At the battle entry, arrival must be within 1 unit of m_selectedObjPos, and an open shop
		// only idles the player. Otherwise tutorial steps are closed and the scene switches to the
		// book view with three book cameras on and the main camera off.
		if(SelectedObj.name == "BatteleEnterPos")
		{
			MainActor = PlayerActor;
			float distance = Vector3.Distance(m_selectedObjPos, MainActor.transform.position);
			if(distance>1f)
			{
				return;
			}
			
			if(UIRootShop.activeSelf)
			{
				Debug.Log("ui shop is active ...");
				PlayerActor.StayIdle();
				return;
			}
			
			if(MainCamera != null)
			{
				TutorialManager.finishStep(308,false);
				TutorialManager.finishStep(315,false);
				TutorialManager.finishStep(316,false);
				TutorialManager.finishStep(317,false);
				TutorialManager.finishStep(605,false);
				TutorialManager.finishStep(1170, false);
				
				
				BookPageManager.Active.gameObject.SetActive(true);
				IsBookOpen = true;
				MainCityUI.SetActive(false);
				BookScript.IsBookOpen = true;
				BookScript.NpcRoot.SetActive(false);
				BookScript.MapRoot.SetActive(false);
				BookScript.CameraBackGroud.GetComponent<Camera>().enabled = true;
				BookScript.CameraBook.GetComponent<Camera>().enabled = true;
				BookScript.CameraFadeOut.GetComponent<Camera>().enabled = true;
				MainCamera.GetComponent<Camera>().enabled = false;
				
				BookScript.gameObject.GetComponent<Animation>().Play("Book Ready");
				
				BookScript.BookManager.CreatUIWhenMissionCilck();
				
				UIMainCityClickPrompt.isActive = false;
			}
		}
		
		else if(SelectedObj != null && SelectedObj.GetComponent<NpcNormal>() != null)
		{
			SelectedObj.GetComponent<NpcNormal>().TalkBegine();
		}
		// Runs only when the battle entry branch did not return early.
		if(actorState == MovementManager.Movement.MoveToPoint)
		{
			PlayerActor.StayIdle();
		}
	}
	
	public void setSelectedObjBook()
	{
		SelectedObj = UIMainCity.Active.m_NPCTalk[0].NPCObj;
	}
	
	/// <summary>
	/// The target is NPCTalk[0]'s position offset by (+0.5, -0.4, -3.3); for example, an NPC at
	/// (10,1,20) gives (10.5,0.6,16.7). SelectedObj is set so MoveCompleted can act on arrival.
	/// </summary>
	public void MoveToBook()
	{
			m_selectedObjPos = new Vector3(UIMainCity.Active.m_NPCTalk[0].NPCObj.transform.position.x+0.5f, UIMainCity.Active.m_NPCTalk[0].NPCObj.transform.position.y-0.4f, UIMainCity.Active.m_NPCTalk[0].NPCObj.transform.position.z-3.3f);
			
			PlayerActor.MoveToMainCityPoint(m_selectedObjPos);
			SelectedObj = UIMainCity.Active.m_NPCTalk[0].NPCObj;
	}
	
	public void PlayerMoveSuspend()
	{
		if(PlayerActor != null && PlayerActor.m_movementManager != null)
		{
			PlayerActor.m_movementManager.Suspend();
		}
	}
	
	public void PlayerMoveResume()
	{
		if(PlayerActor != null)
		{
			PlayerActor.m_movementManager.Resume();
		}
	}
	
	/// <summary>
	/// Only arms the timer; Update performs the actual level load 0.66 s later.
	/// </summary>
	void StartLoadScene()
	{
		LoadingStart = true;
	}
	
	/// <summary>
	/// Objects with neither Actor nor NpcNormal are approached at the same offset point as
	/// MoveToBook; actors and NPCs are approached with MoveToActor_MainCity. The IsBook branch also
	/// resets IsBook to false.
	/// </summary>
	public void MissionMove(GameObject Obj)
	{
		if(UIMainCity.Active.IsBook)
		{
			if(Obj.GetComponent<Actor>() == null && Obj.GetComponent<NpcNormal>() == null)
			{
				m_selectedObjPos = new Vector3(Obj.transform.position.x+0.5f, Obj.transform.position.y-0.4f, Obj.transform.position.z-3.3f);
				PlayerActor.MoveToMainCityPoint(m_selectedObjPos);
			}
			else
			{
				PlayerActor.MoveToActor_MainCity(Obj);
			}
			
			UIMainCity.Active.IsBook = false;
		}
		else
		{
			if(Obj.GetComponent<Actor>() == null && Obj.GetComponent<NpcNormal>() == null)
			{
				m_selectedObjPos = new Vector3(Obj.transform.position.x+0.5f, Obj.transform.position.y-0.4f, Obj.transform.position.z-3.3f);
				PlayerActor.MoveToMainCityPoint(m_selectedObjPos);
			}
			else
			{
				PlayerActor.MoveToActor_MainCity(Obj);
			}
		}
		
		

		
		SelectedObj = Obj;
	}
	
	/// <summary>
	/// Warps the nav agent to the transform's current position so the agent matches a position set
	/// from outside the agent.
	/// </summary>
	public void SetplayLocationPosition()
	{
		PlayerObj.GetComponent<NavMeshAgent>().Warp(PlayerObj.transform.position);
	}
	
	/// <summary>
	/// Zoom level from 0 (nearest offset) to 1 (furthest); it starts at the far end.
	/// </summary>
	float currCamPositionNormalized = 1.0f;	
	
	
	public Transform nearestCamPos;
	public Transform furthestCamPos;
	/// <summary>
	/// The camera looks at a point 0.4 above the player's pivot.
	/// </summary>
	Vector3 charCenter = new Vector3(0, 0.4f, 0);
	/// <summary>
	/// Both defaults are replaced in initRecognizers by offsets measured from scene transforms.
	/// </summary>
	Vector3 maxCamOffset = new Vector3(0.1f, 3.2f, 3.5f); // Offset when camera far away
	Vector3 minCamOffset = new Vector3(0.1f, 0.9f, 1.5f); // Offset when camera is near
	
	
	
	/// <summary>
	/// Saves a position only while a level whose name contains "MainCity" is loaded. A zero
	/// position means nothing is saved, and LoadRole treats it that way.
	/// </summary>
	public void MarkLastPosition()
	{
		if(Application.loadedLevelName.Contains("MainCity"))
		{
			if(PlayerObj != null)
			{
				ClientDataManager.CurrNewPlayerData.PlayerInfo.m_lastPosition = PlayerObj.transform.position;
			}
			else
			{
				ClientDataManager.CurrNewPlayerData.PlayerInfo.m_lastPosition = Vector3.zero;
			}
		}
		
	}
	
	public void RecoverLastPosition()
	{
		
	}
	
	[HideInInspector]
	public int m_loadedNpcCount = 0;
	
	/// <summary>
	/// Swaps the model's weapon only when the equipped table ID differs from m_weaponID. ID 0
	/// (nothing equipped) falls back to the role's default weapon from DataTables.
	/// </summary>
	public void RefreshMainActorWeapon()
	{
		if(PlayerActor != null && PlayerActor.m_roleData != null)
		{
			ClientDefine.S_Equip weapon = 
				ClientDataManager.CurrNewPlayerData.GetWeapon(PlayerActor.m_roleData);
			int weaponID = weapon == null ? 0 : weapon.m_tableID;
			if(weaponID != m_weaponID && PlayerActor.m_meshRenderManager != null)
			{
				Debug.Log(m_weaponID + " change main weapon " + weaponID);
				
				if(weaponID > 0)
				{
					PlayerActor.m_meshRenderManager.ChangeWeapon(weapon);
				}
				else
				{
					PlayerActor.m_meshRenderManager.ChangeWeapon(DataTables.GetEquipData(PlayerActor.m_roleData.m_data.m_DefaultWeapon));
				}
				
				m_weaponID = weaponID;
			}	
		}
	}
	
	IEnumerator UnLoadRole()
	{
		if(PlayerObj != null)
		{
			Destroy(PlayerObj);
		}
		yield return 0;
	}
	
	/// <summary>
	/// Loads the role prefab from an asset bundle, replaces the placeholders under PlayerInitPos,
	/// places the model, wires up Actor data and layers, flags the role as finished, then tunes the
	/// nav agent a frame later and subscribes MoveCompleted.
	/// </summary>
	IEnumerator LoadRole(ClientDefine.S_Role roleData)
	{
		FxPool.enteredMaincity();
		
		ABLoader loader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(loader.load(roleData.m_data.m_Prefab, ABLoader.stripBundlePath(roleData.m_data.m_Prefab), null, false, false));
		GameObject prefab = loader.loadedObject as GameObject;
		
		if(prefab == null)
		{
			// On a failed load the coroutine ends without setting m_isRoleFinish.
			yield break;
		}
		
		Vector3 m_currentPos = new Vector3(0, 0, 0);
		
		// Destroy is deferred to the end of the frame, so childCount is stable in this loop; the
		// last placeholder's local position is kept.
		for(int i=0; i<PlayerInitPos.transform.childCount; i++)
		{
			m_currentPos = PlayerInitPos.transform.GetChild(i).transform.localPosition;
			Destroy(PlayerInitPos.transform.GetChild(i).gameObject);
		}
		
		PlayerObj = NGUITools.AddChild(PlayerInitPos, prefab);
		
		PlayerObj.GetComponentInChildren<Animation>()["Run"].speed = WALK_SPD_MODIFIER;
		
		// Position priority: a non-zero placeholder position, then a saved last position (consumed
		// by zeroing it), otherwise the position AddChild gave.
		if(m_currentPos != new Vector3(0, 0, 0))
		{
			PlayerObj.transform.localPosition = m_currentPos;
		}
		else
		{
			ClientDefine.S_Player playerInfo = ClientDataManager.CurrNewPlayerData.PlayerInfo;
			if(playerInfo != null && playerInfo.m_lastPosition != Vector3.zero)
			{
				PlayerObj.transform.position = playerInfo.m_lastPosition;
				
				playerInfo.m_lastPosition = Vector3.zero;

			}
		}
		
		PlayerActor = PlayerObj.GetComponent<Actor>();
		PlayerActor.m_roleData = roleData;
		PlayerActor.isInBattle = false;
		GlobalFunction.SetAllLayer(PlayerObj, Global.LAYER_MYSELF);
		
		PreLoadPrefab preLoad = PlayerObj.GetComponent<PreLoadPrefab>();
		if(preLoad != null)
		{
			preLoad.enabled = false;
		}
		
		MainActor = PlayerActor;

		
		ClientDefine.S_Equip weapon = 
				ClientDataManager.CurrNewPlayerData.GetWeapon(PlayerActor.m_roleData);
		m_weaponID = weapon == null ? 0 : weapon.m_tableID;
		
		
		
		// Set before the yield, so RecoverItemDropPanel can hide the mask while the nav setup
		// below runs a frame later.
		m_isRoleFinish = true;
		yield return null;
		
		NavMeshAgent navMeshAgent = PlayerObj.GetComponent<NavMeshAgent>();
		if(navMeshAgent != null)
		{
			navMeshAgent.speed = 3.2f;
			navMeshAgent.angularSpeed = 144000f;
			navMeshAgent.stoppingDistance = 0.15f;
			navMeshAgent.radius = 0.1f;
		}
		
		PlayerActor.m_eventManager.MovementCompletedEvent += MoveCompleted;
	}
	
	
	public bool m_refreshMainActor = false;

	
	/// <summary>
	/// Looks up the role matching the player's m_HeaderTabID; if there is none or it has no data,
	/// nothing loads and PlayerObj stays null.
	/// </summary>
	public void RefreshMainActor()
	{
		ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.GetRoleByTableID(player.m_HeaderTabID);
		if(role != null && role.m_data != null)
		{
			StartCoroutine(LoadRole(role));
			m_refreshMainActor = true;
		}
	}
	
	bool m_isRoleFinish = false;
	
	#region status
	public enum SceneStatus
	{
		NONE,
		INIT,
		MOVE,
		TALK,
	}

	public SceneStatus m_currStatus = SceneStatus.NONE;
	#endregion
	
	bool zooming = false;
	
	/// <summary>
	/// The pinch recognizer sets zooming while active and feeds deltaScale into setCharCamPosition.
	/// Near and far offsets are measured from PlayerInitPos to the two camera marker transforms.
	/// </summary>
	void initRecognizers()
	{	
		var pinchRecognizer = new TKPinchRecognizer();
		pinchRecognizer.gestureRecognizedEvent += ( r ) => 
		{
			zooming = true;
			
			setCharCamPosition( pinchRecognizer.deltaScale );
		};
		pinchRecognizer.gestureCompleteEvent += (obj) =>
		{
			zooming = false;
		};
		TouchKit.addGestureRecognizer( pinchRecognizer );
		
		maxCamOffset = furthestCamPos.position - PlayerInitPos.transform.position;
		minCamOffset = nearestCamPos.position - PlayerInitPos.transform.position;
	}
	
	/// <summary>
	/// Subtracts deltaScale from the zoom level, clamps it to 0..1 and lerps m_offset. Example:
	/// level 1.0 with deltaScale 0.25 gives 0.75, so m_offset = min + 0.75·(max − min).
	/// </summary>
	void setCharCamPosition(float deltaScale)
	{
		float position = currCamPositionNormalized - deltaScale;
		if(position > 1.0f)
		{
			position = 1.0f;
		}
		if(position < 0.0f)
		{
			position = 0.0f;
		}
		
		currCamPositionNormalized = position;
		
		m_offset = Vector3.Lerp(minCamOffset, maxCamOffset, currCamPositionNormalized);
	}
	
	
}
