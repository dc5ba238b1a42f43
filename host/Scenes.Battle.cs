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
            if (sceneObj == null || sceneObj.GetComponent<BattleScene>() == null)
            {
                return;
            }
            Make(null, "CameraGroup/Main Camera: CameraControl");
            Set("CameraGroup/Main Camera", "CameraGroup", "CameraGroup");
            Path(null, "CameraGroup/Main Camera", false).transform.localPosition = new Vector3(0f, 8f, -10f);
            // The team AI that the scene makes for each side: its protected member and base target are the code's to set.
            Set("BattleScene", "TeamAIPrefab", "prefab: TeamAIManager");
            GameObject teamAI = sceneObj.GetComponent<BattleScene>().TeamAIPrefab;
            Set(teamAI, "m_protectMember", null);
            Set(teamAI, "m_baseTarget", null);
            // A stage without an intro (its SceneAnimation) and the references that the code sets itself.
            foreach (string field in new string[] { "SceneAnimation", "m_BattleUI", "m_AnimationUI", "m_ProtectPos", "m_BasePos", "m_boxEffectPrefab" })
            {
                Set("BattleScene", field, null);
            }
            Make(null, "BattleScene/m_Spawner/InitPos0");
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

        // A model's skill actions take time as their clips did (a second each; guessed, the art is missing), so that a
        // skill reaches its active times before its action ends.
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
        }

        static partial void ShapeBattlePrefabs()
        {
            foreach (string mountain in new string[] { "UI/UIRoot/BattleScene/UI Root Mountain (2D)", "UI/UIRoot/BattleScene/UI Root Mountain Tutorial(2D)" })
            {
                foreach (GameObject prefab in Prefab(mountain))
                {
                    // The boss bar's count of bars as the prefab shows it before the first hit (UIMountain reads it back).
                    Path(prefab, "BossBloodNum", false).GetComponent<UILabel>().text = "x4";
                }
            }
        }
    }
}
