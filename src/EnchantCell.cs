/*
 * Holds one enchant slot's widgets. Enchant fills its labels and sprites, reads the slot index
 * from its object name, and plays MainTweenScale forward to show it and in reverse to hide it.
 */
using UnityEngine;

public class EnchantCell : MonoBehaviour {

    public UILabel m_AttrName;                 // 强化属性名称            
    public UILabel CurrentAttrNum;            // 当前属性值
    public UILabel EnchantAttrNum;            // 强化属性值
    public UILabel TotalNum;                  // 当前拥有数目
    public UILabel NeedNum;                   // 需要数目
    public UISprite ColorBack;                // 底色背景
    public UISprite Frame;                    // 物品框
    public UITexture Icon;                    // 图标显示
    /// <summary>
    /// Enchant reads the slot from this object's parent name, so it must stay a direct child of the
    /// cell.
    /// </summary>
    public GameObject ItemObj;                // 物品object
    public GameObject EnchantBtn;             // 强化按钮
    public UILabel m_Level;
    public UISprite m_BigFrame;
    public TweenScale MainTweenScale;
    public GameObject m_EnchantTeXiao;

    void Start()
    {
        UIEventListener.Get(ItemObj).onClick = ItemTipsClick;
    }
	// Update is called once per frame
	void Update () {
	
	}

    public void RefreshUI(ClientDefine.S_Item item)
    {

    }
    void ItemTipsClick(GameObject ItemObj)
    {

    }
}
