/*
 * Labels a book button from a localized string at start and, on click, asks the active BookMenu to
 * turn to the next page.
 */
using UnityEngine;

/// <summary>
/// 关卡中的按钮，如扫荡
/// </summary>
public class InstanceButton : MonoBehaviour
{
    public UILabel m_InstanceBtnLabel;
    /******************************************************************************
        public function:
     ------------------------------------------------*/

    /// <summary>
    /// 点击进入下一页面
    /// </summary>
    /// <returns>void</returns>
    public void OnClickInstanceNext(GameObject clickObj)
    {
        // Without an active BookMenu, the click does nothing.
        if (BookMenu.Active != null) // 副本、探险的显示
        {
            BookMenu.Active.BookNextPage(clickObj);
        }
    }

    void Start()
    {
        m_InstanceBtnLabel.text = Global.GetErrorString("28185");
    }
}
