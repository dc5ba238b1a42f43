/*
 * Counts a UILabel's number from a start value to a target over a set number of frames. It then
 * writes the final text, which can be "max" after certain wins.
 */
using UnityEngine;

public class NGUILabelNumSpin : MonoBehaviour
{
    private int targetNum;
    private int beginNum;
    private int lengthInFrames = 20;
    /// <summary>
    /// -1 means idle; beginSpinning resets it to 0.
    /// </summary>
    private int currentFrame = -1;

    // Use this for initialization
    void Start()
    {
        
    }

    public void beginSpinning(int target, int duration, int begin = 1)
    {
        targetNum = target;
        lengthInFrames = duration;
        beginNum = begin;
        currentFrame = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (currentFrame != -1 && currentFrame < lengthInFrames)
        {
            // Integer interpolation: with begin 1, target 101 and 20 frames, frame 10 shows 1 +
            // 100 * 10 / 20 = 51.
            gameObject.GetComponent<UILabel>().text = (beginNum + (targetNum - beginNum) * currentFrame / lengthInFrames).ToString();
            currentFrame++;
        }
        else if (currentFrame == lengthInFrames)
        {
            if (BattleScene.Active != null && BattleScene.Active.m_result == BattleScene.Result.Win)
            {
                bool isDelgation = ClientDataManager.CurrNewPlayerData.m_FightType == ClientDefine.FightType.Delegation;
                // After a win, "max" appears only when the target is at most 0 and the fight is
                // not a mine, arena or delegation fight.
                if (targetNum > 0 || BattleScene.Active is BattleSceneMine || BattleScene.Active is BattleSceneArena || isDelgation)
                {
                    gameObject.GetComponent<UILabel>().text = targetNum.ToString();
                }
                else
                {
                    gameObject.GetComponent<UILabel>().text = "max";
                }
            }
            else
            {
                gameObject.GetComponent<UILabel>().text = targetNum.ToString();
            }
        }
    }
}
