/*
 * Passes the end of a UI animation to the first controller, checked in a fixed order, whose static
 * Active instance is set, then removes its own GameObject.
 */
using UnityEngine;

public class UIAnimationEnd : MonoBehaviour
{
    private bool click = true;

    public void AnimationEnd()
    {
        if(click) {
            if(Animation_MD.Active != null) {
                Animation_MD.Active.AnimationOver();
            } else if(NewBattle_BingChuan_Animation.Active != null) {
                NewBattle_BingChuan_Animation.Active.AnimationOver();
            } else if(NewBattle_Buluo_Animation.Active != null) {
                NewBattle_Buluo_Animation.Active.AnimationOver();
            } else if(NewBattle_CunZhuang2Animation.Active != null) {
                NewBattle_CunZhuang2Animation.Active.AnimationOver();
            } else if(TestAnimation_SH.Active != null) {
                TestAnimation_SH.Active.AnimationIsOver();
            } else if(StartBattleAnimation.Active != null) {
                StartBattleAnimation.Active.startAnimationFinished();
            }
            // Destroy only takes effect at the end of the frame, so clearing the flag stops a
            // repeat call from notifying again in the meantime.
            click = false;
            Destroy(this.gameObject);
        }
    }
}
