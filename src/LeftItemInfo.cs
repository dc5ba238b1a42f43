/*
 * Fills a preview panel with the details of one entry from a box's preview table: its icon, its
 * name, quality colours, and one of three bodies chosen by the kind of item. ShowLeftItemInfo
 * records the chosen id on the shop's controller and looks up the preview row and its item. It
 * then lists the attributes of equipment, lists a gem's two bonus attributes, or shows description
 * text, and ends by calling SelectEffect to highlight the matching preview cell. For preview rows
 * of type 1 it hides the icon and loads a spinning 3D model through the LoadWeapon coroutine.
 * UnLoadRole removes that model and stops an unfinished load before each new display, so only one
 * model is attached under m_WeaponPos at a time.
 */
using System.Collections;
using TNetSdk;
using UnityEngine;

public class LeftItemInfo : MonoBehaviour
{
    public UILabel m_itemName;
    public UISprite m_itemFrame;
    public UISprite m_itemIconBg;
    public UITexture m_itemIcon;
    public GameObject m_BaseAttrObj;
    public UILabel[] m_BaseAttrName;
    public UILabel[] m_BaseAttrValue;
    public UIGrid m_BaseAttrGrid;
    public UILabel[] m_EnchatAttrName;
    public UILabel[] m_EnchatAttrValue;
    public GameObject m_DesObj;
    public UILabel m_DesLabel;
    public UIGrid m_EnchatAttrGrid;
    public UIGrid m_GemaddattrGrid;
    public UILabel[] m_GemaddattrName;
    public UILabel[] m_GemaddattrValue;
    /// <summary>
    /// Model instance attached under m_WeaponPos by LoadWeapon and destroyed by UnLoadRole.
    /// </summary>
    GameObject m_Weapon;
    public Transform m_WeaponPos;
    /// <summary>
    /// The stored enumerator lets UnLoadRole stop this exact coroutine; LoadWeapon clears it when
    /// it finishes.
    /// </summary>
    IEnumerator loadweaponCoroutine;
    /// <summary>
    /// Non-null only while a LoadWeapon run is in progress; UnLoadRole reads it to decide whether a
    /// pending load must be stopped.
    /// </summary>
    EquipData loadingweapon;

    public GameObject m_IconObj;
    public GameObject m_GemObj;

    public UILabel m_BaseAttrLabel;
    public UILabel m_EnchantAttrLabel;
    public UILabel m_GemaddattrLabel;

    /// <summary>
    /// Holds the first instance whose Start runs; later instances leave it unchanged.
    /// </summary>
    public static LeftItemInfo Active = null;
    void Start()
    {
        if (Active == null)
        {
            Active = this;
        }
        m_BaseAttrLabel.text = Global.GetErrorString("28565");
        m_EnchantAttrLabel.text = Global.GetErrorString("28566");
        m_GemaddattrLabel.text = Global.GetErrorString("28567");
    }

