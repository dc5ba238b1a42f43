/*
 * Instantiates prefabs listed by Resources path at startup and parks them inactive at height 100.
 * Skill effect instances are wrapped in SkillEffectPreload records owned by this object's Actor
 * and added to BattleScene.Active's m_skillEffectObjList when a battle scene is active; paths that
 * fail to load are logged as errors. Model prefabs are instantiated and hidden the same way, but
 * no reference to them is kept here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PreLoadPrefab : MonoBehaviour
{
    public List<string> prefabNameList = new List<string>();
    public List<string> ModlePrefabList = new List<string>();
    //将创建的技能在战斗结束会进行释放
    [HideInInspector]
    public List<GameObject> SkillEffectObjList = new List<GameObject>();
    void Start ()
    {
        StartCoroutine(loaditem());
    }

    IEnumerator loaditem()
    {
        for (int i = 0; i < prefabNameList.Count; ++i)
        {
            GameObject SkillObj = (GameObject)Resources.Load(prefabNameList[i]);
            if (SkillObj != null)
                SkillObj = Instantiate(SkillObj) as GameObject;
            if (SkillObj != null)
            {
                SkillObj.transform.position = new Vector3(0.0f, 100.0f, 0.0f);
                SkillObj.SetActive(false);

                SkillEffectPreload SkillPreload = new SkillEffectPreload();
                // GetComponent gives null when this object has no Actor, leaving Owner empty.
                SkillPreload.Owner = gameObject.GetComponent<Actor>();
                SkillPreload.SkillEffect = SkillObj;
                SkillPreload.Path = prefabNameList[i];
                
                if (BattleScene.Active != null)
                {
					BattleScene.Active.m_skillEffectObjList.Add(SkillPreload);
                }
            }
            else
            {              
                Debug.LogError(prefabNameList[i] + " can not be loaded in LoadSkillPrefab ");
            }
        }

        //职业时装资源
        for (int i = 0; i < ModlePrefabList.Count; ++i)
        {
            GameObject ModleObj = (GameObject)Resources.Load(ModlePrefabList[i]);
            if (ModleObj != null)
                ModleObj = Instantiate(ModleObj) as GameObject;
            if (ModleObj != null)
            {
                ModleObj.transform.position = new Vector3(0.0f, 100.0f, 0.0f);
                ModleObj.SetActive(false);
            }
        }
        // The only yield comes after both loops, so all loading runs synchronously within Start
        // and the coroutine just finishes on the next frame.
        yield return 0;
    }
}
