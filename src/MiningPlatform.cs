/*
 * Drives the mining platform's descent and the spinning of its gears. moveDown starts a position
 * tween and a speed tween together. iTween feeds each new speed into updateGearsRotateSpeed, and
 * Update turns every gear by that speed each frame. Near the end of the descent a second tween
 * brings the speed back to zero, which stops the gears.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ////////////////////////////////////
/// 采矿场景  采矿平台行为脚本
/// </summary>
public class MiningPlatform : MonoBehaviour
{
    /// <summary>   齿轮 机械转动  带有机械感            </summary>
    public Transform[] gears = new Transform[4];
    /// <summary>       转速最大值                       </summary>
    private const float MAX_GEAR_SPD = -5f;
    /// <summary> 应显示器当前转动速度以进行实时更新  从0开始 逐渐递增到-5  然后逐渐递减到0渗透机械力无限加强的感觉</summary>
    private float gearsRotateSpeed;
    /// <summary>齿轮转动时喷发的火星粒子对象</summary>
    public GameObject sparks;
    #region 转动
    /// <summary>
    /// 开始转动
    /// </summary>
    public void gearsBeginRotation()
    {
        if (sparks != null)
            (sparks as GameObject).SetActive(true);
        Hashtable param = new Hashtable();
        param["from"] = 0f;
        param["to"] = MAX_GEAR_SPD;
        param["time"] = 1f;
        // iTween calls this method by name on the target object, so renaming
        // updateGearsRotateSpeed breaks the speed ramp without a compile error.
        param["onupdate"] = "updateGearsRotateSpeed";
        param["onupdatetarget"] = this.gameObject;
        iTween.ValueTo(gameObject, param);
    }
    /// <summary>
    /// 停止转动
    /// </summary>
    public void gearsStopRotation()
    {
        if (sparks != null)
            (sparks as GameObject).SetActive(false);
        Hashtable param = new Hashtable();
        param["from"] = MAX_GEAR_SPD;
        param["to"] = 0f;
        param["time"] = 1f;
        param["onupdate"] = "updateGearsRotateSpeed";
        param["onupdatetarget"] = this.gameObject;
        iTween.ValueTo(gameObject, param);
    }

    /// <summary>
    /// 通过ITween.ValueTo 不停调用该方法  后台执行SetValue　逐帧更新速度
    /// </summary>
    /// <param name="newSpd"></param>
    private void updateGearsRotateSpeed(float newSpd)
    {
        gearsRotateSpeed = newSpd;
    }

    /// <summary>
    /// 转速为负时 按当前转速逐帧转动全部齿轮
    /// </summary>
    private void rotateGears()
    {
        // The speed runs between 0 and -5, so the gears turn only while a ramp is in progress or
        // at full speed; the rotation is in degrees per frame about local Y.
        if (gearsRotateSpeed < 0)
        {
            foreach (Transform gear in gears)
            {
                gear.Rotate(0, gearsRotateSpeed, 0, Space.Self);
            }
        }
    }
    #endregion

    /// <summary>
    /// 向下移动指定长度  同时会触发gearsBeginRotation 带动4座齿轮机械声一起转动
    /// </summary>
    /// <param name="depth"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    public IEnumerator moveDown(float depth = 10f, float duration = 5f)
    {
        gearsBeginRotation();
        Hashtable args = new Hashtable();
        args["position"] = transform.position - new Vector3(0, depth, 0);
        args["time"] = duration;
        args["easetype"] = iTween.EaseType.easeInOutSine;
        iTween.MoveTo(gameObject, args);
        // With the defaults, the wait ends at 4 s and the one-second slowdown ends at 5 s, just as
        // the 10-unit move finishes.
        yield return new WaitForSeconds(duration * 0.8f);
        gearsStopRotation();
    }

    void Start()
    {

    }

    void Update()
    {
        rotateGears();
    }
}