    public void ShowLeftItemInfo(int id)
    {

        // Stored first because SelectEffect compares each preview cell's name against this id to
        // choose its highlight.
        ShopPanel.instance.sc.m_currentId = id;

        BoxPreviewData boxpreviewData = DataTables.GetBoxPreviewData(id);

        ItemData idata = DataTables.GetItemData(boxpreviewData.m_ItemID);

        // Without an item row the panel keeps whatever it showed before, and SelectEffect is not
        // reached.
        if (idata == null)
        {
            return;
        }

        m_IconObj.SetActive(true);
        ABLoader.setItemIcon(m_itemIcon, idata.m_Icon);
        m_itemName.text = Global.GetString(idata.m_Name);
        m_itemName.color = Global.colorOfQuality(idata.m_Quality);
        m_itemFrame.spriteName = MailCell.frameNameFromQuality(idata.m_Quality,
                                                               idata.m_ClassValue1,
                                                               idata.m_Type);
        m_itemIconBg.spriteName = UIGlobal.BGNameFromQuality(idata.m_Quality);

        // Equipment branch: a preview row of type 1 gets a 3D model, while other equipment keeps
        // its flat icon.
        if (boxpreviewData.m_Type == 1 || idata.m_Type == (int)SuperConstants.ITEMTYPE.ITEMTYPE_EQUIP)
        {

            m_BaseAttrObj.SetActive(true);
            m_DesObj.SetActive(false);
            m_GemObj.gameObject.SetActive(false);

            EquipData equipdata = DataTables.GetEquipData(boxpreviewData.m_ItemID);


            if (boxpreviewData.m_Type == 1)
            {


                // The icon is hidden because the model takes its place; UnLoadRole runs first so
                // that a previous model or load is cleared before the new load starts.
                m_IconObj.SetActive(false);
                UnLoadRole();
                loadweaponCoroutine = LoadWeapon(equipdata);
                StartCoroutine(loadweaponCoroutine);

            }
            else
            {
                // Equipment without a model only removes any model left from an earlier selection.
                UnLoadRole();

            }






            // Each attribute row follows one pattern: if the attribute enum lookup returns null,
            // the row's parent object is hidden; otherwise the name is localized and the value is
            // shown with a plus sign, so a value of 35 reads "+35".
            AttrEnumData attrEnumData = DataTables.GetAttrEnumData((int)equipdata.m_BaseAttrType);
            if (attrEnumData != null)
            {
                m_BaseAttrName[0].transform.parent.gameObject.SetActive(true);
                m_BaseAttrName[0].text = Global.GetString(attrEnumData.m_EnumExplain);
                m_BaseAttrValue[0].text = "+" + equipdata.m_BaseAttrValue.ToString();
            }

            else
            {
                m_BaseAttrName[0].transform.parent.gameObject.SetActive(false);

            }

            AttrEnumData attrEnumData_1 = DataTables.GetAttrEnumData((int)equipdata.m_ExAttrType1);
            if (attrEnumData_1 != null)
            {
                m_BaseAttrName[1].transform.parent.gameObject.SetActive(true);
                m_BaseAttrName[1].text = Global.GetString(attrEnumData_1.m_EnumExplain);
                m_BaseAttrValue[1].text = "+" + equipdata.m_ExAttrValue1.ToString();
            }

            else
            {
                m_BaseAttrName[1].transform.parent.gameObject.SetActive(false);

            }
            // Repositioning after rows are toggled lets the grid close the gaps left by hidden
            // rows.
            m_BaseAttrGrid.Reposition();


            AttrEnumData attrEnumData_2 = DataTables.GetAttrEnumData((int)equipdata.m_EnchantAttrType1);
            if (attrEnumData_2 != null)
            {
                m_EnchatAttrName[0].transform.parent.gameObject.SetActive(true);
                m_EnchatAttrName[0].text = Global.GetString(attrEnumData_2.m_EnumExplain);
                m_EnchatAttrValue[0].text = "+" + equipdata.m_EnchantAttrValue1.ToString();
            }
            else
            {
                m_EnchatAttrName[0].transform.parent.gameObject.SetActive(false);

            }

            AttrEnumData attrEnumData_3 = DataTables.GetAttrEnumData((int)equipdata.m_EnchantAttrType2);
            if (attrEnumData_3 != null)
            {
                m_EnchatAttrName[1].transform.parent.gameObject.SetActive(true);
                m_EnchatAttrName[1].text = Global.GetString(attrEnumData_3.m_EnumExplain);
                m_EnchatAttrValue[1].text = "+" + equipdata.m_EnchantAttrValue2.ToString();
            }

            else
            {
                m_EnchatAttrName[1].transform.parent.gameObject.SetActive(false);

            }


            AttrEnumData attrEnumData_4 = DataTables.GetAttrEnumData((int)equipdata.m_EnchantAttrType3);
            if (attrEnumData_4 != null)
            {
                m_EnchatAttrName[2].transform.parent.gameObject.SetActive(true);
                m_EnchatAttrName[2].text = Global.GetString(attrEnumData_4.m_EnumExplain);
                m_EnchatAttrValue[2].text = "+" + equipdata.m_EnchantAttrValue3.ToString();
            }
            else
            {
                m_EnchatAttrName[2].transform.parent.gameObject.SetActive(false);

            }

            // Same regrouping for the three enchant rows, some of which may have just been hidden.
            m_EnchatAttrGrid.Reposition();



        }
        else if (idata.m_ClassID == 901)
        {//宝石

            // Gem branch: any model is removed and only the gem block is visible. If there is no
            // gem row, the method returns before SelectEffect, and the gem rows keep their earlier
            // text.
            UnLoadRole();
            m_BaseAttrObj.SetActive(false);
            m_DesObj.SetActive(false);
            m_GemObj.gameObject.SetActive(true);

            GemData gemdata = DataTables.GetGemData(boxpreviewData.m_ItemID);
            if (gemdata == null)
            {
                return;
            }
            AttrEnumData gemattrEnumData = DataTables.GetAttrEnumData(gemdata.AttIndex1);
            if (gemattrEnumData != null)
            {
                m_GemaddattrName[0].transform.parent.gameObject.SetActive(true);
                m_GemaddattrName[0].text = Global.GetString(gemattrEnumData.m_EnumExplain);
                m_GemaddattrValue[0].text = "+" + gemdata.AttNum1.ToString();
            }

            else
            {
                m_GemaddattrName[0].transform.parent.gameObject.SetActive(false);

            }

            AttrEnumData gemattrEnumData_1 = DataTables.GetAttrEnumData(gemdata.AttIndex2);
            if (gemattrEnumData_1 != null)
            {
                m_GemaddattrName[1].transform.parent.gameObject.SetActive(true);
                m_GemaddattrName[1].text = Global.GetString(gemattrEnumData_1.m_EnumExplain);
                m_GemaddattrValue[1].text = "+" + gemdata.AttNum2.ToString();
            }

            else
            {
                m_GemaddattrName[1].transform.parent.gameObject.SetActive(false);

            }
            // Regroups the two gem rows after their visibility is set.
            m_GemaddattrGrid.Reposition();





        }

        else
        {
            // Any other item shows only its localized description text.
            UnLoadRole();
            m_BaseAttrObj.SetActive(false);
            m_DesObj.SetActive(true);
            m_GemObj.gameObject.SetActive(false);
            // The branches toggle the same three blocks, so exactly one of base attributes, gem
            // attributes or description is active afterwards.
            m_DesLabel.text = Global.GetString(idata.m_Explain);
        }

        SelectEffect();

    }

