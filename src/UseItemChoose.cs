/*
 * A popup that lists candidate items so the player can pick one, then sends that choice to the
 * server. It registers itself as a singleton in the same way as other bag panels. Open resets the
 * selection to index 0, takes the item UID from XCMjlmUseItemChoose.m_ItemID and rebuilds one cell
 * per entry from two parallel lists. Each cell's object is named with its list index, and the
 * selected index is matched against those names for highlighting and sent as the target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 使用道具选择
/// </summary>
public class UseItemChoose : MonoBehaviour
{
    private GameObject CellPrefab;
    public UIScrollView m_Scrollview;
    public UIGrid m_Grid;
    public TweenScale MainScale;
    public GameObject BackGround;
    public GameObject m_Close;
    public GameObject m_Cancel;
    public GameObject m_OK;
    /// <summary>
    /// Filled in step with m_UseItemObj; both are cleared and rebuilt on every ShowGetItem.
    /// </summary>
    private readonly List<UseItemSelectCell> cells = new List<UseItemSelectCell>();
    [HideInInspector]
    public int m_currentIndex;//选中索引，客户端设定属性
    [HideInInspector]
    public ulong m_ChooseItemID;//选择道具UID
    public List<GameObject> m_UseItemObj = new List<GameObject>();
    public UILabel m_Title;
    public UILabel m_Hint;
    public UILabel m_CancelLabe;
    public UILabel m_OKLabel;
    public static UseItemChoose _Active = null;
    public static UseItemChoose Active
    {
        get
        {
            if (_Active == null)
            {
                UIBagFuntionClick.createPanel("UI/UIRoot/BagClickProfab/UseItemChoose");
            }
            return _Active;
        }
    }
    void Awake()
    {
        if (_Active == null)
        {
            _Active = this;
        }
        m_Title.text = Global.GetErrorString("28668");
        m_Hint.text = Global.GetErrorString("28669");
        m_CancelLabe.text = Global.GetErrorString("28186");
        m_OKLabel.text = Global.GetErrorString("28070");
    }
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(m_Close).onClick = BtnClose;
        UIEventListener.Get(m_Cancel).onClick = BtnClose;
        UIEventListener.Get(m_OK).onClick = SendMsg;
    }
    /// <summary>
    /// ItemNum must have at least as many entries as ItemID, because both are indexed by the same
    /// i. The prefab is loaded once and cached in CellPrefab. Old cells are destroyed before new
    /// ones are added.
    /// </summary>
    public void ShowGetItem(List<int> ItemID, List<int> ItemNum)
    {
        foreach (var item in cells)
        {
            Destroy(item.gameObject);
        }
        cells.Clear();
        m_UseItemObj.Clear();
        UseItemSelectCell tmpItem = null;
        for (int i = 0; i < ItemID.Count; i++)
        {
            if (CellPrefab == null)
            {
                CellPrefab = (UnityEngine.Resources.Load("UI/UIRoot/BagClickProfab/UseItemSelect") as GameObject);
            }
            GameObject temp = NGUITools.AddChild(m_Grid.gameObject, CellPrefab);
            tmpItem = temp.GetComponent<UseItemSelectCell>();
            // SelectEffect and UseItemSelectCell.ChooseItem both parse this name back with
            // int.Parse, so it must stay the plain index.
            temp.name = (i).ToString();
            tmpItem.ShowItemInfo(ItemID[i], ItemNum[i]);
            cells.Add(tmpItem);
            m_UseItemObj.Add(temp);
            reposition();
        }
        SelectEffect();
    }
    /// <summary>
    /// Hides the item tips panel, shows the shared bag background and plays the open tween before
    /// building the list. The highlight therefore starts on the first entry.
    /// </summary>
    public void Open(List<int> ItemID, List<int> ItemNum)
    {
        if (Tips.Active)
            Tips.Active.gameObject.SetActive(false);
        NGUITools.SetActive(UIBagFuntionClick.Active.BackGround.gameObject, true);
        MainScale.gameObject.SetActive(true);
        BackGround.SetActive(true);
        MainScale.enabled = true;
        MainScale.PlayForward();
        m_ChooseItemID = XCMjlmUseItemChoose.m_ItemID;
        m_currentIndex = 0;
        ShowGetItem(ItemID, ItemNum);
    }

    public void BtnClose(GameObject btn)
    {
        Close();
    }
    /// <summary>
    /// Deactivates rather than destroys, so _Active stays set and the next Active access reuses
    /// this panel.
    /// </summary>
    public void Close()
    {
        this.gameObject.SetActive(false);
        if (MainCityScene.Active != null)
        {
            MainCityScene.Active.setBagObjActive(false);
        }
    }
    /// <summary>
    /// Highlights the cell whose name equals m_currentIndex by swapping the sprite on its child
    /// named "bg"; every other cell gets the plain sprite.
    /// </summary>
    public void SelectEffect()
    {
        for (int i = 0; i < m_UseItemObj.Count; i++)
        {
            if (m_currentIndex == int.Parse(m_UseItemObj[i].name))
            {
                m_UseItemObj[i].transform.FindChild("bg").GetComponent<UISprite>().spriteName = "Item_bg_checked";
            }
            else
            {
                m_UseItemObj[i].transform.FindChild("bg").GetComponent<UISprite>().spriteName = "Item_bg";
            }
        }
    }
    /// <summary>
    /// IsChoose is always 1, and TargetID carries the list index of the chosen cell rather than an
    /// item table ID.
    /// </summary>
    public void SendMsg(GameObject obj)
    {
        CXMjlmUseItemChoose p = new CXMjlmUseItemChoose();
        p.ItemID = m_ChooseItemID;
        p.IsChoose = 1;
        p.TargetID = m_currentIndex;
        p.SetHeaderData();
        ClientDataManager.SendGamePacket(p);
    }
    /// <summary>
    /// Waits until the end of the frame so the scroll view resets and the grid repositions after
    /// this frame's newly added cells.
    /// </summary>
    private IEnumerator delayedReposition() { yield return new WaitForEndOfFrame(); m_Scrollview.ResetPosition(); m_Grid.GetComponent<UIGrid>().repositionNow = true; }
    private void reposition()
    {
        // StartCoroutine needs an active object, so an inactive panel skips repositioning.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(delayedReposition());
        }
    }
}
