// The start (no Unity counterpart): the battle area's part of the scenes, what the missing battle scene files held.
// A battle scene's camera rig (CameraControl on the main camera, its group the rig) and, under the spawner, the
// places that BattleScene reads: the start position of the enemy groups' scene module 0, five slots on each side
// (the formation's five and the enemy group's first five, plus a sixth for a group's sixth unit).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        // Slots across the field (x) and the distance between the two lines (z); guessed, no scene file says.
        static readonly float[] s_SlotX = { 0f, -2f, 2f, -4f, 4f, 0f };
        const float SlotGap = 6f;

        static partial void BuildBattle(string scene)
        {
            GameObject sceneObj = Path(null, "BattleScene", false);
            // (GetComponents: GetComponent would add the component to a scene object that lacks it.)
            if (sceneObj == null || sceneObj.GetComponents<BattleScene>().Length == 0)
            {
                return;
            }
            Make(null, "CameraGroup/Main Camera: CameraControl");
            Set("CameraGroup/Main Camera", "CameraGroup", "CameraGroup");
            // Behind the team and above it, looking down on the field (guessed, no scene file says).
            Path(null, "CameraGroup/Main Camera", false).transform.localPosition = new Vector3(0f, 8f, -10f);
            Path(null, "CameraGroup/Main Camera", false).transform.localRotation = Quaternion.Euler(30f, 0f, 0f);
            // The team AI that the scene makes for each side: its protected member and base target are the code's to set.
            Set("BattleScene", "TeamAIPrefab", "prefab: TeamAIManager");
            GameObject teamAI = sceneObj.GetComponent<BattleScene>().TeamAIPrefab;
            Set(teamAI, "m_protectMember", null);
            Set(teamAI, "m_baseTarget", null);
            // The battle's own message box (a pause asks whether to leave), shown only when the code shows it.
            Make(null, "MsgBox");
            Path(null, "MsgBox/MainObj", false).SetActive(false);
            // A stage without an intro (its SceneAnimation) and the references that the code sets itself.
            foreach (string field in new string[] { "SceneAnimation", "m_BattleUI", "m_AnimationUI", "m_ProtectPos", "m_BasePos", "m_boxEffectPrefab" })
            {
                Set("BattleScene", field, null);
            }
            Make(null, "BattleScene/m_Spawner/InitPos0");
            BattleSceneTutorial tutorial = sceneObj.GetComponent<BattleScene>() as BattleSceneTutorial;
            if (tutorial != null)
            {
                // A new account's first battle is set in its scene, not by the player's data: stage 1 (the field's
                // default) with the heroes the scene lists (guessed after the code: five; in slot 0 the hero whose main
                // skill, 10290, tutorial step 0 waits for (1000002, whose cooldown the scene shortens), in slot 4 the one
                // whose main skill, 30390, step 2 asks for).
                tutorial.m_isDebugModel = true;
                tutorial.m_myselfIdList = new List<int> { 1000002, 1000001, 2000001, 3000001, 3000002 };
            }
            BattleScene battle = sceneObj.GetComponent<BattleScene>();
            battle.m_InitPos = new List<Transform> { Path(null, "BattleScene/m_Spawner/InitPos0", false).transform };
            Transform spawner = Path(null, "BattleScene/m_Spawner", false).transform;
            battle.m_battleSelfPosList = new List<GameObject>();
            battle.m_battleEnemyPosList = new List<GameObject>();
            for (int i = 0; i < s_SlotX.Length; i++)
            {
                float back = i == 5 ? -2f : 0f;
                GameObject self = Path(spawner.gameObject, "Self" + i, true);
                self.transform.localPosition = new Vector3(s_SlotX[i], 0f, back);
                battle.m_battleSelfPosList.Add(self);
                GameObject enemy = Path(spawner.gameObject, "Enemy" + i, true);
                enemy.transform.localPosition = new Vector3(s_SlotX[i], 0f, SlotGap - back);
                enemy.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                battle.m_battleEnemyPosList.Add(enemy);
            }
        }


        // The actions that the SkillAction table names, which skills play on a model.
        static List<string> SkillActionNames()
        {
            List<string> names = new List<string>();
            string table = System.IO.Path.Combine(Player.RepoFolder(), "Assets", "Bundles", "Tables", "SkillAction.txt");
            string[] rows = System.IO.File.ReadAllText(table, System.Text.Encoding.Unicode).Split("\r\n");
            for (int i = 3; i < rows.Length - 1; i++)
            {
                names.Add(rows[i].Split('\t')[2]);
            }
            return names;
        }

        // A battle model as its art held it: its skill actions take time as their clips did (a second each; guessed, the
        // art is missing), so that a skill reaches its active times before its action ends; its body; and its bind
        // points (the head that the health bar stands over, the toes it sits between, the feet that moves start from).
        static void ShapeSkillClips(GameObject model)
        {
            GameObject mesh = Path(model, "m_meshObject", false);
            Animation animation = mesh == null ? null : mesh.GetComponent<Animation>();
            if (animation == null)
            {
                return;
            }
            foreach (string name in SkillActionNames())
            {
                AnimationClip clip = new AnimationClip();
                clip.length = 1f;
                animation.AddClip(clip, name);
            }
            Actor actor = model.GetComponent<Actor>();
            foreach (string node in new string[] { "Head", "Toe", "Toe1", "Toe2" })
            {
                BoxAndBindPoint point = new BoxAndBindPoint();
                point.type = BoxAndBindPoint.TYPE.POINT;
                point.Name = node;
                point.go = Path(mesh, node, true);
                actor.BoxAndPointList.Add(point);
            }
            // Its body, whose material fades a dead unit out before it goes.
            Make(mesh, "body: SkinnedMeshRenderer");
            actor.BodyMeshList.Add(Path(mesh, "body", false));
            Path(mesh, "Head", false).transform.localPosition = new Vector3(0f, 2f, 0f);
            Path(mesh, "Toe1", false).transform.localPosition = new Vector3(-0.2f, 0f, 0f);
            Path(mesh, "Toe2", false).transform.localPosition = new Vector3(0.2f, 0f, 0f);
        }

        static partial void ShapeBattlePrefabs()
        {
            // An item's drop source: the stages that drop it (the world book's stage cells) and the stage's four drops.
            foreach (GameObject prefab in Prefab("UI/UIRoot/BagClickProfab/DropItem", ": UIInstanceItemDrop"))
            {
                Items(prefab, "m_ItemList", "m_Items/Item0", "m_Items/Item1", "m_Items/Item2", "m_Items/Item3");
                // Each drop's count (what the bag holds of what is needed) is a part of its own.
                foreach (UIInstanceItemDrop.UIItem item in prefab.GetComponent<UIInstanceItemDrop>().m_ItemList)
                {
                    item.m_ItemNum = Path(item.frame.transform.parent.gameObject, "m_ItemNum", true);
                    item.m_CurrentNum.transform.SetParent(item.m_ItemNum.transform, false);
                    item.m_Need.transform.SetParent(item.m_ItemNum.transform, false);
                }
            }
            Prefab("UI/UIControl/Book/Instance", ": InstanceData, UIToggle, UIButton");
            // The result: the team's portraits with their levels, the shield whose clips (a second each; guessed) end in
            // the result's next step, the damage chart behind its button, and the chart's cells.
            foreach (GameObject prefab in Prefab("UI/UIRoot/UI Root Result", ": UIFightResult", "shield: Animation, ShieldMats, AnimationCallbacks",
                "DamageCountPanel: DamageCount", "DamageButton: UIButton", "DamageCountPanel/CloseButton: UIButton"))
            {
                string[] chars = { "portraitGrid/Char0", "portraitGrid/Char1", "portraitGrid/Char2", "portraitGrid/Char3", "portraitGrid/Char4" };
                Items(prefab, "m_CharIconList", chars);
                Parts(prefab, "charLvlList", Array.ConvertAll(chars, c => c + "/Lvl"));
                AnimationCallbacks callbacks = Path(prefab, "shield", false).GetComponent<AnimationCallbacks>();
                callbacks.target = prefab;
                callbacks.msg = "shieldAnimationComplete";
                Animation shield = Path(prefab, "shield", false).GetComponent<Animation>();
                foreach (string clipName in new string[] { "ShieldShow", "ShieldStay" })
                {
                    AnimationClip clip = new AnimationClip();
                    clip.length = 1f;
                    AnimationEvent end = new AnimationEvent();
                    end.functionName = "callBack";
                    end.time = 1f;
                    clip.AddEvent(end);
                    shield.AddClip(clip, clipName);
                }
                UIFightResult result = prefab.GetComponent<UIFightResult>();
                Click(Path(prefab, "DamageButton", false), result, "showDamageCount");
                Click(Path(prefab, "DamageCountPanel/CloseButton", false), result, "hideDamageCount");
                Path(prefab, "DamageCountPanel", false).SetActive(false);
            }
            Prefab("UI/Result/allyDmgCell", ": DamageCountCell");
            // The tutorial's overlay: its camera, off until a step shows, and under it the mask, whose nine shades frame
            // the highlighted hole (the centre one, 4, takes the taps that a step blocks).
            foreach (GameObject prefab in Prefab("UI/UIRoot/Tutorial", ": TutorialManager"))
            {
                TutorialManager manager = prefab.GetComponent<TutorialManager>();
                GameObject mask = manager.bgMask.gameObject;
                mask.transform.SetParent(manager.tutorialCam.transform, false);
                Make(mask, ": UITexture", "shades4: UITexture, BoxCollider");
                Refer(mask, "tutorialCam", manager.tutorialCam.gameObject);
                Slots(mask, "shades", 9);
                manager.tutorialCam.gameObject.SetActive(false);
            }
            Prefab("UI/Result/enemyDmgCell", ": DamageCountCell");
            // A unit's materials for each look it takes (plain, frozen, fading out, flashing, ...), blank ones.
            foreach (GameObject prefab in Prefab("Manager/MeshRenderManager", ": MeshRenderManager"))
            {
                foreach (string material in new string[] { "Basic", "BasicOutLine", "IceBody", "FadeOut", "FlashLight", "StoneBody",
                    "AnimationDiffuse", "LongSpecial", "LongSpecialIce" })
                {
                    Set(prefab, material, "asset: Materials/" + material);
                }
            }
            // The health bars over the units: the fill and its frame, for hit points and for energy.
            Prefab("Effect/DynamicEffect/HPAndMP_Myself", "Hp:", "HpBar:", "Mp:", "MpBar:");
            Prefab("Effect/DynamicEffect/HPAndMP_Enemy", "Hp:", "HpBar:", "Mp:", "MpBar:");
            foreach (string mountain in new string[] { "UI/UIRoot/BattleScene/UI Root Mountain (2D)", "UI/UIRoot/BattleScene/UI Root Mountain Tutorial(2D)" })
            {
                foreach (GameObject prefab in Prefab(mountain))
                {
                    // A slot for each hero of the formation (five; the tutorial's steps name them NewSimpleAttribute<slot>
                    // under Camera/Anchor-Bottom): its portrait, health and main skill's button, which UIMountain finds by
                    // its name "Skill <slot>".
                    // The fight's countdown (minutes, colon, seconds) sits in a panel of its own, which the first battle hides.
                    GameObject countdown = Path(prefab, "FightTime", true);
                    foreach (string label in new string[] { "FenBossFightCDTime", "MaoHaoFightCDTime", "MiaoBossFightCDTime" })
                    {
                        Path(prefab, label, false).transform.SetParent(countdown.transform, false);
                    }
                    if (mountain.Contains("Tutorial"))
                    {
                        // The first battle's naming panel: the team's free first name, with a random name on its dice.
                        Make(prefab, "Camera/NamePanel: ChangeNameFree");
                    }
                    UIMountain ui = prefab.GetComponent<UIMountain>();
                    ui.m_attriList = new List<UIMountain.SimpleAttribute>();
                    for (int i = 0; i < 5; i++)
                    {
                        GameObject slot = Path(prefab, "Camera/Anchor-Bottom/NewSimpleAttribute" + i, true);
                        Make(slot, "headIcon: UITexture", "BackHeadIcon: UITexture", "HpIcon: UISprite", "Blood:", "SkillReady:", "SkillUse:",
                            "Skill " + i + ": UIButton", "Skill " + i + "/frontCD: UITexture", "Skill " + i + "/SkillIcon: UITexture");
                        // The button turns face up when the skill is ready (tween group 0) and back when it is used (1).
                        GameObject button = Path(slot, "Skill " + i, false);
                        for (int group = 0; group < 2; group++)
                        {
                            TweenRotation turn = button.AddComponent<TweenRotation>();
                            turn.tweenGroup = group;
                            turn.enabled = false;
                        }
                        UIMountain.SimpleAttribute attribute = new UIMountain.SimpleAttribute();
                        attribute.panel = slot;
                        attribute.headIcon = Path(slot, "headIcon", false).GetComponent<UITexture>();
                        attribute.BackHeadIcon = Path(slot, "BackHeadIcon", false).GetComponent<UITexture>();
                        attribute.HpIcon = Path(slot, "HpIcon", false).GetComponent<UISprite>();
                        attribute.Blood = Path(slot, "Blood", false);
                        attribute.SkillReady = Path(slot, "SkillReady", false);
                        attribute.SkillUse = Path(slot, "SkillUse", false);
                        attribute.skill = new UIMountain.ManualSkill();
                        attribute.skill.panel = Path(slot, "Skill " + i, false);
                        attribute.skill.frontCD = Path(slot, "Skill " + i + "/frontCD", false).GetComponent<UITexture>();
                        attribute.skill.SkillIcon = Path(slot, "Skill " + i + "/SkillIcon", false).GetComponent<UITexture>();
                        ui.m_attriList.Add(attribute);
                    }
                    // The enemy's properties, shown only while a finger holds the enemy.
                    Path(prefab, "EnemyDisplay", false).SetActive(false);
                    // The boss bar's count of bars as the prefab shows it before the first hit (UIMountain reads it back).
                    Path(prefab, "BossBloodNum", false).GetComponent<UILabel>().text = "x4";
                }
            }
        }
    }
}
