/*
 * Runs a treasure-box screen with three boxes. On Start it plays the panel tweens, loads the three
 * box models asynchronously and builds three desk objects (TempleBoxBase) from the hero box table.
 * NextPage receives a reward list. It raises a mask and, the first time, moves the chosen box to
 * the centre; the iTween completion (OnMoveOver) then runs EnterNext, which plays the box
 * animations and particle effects and fills each CardUnit slot with either an item icon or a
 * loaded hero model. m_isNextPage records whether the reward page is already up, so later NextPage
 * calls skip the box move and play the shorter "open1" sequence. OnEnterPre reverses the whole
 * sequence. Effects spawned on the selected box are collected in m_BoxEffectArray and destroyed by
 * ClearEffect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TempleManager : BasePanel
{
    /// <summary>
    /// Number of box models InitBoxModel loads. It also indexes m_fxArray, which holds exactly
    /// three x positions, so it cannot exceed 3 without extending that array.
    /// </summary>
    private const int MAXCOUNT = 3;
    /// <summary>
    /// LoadBox appends the zero-based loop index, so the resources Box0, Box1 and Box2 are loaded
    /// and named "1", "2" and "3".
    /// </summary>
    private const string m_BoxPath = "TreasureBox/TempleBox/Box";
    [Serializable]
    public class CardUnit
    {
        public GameObject btn;
        public GameObject pos;
        public GameObject role;
        public UITexture tex;
        [HideInInspector]
        public ClientDefine.S_Role roleData;
        [HideInInspector]
        public int activeRoleID = 0;
    }
    /// <summary>
    /// Set only by the first instance to run Awake. Later instances do not replace it, and this
    /// class does not reset it in OnDestroy.
    /// </summary>
    public static TempleManager Active = null;
    /// <summary>
    /// InitTween restarts the TweenRotation on m_COBJ and m_HOBJ and the group-0 TweenPosition
    /// components on m_POBJ.
    /// </summary>
    public Transform m_COBJ;
    public Transform m_HOBJ;
    public Transform m_POBJ;
    /// <summary>
    /// The left and middle labels show how many of box 1's and box 2's required items the player
    /// holds; the right label shows the diamond balance.
    /// </summary>
    public UILabel m_PropsLeftCount;
    public UILabel m_PropMidCount;
    public UILabel m_PropRightCount;
    /// <summary>
    /// Wired in Start: m_BtnAgain calls OnOpenBox and m_BtnToPre calls OnEnterPre. Both must carry
    /// a BoxCollider, because the grey/ungrey helpers toggle it without a null check.
    /// </summary>
    public GameObject m_BtnAgain;
    public GameObject m_BtnToPre;
    public GameObject m_NextPage;
    /// <summary>
    /// ShowMask fades this in to 0.94 alpha and HideBlackMask fades it out. ResetCamera deactivates
    /// it whenever no reward page is shown.
    /// </summary>
    public GameObject m_MaskCamera;
    /// <summary>
    /// Shows the cost of opening again. ShowNextNeedInfo uses both fields without null checks, so
    /// they must be assigned.
    /// </summary>
    public UISprite m_ItemNeed;
    public UILabel m_NumNeed;
    public UILabel m_AgainDesc;
    public UILabel m_ToPreDesc;
    /// <summary>
    /// EnterNext indexes this list by the position of each rewarded item, so it needs at least as
    /// many entries as a reward list can contain.
    /// </summary>
    public List<CardUnit> m_unitList = new List<CardUnit>();
    /// <summary>
    /// Holds label text when the next open is free, and a sprite name otherwise (see
    /// ShowNextNeedInfo).
    /// </summary>
    private string m_NeedTex = string.Empty;

    /// <summary>
    /// Copies of the reward lists last passed to NextPage. Entries in m_NumsList match m_ItemList
    /// by index.
    /// </summary>
    private List<ClientDefine.S_ItemTableID> m_ItemList = new List<ClientDefine.S_ItemTableID>();
    private List<int> m_NumsList = new List<int>();

    /// <summary>
    /// For box 3: effect 0 is spawned in the first stage of ShowFirstEffectLogic, effect 1 in the
    /// later stage of both effect coroutines, and effect 2 only in the later stage of
    /// ShowEffectLogic.
    /// </summary>
    private string m_JinEffectPath = "Effect/TempleBoxEffect/Jin/";
    private string m_JinEffect0 = "Jinbaoxiang_0627_open";
    private string m_JinEffect1 = "Baoxiang_chixu_jin";
    private string m_JinEffect2 = "Jinbaoxiang_0627_bao";

    /// <summary>
    /// The box 2 paths follow the same pattern as the box 3 paths above.
    /// </summary>
    private string m_YinEffectPath = "Effect/TempleBoxEffect/yin/";
    private string m_YinEffect0 = "yinbaoxiang_0627_open";
    private string m_YinEffect1 = "Baoxiang_chixu_yin";
    private string m_YinEffect2 = "yinbaoxiang_0627_bao";

    /// <summary>
    /// For box 1, both effects are spawned together in the first stage of each coroutine, and
    /// nothing further is spawned.
    /// </summary>
    private string m_TongEffectPath = "Effect/TempleBoxEffect/tong/";
    private string m_TongEffect0 = "tongbaoxiang_0627_bao";
    private string m_TongEffect1 = "Baoxiang_chixu_tong";

    /// <summary>
    /// Local x positions of boxes 1 to 3 (index = box number minus 1), used both when spawning and
    /// when returning the selected box. For example, box 3 sits at x 2.5.
    /// </summary>
    private float[] m_fxArray = new float[] { -2.54f, 0f, 2.5f };

    /// <summary>
    /// Filled by LoadBox as each load completes, so the order follows completion rather than box
    /// number. Lookups therefore match the object name.
    /// </summary>
    private List<GameObject> m_BoxArray = new List<GameObject>();
    /// <summary>
    /// ClearEffect destroys these objects but leaves the entries in the list. Destroyed entries
    /// then compare equal to null, so later passes skip them.
    /// </summary>
    private List<GameObject> m_BoxEffectArray = new List<GameObject>();

    /// <summary>
    /// Shared between ShowItemTip and SleepTime: Sleep marks a press still waiting for its delayed
    /// tooltip, and ietor is that pending coroutine.
    /// </summary>
    private bool Sleep;
    private IEnumerator ietor;
    /// <summary>
    /// Current box number, 1 to 3, set by ReceiveBoxInfo. It chooses the effects, picks the box
    /// model by name, and gives the return position through m_fxArray[m_CurIndex - 1].
    /// </summary>
    private int m_CurIndex;
    /// <summary>
    /// Box type from the last NextPageInfo, sent by OnOpenBox as BoxOpenType. UpdateData treats 0
    /// as free.
    /// </summary>
    private int m_CurType;
    private int m_NeedNum;
    private Color m_NeedColor;
    private bool m_IsFree;
    /// <summary>
    /// Required item IDs of box 1 and box 2, recorded by InitCountInfo so UpdateHasItemCount can
    /// refresh their counts later.
    /// </summary>
    private int m_LeftID;
    private int m_MidID;
    /// <summary>
    /// Set to true by EnterNext once its animations finish, and cleared by InitPrebBase and
    /// RePosBox. EnterNext re-checks it before each slot, so clearing it stops a reveal in
    /// progress.
    /// </summary>
    private bool m_isNextPage = false;
    /// <summary>
    /// The box model moved to the centre. MakeEffect parents every box effect under it, so it must
    /// be set before either effect coroutine runs.
    /// </summary>
    private GameObject m_SelectObj;

    /// <summary>
    /// Loaded from Resources once and cached, then instantiated three times as desks.
    /// </summary>
    private GameObject m_PrefabBase = null;
    public Transform m_BaseRoot = null;
    /// <summary>
    /// Hidden during the first shake/open animation and shown again once the "open" clip has
    /// finished.
    /// </summary>
    public GameObject m_BottomObj = null;
    public int CurBoxIndex
    {
        get
        {
            return m_CurIndex;
        }
    }

    void Awake()
    {
        // Only the first instance registers itself; this also runs when a second copy is created.
        if (Active == null)
        {
            Active = this;
        }
    }

    /// <summary>
    /// Order matters: the cards are hidden before the buttons are wired, the box loads start as
    /// coroutines, and InitPrebBase ends with ResetCamera, which hides the mask and enables the
    /// bottom buttons. Tutorial step 215 is marked finished last.
    /// </summary>
    void Start()
    {
        InitTween();

        if (m_ToPreDesc != null)
        {
            m_ToPreDesc.text = Global.GetErrorString("28064");
        }

        if (m_AgainDesc != null)
        {
            m_AgainDesc.text = Global.GetErrorString("28540");
        }

        HideCards();

        if (m_BtnAgain != null)
        {
            UIEventListener.Get(m_BtnAgain).onClick = OnOpenBox;
        }
        if (m_BtnToPre != null)
        {
            UIEventListener.Get(m_BtnToPre).onClick = OnEnterPre;
        }
        // The boxes arrive over later frames, so m_BoxArray can still be incomplete right after
        // Start.
        InitBoxModel();
        InitPrebBase();

        TutorialManager.finishStep(215, true); 
    }

    /// <summary>
    /// Turns off the BoxCollider of each desk's m_Open2obj and m_BuyBtn so that no desk reacts to
    /// clicks. Null desks are skipped, but each desk must have both objects.
    /// </summary>
    public void DisableClicking()
    {
        int Count = m_TempleBoxBaseArray.Count;
        if (Count > 0)
        {
            for (int i = 0; i < Count; i++)
            {
                if (m_TempleBoxBaseArray[i] != null)
                {
                    BoxCollider _Btn1 = m_TempleBoxBaseArray[i].m_Open2obj.GetComponent<BoxCollider>();
                    if (_Btn1 != null)
                    {
                        _Btn1.enabled = false;
                    }
                    BoxCollider _Btn = m_TempleBoxBaseArray[i].m_BuyBtn.GetComponent<BoxCollider>();
                    if (_Btn != null)
                    {
                        _Btn.enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reverses DisableClicking. ShowMask registers it as the finished callback of the mask fade,
    /// so the desk colliders come back once the 0.4 s fade ends.
    /// </summary>
    public void AbleClicking()
    {
        int Count = m_TempleBoxBaseArray.Count;
        if (Count > 0)
        {
            for (int i = 0; i < Count; i++)
            {
                if (m_TempleBoxBaseArray[i] != null)
                {
                    BoxCollider _Btn1 = m_TempleBoxBaseArray[i].m_Open2obj.GetComponent<BoxCollider>();
                    if (_Btn1 != null)
                    {
                        _Btn1.enabled = true;
                    }
                    BoxCollider _Btn = m_TempleBoxBaseArray[i].m_BuyBtn.GetComponent<BoxCollider>();
                    if (_Btn != null)
                    {
                        _Btn.enabled = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both m_COBJ and m_HOBJ must carry a TweenRotation, which is used unchecked. On m_POBJ only
    /// TweenPosition components in tweenGroup 0 are restarted; the others are left as they are.
    /// </summary>
    void InitTween()
    {
        TweenRotation COTween = m_COBJ.GetComponent<TweenRotation>();
        COTween.ResetToBeginning();
        COTween.enabled = true;
        COTween.PlayForward();

        TweenRotation HOTween = m_HOBJ.GetComponent<TweenRotation>();
        HOTween.ResetToBeginning();
        HOTween.enabled = true;
        HOTween.PlayForward();

        TweenPosition[] _Tween = m_POBJ.GetComponents<TweenPosition>();
        for (int i = 0; i < _Tween.Length; i++)
        {
            if (_Tween[i].tweenGroup == 0)
            {
                _Tween[i].enabled = true;
                _Tween[i].ResetToBeginning();
                _Tween[i].PlayForward();
            }
        }
    }

    /// <summary>
    /// Hides only the icon textures. Hero models in the slots are removed separately by
    /// UnloadAllRole.
    /// </summary>
    void HideCards()
    {
        int fkLen = m_unitList.Count;
        for (int i = 0; i < fkLen; i++)
        {
            if (m_unitList[i].tex != null)
            {
                m_unitList[i].tex.gameObject.SetActive(false);
            }            
        }
    }
    /// <summary>
    /// 灰掉地图，对奖励面板显示时，规避不能点击宝箱
    /// </summary>
    void AlphaHalfBottomBtns()
    {
        if (m_BtnAgain != null)
        {
            // The collider is disabled first, so clicks stop even when the button has no sprite or
            // label to grey out.
            m_BtnAgain.GetComponent<BoxCollider>().enabled = false;
            UISprite _Sprite = m_BtnAgain.GetComponent<UISprite>();
            if (_Sprite != null)
            {
                _Sprite.alpha = 0.5f;
                _Sprite.color = Color.gray;
            }
            UILabel _Label = m_BtnAgain.transform.GetComponentInChildren<UILabel>();
            if (_Label != null)
            {
                _Label.color = Color.gray;
                _Label.alpha = 0.5f;
            }
        }
        if (m_BtnToPre != null)
        {
            m_BtnToPre.GetComponent<BoxCollider>().enabled = false;
            UISprite _Sprite1 = m_BtnToPre.GetComponent<UISprite>();
            if (_Sprite1 != null)
            {
                _Sprite1.alpha = 0.5f;
                _Sprite1.color = Color.gray;
            }
            UILabel _Label1 = m_BtnToPre.transform.GetComponentInChildren<UILabel>();
            if (_Label1 != null)
            {
                _Label1.color = Color.gray;
                _Label1.alpha = 0.5f;
            }
        }
    }
    /// <summary>
    /// 允许点击地图
    /// </summary>
    void AlphaOneBottomBtns()
    {
        // Exact inverse of AlphaHalfBottomBtns. It is called by ResetCamera and at the end of the
        // repeat-open animation in EnterNext.
        if (m_BtnAgain != null)
        {
            m_BtnAgain.GetComponent<BoxCollider>().enabled = true;
            UISprite _Sprite = m_BtnAgain.GetComponent<UISprite>();
            if (_Sprite != null)
            {
                _Sprite.alpha = 1f;
                _Sprite.color = Color.white;
            }
            UILabel _Label = m_BtnAgain.transform.GetComponentInChildren<UILabel>();
            if (_Label != null)
            {
                _Label.color = Color.white;
                _Label.alpha = 1f;
            }
        }
        if (m_BtnToPre != null)
        {
            m_BtnToPre.GetComponent<BoxCollider>().enabled = true;
            UISprite _Sprite1 = m_BtnToPre.GetComponent<UISprite>();
            if (_Sprite1 != null)
            {
                _Sprite1.alpha = 1f;
                _Sprite1.color = Color.white;
            }
            UILabel _Label1 = m_BtnToPre.transform.GetComponentInChildren<UILabel>();
            if (_Label1 != null)
            {
                _Label1.color = Color.white;
                _Label1.alpha = 1f;
            }
        }
    }

    /// <summary>
    /// Matches by reference, not by table ID, so it returns null once UnloadAllRole has cleared the
    /// slot's roleData or another role object has replaced it.
    /// </summary>
    private CardUnit GetUnitInScene(ClientDefine.S_Role roleData)
    {
        foreach (CardUnit cunit in m_unitList)
        {
            if (object.ReferenceEquals(cunit.roleData, roleData))
            {
                return cunit;
            }
        }
        return null;
    }

    /// <summary>
    /// Records the hero ID on the slot, waits for the asset bundle load, then checks twice that the
    /// slot still wants this exact role before spawning the model under pos at 2.2× scale. It then
    /// adds a quality-based glow, moves the model to the temple layer, and turns off its
    /// NavMeshAgent and PreLoadPrefab.
    /// </summary>
    IEnumerator LoadRole(CardUnit targetUnit, ClientDefine.S_Role roleData, int _qualtiy)
    {
        targetUnit.activeRoleID = (int)roleData.m_tableID;
        ABLoader loader = new ABLoader();
        // The bundle load runs on Utility.CoroutineContainer; this coroutine waits for it to
        // finish.
        yield return Utility.CoroutineContainer.StartCoroutine(loader.load(roleData.m_data.m_Prefab, ABLoader.stripBundlePath(roleData.m_data.m_Prefab), null, false, false));

        // Another LoadRole or UnloadAllRole may have changed the slot during the wait. For
        // example, UnloadAllRole sets activeRoleID to 0, which never equals a hero ID, so the
        // result is dropped.
        if (targetUnit.activeRoleID != (int)roleData.m_tableID)
        {
            yield break;
        }

        // The second guard: the slot must still hold this same role object.
        targetUnit = GetUnitInScene(roleData);

        if (targetUnit == null)
        {
            yield break;
        }

        GameObject prefab = loader.loadedObject as GameObject;

        if (targetUnit.role != null)
        {
            // Any model already in the slot is destroyed before the new one is attached, so each
            // slot shows at most one hero.
            Destroy(targetUnit.role);
            targetUnit.role = null;
        }

        targetUnit.role = NGUITools.AddChild(targetUnit.pos, prefab);

        // The prefab must carry an Actor component and a child named "shadow"; both are used
        // without null checks.
        Actor actor = targetUnit.role.GetComponent<Actor>();
        actor.m_roleData = roleData;
        actor.isInBattle = false;

        targetUnit.role.transform.localRotation = Quaternion.identity;
        targetUnit.role.transform.localScale = Vector3.one * 2.2f;
        targetUnit.role.transform.FindChild("shadow").gameObject.SetActive(false);
        // The glow prefab is picked by folder plus item quality, so quality 4 loads
        // ".../Actor_beijingGlow/4". It is placed at offset (0, 0.55, -2) under the model.
        StartCoroutine(KeepShowEffect("Effect/TempleBoxEffect/Actor_beijingGlow/" + _qualtiy.ToString(),targetUnit.role.transform, new Vector3(0f, 0.55f, -2f)));
        GlobalFunction.SetAllLayer(targetUnit.role, Global.LAYER_TEMPLE);

        NavMeshAgent agent = targetUnit.role.GetComponent<NavMeshAgent>();

        if (agent != null)
        {
            agent.enabled = false;
        }

        PreLoadPrefab preLoad = targetUnit.role.GetComponent<PreLoadPrefab>();

        if (preLoad != null)
        {
            preLoad.enabled = false;
        }

        yield return 0;
    }

    /// <summary>
    /// First-open effects on the selected box. For box 2 it spawns the yin open effect, waits 1.5 s
    /// and destroys it. Because _obj2 is null, it then takes the else-if branch, spawns the yin
    /// lingering effect and waits 3 s; box 3 does the same with the gold paths. Box 1 spawns both
    /// copper effects, waits 3 s and stops, leaving them in place. Any other index spawns nothing.
    /// </summary>
    IEnumerator ShowFirstEffectLogic()
    {
        float _delay = 0;
        string _effpath = string.Empty;
        string _effpath1 = string.Empty;

        GameObject _obj = null;
        GameObject _obj2 = null;
        if (m_CurIndex == 2)
        {
            //银宝箱
            _delay = 1.5f;
            _effpath = m_YinEffectPath + m_YinEffect0;
        } else if (m_CurIndex == 3)
        {
            //金宝箱
            _delay = 1.5f;
            _effpath = m_JinEffectPath + m_JinEffect0;
        }
        else if (m_CurIndex == 1)
        {
            //铜宝箱
            _delay = 3f;
            _effpath = m_TongEffectPath + m_TongEffect0;
            _effpath1 = m_TongEffectPath + m_TongEffect1;
        }
        //箱子内测渲染
        if (!string.IsNullOrEmpty(_effpath))
        {
            _obj = MakeEffect(_effpath);
            m_BoxEffectArray.Add(_obj);
        }
        if (!string.IsNullOrEmpty(_effpath1))
        {
            _obj2 = MakeEffect(_effpath1);
            m_BoxEffectArray.Add(_obj2);
        }
        yield return new WaitForSeconds(_delay);
        //铜宝箱不循环
        if (m_CurIndex == 1)
        {
            // The copper effects stay until ClearEffect destroys them through m_BoxEffectArray.
            yield break;
        }
        if(_obj != null)
        {
            _effpath = string.Empty;
            Destroy(_obj);
        }
        // Only box 1 sets _obj2, and it has already stopped above, so boxes 2 and 3 always reach
        // the else-if branches.
        if (_obj2 != null)
        {
            _effpath1 = string.Empty;
            Destroy(_obj2);
        }
        else if (m_CurIndex == 2)
        {
            //银宝箱
            _delay = 3f;
            _effpath = m_YinEffectPath + m_YinEffect1;
            
        }
        else if (m_CurIndex == 3)
        {
            //金宝箱
            _delay = 3f;
            _effpath = m_JinEffectPath + m_JinEffect1;
        }
        
        if (!string.IsNullOrEmpty(_effpath))
        {
            _obj = MakeEffect(_effpath);
            m_BoxEffectArray.Add(_obj);
        }
        if (!string.IsNullOrEmpty(_effpath1))
        {
            _obj2 = MakeEffect(_effpath1);
            m_BoxEffectArray.Add(_obj2);
        }
        // The lingering effect is not destroyed here; it remains under the box until ClearEffect.
        yield return new WaitForSeconds(_delay);

        if (_obj != null)
        {
            _effpath = string.Empty;
        }
        if (_obj2 != null)
        {
            _effpath1 = string.Empty;
        }
    }

    /// <summary>
    /// Repeat-open effects. Box 1 spawns the same copper pair and stops after 3 s. Boxes 2 and 3
    /// spawn nothing at first, wait 0.2 s, then spawn their burst (effect 2) and lingering (effect
    /// 1) effects together and wait 3 s.
    /// </summary>
    IEnumerator ShowEffectLogic()
    {
        float _delay = 0;
        string _effpath = string.Empty;
        string _effpath1 = string.Empty;
        GameObject _obj = null;
        GameObject _obj2 = null;
        if (m_CurIndex == 1)
        {
            //铜宝箱
            _delay = 3f;
            _effpath = m_TongEffectPath + m_TongEffect0;
            _effpath1 = m_TongEffectPath + m_TongEffect1;
        }
        else if (m_CurIndex == 2)
        {
            //银宝箱
            _delay = 0.2f;
        }
        else if (m_CurIndex == 3)
        {
            //金宝箱
            _delay = 0.2f;
        }
        //箱子内测渲染
        if (!string.IsNullOrEmpty(_effpath))
        {
            _obj = MakeEffect(_effpath);
            m_BoxEffectArray.Add(_obj);
        }
        if (!string.IsNullOrEmpty(_effpath1))
        {
            _obj2 = MakeEffect(_effpath1);
            m_BoxEffectArray.Add(_obj2);
        }
        yield return new WaitForSeconds(_delay);
        //铜宝箱不循环
        if (m_CurIndex == 1)
        {
            yield break;
        }
        if (_obj != null)
        {
            _effpath = string.Empty;
            Destroy(_obj);
        }
        if (_obj2 != null)
        {
            _effpath1 = string.Empty;
            Destroy(_obj2);
        }
        else if (m_CurIndex == 2)
        {
            //银宝箱
            _delay = 3f;
            _effpath = m_YinEffectPath + m_YinEffect2;
            _effpath1 = m_YinEffectPath + m_YinEffect1;
        }
        else if (m_CurIndex == 3)
        {
            //金宝箱
            _delay = 3f;
            _effpath = m_JinEffectPath + m_JinEffect2;
            _effpath1 = m_JinEffectPath + m_JinEffect1;
        }

        if (!string.IsNullOrEmpty(_effpath))
        {
            _obj = MakeEffect(_effpath);
            m_BoxEffectArray.Add(_obj);
        }
        if (!string.IsNullOrEmpty(_effpath1))
        {
            _obj2 = MakeEffect(_effpath1);
            m_BoxEffectArray.Add(_obj2);
        }
        yield return new WaitForSeconds(_delay);
        if (_obj != null)
        {
            _effpath = string.Empty;
        }
        if (_obj2 != null)
        {
            _effpath1 = string.Empty;
        }
    }

    /// <summary>
    /// Instantiates a Resources prefab under m_SelectObj with a reset local transform, moves it to
    /// the temple layer and starts its particle systems. An empty path returns null, which callers
    /// still add to m_BoxEffectArray.
    /// </summary>
    private GameObject MakeEffect(string _path)
    {
        if (string.IsNullOrEmpty(_path))
        {
            return null;
        }
        GameObject obj = (GameObject)Instantiate(Resources.Load<GameObject>(_path));
        obj.transform.parent = m_SelectObj.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
        GlobalFunction.SetAllLayer(obj, Global.LAYER_TEMPLE);

        if (obj.GetComponent<ParticleSystem>() != null)
        {
            obj.GetComponent<ParticleSystem>().enableEmission = true;
            obj.GetComponent<ParticleSystem>().Play();
        }
        // Iterating a Transform visits direct children only, so particle systems deeper in the
        // hierarchy are not started here.
        foreach (Transform _cpt in obj.transform)
        {
            if (_cpt.GetComponent<ParticleSystem>() != null)
            {
                _cpt.GetComponent<ParticleSystem>().enableEmission = true;
                _cpt.GetComponent<ParticleSystem>().Play();
            }
        }
        return obj;
    }

    /// <summary>
    /// For each filled slot, clearing activeRoleID and roleData makes any LoadRole still in
    /// progress discard its result. The model is destroyed only while this object is active in the
    /// hierarchy, because Unity cannot start coroutines on an inactive GameObject.
    /// </summary>
    private void UnloadAllRole()
    {
        foreach (CardUnit cunit in m_unitList)
        {
            if (cunit.roleData != null)
            {
                cunit.activeRoleID = 0;
                cunit.roleData = null;

                if (cunit.role != null && this.gameObject.activeInHierarchy)
                {
                    StartCoroutine(UnloadRole(cunit.role));
                }
            }
        }
    }

    /// <summary>
    /// Destroys the model only when this component is enabled and the model is active; otherwise
    /// the model is left in place.
    /// </summary>
    IEnumerator UnloadRole(GameObject role)
    {
        if (this.enabled && role.activeInHierarchy)
        {
            Destroy(role);
        }
        yield return null;
    }

    /// <summary>
    /// For example, i = 0 loads Box0 at x -2.54 and names it "1"; i = 2 loads Box2 at x 2.5 and
    /// names it "3".
    /// </summary>
    private void InitBoxModel()
    {

        for (int i = 0; i < MAXCOUNT; i++)
        {
            StartCoroutine(LoadBox(m_BoxPath + i, m_fxArray[i], i+1));
        }
    }
    /// <summary>
    /// Polls the asynchronous load each frame, then spawns the box at y 15 with a -180° yaw and
    /// tweens it down to y 12.03 over 0.35 s. The box has no parent, so its local position is its
    /// world position.
    /// </summary>
    IEnumerator LoadBox(string _path, float _posx, int _index)
    {
        ResourceRequest reRequest = Resources.LoadAsync<GameObject>(_path);
        while (!reRequest.isDone)
        {
            yield return null;
        }
        GameObject _prefab = reRequest.asset as GameObject;
        GameObject temp = (GameObject)Instantiate(_prefab);
        temp.name = _index.ToString();
        temp.transform.localPosition = new Vector3(_posx, 15f, 0f);
        temp.transform.localScale = Vector3.one;
        temp.transform.localRotation = Quaternion.Euler(0f,-180f,0f);

        // Boxes 2 and 3 get a permanent star effect; box 1 gets an empty path and no effect.
        InitAloneEffect(_index, temp.transform);

        TweenPosition.Begin(temp, 0.35f, new Vector3(_posx, 12.03f, 0f)).method = UITweener.Method.EaseInOut;
        GlobalFunction.SetAllLayer(temp, Global.LAYER_TEMPLE);
        m_BoxArray.Add(temp);
        yield return null;
    }

    public void InitAloneEffect(int _index, Transform _root)
    {
        string _path = string.Empty;
        if (_index == 2)
        {
            _path = "Effect/TempleBoxEffect/yin/yinbaoxiang_Star _chixu";
        }
        else if (_index == 3)
        {
            //加载金箱子
            _path = "Effect/TempleBoxEffect/Jin/Jinbaoxiang_Star _chixu";
        }
        StartCoroutine(KeepShowEffect(_path,_root,new Vector3(0f, 0f, 0.5f)));
    }
    /// <summary>
    /// Works like MakeEffect but takes the parent and offset as arguments. The object is not
    /// recorded in m_BoxEffectArray, so ClearEffect leaves it, and it stays for as long as its
    /// parent exists.
    /// </summary>
    IEnumerator KeepShowEffect(string _path, Transform _root, Vector3 _v)
    {
        if (string.IsNullOrEmpty(_path))
        {
            yield break;
        }
        GameObject _ParticalObj = (GameObject)Instantiate(Resources.Load<GameObject>(_path));
        _ParticalObj.transform.parent = _root;
        _ParticalObj.transform.localPosition = _v;
        _ParticalObj.transform.localRotation = Quaternion.identity;
        _ParticalObj.transform.localScale = Vector3.one;
        GlobalFunction.SetAllLayer(_ParticalObj, Global.LAYER_TEMPLE);
        if (_ParticalObj.GetComponent<ParticleSystem>() != null)
        {
            _ParticalObj.GetComponent<ParticleSystem>().enableEmission = true;
            _ParticalObj.GetComponent<ParticleSystem>().Play();
        }
        foreach (Transform _cpt in _ParticalObj.transform)
        {
            if (_cpt.GetComponent<ParticleSystem>() != null)
            {
                _cpt.GetComponent<ParticleSystem>().enableEmission = true;
                _cpt.GetComponent<ParticleSystem>().Play();
            }
        }
        yield return null;
    }

    /// <summary>
    /// Desk components in box order (index = BoxID minus 1). InitPrebBase builds them
    /// synchronously, so, unlike m_BoxArray, position matches ID.
    /// </summary>
    private List<TempleBoxBase> m_TempleBoxBaseArray = new List<TempleBoxBase>();
    /// <summary>
    /// Each desk is spaced 290 apart: i = 1 goes to x -290, i = 2 to x 0, i = 3 to x 290. A desk is
    /// added to the list before InitInfo runs, because InitInfo looks it up by Boxindex - 1.
    /// </summary>
    private void InitPrebBase()
    {
        m_isNextPage = false;
        if (m_PrefabBase == null)
        {
            m_PrefabBase = Resources.Load("UI/Temple/BoxDesk") as GameObject;
        }
        float _X = 290f;
        for (int i = 1; i <= 3; i++)
        {
            GameObject tempObj = (GameObject)Instantiate(m_PrefabBase);
            tempObj.name = i.ToString();
            tempObj.transform.parent = m_BaseRoot;
            tempObj.transform.localPosition = new Vector3(_X * (i - 2), 0f, 0f);
            tempObj.transform.localRotation = Quaternion.identity;
            tempObj.transform.localScale = Vector3.one;
            TempleBoxBase _tbb = tempObj.GetComponent<TempleBoxBase>();
            m_TempleBoxBaseArray.Add(_tbb);
            _tbb.BoxID = i;
            _tbb.OnUpdateEvent = UpdateData;
            InitCountInfo(i, _tbb);
            InitInfo(i);
        }

        ResetCamera();
    }
    /// <summary>
    /// Sets the current box and rebuilds that box's desk state. EnterNext, ShowSelectBox and
    /// OnOpenBox all read m_CurIndex afterwards.
    /// </summary>
    public void ReceiveBoxInfo(int Boxindex)
    {
        m_CurIndex = Boxindex;
        RefreshInfo(Boxindex);
    }

    /// <summary>
    /// Builds a TempleHandle from the table row and the remaining time of the box's timer (0 when
    /// there is no timer), then sets it to OpenBoxState.Free and calls OpenBox. Nothing happens if
    /// the table has no row.
    /// </summary>
    private void InitInfo(int Boxindex)
    {
        TempleHandle _th = new TempleHandle();
        HeroBoxData _hbd = DataTables.GetHeroBoxData(Boxindex);
        if (_hbd != null)
        {
            int _index = Boxindex - 1;
            // Boxindex must be 1 to 3 to stay within m_TempleBoxBaseArray.
            _th.m_Tbbui = m_TempleBoxBaseArray[_index];
            _th.NeedItemID = _hbd.m_NeedItemID;
            _th.NeedItemNum = _hbd.m_NeedItemNum;
            _th.NeedDiamond = _hbd.m_DiamondsNum;
            _th.FreeType = _hbd.m_FreeType;
            _th.FreeCycle = _hbd.m_FreeCycle;
            _th.MaxCount = _hbd.m_Parameter;
            SelfTimer _Timer = TempleBoxTimerHold.Active.GetTimer(Boxindex);
            if (_Timer != null)
            {
                _th.Time = _Timer.m_CurTime;
            }
            else
            {
                _th.Time = 0f;
            }

            // Only box 1 shows the free-use tip. It counts as free when the timer has run out
            // (time ≤ 0), and its used count comes from the first m_TempleBoxInfo entry.
            if (Boxindex == 1 && _th.m_Tbbui != null)
            {
                int _freetimes = ClientDataManager.CurrNewPlayerData.m_TempleBoxInfo[0].usedTimes;
                bool _Free = _th.Time <= 0f ? true : false;
                _th.m_Tbbui.FreeTipInf(_th.MaxCount, _freetimes, _Free);
            }
            _th.SetState(OpenBoxState.Free);
            _th.OpenBox();
        }
    }
    public void RefreshInfo(int Boxindex)
    {
        InitInfo(Boxindex);
    }

    /// <summary>
    /// The table row is used without a null check, so every ID from 1 to 3 must exist. The diamond
    /// count here is written in full; the "W" shortening is applied only in UpdateHasItemCount.
    /// </summary>
    private void InitCountInfo(int id, TempleBoxBase tbb)
    {
        HeroBoxData _hbd = DataTables.GetHeroBoxData(id);
        if (tbb != null)
        {
            tbb.NoChangeUI(_hbd.m_BoxName);
        }
        if (id == 1)
        {
            m_LeftID = _hbd.m_NeedItemID;
            if (m_PropsLeftCount != null)
            {
                m_PropsLeftCount.text = ClientDataManager.CurrNewPlayerData.GetItemNum(_hbd.m_NeedItemID).ToString();
            }
        }
        else if (id == 2)
        {
            m_MidID = _hbd.m_NeedItemID;
            if (m_PropMidCount != null)
            {
                m_PropMidCount.text = ClientDataManager.CurrNewPlayerData.GetItemNum(_hbd.m_NeedItemID).ToString();
            }
        }
        else if (id == 3)
        {
            if (m_PropRightCount != null)
            {
                int _cash = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond;
                m_PropRightCount.text = _cash.ToString();
            }
        }
    }
    /// <summary>
    /// 更新下一页信息
    /// </summary>
    /// <param name="npi"></param>
    private void UpdateData(NextPageInfo npi)
    {
        m_NeedColor = npi.m_NeedNumColor;
        m_NeedNum = npi.m_NeedNum;
        m_NeedTex = npi.m_TexName;
        m_IsFree = npi.m_CurBoxType == 0 ? true : false;
        m_CurType = npi.m_CurBoxType;
        UpdateHasItemCount();
    }

    /// <summary>
    /// Refreshes the three counters, and also the cost display while the reward page is up.
    /// </summary>
    private void UpdateHasItemCount()
    {
        if (m_PropsLeftCount != null)
        {
            m_PropsLeftCount.text = ClientDataManager.CurrNewPlayerData.GetItemNum(m_LeftID).ToString();
        }

        if (m_PropMidCount != null)
        {
            m_PropMidCount.text = ClientDataManager.CurrNewPlayerData.GetItemNum(m_MidID).ToString();
        }

        if (m_PropRightCount != null)
        {
            long _cash = ClientDataManager.CurrNewPlayerData.PlayerInfo.m_Diamond;
            // Diamond balances above 999999 are divided by 10000 using integer division and given
            // a "W" suffix: 1,234,567 becomes "123W", while 999,999 is shown in full.
            if (_cash > 999999)
            {
                int _wancash = (int)(_cash / 10000);
                m_PropRightCount.text = _wancash.ToString() + "W";
            }
            else
            {
                m_PropRightCount.text = _cash.ToString();
            }
        }

        if (m_isNextPage)
        {
            ShowNextNeedInfo();
        }
    }

    /// <summary>
    /// 判断英雄是否已拥有
    /// </summary>
    /// <param name="heroID"></param>
    /// <returns></returns>
    bool ContainRole(int heroID)
    {
        if (heroID > 0)
        {
            int recordLen = ClientDataManager.CurrNewPlayerData.m_sRoleList.Count;

            for (int i = 0; i < recordLen; i++)
            {
                ClientDefine.S_Role sr = ClientDataManager.CurrNewPlayerData.m_sRoleList[i];

                if ((int)sr.m_tableID == heroID)
                {
                    return true;

                }
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Press handler for the icon slots. On press it finds the slot's index (0 if the button
    /// matches none), looks up that item in m_ItemList and starts a 0.1 s delayed tooltip. On
    /// release it closes the tooltip and stops the pending delay.
    /// </summary>
    private void ShowItemTip(GameObject button, bool IsOver)
    {
        if (IsOver)
        {
            Sleep = true;

            int _index = 0;
            for (int i = 0; i < m_unitList.Count; i++)
            {
                if (button == m_unitList[i].btn)
                {
                    _index = i;
                    break;
                }
            }

            int tableID = m_ItemList[_index].ItemTableID;
            ItemData m_item = DataTables.GetItemData(tableID);

            ietor = SleepTime(button, m_item);
            StartCoroutine(ietor);
        }
        else
        {
            ItemToolTips.Active.Close();

            if (Sleep && ietor != null)
            {
                StopCoroutine(ietor);
                ietor = null;
            }
        }
    }

    /// <summary>
    /// Shows the tooltip only when Sleep is still true, which means no release has cancelled it
    /// during the 0.1 s wait.
    /// </summary>
    private IEnumerator SleepTime(GameObject btn, ItemData m_item)
    {
        yield return new WaitForSeconds(0.1f);

        if (Sleep)
        {
            Sleep = false;
            ItemToolTips.Active.ShowTips(btn, m_item);
        }
        if (ietor != null)
        {
            ietor = null;
        }
    }

    /// <summary>
    /// Reveal sequence. It first removes the previous reward's models, icons and effects, then
    /// plays either the first-open or the repeat animation on the selected box, and finally fills
    /// slot i for item i.
    /// </summary>
    private IEnumerator EnterNext(List<ClientDefine.S_ItemTableID> ItemList, List<int> NumList)
    {
        UnloadAllRole();
        HideCards();
        StopCoroutine(ShowEffectLogic());
        StopCoroutine(ShowFirstEffectLogic());
        ClearEffect();

        yield return new WaitForSeconds(0.05f);
        // On the first open, the reward page is shown and the bottom bar is hidden during the
        // animation. On a repeat open, only the bottom buttons are greyed until "open1" ends.
        if (!m_isNextPage)
        {
            if (m_NextPage != null)
            {
                m_NextPage.SetActive(true);
            }
            if (m_BottomObj != null)
            {
                m_BottomObj.SetActive(false);
            }
        }
        else
        {
            AlphaHalfBottomBtns();
        }
        //出奖励之前先播动画
        if (m_SelectObj != null)
        {
            Animation ani = m_SelectObj.GetComponent<Animation>();
            if (!m_isNextPage)
            {
                // Boxes 2 and 3 start their effects together with "shake". Box 1 starts its
                // effects after the shake clip plus 0.2 s. The "shake", "open" and "open1" clips
                // must exist, since their lengths are read unchecked.
                if (m_CurIndex == 2 || m_CurIndex == 3)
                {
                    StartCoroutine(ShowFirstEffectLogic());
                }
                ani.Play("shake");
                AnimationClip shakeClip = ani.GetClip("shake");
                yield return new WaitForSeconds(shakeClip.length );
                if (m_CurIndex == 1)
                {
                    yield return new WaitForSeconds(0.2f);
                    StartCoroutine(ShowFirstEffectLogic());
                }
                ani.Play("open");
                shakeClip = ani.GetClip("open");
                yield return new WaitForSeconds(shakeClip.length);
                if (m_BottomObj != null)
                {
                    m_BottomObj.SetActive(true);
                }
            }
            else
            {
                StartCoroutine(ShowEffectLogic());
                if (m_CurIndex == 2 || m_CurIndex == 3)
                {
                    yield return new WaitForSeconds(0.04f);
                }
                ani.Play("open1");
                AnimationClip shakeClip = ani.GetClip("open1");
                yield return new WaitForSeconds(shakeClip.length);
                AlphaOneBottomBtns();
            }
        }
        // Set before the slots are filled, so a later RePosBox that clears it stops this loop at
        // the next item.
        m_isNextPage = true;
        if (ItemList != null)
        {
            int len = ItemList.Count;
            for (int i = 0; i < len; i++)
            {
                if(!m_isNextPage)
                {
                    yield break;
                }
                int itemID = ItemList[i].ItemTableID;
                int heroID = DataTables.GetHeroID(itemID);
                int num = 0;
                // When NumList is not null it must be at least as long as ItemList. A count of 0
                // or less is displayed as 0.
                if (NumList != null && NumList[i] > 0)
                {
                    num = NumList[i];
                }
                ItemData itemData = DataTables.GetItemData(itemID);
                // An item with no table data stops the loop, so the remaining slots stay empty.
                if (itemData == null)
                {
                    yield break;
                }
                int qualtiy = itemData.m_Quality;

                // An owned hero shows as an icon with a quality background and frame and a press
                // tooltip. Otherwise the tooltip is removed and a hero model is loaded into the
                // slot.
                if (ContainRole(heroID))
                {
                    m_unitList[i].tex.gameObject.SetActive(true);

                    UIEventListener lister = UIEventListener.Get(m_unitList[i].btn);
                    lister.onPress = ShowItemTip;

                    ABLoader.setItemIcon(m_unitList[i].tex, itemData.m_Icon);
                    m_unitList[i].tex.transform.FindChild("background").GetComponent<UISprite>().spriteName = UIGlobal.BGNameFromQuality(qualtiy);
                    m_unitList[i].tex.transform.FindChild("num").GetComponent<UILabel>().text = num.ToString();

                    m_unitList[i].tex.transform.FindChild("frameColor").GetComponent<UISprite>().spriteName = 
                        MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
                }
                else
                {
                    m_unitList[i].tex.gameObject.SetActive(false);

                    UIEventListener lister = UIEventListener.Get(m_unitList[i].btn);
                    lister.onPress = null;
                    ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.CreateNewRole(heroID, 1, false);

                    if (role != null)
                    {
                        m_unitList[i].roleData = role;
                        // Slots are filled one after another; each waits for its model load before
                        // the next item is handled.
                        yield return StartCoroutine(LoadRole(m_unitList[i], role, qualtiy));
                        //新手引导
                        TutorialManager.showStep(217);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 拉出遮罩
    /// </summary>
    private void ShowMask()
    {
        // The 0.4 s fade to 0.94 alpha ends by calling AbleClicking.
        if (m_MaskCamera != null)
        {
            m_MaskCamera.SetActive(true);
            TweenAlpha.Begin(m_MaskCamera, 0.4f, 0.94f).AddOnFinished(AbleClicking);
        }
    }

    /// <summary>
    /// Finds the box model whose name equals m_CurIndex and moves it to (0, 11.5, 0) over 0.5 s
    /// with a -126° yaw. OnMoveOver runs when the move finishes. The other boxes are pushed back to
    /// z 5 and their effects are given render queue 3000, while the selected box uses 3901.
    /// m_SelectObj is not cleared first, so an earlier selection stays if no name matches.
    /// </summary>
    private void ShowSelectBox()
    {
        for (int i = 0; i < m_BoxArray.Count; i++)
        {
            if (m_BoxArray[i].gameObject.name.Equals(m_CurIndex.ToString()))
            {
                m_SelectObj = m_BoxArray[i];
                SetPartical(m_SelectObj.transform, 3901);
                iTween.MoveTo(m_SelectObj, iTween.Hash("position", new Vector3(0f, 11.5f, 0f), "time", 0.5f,
                                                      "oncomplete", "OnMoveOver", "oncompletetarget", this.gameObject,
                                                      "easetype", iTween.EaseType.easeInOutQuad, "islocal", true));
                iTween.RotateTo(m_SelectObj, iTween.Hash("rotation", new Vector3(0f, -126f, 0f), "time", 0.4f,
                                                         "easetype", iTween.EaseType.easeInOutQuad, "islocal", true));
            }
            else
            {
                Vector3 _temp = m_BoxArray[i].transform.localPosition;
                _temp.z = 5f;
                TweenPosition.Begin(m_BoxArray[i], 0.2f, _temp ,false);
                SetPartical(m_BoxArray[i].transform, 3000);
            }
        }
        if (m_SelectObj == null)
        {
            return;
        }
        GlobalFunction.SetAllLayer(m_SelectObj, Global.LAYER_TEMPLE);
    }
    private void SetPartical(Transform _trans, int _renderQ)
    {
        // GetComponentsInChildren without includeInactive skips inactive children, so their
        // TempleEffectRenderQ keeps its old queue.
        Transform[] _tchildArray = _trans.GetComponentsInChildren<Transform>();
        for (int i = 0; i < _tchildArray.Length; i++)
        {
            if(_tchildArray[i].GetComponent<TempleEffectRenderQ>() != null)
            {
                _tchildArray[i].GetComponent<TempleEffectRenderQ>().renderQueue = _renderQ;
                _tchildArray[i].GetComponent<TempleEffectRenderQ>().SetRenderQ();
            }
        }
    }

    /// <summary>
    /// Called by iTween through the "oncomplete" message. It stops any tweens still running on the
    /// boxes and then starts the reveal.
    /// </summary>
    void OnMoveOver()
    {
        StopAllITween();
        ShowArrivedInfo();
    }
    /// <summary>
    /// 收起遮罩
    /// </summary>
    IEnumerator HideBlackMask()
    {
        if (m_MaskCamera != null)
        {
            // After the 0.4 s fade to 0.1 alpha, ResetCamera deactivates the mask, re-enables the
            // bottom buttons and hides the reward page.
            TweenAlpha.Begin(m_MaskCamera, 0.4f, 0.1f);
            yield return new WaitForSeconds(0.4f);
            ResetCamera();
        }
        yield return null;
    }
    /// <summary>
    /// 重置场景
    /// </summary>
    void ResetCamera()
    {
        if (m_MaskCamera != null)
        {
            m_MaskCamera.SetActive(false);
        }
        AlphaOneBottomBtns();
        if (m_NextPage != null)
        {
            m_NextPage.SetActive(false);
        }
    }
    /// <summary>
    /// 跳转到下一页
    /// </summary>
    /// <param name="ItemList"></param>
    public void NextPage(List<ClientDefine.S_ItemTableID> ItemList, List<int> NumList)
    {
        TutorialManager.finishStep(216, false);
        m_ItemList.Clear();
        m_NumsList.Clear();
        m_ItemList.AddRange(ItemList);
        m_NumsList.AddRange(NumList);

        ShowMask();
        if (!m_isNextPage)
        {
            ShowSelectBox();
        }
        else
        {
            ShowArrivedInfo();
        }
    }

    void ShowArrivedInfo()
    {
        ShowNextNeedInfo();
        ShowNextPage(m_ItemList, m_NumsList);
    }

    /// <summary>
    /// Stops every iTween on each loaded box, including the 0.4 s rotation if it is still running.
    /// </summary>
    void StopAllITween()
    {
        for (int i = 0; i < m_BoxArray.Count; i++)
        {
            if (m_BoxArray[i] != null)
            {
                iTween.Stop(m_BoxArray[i]);
            }
        }
    }
    /// <summary>
    /// 箱子复位
    /// </summary>
    void RePosBox()
    {
        m_isNextPage = false;
        StartCoroutine(SetBoxClose());
    }

    /// <summary>
    /// After the "close" clip, the selected box returns to its own x from m_fxArray (box 3 goes
    /// back to 2.5) at y 12.03 over 0.2 s and turns back to -180°. The other boxes return to z 0
    /// with render queue 3901, and BoxToPre runs when the move completes.
    /// </summary>
    IEnumerator SetBoxClose()
    {
        yield return StartCoroutine(PlayBoxClose());
        if (m_SelectObj != null)
        {
            int _index = m_CurIndex - 1;
            iTween.MoveTo(m_SelectObj, iTween.Hash("position", new Vector3(m_fxArray[_index], 12.03f, 0f), "time", 0.2f,
                                                      "easetype", "linear", "islocal", true,
                                                      "oncomplete", "BoxToPre", "oncompletetarget", this.gameObject));
            iTween.RotateTo(m_SelectObj, iTween.Hash("rotation", new Vector3(0f, -180f, 0f), "time", 0.4f,
                                                        "easetype", iTween.EaseType.easeInOutQuad, "islocal", true));
            for (int i = 0; i < m_BoxArray.Count; i++)
            {
                if (m_BoxArray[i] != m_SelectObj)
                {
                    Vector3 _temp = m_BoxArray[i].transform.localPosition;
                    _temp.z = 0f;
                    TweenPosition.Begin(m_BoxArray[i], 0.2f, _temp, false);
                    SetPartical(m_BoxArray[i].transform, 3901);
                }
            }
        }
    }

    void BoxToPre()
    {
        StartCoroutine(HideBlackMask());
    }

    /// <summary>
    /// The selected box must have a "close" clip; its length sets the wait before the box moves
    /// back.
    /// </summary>
    IEnumerator PlayBoxClose()
    {
        if (m_SelectObj != null)
        {
            Animation ani = m_SelectObj.GetComponent<Animation>();
            ani.Play("close");
            AnimationClip shakeClip = ani.GetClip("close");
            yield return new WaitForSeconds(shakeClip.length);
        }
        yield return null;
    }

    /// <summary>
    /// When free, the item sprite is hidden and the label shows m_NeedTex as text. Otherwise the
    /// sprite named m_NeedTex is shown next to the required count.
    /// </summary>
    void ShowNextNeedInfo()
    {
        if (m_IsFree)
        {
            m_ItemNeed.enabled = false;
            m_NumNeed.text = m_NeedTex;
            m_NumNeed.color = m_NeedColor;
        }
        else
        {
            m_ItemNeed.enabled = true;
            m_ItemNeed.spriteName = m_NeedTex;
            m_ItemNeed.MakePixelPerfect();
            m_NumNeed.text = m_NeedNum.ToString();
            m_NumNeed.color = m_NeedColor;
        }
    }


    void ShowNextPage(List<ClientDefine.S_ItemTableID> ItemList, List<int> NumList)
    {
        StartCoroutine(EnterNext(ItemList, NumList));
    }

    /// <summary>
    /// Removes hero models and resets the mask and buttons when the panel is destroyed.
    /// </summary>
    void OnDestroy()
    {
        UnloadAllRole();
        ResetCamera();
    }

    /// <summary>
    /// Back button. The bottom buttons stay grey and unclickable until the mask fade ends in
    /// ResetCamera, after the box has returned.
    /// </summary>
    void OnEnterPre(GameObject btn)
    {
        AlphaHalfBottomBtns();
        UnloadAllRole();
        HideCards();
        ClearEffect();
        RePosBox();
    }

    /// <summary>
    /// Destroys every effect recorded in m_BoxEffectArray and skips entries that are already
    /// destroyed.
    /// </summary>
    void ClearEffect()
    {
        if (m_BoxEffectArray != null && m_BoxEffectArray.Count > 0)
        {
            for (int i = 0; i < m_BoxEffectArray.Count; i++)
            {
                if (m_BoxEffectArray[i] != null)
                {
                    Destroy(m_BoxEffectArray[i]);
                }
            }
        }
    }

    /// <summary>
    /// Builds and sends the open request from m_CurIndex and the m_CurType recorded by the last
    /// UpdateData, after clearing the box's current effects.
    /// </summary>
    public void OnOpenBox(GameObject btn)
    {
        ClearEffect();
        CXMjlmTempleOpenBox _OpenBox = new CXMjlmTempleOpenBox();
        _OpenBox.BoxIndex = m_CurIndex;
        _OpenBox.BoxOpenType = m_CurType;
        _OpenBox.SetHeaderData();
        ClientDataManager.SendGamePacket(_OpenBox);
    }

    /// <summary>
    /// The box models were instantiated without a parent, so they are destroyed here explicitly.
    /// ShowHero runs on Utility.CoroutineContainer rather than on this component.
    /// </summary>
    public override void ClosePanel()
    {
        if (m_BoxArray != null && m_BoxArray.Count > 0)
        {
            for (int i = 0; i < m_BoxArray.Count; i++)
            {
               Destroy(m_BoxArray[i]);
            }
        }
        ClearEffect();
        base.ClosePanel();
        Utility.CoroutineContainer.StartCoroutine(ShowHero());
    }

    IEnumerator ShowHero()
    {
        // Waits 0.5 s after closing, then calls the hero recruit prompt check.
        yield return new WaitForSeconds(0.5f);
        HeroUnlockPrompt.CheckCanRecruitNewRole_OnlineReward();
    }
}
