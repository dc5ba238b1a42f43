/*
 * Swaps and animates the materials on an actor's body mesh list and two weapon mesh lists to show
 * render states: selection, freezing, petrifying, a death fade, a skill flash and special shader
 * looks. On start, init snapshots the original materials of each list, then loads, instantiates
 * and attaches a weapon prefab and snapshots the new weapon lists. ChangeMaterialType gates each
 * requested state against the current one, then builds new materials from a template plus the
 * snapshot's texture and colour. MeshRenderUpdate, driven by Time.deltaTime, advances the shader
 * values of the current state. Renderers and working material arrays are cached per GameObject and
 * per Renderer, so every Set, Select and Update method edits the same shared arrays and writes
 * them back to the renderer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static Utility;

/// <summary>
/// Most methods read m_actor's three mesh lists without checking m_actor for null; init is the only
/// method that also handles an NPC without an actor.
/// </summary>
public class MeshRenderManager : BaseManager
{
    /// <summary>
    /// Render states. m_curType holds one at a time, and MeshRenderUpdate dispatches on it;
    /// ANIMATION has no per-frame case there.
    /// </summary>
    public enum Material_Type
    { 
        BASE = 0,   // 基本
        SELECTED,   // 选中
        FREZZ,      // 怪物冰冻
        STONE,      // 怪物石化
        FADEOUT,    // 怪物死亡
        SKILLFLASH, // 怪物技能受击材质
        ANIMATION,  // 变身动画材质
        LONG_SPECIAL, //牛逼必杀材质
        LONG_SPECIAL_ICE, //牛逼必杀冰冻材质
        BOSS_SPECIAL, //黄金冰甲领主材质
        /// <summary>
        /// Count of the states above it: BASE is 0 and BOSS_SPECIAL is 9, so MAX_NUM is 10.
        /// </summary>
        MAX_NUM,
    }

    /// <summary>
    /// Outline width for a selected monster; deselection writes a thinner 0.0005 instead of zero.
    /// </summary>
    public const float OUTLINE_DEFAULT_WIDTH = 0.006f;
    /// <summary>
    /// Template materials. Each Set method creates a material on a shader found by name, copies
    /// every property from the matching template here, then restores the snapshot's texture and,
    /// where handled, its colour.
    /// </summary>
    public Material Basic;
    public Material BasicOutLine;
    public Material IceBody;
    public Material FadeOut;
    public Material FlashLight;
	public Material StoneBody;
    public Material AnimationDiffuse;
    public Material LongSpecial;
    public Material LongSpecialIce;

    /// <summary>
    /// Snapshots of the original materials, one array per mesh object in list order. Set methods
    /// read texture and colour at [object index][slot], so these must have at least as many objects
    /// and slots as the working arrays they are paired with.
    /// </summary>
    private List<Material[]> BodyMaterialList = new List<Material[]>();
    private List<Material[]> Weapon1MaterialList = new List<Material[]>();
    private List<Material[]> Weapon2MaterialList = new List<Material[]>();

    /// <summary>
    /// Starts at BASE (0). InitBaseMaterial can force it to LONG_SPECIAL or BOSS_SPECIAL when a
    /// snapshot contains a matching shader, and that value then gates every later
    /// ChangeMaterialType call.
    /// </summary>
    private Material_Type m_curType;

    /// <summary>
    /// Tint applied by Base_SkillColorChange and faded back to each snapshot colour by
    /// Base_UpdateSkillColor.
    /// </summary>
    private Color BaseChangeColor = new Color(0.15f, 0.15f, 0.15f, 15.0f);
    /// <summary>
    /// Tint timer: set to 1.2 s, counted down each update, with the colour fade starting once 0.5 s
    /// remain.
    /// </summary>
    private bool IsBaseColorChange = false;
    private float BaseColorChangeTimeLerp = 0.5f;
    private float BaseColorChangeTimeMax = 1.2f;
    private float BaseColorChangeTime = 0.0f;
    /// <summary>
    /// Skill flash values: scale climbs from 1 toward 2.5 and transparency falls from 0.8 to 0,
    /// both only during the first 1.8 s of accumulated flash time.
    /// </summary>
    private float SkillFlashScale = 1.0f;
    private float SkillFlashTime = 0.0f;
    private float SkillFlashTimeMax = 1.8f;
    private float SkillFlashScaleMax = 2.5f;
    private float SkillFlashTransparent = 0.0f;
    private float SkillFlashTransparentMax = 0.8f;

    private float m_time = 0.0f;

    /// <summary>
    /// Renderer chosen for each mesh GameObject. Null results are cached too, so the search in
    /// getRendererForGO runs once per object.
    /// </summary>
    readonly Dictionary<GameObject, Renderer> goRendererDict = new Dictionary<GameObject, Renderer>();
    /// <summary>
    /// Working material array per renderer, read once from renderer.materials. All edits land in
    /// this same array, so values written in one state carry into the next unless overwritten.
    /// </summary>
    readonly Dictionary<Renderer, Material[]> materialsDict = new Dictionary<Renderer, Material[]>();

    /// <summary>
    /// Coroutine run from Start. It fills the three snapshot lists from the actor's lists, or from
    /// the NPC's when there is no actor. For an actor with role data, it then resolves a weapon id,
    /// loads the weapon prefab asynchronously, attaches it through WeaponInfo.changWeapon and
    /// rebuilds both weapon snapshots from the lists as they stand afterwards.
    /// </summary>
    public IEnumerator init()
    {
        if (null != m_actor)
        {
            BodyMaterialList = InitBaseMaterial(m_actor.BodyMeshList);
            Weapon1MaterialList = InitBaseMaterial(m_actor.Weapon1MeshList);
            Weapon2MaterialList = InitBaseMaterial(m_actor.Weapon2MeshList);
        } 
        else if(null != m_npcBase)
        {
            BodyMaterialList = InitBaseMaterial(m_npcBase.BodyMeshList);
            Weapon1MaterialList = InitBaseMaterial(m_npcBase.Weapon1MeshList);
            Weapon2MaterialList = InitBaseMaterial(m_npcBase.Weapon2MeshList);
        }
        
        // Weapon setup needs role data; an NPC-only instance stops after the snapshots.
        if (null != m_actor && null != m_actor.m_roleData)
        {
            // An equipped weapon wins when it has a positive table id, and its equip data is kept
            // for possible reuse below.
            ClientDefine.S_Equip currWeapon = ClientDataManager.CurrNewPlayerData.GetWeapon(m_actor.m_roleData);
            EquipData weapon = null;
            int weaponId = 0;
            if (null != currWeapon)
            {
                weaponId = currWeapon.m_tableID;
                weapon = currWeapon.m_data;
            }
            // Zero or negative means nothing usable was equipped, so the role's own weapon id is
            // used instead, which may itself be zero.
            if (0 >= weaponId)
            { 
                weaponId = (int)m_actor.m_roleData.m_weaponID;
            }
			// In a level whose name contains FirstBattle, a fixed weapon id replaces the chosen
			// one for five specific role table ids; other roles keep theirs.
			if(Application.loadedLevelName.Contains("FirstBattle"))
			{
                if (m_actor.m_roleData.m_tableID == 1000005)
                {
                    weaponId = 240003;
                }
                else if (m_actor.m_roleData.m_tableID == 3000003)
                {
                    weaponId = 430002;
                }
                else if (m_actor.m_roleData.m_tableID == 3000007)
                {
                    weaponId = 440002;
                }
			    else if(m_actor.m_roleData.m_tableID == 2000002)
                    weaponId = 350001;
			    else if(m_actor.m_roleData.m_tableID == 1000002)
					weaponId = 250001;
			}
			// A positive id loads that weapon. Otherwise the hero's default weapon from the base
			// attribute table is used.
			if(weaponId > 0)
			{
     			// Equip data already taken from the equipped item is kept when it matches the chosen
     			// id. A table lookup happens otherwise.
     			if (null == weapon || (int)weapon.m_ID != weaponId)
				    weapon = DataTables.GetEquipData(weaponId);
	        	// A missing table entry ends the coroutine, and the weapon snapshots from the
	        	// first pass are kept.
	        	if (null == weapon)
                    yield break;

		        // The loader runs on CoroutineContainer, and this coroutine waits for it to finish
		        // before reading loadedObject.
		        ABLoader loader = new ABLoader();
                yield return CoroutineContainer.StartCoroutine(loader.load(weapon.m_Prefab));

		        GameObject WeaponChangeProfab = loader.loadedObject as GameObject;
		        if (null == WeaponChangeProfab)
		        {
			        Debug.Log(m_actor.name + " WeaponChangeProfab is null");
                    yield break;
		        }

		        // A new prefab instance is created on each call, and its WeaponInfo component
		        // becomes the actor's current weapon.
		        GameObject WeaponGroup = GameObject.Instantiate(WeaponChangeProfab) as GameObject;
		        m_actor.m_weapon = WeaponGroup.GetComponent<WeaponInfo> ();
		        if (null != m_actor)
		        {
			        // The weapon lists are cleared and rebuilt after changWeapon, so the snapshots
			        // match the actor's Weapon1 and Weapon2 lists as they are once it returns.
			        m_actor.m_weapon.changWeapon (m_actor, weaponId);
			        Weapon1MaterialList.Clear ();
			        Weapon2MaterialList.Clear ();
			        Weapon1MaterialList = InitBaseMaterial (m_actor.Weapon1MeshList);
			        Weapon2MaterialList = InitBaseMaterial (m_actor.Weapon2MeshList);
		        }
			}
			else
			{
                // Fallback keyed by HERO_ID. Missing data, a non-positive default weapon or a
                // missing equip entry ends the coroutine with no weapon attached.
                BaseAttributeData data = DataTables.GetBaseAttributeData(m_actor.HERO_ID);
                if (null == data)
                    yield break;
				if(data.m_DefaultWeapon <= 0)
					yield break;
				weapon = DataTables.GetEquipData(data.m_DefaultWeapon);
	        	if (null == weapon)
                    yield break;

		        ABLoader loader = new ABLoader();
                // Same load, instantiate and attach sequence as the branch above, with the default
                // weapon id.
                yield return CoroutineContainer.StartCoroutine(loader.load(weapon.m_Prefab));

		        GameObject WeaponChangeProfab = loader.loadedObject as GameObject;
		        if (null == WeaponChangeProfab)
		        {
			        Debug.Log(m_actor.name + " WeaponChangeProfab is null");
                    yield break;
		        }

		        GameObject WeaponGroup = GameObject.Instantiate(WeaponChangeProfab) as GameObject;
		            m_actor.m_weapon = WeaponGroup.GetComponent<WeaponInfo> ();
		        if (null != m_actor)
		        {
			        m_actor.m_weapon.changWeapon (m_actor, data.m_DefaultWeapon);
			        Weapon1MaterialList.Clear ();
			        Weapon2MaterialList.Clear ();
			        Weapon1MaterialList = InitBaseMaterial (m_actor.Weapon1MeshList);
			        Weapon2MaterialList = InitBaseMaterial (m_actor.Weapon2MeshList);
		        }
		    }
        }
    }

    /// <summary>
    /// Unity runs Start as a coroutine here, so init continues over later frames while the weapon
    /// prefab loads.
    /// </summary>
    IEnumerator Start()
    {
        yield return StartCoroutine(init());
    }

    /// <summary>
    /// Runtime counterpart of init's weapon attach for already resolved equip data. It loads the
    /// prefab, instantiates it, calls changWeapon with the data's id and rebuilds the weapon
    /// snapshots. It does nothing when there is no actor.
    /// </summary>
    IEnumerator changeWeaponCoroutine(EquipData weapon)
    {
        if (null != m_actor)
        {
            ABLoader loader = new ABLoader();
            yield return CoroutineContainer.StartCoroutine(loader.load(weapon.m_Prefab));

            GameObject WeaponChangeProfab = loader.loadedObject as GameObject;
            GameObject WeaponGroup = GameObject.Instantiate(WeaponChangeProfab) as GameObject;
            m_actor.m_weapon = WeaponGroup.GetComponent<WeaponInfo>();
            m_actor.m_weapon.changWeapon(m_actor, (int)weapon.m_ID);
            Weapon1MaterialList.Clear();
            Weapon2MaterialList.Clear();
            Weapon1MaterialList = InitBaseMaterial(m_actor.Weapon1MeshList);
            Weapon2MaterialList = InitBaseMaterial(m_actor.Weapon2MeshList);
        }
    }

    /// <summary>
    /// Ignores null items and non-positive table ids. Equip data attached to the item is preferred
    /// over a table lookup by id.
    /// </summary>
    public void ChangeWeapon(ClientDefine.S_Equip weapon)
    {
        if (null != weapon && 0 < weapon.m_tableID)
        {
            ChangeWeapon(weapon.m_data ?? DataTables.GetEquipData(weapon.m_tableID));
        }
    }

    /// <summary>
    /// Starts the load coroutine on this component only for data with a positive id. The new weapon
    /// is attached after the prefab load, which this call does not wait for.
    /// </summary>
    public void ChangeWeapon(EquipData weapon)
    {
        if (null != weapon && 0 < (int)weapon.m_ID)
        {
            StartCoroutine(changeWeaponCoroutine(weapon));
        }
    }

    /// <summary>
    /// Delegates to the current WeaponInfo; the cached weapon snapshots are left as they are.
    /// </summary>
    public void DestroyActorAllWeapon() 
    {
        if (null != m_actor && null != m_actor.m_weapon) 
        {
            m_actor.m_weapon.DestroyAllWeapon(m_actor);
        }
    }

    /// <summary>
    /// Builds the snapshot for one mesh list by storing each object's renderer material array in
    /// list order. It also scans shaders: LightFlow or DeathWing sets m_curType to LONG_SPECIAL,
    /// and the MatCap shader sets BOSS_SPECIAL. A later match overwrites an earlier one, across all
    /// three lists.
    /// </summary>
    private List<Material[]> InitBaseMaterial(List<GameObject> ObjList)
    {
        List<Material[]> MaterialList = new List<Material[]>();
        
        for (int i = 0; i < ObjList.Count; i++)
        {
            // A null entry is removed from the caller's list and the scan stops there, so objects
            // after it get no snapshot in this pass.
            if (ObjList[i] == null)
            {
                ObjList.RemoveAt(i);
                break;
            }
            Renderer objRenderer = getRendererForGO(ObjList[i]);

            // Objects without a renderer add no entry to the snapshot.
            if (objRenderer == null)
                continue;

            // renderer.materials returns a fresh array, separate from the working array later
            // cached in materialsDict. Replacing slots in the working array therefore leaves these
            // entries in place.
            Material[] objMaterials = objRenderer.materials;
            for (int j = 0; j < objMaterials.Length; j++)
            {
                Shader objShader = objMaterials[j].shader;
                if (objShader.name == "Own Mobile/LightFlow" || objShader.name == "Own Mobile/DeathWing")
                {
                    m_curType = Material_Type.LONG_SPECIAL;
                }
                else if (objShader.name == "Own Mobile/MatCap/Textured Multiply")
                {
                    m_curType = Material_Type.BOSS_SPECIAL;
                }
            }
            MaterialList.Add(objMaterials);
        }
        return MaterialList;
    }

    /// <summary>
    /// Per-call animation of the current state. Each case advances shader values on the body list
    /// and both weapon lists. The BASE, SELECTED, LONG_SPECIAL and BOSS_SPECIAL cases also keep
    /// decaying the hit light written by SetBeAttackLight.
    /// </summary>
    public void MeshRenderUpdate()
    {
        switch (m_curType)
        {
            case Material_Type.BASE:
                // Only while a tint started by Base_SkillColorChange is running.
                if (IsBaseColorChange)
                {
                    Base_UpdateSkillColor();
                }
                UpdateBeAttackLight(m_actor.BodyMeshList, Time.deltaTime);
                UpdateBeAttackLight(m_actor.Weapon1MeshList, Time.deltaTime);
                UpdateBeAttackLight(m_actor.Weapon2MeshList, Time.deltaTime);
                break;
            case Material_Type.SELECTED:
                UpdateBeAttackLight(m_actor.BodyMeshList, Time.deltaTime);
                UpdateBeAttackLight(m_actor.Weapon1MeshList, Time.deltaTime);
                UpdateBeAttackLight(m_actor.Weapon2MeshList, Time.deltaTime);
                break;
            // Only the body list's result decides completion; the weapon results are discarded.
            // When the body fade passes its end, the actor is destroyed.
            case Material_Type.FADEOUT:
                bool IsFadeOutComplete = UpdateFADEOUT(m_actor.BodyMeshList, Time.deltaTime);
                UpdateFADEOUT(m_actor.Weapon1MeshList, Time.deltaTime);
                UpdateFADEOUT(m_actor.Weapon2MeshList, Time.deltaTime);
                if (true == IsFadeOutComplete)
                    m_actor.DestroyActor();
                break;
            case Material_Type.FREZZ:
                UpdateFREZZ(m_actor.BodyMeshList,Time.deltaTime);
                UpdateFREZZ(m_actor.Weapon1MeshList, Time.deltaTime);
                UpdateFREZZ(m_actor.Weapon2MeshList, Time.deltaTime);
                break;
            case Material_Type.STONE:
                UpdateSTONE(m_actor.BodyMeshList, Time.deltaTime);
                UpdateSTONE(m_actor.Weapon1MeshList, Time.deltaTime);
                UpdateSTONE(m_actor.Weapon2MeshList, Time.deltaTime);
                break;
            // Worked example at deltaTime 0.02. Scale grows 0.16 per call and passes 2.5 on the
            // 10th call (2.44 to 2.6). Transparency drops 0.022 per call and clamps to 0 on the
            // 37th. After 90 calls, 1.8 s has accumulated and neither value changes any more.
            case Material_Type.SKILLFLASH:
                if (SkillFlashTime < SkillFlashTimeMax)
                {
                    SkillFlashTime += Time.deltaTime;
                    if (SkillFlashScale < SkillFlashScaleMax)
                    {
                        SkillFlashScale += Time.deltaTime * 8.0f;
                    }
                    if (SkillFlashTransparent > 0.0f)
                    {
                        SkillFlashTransparent -= Time.deltaTime * 1.1f;
                    }
                    if (SkillFlashTransparent < 0.0f)
                    {
                        SkillFlashTransparent = 0.0f;
                    }
                }
                // The flash lasts only while the actor is performing a manual skill or is in edit
                // status. Otherwise the state returns to BASE on this call, and the body list is
                // not updated.
                if ((null == m_actor.m_skillManager || false == m_actor.m_skillManager.IsManualSkillNow()) && false == m_actor.m_isInEditStatus)
                {
                    ChangeMaterialType(Material_Type.BASE);
                }
                else
                {
                    UpdateSKILLFLASH(m_actor.BodyMeshList, Time.deltaTime);
                }
                // The weapon lists are written on every call in this state, including the call
                // that switched back to BASE.
                UpdateSKILLFLASH(m_actor.Weapon1MeshList, Time.deltaTime);
                UpdateSKILLFLASH(m_actor.Weapon2MeshList, Time.deltaTime);
                break;
            // Skill-driven glow plus the decaying hit light.
            case Material_Type.LONG_SPECIAL:
                UpdateLONGSPECIAL(m_actor.BodyMeshList, Time.deltaTime);
                UpdateLONGSPECIAL(m_actor.Weapon1MeshList, Time.deltaTime);
                UpdateLONGSPECIAL(m_actor.Weapon2MeshList, Time.deltaTime);
                UpdateBeAttackLight(m_actor.BodyMeshList, Time.deltaTime);
                UpdateBeAttackLight(m_actor.Weapon1MeshList, Time.deltaTime);
                UpdateBeAttackLight(m_actor.Weapon2MeshList, Time.deltaTime);
                break;
		    case Material_Type.LONG_SPECIAL_ICE:
                UpdateLONGICE(m_actor.BodyMeshList, Time.deltaTime);
                UpdateLONGICE(m_actor.Weapon1MeshList, Time.deltaTime);
                UpdateLONGICE(m_actor.Weapon2MeshList, Time.deltaTime);
                break;
            case Material_Type.BOSS_SPECIAL:
                UpdateBeAttackLight(m_actor.BodyMeshList, Time.deltaTime);
                UpdateBeAttackLight(m_actor.Weapon1MeshList, Time.deltaTime);
                UpdateBeAttackLight(m_actor.Weapon2MeshList, Time.deltaTime);
                break;
        }
    }

    /// <summary>
    /// Works in two steps. The first switch gates on the current state. LONG_SPECIAL accepts only
    /// FREZZ (turned into LONG_SPECIAL_ICE) or LONG_SPECIAL_ICE. LONG_SPECIAL_ICE turns BASE or
    /// SELECTED into LONG_SPECIAL and accepts LONG_SPECIAL. BOSS_SPECIAL ignores every request, and
    /// any other state, STONE included, lets the request through. The second switch records the
    /// state and applies its materials.
    /// </summary>
    public void ChangeMaterialType(Material_Type type)
    {
        switch (m_curType)
        {
            case Material_Type.BASE:
                break;
            case Material_Type.SELECTED:
                break;
            case Material_Type.FADEOUT:
                break;
            case Material_Type.FREZZ:
                break;
            case Material_Type.SKILLFLASH:
                break;
            case Material_Type.ANIMATION:
                break;
            case Material_Type.LONG_SPECIAL:
                // Example: freezing a LONG_SPECIAL actor applies DeathWingIce rather than
                // ToonIceBody, while a BASE or SELECTED request to it is dropped.
                if(type == Material_Type.FREZZ)
                    type = Material_Type.LONG_SPECIAL_ICE;
				else if(type != Material_Type.LONG_SPECIAL_ICE)
					return;
                break;
			case Material_Type.LONG_SPECIAL_ICE:
                // Example: deselecting or resetting a frozen long-special actor returns it to
                // LONG_SPECIAL, not BASE.
                if(type == Material_Type.BASE || type == Material_Type.SELECTED )
				{
                    type = Material_Type.LONG_SPECIAL;
                }
                else if(type != Material_Type.LONG_SPECIAL )
                {
                    return;
                }
                break;
            case Material_Type.BOSS_SPECIAL:
                return;
        }

        switch (type)
        {
            case Material_Type.BASE:
                // Entering BASE also cancels any running tint from Base_SkillColorChange.
                IsBaseColorChange = false;
                BaseColorChangeTime = 0.0f;
                m_curType = Material_Type.BASE;
                SetBaseMaterial(m_actor.BodyMeshList);
                SetBaseMaterial(m_actor.Weapon1MeshList);
                SetBaseMaterial(m_actor.Weapon2MeshList);
                break;
            case Material_Type.SELECTED:
                m_curType = Material_Type.SELECTED;
                SetSelectedMaterial(m_actor.BodyMeshList);
                SetSelectedMaterial(m_actor.Weapon1MeshList);
                SetSelectedMaterial(m_actor.Weapon2MeshList);
                break;
            case Material_Type.FADEOUT:
                // A repeated FADEOUT request is ignored. Applying it again would replace the
                // materials and reset _Timeline to the FadeOut template's value.
                if (Material_Type.FADEOUT != m_curType)
                {
                    m_curType = Material_Type.FADEOUT;
                    SetFadeoutMaterial(m_actor.BodyMeshList);
                    SetFadeoutMaterial(m_actor.Weapon1MeshList);
                    SetFadeoutMaterial(m_actor.Weapon2MeshList);
                }
                break;
            case Material_Type.FREZZ:
                m_curType = Material_Type.FREZZ;
                // The ice line starts at the actor's current world height, and UpdateFREZZ raises
                // it from there.
                SetFrezzMaterial(m_actor.BodyMeshList,m_actor.transform.position.y);
                SetFrezzMaterial(m_actor.Weapon1MeshList,m_actor.transform.position.y);
                SetFrezzMaterial(m_actor.Weapon2MeshList,m_actor.transform.position.y);
                break;
            case Material_Type.STONE:
                m_curType = Material_Type.STONE;
                SetSTONEMaterial(m_actor.BodyMeshList);
                SetSTONEMaterial(m_actor.Weapon1MeshList);
                SetSTONEMaterial(m_actor.Weapon2MeshList);
                break;
            case Material_Type.SKILLFLASH:
                m_curType = Material_Type.SKILLFLASH;
                // Flash values are reset before the materials are built, because
                // SetSkillFlashMaterial writes them into each new material.
                SkillFlashTime = 0.0f;
                SkillFlashScale = 1.0f;
                SkillFlashTransparent = SkillFlashTransparentMax;
                SetSkillFlashMaterial(m_actor.BodyMeshList);
                SetSkillFlashMaterial(m_actor.Weapon1MeshList);
                SetSkillFlashMaterial(m_actor.Weapon2MeshList);
                break;
            case Material_Type.ANIMATION:
                m_curType = Material_Type.ANIMATION;
                SetAnimationDiffuseMaterial(m_actor.BodyMeshList);
                SetAnimationDiffuseMaterial(m_actor.Weapon1MeshList);
                SetAnimationDiffuseMaterial(m_actor.Weapon2MeshList);
                break;
            case Material_Type.LONG_SPECIAL:
                m_curType = Material_Type.LONG_SPECIAL;
                SetLongSpecialMaterial(m_actor.BodyMeshList);
                SetLongSpecialMaterial(m_actor.Weapon1MeshList);
                SetLongSpecialMaterial(m_actor.Weapon2MeshList);
                break;
			 case Material_Type.LONG_SPECIAL_ICE:
                 m_curType = Material_Type.LONG_SPECIAL_ICE;
                SetLongSpecialIceMaterial(m_actor.BodyMeshList);
                SetLongSpecialIceMaterial(m_actor.Weapon1MeshList);
                SetLongSpecialIceMaterial(m_actor.Weapon2MeshList);
                break;
            // Requesting BOSS_SPECIAL changes nothing; that state is entered only through
            // InitBaseMaterial.
            case Material_Type.BOSS_SPECIAL:
                break;
        }
    }

    /// <summary>
    /// Restores the toon base look. For each object and slot, a new Toon/Basic material takes the
    /// Basic template's properties, then the snapshot's texture, and its _Color when both materials
    /// have one. Particle materials are skipped and keep whatever the slot holds.
    /// </summary>
    private void SetBaseMaterial(List<GameObject> ObjList)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++)
        {
            // A null object ends the whole method, leaving later objects in their previous look.
            if (ObjList[i] == null)
                return;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            // Edits go into the cached working array, which is then assigned back, because
            // changing array elements alone does not update the renderer.
            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (! IsShaderChangeMaterial (currentMat [j]))
                        continue;
                    currentMat[j] = new Material(Shader.Find("Toon/Basic"));
                    currentMat[j].CopyPropertiesFromMaterial(Basic);
                    // Indexed by object position i and slot j; a shorter snapshot would throw
                    // here.
                    currentMat[j].mainTexture = cacheMaterialList[i][j].mainTexture;
                    if (currentMat[j].HasProperty("_Color") && cacheMaterialList[i][j].HasProperty("_Color"))
                    {
                        currentMat[j].SetColor("_Color", cacheMaterialList[i][j].GetColor("_Color"));
                    }
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

    /// <summary>
    /// Starts a brief tint, only in BASE. Every non-particle material is rebuilt as Toon/Basic with
    /// the snapshot's texture and BaseChangeColor. It then arms a 1.2 s timer that MeshRenderUpdate
    /// counts down through Base_UpdateSkillColor.
    /// </summary>
    public void Base_SkillColorChange()
    {
        if (Material_Type.BASE != m_curType)
        {
            return;
        }

        List<List<GameObject>> ObjListList = new List<List<GameObject>>();
        ObjListList.Add(m_actor.BodyMeshList);
        ObjListList.Add(m_actor.Weapon1MeshList);
        ObjListList.Add(m_actor.Weapon2MeshList);
        for (int k = 0; k < 3; k++)
        {
            List<Material[]> cacheMaterialList = GetMaterialList(ObjListList[k]);
            // Lists that GetMaterialList does not recognise are skipped.
            if (null == ObjListList[k] || null == cacheMaterialList)
            {
                continue;
            }
            for (int i = 0; i < ObjListList[k].Count; i++)
            {
                // A null object stops only the current list; the next list is still processed.
                if (ObjListList[k][i] == null)
                    break;
                Renderer objRenderer = getRendererForGO(ObjListList[k][i]);
                if (objRenderer == null)
                    continue;

                Material[] currentMat = getMaterialsForRenderer(objRenderer);
                for (int j = 0; j < currentMat.Length; j++)
                {
                    if (null != currentMat[j])
                    {
                        if (!IsShaderChangeMaterial(currentMat[j]))
                            continue;
                        currentMat[j] = new Material(Shader.Find("Toon/Basic"));
                        currentMat[j].CopyPropertiesFromMaterial(Basic);
                        currentMat[j].mainTexture = cacheMaterialList[i][j].mainTexture;
                        if (currentMat[j].HasProperty("_Color"))
                        {
                            currentMat[j].SetColor("_Color", BaseChangeColor);
                        }
                    }
                }

                objRenderer.materials = currentMat;
                objRenderer.material = currentMat[0];
            }
        }
        IsBaseColorChange = true;
        BaseColorChangeTime = BaseColorChangeTimeMax;
    }

    /// <summary>
    /// Counts the tint down by Time.deltaTime. Above 0.5 s nothing changes. From 0.5 s down to 0
    /// the colour moves from BaseChangeColor toward the snapshot colour. At 0 or below the
    /// materials are rebuilt as BASE and the tint ends.
    /// </summary>
    public void Base_UpdateSkillColor()
    {
        BaseColorChangeTime -= Time.deltaTime;
        if (BaseColorChangeTime <= 0.0f)
        {
            // If the state left BASE in the meantime, the timer still ends, but the new state's
            // materials are left alone.
            if (Material_Type.BASE == m_curType)
            {
                Base_Reset();
            }
            IsBaseColorChange = false;
            BaseColorChangeTime = 0.0f;
        }
        else if (BaseColorChangeTime <= BaseColorChangeTimeLerp)
        {
            if (Material_Type.BASE != m_curType)
            {
                return;
            }

            List<List<GameObject>> ObjListList = new List<List<GameObject>>();
            ObjListList.Add(m_actor.BodyMeshList);
            ObjListList.Add(m_actor.Weapon1MeshList);
            ObjListList.Add(m_actor.Weapon2MeshList);
            for (int k = 0; k < 3; k++)
            {
                List<Material[]> cacheMaterialList = GetMaterialList(ObjListList[k]);
                if (null == ObjListList[k] || null == cacheMaterialList)
                {
                    continue;
                }
                for (int i = 0; i < ObjListList[k].Count; i++)
                {
                    if (ObjListList[k][i] == null)
                        break;
                    Renderer objRenderer = getRendererForGO(ObjListList[k][i]);
                    if (objRenderer == null)
                        continue;
                    Material[] currentMat = getMaterialsForRenderer(objRenderer);
                    for (int j = 0; j < currentMat.Length; j++)
                    {
                        if (null != currentMat[j])
                        {
                            if (currentMat[j].HasProperty("_Color") && cacheMaterialList[i][j].HasProperty("_Color"))
                            {
                                // The lerp factor runs from 0 to 1 as the timer falls from 0.5 to
                                // 0. For example, with 0.2 s left, t = (0.5 - 0.2) / 0.5 = 0.6, so
                                // the colour is 60% of the way back to the original.
                                currentMat[j].SetColor("_Color", Color.Lerp(BaseChangeColor, cacheMaterialList[i][j].GetColor("_Color"), (BaseColorChangeTimeLerp - BaseColorChangeTime) / BaseColorChangeTimeLerp));
                            }
                        }
                    }

                    objRenderer.materials = currentMat;
                    objRenderer.material = currentMat[0];
                }
            }
        }
    }

    /// <summary>
    /// Same as a BASE request, so it passes through the state gate in ChangeMaterialType.
    /// </summary>
    public void Base_Reset()
    {
        ChangeMaterialType(Material_Type.BASE);
    }

    /// <summary>
    /// Builds the selected look on Toon/Basic Outline: the snapshot's texture and colour, a red
    /// outline at OUTLINE_DEFAULT_WIDTH, and the _ToonShade texture from the renderer's live
    /// material in the same slot.
    /// </summary>
    private void SetSelectedMaterial(List<GameObject> ObjList)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == null)
                return;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            // Objects past the end of the snapshot are left unchanged rather than indexed.
            if (i >= cacheMaterialList.Count)
            {
                continue;
            }

            // Read before any slot is replaced, so _ToonShade comes from the material the renderer
            // showed until now.
            Material[] oldMat = objRenderer.materials;
            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (! IsShaderChangeMaterial (currentMat [j]))
                        continue;
                    currentMat[j] = new Material(Shader.Find("Toon/Basic Outline"));
                    currentMat[j].CopyPropertiesFromMaterial(BasicOutLine);
                    currentMat[j].mainTexture = cacheMaterialList[i][j].mainTexture;

                    if (currentMat[j].HasProperty("_Color") && cacheMaterialList[i][j].HasProperty("_Color"))
                    {
                        currentMat[j].SetColor("_Color", cacheMaterialList[i][j].GetColor("_Color"));
                    }
                    currentMat[j].SetColor("_OutlineColor", new Color(1.0f, 0.2f, 0.2f, 1.0f));
                    currentMat[j].SetFloat("_Outline", OUTLINE_DEFAULT_WIDTH);
                    currentMat[j].SetTexture("_ToonShade", oldMat[j].GetTexture("_ToonShade"));
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

    /// <summary>
    /// Applies the FadeOut shader with the snapshot's texture and colour. Its _Timeline starts at
    /// the FadeOut template's value, and UpdateFADEOUT runs it down.
    /// </summary>
    private void SetFadeoutMaterial(List<GameObject> ObjList)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        // This loop is bounded by the snapshot's count rather than the object list's count.
        for (int i = 0; i < cacheMaterialList.Count; i++)
        {
            if (ObjList[i] == null)
            {
                return;
            }
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
            {
                continue;
            }
            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (! IsShaderChangeMaterial (currentMat [j]))
                        continue;
                    currentMat[j] = new Material(Shader.Find("Own Mobile/FadeOut"));
                    currentMat[j].CopyPropertiesFromMaterial(FadeOut);
                    currentMat[j].mainTexture = cacheMaterialList[i][j].mainTexture;
                    if (currentMat[j].HasProperty("_Color") && cacheMaterialList[i][j].HasProperty("_Color"))
                    {
                        currentMat[j].SetColor("_Color", cacheMaterialList[i][j].GetColor("_Color"));
                    }
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

    /// <summary>
    /// Applies the ToonIceBody shader with the snapshot's texture and colour, and seeds
    /// _IceHightLine with iceStartWorldY (0 by default).
    /// </summary>
    private void SetFrezzMaterial(List<GameObject> ObjList,float iceStartWorldY = 0.0f)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == null)
                return;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (! IsShaderChangeMaterial (currentMat [j]))
                        continue;
                    currentMat[j] = new Material(Shader.Find("Own Mobile/Particles/ToonIceBody"));
                    currentMat[j].CopyPropertiesFromMaterial(IceBody);
                    currentMat[j].mainTexture = cacheMaterialList[i][j].mainTexture;
                    if (currentMat[j].HasProperty("_Color") && cacheMaterialList[i][j].HasProperty("_Color"))
                    {
                        currentMat[j].SetColor("_Color", cacheMaterialList[i][j].GetColor("_Color"));
                    }
					// Selection is read from the active BattleScene, so freezing the selected
					// monster keeps a red outline without a separate SelectMonstor call.
					if(BattleScene.Active != null && BattleScene.Active.GetSelectEnemy() != null && BattleScene.Active.GetSelectEnemy() == m_actor)
					{
                        currentMat[j].SetColor("_OutlineColor", new Color(1.0f, 0.2f, 0.2f, 1.0f));
                        currentMat[j].SetFloat("_Outline", OUTLINE_DEFAULT_WIDTH);
					}
                    currentMat[j].SetFloat("_IceHightLine", iceStartWorldY);
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

    /// <summary>
    /// Applies the DeathWing shader with the LongSpecial template, carrying over _BaseColor from
    /// the snapshot instead of _Color. UpdateLONGSPECIAL then animates _LightSet from whatever
    /// value the copy leaves.
    /// </summary>
    private void SetLongSpecialMaterial(List<GameObject> ObjList)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++) 
        {
            if (ObjList[i] == null)
                return;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (! IsShaderChangeMaterial (currentMat [j]))
                        continue;
                    currentMat[j] = new Material(Shader.Find("Own Mobile/DeathWing"));
                    currentMat[j].CopyPropertiesFromMaterial(LongSpecial);
                    currentMat[j].mainTexture = cacheMaterialList[i][j].mainTexture;
                    currentMat[j].SetColor("_BaseColor", cacheMaterialList[i][j].GetColor("_BaseColor"));
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

    /// <summary>
    /// Ice variant of the look above, on DeathWingIce with the LongSpecialIce template;
    /// UpdateLONGICE then raises _IceLine.
    /// </summary>
    private void SetLongSpecialIceMaterial(List<GameObject> ObjList)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++) 
        {
            if (ObjList[i] == null)
                return;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (! IsShaderChangeMaterial (currentMat [j]))
                        continue;
                    currentMat[j] = new Material(Shader.Find("Own Mobile/DeathWingIce"));
                    currentMat[j].CopyPropertiesFromMaterial(LongSpecialIce);
                    currentMat[j].mainTexture = cacheMaterialList[i][j].mainTexture;
                    currentMat[j].SetColor("_BaseColor", cacheMaterialList[i][j].GetColor("_BaseColor"));
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

	/// <summary>
	/// Applies the ToonStoneBody shader with the snapshot's texture and colour. Only for the
	/// battle's selected enemy does it add the red outline and set _Weight to 0.001; otherwise
	/// _Weight keeps the StoneBody template's value.
	/// </summary>
	private void SetSTONEMaterial(List<GameObject> ObjList)
	{
		List<Material[]> cacheMaterialList=GetMaterialList(ObjList);

		if (null==cacheMaterialList) {
			return;
		}

		for (int i=0; i<ObjList.Count; i++)
		{  
			if (ObjList[i]==null) 
				return;

			Renderer objRenderer=getRendererForGO(ObjList[i]);

			if (objRenderer==null)
				continue;

			Material[] currentMat=getMaterialsForRenderer(objRenderer);

			for (int j=0; j<currentMat.Length; j++)
			{
				if (null!=currentMat[j])
				{
					if (! IsShaderChangeMaterial (currentMat [j]))
						continue;
					currentMat[j]=new Material(Shader.Find("Own Mobile/Particles/ToonStoneBody"));

					currentMat[j].CopyPropertiesFromMaterial(StoneBody);
					currentMat[j].mainTexture=cacheMaterialList[i][j].mainTexture;

					if (currentMat[j].HasProperty("_Color") && cacheMaterialList[i][j].HasProperty("_Color"))
					{
						currentMat[j].SetColor("_Color",cacheMaterialList[i][j].GetColor("_Color"));
					}

					if(BattleScene.Active!=null && BattleScene.Active.GetSelectEnemy() != null && BattleScene.Active.GetSelectEnemy()==m_actor)
					{
                        currentMat[j].SetColor("_OutlineColor", new Color(1.0f, 0.2f, 0.2f, 1.0f));
                        currentMat[j].SetFloat("_Outline", OUTLINE_DEFAULT_WIDTH);
                        currentMat[j].SetFloat("_Weight", 0.001f);
					}
				}
			}

			objRenderer.materials=currentMat;
			objRenderer.material=currentMat[0];
		}
	}

    /// <summary>
    /// Applies the FlashLight shader, maps the snapshot's _Color onto _MainColor, and writes the
    /// current flash scale and transparency, which ChangeMaterialType has just reset to 1 and 0.8.
    /// </summary>
    private void SetSkillFlashMaterial(List<GameObject> ObjList)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == null)
                return;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (! IsShaderChangeMaterial (currentMat [j]))
                        continue;
                    currentMat[j] = new Material(Shader.Find("Own Mobile/FlashLight"));

                    currentMat[j].CopyPropertiesFromMaterial(FlashLight);
                    currentMat[j].mainTexture = cacheMaterialList[i][j].mainTexture;

                    if (currentMat[j].HasProperty("_MainColor") && cacheMaterialList[i][j].HasProperty("_Color"))
                    {
                        currentMat[j].SetColor("_MainColor", cacheMaterialList[i][j].GetColor("_Color"));
                    }

                    currentMat[j].SetFloat("_SkillTransparent", SkillFlashTransparent);
                    currentMat[j].SetFloat("_SkillScale", SkillFlashScale);
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

    /// <summary>
    /// Applies LightDiffuse with the AnimationDiffuse template and only the snapshot's texture; no
    /// colour is copied.
    /// </summary>
    private void SetAnimationDiffuseMaterial(List<GameObject> ObjList)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == null)
                return;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (! IsShaderChangeMaterial (currentMat [j]))
                        continue;
                    currentMat[j] = new Material(Shader.Find("Own Mobile/LightDiffuse"));
                    currentMat[j].CopyPropertiesFromMaterial(AnimationDiffuse);
                    currentMat[j].mainTexture = cacheMaterialList[i][j].mainTexture;
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

    /// <summary>
    /// Writes _SunShine 0.4 into every non-null material of the working arrays, particle materials
    /// included, without changing any shader.
    /// </summary>
    private void SetAnimationDiffuseMaterialSunShine(List<GameObject> ObjList)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == null)
                return;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    currentMat[j].SetFloat("_SunShine", 0.4f);
                }
            }
            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

    /// <summary>
    /// Maps a mesh list to its snapshot by reference identity with the actor's three lists. Any
    /// other list, even one with the same contents, logs an error and yields null, and callers then
    /// return without changes.
    /// </summary>
    private List<Material[]> GetMaterialList(List<GameObject> ObjList)
    {
        if (ObjList == m_actor.BodyMeshList)
            return BodyMaterialList;
        else if (ObjList == m_actor.Weapon1MeshList)
            return Weapon1MaterialList;
        else if (ObjList == m_actor.Weapon2MeshList)
            return Weapon2MaterialList;
        else
            Debug.LogError(m_actor.m_meshObject.name + " Can not Set new Material. ");
        return null;
    }

    /// <summary>
    /// LONG_SPECIAL_ICE counts as frozen, so selection on it takes the ice outline path.
    /// </summary>
    public bool IsFrezz()
    {
        if (Material_Type.FREZZ == m_curType || Material_Type.LONG_SPECIAL_ICE == m_curType)
        {
            return true;
        }
        return false;
    }

    public bool IsStone()
    {
        if (Material_Type.STONE == m_curType)
        {
            return true;
        }
        return false;
    }

    public bool IsFadeOut()
    {
        if(Material_Type.FADEOUT == m_curType)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Raises _IceHightLine by 0.7 per second on materials that have it, with no upper bound here;
    /// after 2 s it sits 1.4 above its starting value.
    /// </summary>
    private void UpdateFREZZ(List<GameObject> ObjList, float deltaTime)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++)
        {
            // Update methods skip a null object and carry on, unlike the Set methods, which stop
            // at the first null.
            if (ObjList[i] == null)
                continue;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (currentMat[j].HasProperty("_IceHightLine"))
                    {
                        currentMat[j].SetFloat("_IceHightLine", (currentMat[j].GetFloat("_IceHightLine") + (deltaTime * 0.7f)));
                    }
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

    /// <summary>
    /// Drives _LightSet. While the actor's current skill id is 50350 it rises by 1 per second until
    /// it exceeds 1; otherwise it falls by 1 per second to a floor of 0.001. Example: at deltaTime
    /// 0.1, a value of 0.95 goes to 1.05 and then stops rising.
    /// </summary>
    private void UpdateLONGSPECIAL(List<GameObject> ObjList, float deltaTime)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == null)
                continue;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    // Read on every non-null slot, with no HasProperty or particle check.
                    float lightSet = currentMat[j].GetFloat("_LightSet");
                    if (null != m_actor.m_skillManager && 50350 == m_actor.m_skillManager.GetCurrentSkillId())
                    {
                        if (lightSet <= 1.0f)
                        {
                            currentMat[j].SetFloat("_LightSet", lightSet + (deltaTime * 1.0f));
                        }
                    }
                    else
                    {
                        if (lightSet > 0.001f)
                        {
                            lightSet -= (deltaTime * 1.0f);
                        }
                        if (lightSet < 0.001f)
                        {
                            lightSet = 0.001f;
                        }
                        currentMat[j].SetFloat("_LightSet", lightSet);
                    }

                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

    /// <summary>
    /// Fades the hit light: _AttackSet drops 2 per second to a floor of 0.001. The 0.9 written by
    /// SetBeAttackLight is therefore down to the floor after about 0.45 s.
    /// </summary>
    private void UpdateBeAttackLight(List<GameObject> ObjList, float deltaTime)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == null)
                continue;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (currentMat[j].HasProperty("_AttackSet"))
                    {
                        float lightSet = currentMat[j].GetFloat("_AttackSet") - (deltaTime * 2.0f);
                        if (lightSet < 0.001f)
                        {
                            lightSet = 0.001f;
                        }
                        currentMat[j].SetFloat("_AttackSet", lightSet);
                    }
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }

	/// <summary>
	/// Raises _IceLine by 5 per second on every non-null material, with no upper bound.
	/// </summary>
	private void UpdateLONGICE(List<GameObject> ObjList, float deltaTime)
	{
		List<Material[]> cacheMaterialList=GetMaterialList(ObjList);
		if (null==cacheMaterialList) {
			return;
		}
		for (int i=0; i<ObjList.Count; i++)
		{  
			if (ObjList[i]==null)
				continue;
			Renderer objRenderer=getRendererForGO(ObjList[i]);
			if (objRenderer==null)
				continue;

			Material[] currentMat=getMaterialsForRenderer(objRenderer);
			for (int j=0; j<currentMat.Length; j++)
			{
				if (null!=currentMat[j])
				{
					currentMat[j].SetFloat ("_IceLine", currentMat[j].GetFloat("_IceLine") + (deltaTime * 5.0f));
				}
			}

			objRenderer.materials=currentMat;
			objRenderer.material=currentMat[0];
		}
	}
	/// <summary>
	/// Adds the red outline to the frozen materials in place, without rebuilding them.
	/// </summary>
	private void SelectFREZZ(List<GameObject> ObjList)
	{
		List<Material[]> cacheMaterialList=GetMaterialList(ObjList);
		if (null==cacheMaterialList) {
			return;
		}
		for (int i=0; i<ObjList.Count; i++)
		{  
			if (ObjList[i]==null)
				continue;
			Renderer objRenderer=getRendererForGO(ObjList[i]);
			if (objRenderer==null)
				continue;

			Material[] currentMat=getMaterialsForRenderer(objRenderer);

			for (int j=0; j<currentMat.Length; j++)
			{
				if (null!=currentMat[j])
				{
                    currentMat[j].SetColor("_OutlineColor", new Color(1.0f, 0.2f, 0.2f, 1.0f));
                    currentMat[j].SetFloat("_Outline", OUTLINE_DEFAULT_WIDTH);
				}
			}
    	
			objRenderer.materials=currentMat;
			objRenderer.material=currentMat[0];
		}
	}
	/// <summary>
	/// Shrinks the outline to 0.0005 rather than removing it.
	/// </summary>
	private void CancelSelectFREZZ(List<GameObject> ObjList)
	{
		List<Material[]> cacheMaterialList=GetMaterialList(ObjList);
		if (null==cacheMaterialList) {
			return;
		}
		for (int i=0; i<ObjList.Count; i++)
		{  
			if (ObjList[i]==null)
				continue;
			Renderer objRenderer=getRendererForGO(ObjList[i]);
			if (objRenderer==null)
				continue;

			Material[] currentMat=getMaterialsForRenderer(objRenderer);
			for (int j=0; j<currentMat.Length; j++)
			{
				if (null!=currentMat[j])
				{
					currentMat[j].SetFloat("_Outline", 0.0005f);

				}
			}
    	
			objRenderer.materials=currentMat;
			objRenderer.material=currentMat[0];
		}
	}

	/// <summary>
	/// Grows _Weight by 0.4 per second, on ToonStoneBody materials only; from 0.001 it reaches 1 in
	/// about 2.5 s.
	/// </summary>
	private void UpdateSTONE(List<GameObject> ObjList, float deltaTime)
	{
		List<Material[]> cacheMaterialList=GetMaterialList(ObjList);
		if (null==cacheMaterialList) 
        {
			return;
		}

		for (int i=0; i<ObjList.Count; i++)
		{  
			if (ObjList[i]==null)
				continue;
			Renderer objRenderer=getRendererForGO(ObjList[i]);
			if (objRenderer==null)
				continue;

			Material[] currentMat=getMaterialsForRenderer(objRenderer);
			for (int j=0; j<currentMat.Length; j++)
			{
				if (null!=currentMat[j])
				{
					if(currentMat[j].shader.name == "Own Mobile/Particles/ToonStoneBody")
					{
						// Once any such material holds 1 or more, the method returns at once, so
						// renderers after it in the list are not written on that call.
						if(currentMat[j].GetFloat("_Weight")>= 1.0f)
						{
							return;
						}
						currentMat[j].SetFloat ("_Weight", currentMat[j].GetFloat("_Weight") + (deltaTime * 0.4f));
					}

				}
			}

			objRenderer.materials=currentMat;
			objRenderer.material=currentMat[0];
		}
	}
	/// <summary>
	/// Adds the red outline to the stone materials in place; _Weight is not touched.
	/// </summary>
	private void SelectSTONE(List<GameObject> ObjList)
	{
		List<Material[]> cacheMaterialList=GetMaterialList(ObjList);

		if (null==cacheMaterialList) {
			return;
		}

		for (int i=0; i<ObjList.Count; i++)
		{  
			if (ObjList[i]==null)
				continue;

			Renderer objRenderer=getRendererForGO(ObjList[i]);

			if (objRenderer==null)
				continue;

			Material[] currentMat=getMaterialsForRenderer(objRenderer);
			for (int j=0; j<currentMat.Length; j++)
			{
				if (null!=currentMat[j])
				{
                    currentMat[j].SetColor("_OutlineColor", new Color(1.0f, 0.2f, 0.2f, 1.0f));
                    currentMat[j].SetFloat("_Outline", OUTLINE_DEFAULT_WIDTH);
				}
			}

			objRenderer.materials=currentMat;
			objRenderer.material=currentMat[0];
		}
	}
	/// <summary>
	/// Shrinks the stone outline to 0.0005, leaving the materials otherwise as they are.
	/// </summary>
	private void CancelSelectSTONE(List<GameObject> ObjList)
	{
		List<Material[]> cacheMaterialList=GetMaterialList(ObjList);
		if (null==cacheMaterialList) {
			return;
		}
		for (int i=0; i<ObjList.Count; i++)
		{  
			if (ObjList[i]==null)
				continue;
			Renderer objRenderer=getRendererForGO(ObjList[i]);
			if (objRenderer==null)
				continue;

			Material[] currentMat=getMaterialsForRenderer(objRenderer);
			for (int j=0; j<currentMat.Length; j++)
			{
				if (null!=currentMat[j])
				{
					currentMat[j].SetFloat("_Outline", 0.0005f);

				}
			}

			objRenderer.materials=currentMat;
			objRenderer.material=currentMat[0];
		}
	}

    /// <summary>
    /// Advances the death fade: _Timeline on FadeOut materials drops 0.5 per second. It returns
    /// true as soon as any material would go below -1, which MeshRenderUpdate treats as the end,
    /// and it also returns true for an unknown list.
    /// </summary>
    private bool UpdateFADEOUT(List<GameObject> ObjList, float deltaTime)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return true;
        }

        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == null)
                continue;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (currentMat[j].shader.name != "Own Mobile/FadeOut")
                        continue;
                    float TimeLine = currentMat[j].GetFloat("_Timeline");
                    TimeLine -= deltaTime * 0.5f;
                    // Example: at deltaTime 0.02, a value of -0.995 would become -1.005, so the
                    // call returns true without storing it.
                    if (TimeLine < -1.0f)
                    {
                        return true;
                    }
                    currentMat[j].SetFloat("_Timeline", TimeLine);
                    // The actor sinks 0.0004 units for each FadeOut material stepped, so three
                    // such materials on the body alone lower it 0.0012 per call.
                    m_actor.gameObject.transform.position -= new Vector3(0.0f, 0.0004f, 0.0f);
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
        return false;
    }

    /// <summary>
    /// Pushes the current flash scale and transparency into every non-null material; it returns
    /// true only for an unknown list.
    /// </summary>
    private bool UpdateSKILLFLASH(List<GameObject> ObjList, float deltaTime)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return true;
        }

        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == null)
                continue;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    currentMat[j].SetFloat("_SkillTransparent", SkillFlashTransparent);
                    currentMat[j].SetFloat("_SkillScale", SkillFlashScale);
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
        return false;
    }

    /// <summary>
    /// Adds the outline to the boss materials in place, since ChangeMaterialType refuses every
    /// change while in BOSS_SPECIAL.
    /// </summary>
    private void SelectBOSSSPECIAL(List<GameObject> ObjList)
	{
		List<Material[]> cacheMaterialList=GetMaterialList(ObjList);
		if (null==cacheMaterialList) {
			return;
		}
		for (int i=0; i<ObjList.Count; i++)
		{  
			if (ObjList[i]==null)
				continue;
			Renderer objRenderer=getRendererForGO(ObjList[i]);
			if (objRenderer==null)
				continue;

			Material[] currentMat=getMaterialsForRenderer(objRenderer);

			for (int j=0; j<currentMat.Length; j++)
			{
				if (null!=currentMat[j])
				{
                    currentMat[j].SetColor("_OutlineColor", new Color(1.0f, 0.2f, 0.2f, 1.0f));
                    currentMat[j].SetFloat("_Outline", OUTLINE_DEFAULT_WIDTH);
				}
			}
    	
			objRenderer.materials=currentMat;
			objRenderer.material=currentMat[0];
		}
	}
	private void CancelSelectBOSSSPECIAL(List<GameObject> ObjList)
	{
		List<Material[]> cacheMaterialList=GetMaterialList(ObjList);
		if (null==cacheMaterialList) {
			return;
		}
		for (int i=0; i<ObjList.Count; i++)
		{  
			if (ObjList[i]==null)
				continue;
			Renderer objRenderer=getRendererForGO(ObjList[i]);
			if (objRenderer==null)
				continue;

			Material[] currentMat=getMaterialsForRenderer(objRenderer);
			for (int j=0; j<currentMat.Length; j++)
			{
				if (null!=currentMat[j])
				{
					currentMat[j].SetFloat("_Outline", 0.0005f);
				}
			}
    	
			objRenderer.materials=currentMat;
			objRenderer.material=currentMat[0];
		}
	}

    /// <summary>
    /// Routes selection by state. Frozen and stone actors get an outline on their existing
    /// materials, and BOSS_SPECIAL does the same on its own. Any other state requests SELECTED,
    /// which the gate drops for a LONG_SPECIAL actor.
    /// </summary>
    public void SelectMonstor()
    {
        if (IsFrezz() == false && IsStone() == false)
        {
            if (m_curType == Material_Type.BOSS_SPECIAL)
            {
                SelectBOSSSPECIAL(m_actor.BodyMeshList);
                SelectBOSSSPECIAL(m_actor.Weapon1MeshList);
                SelectBOSSSPECIAL(m_actor.Weapon2MeshList);
            }
            else
            {
                ChangeMaterialType(Material_Type.SELECTED);
            }
        }
        else
        {
            if (!IsStone())
            {
                SelectFREZZ(m_actor.BodyMeshList);
                SelectFREZZ(m_actor.Weapon1MeshList);
                SelectFREZZ(m_actor.Weapon2MeshList);
            }
            else
            {
                SelectSTONE(m_actor.BodyMeshList);
                SelectSTONE(m_actor.Weapon1MeshList);
                SelectSTONE(m_actor.Weapon2MeshList);
            }
        }
    }
	
    /// <summary>
    /// Mirrors SelectMonstor: the outline shrinks in place for frozen, stone and boss states, and
    /// any other state requests BASE, which a LONG_SPECIAL actor ignores.
    /// </summary>
    public void CancelSelectMonstor()
    {
        if (IsFrezz() == false && IsStone() == false)
        {
            if (m_curType == Material_Type.BOSS_SPECIAL)
            {
                CancelSelectBOSSSPECIAL(m_actor.BodyMeshList);
                CancelSelectBOSSSPECIAL(m_actor.Weapon1MeshList);
                CancelSelectBOSSSPECIAL(m_actor.Weapon2MeshList);
            }
            else
            {
                ChangeMaterialType(Material_Type.BASE);
            }
        }
        else
        {
            if (!IsStone())
            {
                CancelSelectFREZZ(m_actor.BodyMeshList);
                CancelSelectFREZZ(m_actor.Weapon1MeshList);
                CancelSelectFREZZ(m_actor.Weapon2MeshList);
            }
            else
            {
                CancelSelectSTONE(m_actor.BodyMeshList);
                CancelSelectSTONE(m_actor.Weapon1MeshList);
                CancelSelectSTONE(m_actor.Weapon2MeshList);
            }
        }
    }

	/// <summary>
	/// Public entry for SetAnimationDiffuseMaterialSunShine over all three lists; it runs in any
	/// state.
	/// </summary>
	public void AnimationDiffuseSunShineSthonger()
	{
        SetAnimationDiffuseMaterialSunShine(m_actor.BodyMeshList);
        SetAnimationDiffuseMaterialSunShine(m_actor.Weapon1MeshList);
        SetAnimationDiffuseMaterialSunShine(m_actor.Weapon2MeshList);
	}

    /// <summary>
    /// False for both long-special states, true otherwise.
    /// </summary>
    public bool CanBeshatter()
    {
        if (m_curType == Material_Type.LONG_SPECIAL || m_curType == Material_Type.LONG_SPECIAL_ICE)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sets _AttackSet to 0.9 on all three lists; MeshRenderUpdate then decays it in the states
    /// that call UpdateBeAttackLight.
    /// </summary>
    public void SetBeAttackLight()
    {
        SetObjBeAttackLight(m_actor.BodyMeshList, 0.9f);
        SetObjBeAttackLight(m_actor.Weapon1MeshList, 0.9f);
        SetObjBeAttackLight(m_actor.Weapon2MeshList, 0.9f);
    }

    /// <summary>
    /// Picks and caches one renderer per object. A SkinnedMeshRenderer anywhere in the children
    /// wins. Failing that, a lone MeshRenderer is taken, or, among several, the first whose
    /// non-null materials all pass IsShaderChangeMaterial. The last resort is any Renderer.
    /// </summary>
    Renderer getRendererForGO(GameObject go)
    {
        if (!goRendererDict.ContainsKey(go))
        {
            Renderer renderer = go.GetComponentInChildren<SkinnedMeshRenderer>();
            if (renderer == null)
            {
                MeshRenderer[] render = go.GetComponentsInChildren<MeshRenderer>();
                if (1 < render.Length)
                {
                    for (int i = 0; i < render.Length; i++)
                    {
                        Material[] objMaterials = render[i].materials;
                        bool isFind = false;
                        for (int j = 0; j < objMaterials.Length; j++)
                        {
                            // One particle material disqualifies a renderer; a mesh with slots
                            // [toon, Particles/Additive] is passed over for the next one.
                            if (null != objMaterials[j] && !IsShaderChangeMaterial(objMaterials[j]))
                            {
                                isFind = true;
                                break;
                            }
                        }
                        if (!isFind)
                        {
                            renderer = render[i];
                            break;
                        }
                    }
                }
                else if (1 == render.Length)
                {
                    renderer = render[0];
                }
                else
                {
                    renderer = null;
                }
            }
            if (renderer == null)
            {
                renderer = go.GetComponentInChildren<Renderer>();
            }
            goRendererDict[go] = renderer;
        }
        return goRendererDict[go];
    }

    /// <summary>
    /// Returns the working array for a renderer, reading renderer.materials only on the first call.
    /// Later calls return that same array object, which the Set and Update methods then modify and
    /// assign back.
    /// </summary>
    Material[] getMaterialsForRenderer(Renderer renderer_)
    {
        Material[] materials;
        if (materialsDict.ContainsKey(renderer_))
        {
            materials = materialsDict[renderer_];
        }
        else
        { 
            materials = renderer_.materials;
            materialsDict[renderer_] = materials;
        }
        return materials;
    }

    /// <summary>
    /// Writes one hit-light value into _AttackSet on materials that have that property.
    /// </summary>
    private void SetObjBeAttackLight(List<GameObject> ObjList, float LightSet)
    {
        List<Material[]> cacheMaterialList = GetMaterialList(ObjList);
        if (null == cacheMaterialList)
        {
            return;
        }
        for (int i = 0; i < ObjList.Count; i++)
        {
            if (ObjList[i] == null)
                continue;
            Renderer objRenderer = getRendererForGO(ObjList[i]);
            if (objRenderer == null)
                continue;

            Material[] currentMat = getMaterialsForRenderer(objRenderer);
            for (int j = 0; j < currentMat.Length; j++)
            {
                if (null != currentMat[j])
                {
                    if (currentMat[j].HasProperty("_AttackSet"))
                    {
                        currentMat[j].SetFloat("_AttackSet", LightSet);
                    }
                }
            }

            objRenderer.materials = currentMat;
            objRenderer.material = currentMat[0];
        }
    }


    /// <summary>
    /// False for the four particle shaders, matched by name, and true for everything else, unknown
    /// shaders included. Set methods leave the false slots untouched, and getRendererForGO passes
    /// over renderers that contain them.
    /// </summary>
    private bool IsShaderChangeMaterial(Material mat)
    {
        if (
            mat.shader.name == "Particles/Additive" ||
            mat.shader.name == "Particles/Alpha Blended" ||
            mat.shader.name == "Mobile/Particles/Additive" ||
            mat.shader.name == "Mobile/Particles/Alpha Blended"     
        )  
            return false;
        else
            return true;
    }
}
