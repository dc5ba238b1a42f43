/*
 * Loads one NPC prefab from an asset bundle on start, places it at this spawner as a child, links
 * it to the main city's NPC talk list and counts it as loaded.
 */
using UnityEngine;
using System.Collections;

public class NPCSpawner : MonoBehaviour
{
    public static bool cacheNPC = false;

    public string npcName;
    public int npcArrayOffset;

    void Start()
    {
        if (EffectQuality.NeedCutEffect)
        {
            // NPC_10001 黄迅  NPC_10002 芙丽雅
            // 过渡画面当中两个NPC在城中随机走动会导致加载卡顿
            if ((npcName == "NPC_10001") || (npcName == "NPC_10002"))
            {
                // Skipped NPCs never reach the loader, so they are not added to m_loadedNpcCount.
                return;
            }
        }
        StartCoroutine(loadNPC());
    }

    private IEnumerator loadNPC()
    {
        yield return new WaitForEndOfFrame();
        string path = "ActorPrefab/NPC/" + npcName;
        if (cacheNPC)
        {
            DownloadManager.keepBundle(path);
        }
        ABLoader abLoader = new ABLoader();
        yield return Utility.CoroutineContainer.StartCoroutine(abLoader.load(path, string.Empty, null, false, false));
        GameObject prefab = abLoader.loadedObject as GameObject;
        GameObject npc = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
        npc.transform.parent = transform;
        // A negative npcArrayOffset leaves the NPC out of the m_NPCTalk list.
        if(npcArrayOffset >= 0)
        {
            UIMainCity.Active.m_NPCTalk[npcArrayOffset].NPCObj = npc;
        }

        MainCityScene.Active.m_loadedNpcCount++;
    }
}
