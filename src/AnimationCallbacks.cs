/*
 * Forwards an animation event by sending the message named msg to target.
 */
using UnityEngine;

/// <summary>
/// 发送消息通知动画播放结束
/// </summary>
public class AnimationCallbacks : MonoBehaviour {

    public GameObject target;
    public string msg;

    public void callBack()
    {
        target.SendMessage(msg);
    }
}
