/*
 * Shows a shared item tooltip with the icon, quality-coloured frame and name, a description, and
 * how many of the item the player owns. Awake registers the first instance as Active, and nothing
 * here creates the panel, so Active stays null until an instance wakes. ShowTips opens the scale
 * tween, places the panel by mouse region, and fills the fields. Close plays the tween in reverse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemToolTips : MonoBehaviour {



    public UISprite BackColor;
    public UITexture Icon;
    public UISprite ColorFrame;
    public UILabel Num;
    public UILabel NameLabel;
    public UILabel DesLabel;
    public UILabel NumDes;

    public TweenScale MainScale;
    public GameObject MainObj;

    // Use this for initialization
    public static ItemToolTips Active = null;
    void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }

    }

    void Start()
    {
        NumDes.text = Global.GetErrorString("28201");

    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// 显示提示
    /// </summary>
    /// <param name="ItemObj">Item object.</param>
    /// <param name="itemData">Item data.</param>
    public void ShowTips(GameObject ItemObj,ItemData itemData)
    {
        // A static tween object blocks showing. Close uses the same flag to deactivate the object
        // after 0.3 seconds.
        if (MainScale.transform.gameObject.isStatic)
        {
            return;
        }
        Open();

        SetMainObjPosition(ItemObj);

        BackColor.spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
        ColorFrame.spriteName = MailCell.frameNameFromQuality(itemData.m_Quality, itemData.m_ClassValue1, itemData.m_Type);
        ABLoader.setItemIcon(Icon, itemData.m_Icon);
        NameLabel.text = Global.GetString(itemData.m_Name);
        NameLabel.color = Global.colorOfQuality(itemData.m_Quality);
        DesLabel.text = Global.GetString(itemData.m_Explain);


        // The owned count comes from the player's stack with this table ID, and is 0 when there is
        // none.
        ClientDefine.S_Item Item = ClientDataManager.CurrNewPlayerData.itemDataFromTableID((uint)itemData.m_ID);
        int CountNum = 0;
        if (Item!=null)
        {
           
            CountNum = Item.m_num;
        }

        // Items of type IssueActivityProp hide both the count and its caption.
        if (itemData.m_Type != ItemType.IssueActivityProp)
        {
            Num.gameObject.SetActive(true);

            Num.text = CountNum.ToString();
            NumDes.gameObject.SetActive(true);
        }
        else
        {
            Num.gameObject.SetActive(false);
            NumDes.gameObject.SetActive(false);
        }

        //获取下自己拥有的钱币数量，如果是道具，不做任何处理
        ClientDefine.S_Player Me = ClientDataManager.CurrNewPlayerData.PlayerInfo;

        // For the diamond item, the player's diamond balance replaces the stack count, and the
        // count is shown even if the type check above hid it.
        if (itemData.m_ID == (int)eGameMoneyType.Diamond)
        {
            Num.gameObject.SetActive(true);
            Num.text = Me.m_Diamond.ToString();
            NumDes.gameObject.SetActive(true);

        }

    }



    /// <summary>
    /// 设置Tips的位置
    /// </summary>
    /// <param name="ItemObj"></param>

    void SetMainObjPosition(GameObject ItemObj)
    {

        // The panel is placed by fixed offsets from the mouse region, not by screen-scaled values.
        int sub = 100;

      

        float Width = Screen.width;
        float height = Screen.height;




        // Left half: below three fifths of the height the panel sits at (-100, 50), higher up at
        // (150, 100). Example at 1136x640: mouse (200, 100) gives (-100, 50).
        if (Width / 2 > Input.mousePosition.x)
        {

            if (3 *height/5> Input.mousePosition.y)
            {

                MainObj.transform.localPosition = new Vector3(-sub, 50, MainObj.transform.localPosition.z);

            }

            else
            {

                if (2 * height/5 < Input.mousePosition.y)
                {
                    //向右的问题
                    MainObj.transform.localPosition = new Vector3(+sub + 50, 100, MainObj.transform.localPosition.z);

                }

                else
                {
                    MainObj.transform.localPosition = new Vector3(+sub, 50, MainObj.transform.localPosition.z);
                }
            }

        }
        else
        {
            // Right half and above two fifths of the height gives (-150, 100), so mouse (900, 500)
            // at 1136x640 lands there. A mouse exactly at mid-width or lower down gives (100, 50).
            if (Width / 2 < Input.mousePosition.x && 2 *height/5< Input.mousePosition.y)
            {
                //向右的问题
                MainObj.transform.localPosition = new Vector3(-sub - 50, 100, MainObj.transform.localPosition.z);

            }
            else
            {
                MainObj.transform.localPosition = new Vector3(+sub, 50, MainObj.transform.localPosition.z);

            }


        }


    }

    /// <summary>
    /// 手动设置打开
    /// </summary>
    private void Open()
    {
        MainScale.transform.gameObject.SetActive(true);
        MainScale.enabled = true;

        MainScale.PlayForward();
    }
    /// <summary>
    /// 关闭Tips
    /// </summary>
    public void Close()
    {
        if (MainScale.transform.gameObject.isStatic)
        {
            // Only a static tween object is deactivated. The reverse tween plays in either case.
            StartCoroutine(SleepClose(0.3f));
        }
        MainScale.enabled = true;

        MainScale.PlayReverse();
    }

    IEnumerator SleepClose(float Delay)
    {

        yield return new WaitForSeconds(Delay);
        MainScale.transform.gameObject.SetActive(false);
    }
    
}
