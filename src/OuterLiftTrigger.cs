using UnityEngine;

/// <summary>
/// 采矿场景  进入关卡阶段缓降结束后 能使角色到下一阶段的攻击目的点的阻挡器    vs  InnerLiftTrigger 死亡场景结算界面退出阶段缓升结束后 碰撞攻击目的点封闭战场
/// </summary>
public class OuterLiftTrigger : FenceTrigger
{
    public BattleSceneMine bcm;

    protected override void enterTriggerCallback(Collider c)
    {
        if (c.gameObject.tag == "Myself")
        {
            // Every entry by a collider tagged "Myself" adds one, so re-entering counts again.
            bcm.enterPhaseMoveCompleteCount++;
        }
    }

    protected override void trigger()
    {
    }
}