    void UnLoadRole()
    {
        // Unity's Destroy takes effect at the end of the frame; the reference is left in place and
        // is replaced on the next load.
        if (m_Weapon != null)
        {
            GameObject.Destroy(m_Weapon);
        }
        // The coroutine is stopped only when a load is marked in progress, so a finished load,
        // which already nulled both fields, is not stopped twice.
        if (loadingweapon != null)
        {
            if (loadweaponCoroutine != null)
            {
                StopCoroutine(loadweaponCoroutine);
                loadweaponCoroutine = null;
            }
            loadingweapon = null;
        }
    }



    /// <summary>
    /// Loads the equipment prefab, places it under m_WeaponPos, and adds mouse spinning, a collider
    /// and a ping-pong tween that bobs it between local y 0 and 56. It exits at once if another
    /// load is already marked as in progress.
    /// </summary>
    IEnumerator LoadWeapon(EquipData equipData)
    {
        if (loadingweapon != null)
        {
            yield break;
        }
        if (loadingweapon == equipData)
        {
            yield break;
        }
        loadingweapon = equipData;
        // 异步下载现有机甲的prefab
        ABLoader loader = new ABLoader();
        // The download runs on Utility.CoroutineContainer, so stopping this coroutine in
        // UnLoadRole ends the wait here but not that inner load.
        yield return Utility.CoroutineContainer.StartCoroutine(loader.load(equipData.m_Prefab));

        GameObject WeaponChangeProfab = loader.loadedObject as GameObject;

        m_Weapon = NGUITools.AddChild(m_WeaponPos.gameObject, WeaponChangeProfab);
        m_Weapon.AddComponent<SpinWithMouse>();
        m_Weapon.AddComponent<BoxCollider>();
        BoxCollider box = m_Weapon.GetComponent<BoxCollider>();

        m_Weapon.AddComponent<TweenPosition>();
        TweenPosition myTweenPos = m_Weapon.GetComponent<TweenPosition>();
        myTweenPos.from = new Vector3(0, 0, 0);
        myTweenPos.to = new Vector3(0, 56, 0);
        myTweenPos.style = UITweener.Style.PingPong;

        // Equip-box items get a higher parent position and a taller collider than other equipment;
        // both use a scale of 500.
        if ((int)equipData.m_Type == (int)SuperConstants.ITEMTYPE.ITEMTYPE_EQUIP_BOX)
        {
            m_Weapon.transform.localScale = new Vector3(500, 500, 500);
            // This moves the m_WeaponPos object itself, not just the model.
            m_Weapon.transform.parent.localPosition = new Vector3(63, 356, -88);
            box.size = new Vector3(0.15f, 1f, 0.15f);
        }
        else
        {
            m_Weapon.transform.localScale = new Vector3(500, 500, 500);
            m_Weapon.transform.parent.localPosition = new Vector3(60, 225, -88);
            box.size = new Vector3(0.15f, 0.67f, 0.15f);
        }

        // Called after the 500 scale is applied, so it receives the model's resulting world scale
        // on x.
        GlobalFunction.ChangeScale(m_WeaponPos.gameObject, m_Weapon.transform.lossyScale.x);

        // Puts the model at its parent's origin after it has been parented and scaled.
        m_Weapon.transform.localPosition = new Vector3(0, 0f, 0f);
        WeaponInfo m_WeaponInfo = m_Weapon.GetComponent<WeaponInfo>();

        // A second mesh not named "Empty" means two meshes; they are offset so they don't overlap.
        // The prefab is expected to carry a WeaponInfo component.
        if (m_WeaponInfo.Weapon2Mesh.gameObject.name != "Empty")
        {
            m_WeaponInfo.Weapon2Mesh.transform.localPosition = new Vector3(-0.1f, 0f, 0f);
            m_WeaponInfo.Weapon1Mesh.transform.localPosition = new Vector3(0.1f, 0.1f, 0f);
        }


        // Clearing both markers lets the next LoadWeapon proceed and keeps UnLoadRole from
        // stopping a coroutine that has ended.
        loadingweapon = null;
        loadweaponCoroutine = null;

        yield return 0;
    }

    /// <summary>
    /// Preview cell names must parse as integers, because int.Parse throws otherwise. For a current
    /// id of 42, the cell named "42" gets "Checked_bg" and every other cell gets "Item_bg".
    /// </summary>
    public void SelectEffect()
    {

        if (ShopPanel.instance != null && ShopPanel.instance.sc != null)
        {

            for (int i = 0; i < ShopPanel.instance.sc.m_boxPreviewObj.Count; i++)
            {
                if (ShopPanel.instance.sc.m_currentId == int.Parse(ShopPanel.instance.sc.m_boxPreviewObj[i].name))
                {
                    ShopPanel.instance.sc.m_boxPreviewObj[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Checked_bg";
                }

                else
                {
                    ShopPanel.instance.sc.m_boxPreviewObj[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Item_bg";

                }
            }
        }




    }



}
