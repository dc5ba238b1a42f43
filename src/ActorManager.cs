/*
 * Applies pending animation positions to every enemy actor in the active battle scene each frame.
 */
using UnityEngine;

public class ActorManager : MonoBehaviour 
{
	void Update()
    {
        for (int i = 0; i < BattleScene.Active.m_enemyActorList.Count; i++)
        {
            Actor actor = BattleScene.Active.m_enemyActorList[i];
            actor.UpdateActorPos();
        }
    }
}
