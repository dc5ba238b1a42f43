/*
 * Takes an enemy out of the battle script's enemy lists when it leaves this trigger collider,
 * clears it as the selection if it was selected, and resets the team's targets. m_enemyObjList and
 * m_enemyActorList share indexes, and each Actor's m_indexInStorage must match its slot.
 */
using UnityEngine;

public class GoblinTrigger : MonoBehaviour
{
    public BattleSceneGoblin BattleSceneScript;   //メインの戦闘スクリプト

    void OnTriggerExit(Collider c)
    {
        // 敵の場合
        if (c.gameObject.CompareTag("Enemy"))
        {
            if (c.gameObject.GetComponent<Actor>() != null)
            {
                // 選択ターゲットの場合
                if (BattleSceneScript.GetSelectEnemy() != null && BattleSceneScript.GetSelectEnemy() == c.gameObject.GetComponent<Actor>())
                {
                    // A selected enemy that leaves is returned to its base material before the
                    // selection is cleared.
                    c.gameObject.GetComponent<Actor>().m_meshRenderManager.ChangeMaterialType(MeshRenderManager.Material_Type.BASE);
                    BattleSceneScript.ClearSelectEnemyData();
                }

                int indexInList = c.gameObject.GetComponent<Actor>().m_indexInStorage;

                // The stored index is used only if it is in range and that slot still holds this
                // same object.
                if (BattleSceneScript.m_enemyObjList.Count > indexInList && BattleSceneScript.m_enemyObjList[indexInList] != null && BattleSceneScript.m_enemyObjList[indexInList] == c.gameObject)
                {
                    // Both lists lose the same index so they stay parallel, and every actor after
                    // the gap is shifted down one. Example: removing index 2 of 5 turns old slots
                    // 3 and 4 into 2 and 3.
                    BattleSceneScript.m_enemyObjList.RemoveAt(indexInList);
                    BattleSceneScript.m_enemyActorList.RemoveAt(indexInList);

                    for(int j = 0; j < BattleSceneScript.m_enemyObjList.Count; j++)
                    {
                        if(j >= indexInList)
                        {
                            BattleSceneScript.m_enemyActorList[j].m_indexInStorage--;
                        }
                    }
                }

                // Runs for any tagged enemy with an Actor that leaves, even if it was not found in
                // the list.
                BattleSceneScript.m_myselfTeamAI.ResetAllMemberTarget();
            }

           
        }
    }

    void Start() {
        //triggerイベントを起動するためにisTriggerをTrueにする
        GetComponent<Collider>().isTrigger = true;
    }
}
