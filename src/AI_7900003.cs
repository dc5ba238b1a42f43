/*
 * On death, a coroutine loads the 7000003 role's prefab and spawns it 100 units above the
 * DargonBossScene_1 spawn point that matches the dying actor's slot in DragonEgg, then adds it to
 * DragonBaby. The new actor takes the dying one's skill level and is set up as a skill-created
 * enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class AI_7900003 : MonoBehaviour
{
    private Actor m_actor;
    public void SetActor(Actor actor)
    {
        this.m_actor = actor;
    }

    public void OnDie(Actor Attacker)
    {
        m_actor.BossEffectImmune = false;

        bool IsEnemy = false;
        // The tag only sets the flag passed to CreateNewRole; the spawned object always gets the
        // Enemy layer and tag below.
        if(m_actor.m_tag == "Enemy")
        {
            IsEnemy = true;
        }
        ClientDefine.S_Role roleData = ClientDataManager.CurrNewPlayerData.CreateNewRole(7000003, (short)m_actor.m_creatBySkillParam.level , IsEnemy);
        // The coroutine runs on Utility.CoroutineContainer, not on this component.
        Utility.CoroutineContainer.StartCoroutine(CreateDragonBaby(roleData));
    }
    public IEnumerator CreateDragonBaby(ClientDefine.S_Role roleData)
    {
        FxPool.Instance.preloadFxOfActor(roleData.m_data.m_ID, roleData.m_data.m_Prefab);

        ABLoader loader = new ABLoader();
        yield return Utility.CoroutineContainer.StartCoroutine(loader.load(roleData.m_data.m_Prefab, ABLoader.stripBundlePath(roleData.m_data.m_Prefab), null, false, false));

        // The bundle load yields across frames, so the battle may have ended meanwhile; in that
        // case nothing is spawned.
        if (BattleScene.Active == null)
        {
            Debug.Log("Battle is Quit ...");
            yield break;
        }

        GameObject prefab = loader.loadedObject as GameObject;
        GameObject RoleGO = Instantiate(prefab) as GameObject;

        /* 根据boss已经死亡的顺序和位置 生成恶魔宝宝（先要向上移动一定位置，制作半空模拟效果） */
        RoleGO.gameObject.GetComponent<NavMeshAgent>().enabled = false;
        // DragonEgg and TransformList are read at the same index, so the two lists must stay
        // aligned slot for slot.
        RoleGO.transform.position = BattleScene.Active.GetComponent<DargonBossScene_1>().TransformList[BattleScene.Active.GetComponent<DargonBossScene_1>().DragonEgg.IndexOf(m_actor)].position + new Vector3(0, 100, 0);
        RoleGO.transform.rotation = BattleScene.Active.GetComponent<DargonBossScene_1>().TransformList[BattleScene.Active.GetComponent<DargonBossScene_1>().DragonEgg.IndexOf(m_actor)].rotation;

        GameObject DragonBabyEffect = GlobalFunction.CreateEffectObjFromResource(m_actor.m_creatBySkillParam.BornEffect, RoleGO.transform.position, RoleGO.transform.rotation, false);
        // Scales the born effect's particles to the spawned object's world x scale.
        GlobalFunction.ChangeParticleScale(DragonBabyEffect, RoleGO.transform.lossyScale.x);
        RoleGO.layer = LayerMask.NameToLayer("Enemy");
        RoleGO.tag = "Enemy";

        Actor _actor = RoleGO.GetComponent<Actor>();
        _actor.Init(roleData);
        _actor.m_creatBySkill = true;
        _actor.m_creatBySkillParam = new Actor.CreatBySkillParam();
        _actor.m_creatBySkillParam.HeroID = 7000003;
        // The level is the dying actor's, the same value that went to CreateNewRole.
        _actor.m_creatBySkillParam.level = m_actor.m_creatBySkillParam.level;
        _actor.m_creatBySkillParam.BornEffect = "Particles/Toon Poof 02 PS";
        _actor.m_creatBySkillParam.BornDelayTime = 0.3f;
        _actor.m_creatBySkillParam.FightDelayTime = 1.2f;
        _actor.m_creatBySkillParam.DestroyEffect = "Skill/GameObject";
        BattleScene.Active.GetComponent<DargonBossScene_1>().DragonBaby.Add(_actor);
    }
}
