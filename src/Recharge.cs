using UnityEngine;

/// <summary>
/// Top-up panel with no behaviour of its own; everything it shows comes from BasePanel and the
/// scene.
/// </summary>
public class Recharge : BasePanel {
    #region 初始化
    public Recharge()
    {
    }
    // Use this for initialization
    void Start () {
    }
    #endregion
    #region 功能函数
    // Update is called once per frame
    void Update()
    {
    }
    #endregion
}
