/*
 * Test driver: pressing P builds a TempleHandle for each hero box data row 1 to 3, copies that
 * row's costs and free-open settings into it, binds the matching box UI and calls OpenBox.
 */
using UnityEngine;

// 测试宝藏
public class TempleTest : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
        // 模拟按键p打开宝箱
        if (Input.GetKeyDown(KeyCode.P))
        {
            for(int i = 1; i <= 3; i++)
            {
                TempleHandle th = new TempleHandle();
                HeroBoxData hd = DataTables.GetHeroBoxData(i);

                //获取宝箱对象
                th.m_Tbbui = GetComponent<TempleManager>().m_BaseRoot.gameObject.transform.GetChild(i - 1).transform.GetComponent<TempleBoxBase>();

                th.NeedItemID = hd.m_NeedItemID;
                th.NeedItemNum = hd.m_NeedItemNum;
                th.NeedDiamond = hd.m_DiamondsNum;
                th.FreeType = hd.m_FreeType;
                th.FreeCycle = hd.m_FreeCycle;
                th.MaxCount = hd.m_Parameter;

                th.OpenBox();
            }
        }
    }
}
