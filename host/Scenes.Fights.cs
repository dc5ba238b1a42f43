// The start (no Unity counterpart): the fights' part of the scenes, what the missing arena scene files held. The team
// runs in from behind its places (BattleSceneArena.m_runDistance); where it starts stands the arena's entrance, a
// trigger under the battle scene (its arenaScript) that closes the gate behind the team once all of it has left
// (GateTrigger, DynamicArena) or raises the fences (FenceTrigger, the cross-server arena DJC_KF).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // The entrance's place and size (guessed, no scene file says): around the run-in start, ten behind the places.
        static readonly Vector3 s_EntranceCenter = new Vector3(0f, 1f, -10f);
        static readonly Vector3 s_EntranceSize = new Vector3(12f, 2f, 6f);

        static partial void BuildFights(string scene)
        {
            if (scene != "DynamicArena" && scene != "DJC_KF")
            {
                return;
            }
            bool gate = scene == "DynamicArena";
            Make(null, gate ? "BattleScene/Entrance: GateTrigger, BoxCollider" : "BattleScene/Entrance: FenceTrigger, BoxCollider");
            GameObject entrance = Path(null, "BattleScene/Entrance", false);
            BoxCollider box = entrance.GetComponent<BoxCollider>();
            box.center = s_EntranceCenter;
            box.size = s_EntranceSize;
            if (gate)
            {
                // The gate stands open (GateTrigger's open height) at the entrance's front.
                entrance.GetComponent<GateTrigger>().gate.localPosition = new Vector3(0f, 1.58f, -7f);
                return;
            }
            FenceTrigger fences = entrance.GetComponent<FenceTrigger>();
            for (int i = 0; i < 5; i++)
            {
                GameObject fence = Path(entrance, "Fence" + i, true);
                fence.transform.localPosition = new Vector3(2f * i - 4f, 0f, -7f);
                fences.fences.Add(fence);
            }
        }
    }
}
