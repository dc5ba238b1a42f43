/*
 * Reacts to numbered points on a camera path animator, subscribing in Awake. At points 1, 4, 7 and
 * 10 it pauses the path, stores it as NowPath and makes the target's actor cast its main skill at
 * its AI target. Path1's point 1 instead stops the boss's NavMeshAgent from updating position and
 * rotation.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PathEventListener_Dragon1 : MonoBehaviour
{

    [SerializeField]
    private CameraPathBezierAnimator animator;


    private void Awake()
    {
        animator.AnimationPointReachedWithNumber += OnPointReachedByNumber;
    }

    void Start()
    {
    }


    private void OnPointReachedByNumber(int pointNumber)
    {
        if (pointNumber == 1 || pointNumber == 4 || pointNumber == 7 || pointNumber == 10)
        {
			
            // Path1 point 1 only hands boss movement over to the path and does not pause.
            if (animator==BattleScene.Active.GetComponent<DargonBossScene_1>().Path1.GetComponent<CameraPathBezierAnimator>()&&pointNumber==1)
            {
				
				if(BattleScene.Active.m_enemyActorList.Count>0)
				{
	                BattleScene.Active.m_enemyActorList[0].m_navMeshAgent.updatePosition = false;
	                BattleScene.Active.m_enemyActorList[0].m_navMeshAgent.updateRotation = false;
				}
                
                return;
            }
            animator.Pause();
            BattleScene.Active.gameObject.GetComponent<DargonBossScene_1>().NowPath = animator;
            Actor action = animator.animationTarget.gameObject.GetComponent<Actor>();
            action.ForceUseSkill((int)action.MainSkillData.m_ID, action.m_singleAIManager.Target.GetComponent<Actor>());
        }
    }
}
