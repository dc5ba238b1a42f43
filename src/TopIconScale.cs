/*
 * Shows a pulsing icon and a particle effect above an object while the player has something to
 * combine. Start spawns the effect under planeObj and registers the component as the static
 * instance. recalculateTopIcon can be called from anywhere: it reruns IsCanShowScale, which checks
 * the player's item maps against formula materials, then updateAnimation, which starts or stops
 * the iTween pulse. The static call refreshes only the most recently started instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static ClientDefine;
public class TopIconScale : MonoBehaviour
{

    public static TopIconScale instance;
    public GameObject TopIcon;
    private bool IsCanScale;
    public GameObject planeObj;
    private GameObject IconTeXiao;
    private float NeedScaleBigTime = 1;
    /// <summary>
    /// Set false once the pulse starts so repeated recalculations don't restart the tween. It is
    /// set back to true when combining becomes impossible.
    /// </summary>
    private bool IsShowingAnimate = true;

    // Use this for initialization
    void Start()
    {
        instance = this;
        TopIcon.transform.localPosition = new Vector3(0, 0.6f, 0);
        GameObject baseObj = Resources.Load("Effect/Particles/CanCombine") as GameObject;
        IconTeXiao = NGUITools.AddChild(planeObj, baseObj);
        IconTeXiao.transform.localPosition = Vector3.zero;
        recalculateTopIcon();

        this.GetComponentInChildren<MeshCollider>().enabled = false;
    }
    public static void recalculateTopIcon() 
    {
        if (instance != null)
        {
            instance.IsCanShowScale();
            instance.updateAnimation();
        }
    }
    /// <summary>
    /// If IsCanScale is true and the pulse has not started, this starts it; if the pulse is already
    /// running, nothing changes. When IsCanScale is false, it hides the effect, snaps the icon back
    /// to 0.05 and stops the tween.
    /// </summary>
    public void updateAnimation()
    {
        
        if (IsCanScale && IsShowingAnimate)
        {
            IconTeXiao.SetActive(true);
            ScaleTopIcon();
        }
        else if (!IsCanScale)
        {
            IconTeXiao.SetActive(false);
            TopIcon.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
            IsShowingAnimate = true;
            iTween.Stop(TopIcon);

        }
        
    }
   
    /// <summary>
    /// Loops the icon's local scale ping-pong between its current value and 0.06, 0.2 s per leg,
    /// after a 0.05 s delay.
    /// </summary>
    public void ScaleTopIcon()
    {
        IsShowingAnimate = false;
        float delayTime = 0.05f;
        Hashtable targs = new Hashtable();
        targs["delay"] = delayTime;
        targs["scale"] = new Vector3(0.06f, 0.06f, 0.06f);
        targs["islocal"] = true;
        targs["easetype"] = iTween.EaseType.easeInOutQuart;
        targs["looptype"] = iTween.LoopType.pingPong;
        targs["time"] = 0.2f;

        iTween.ScaleTo(TopIcon, targs);
    }
    //计算是否可以合成
    //**1,有选中可以合成的道具**
    public void IsCanShowScale()
    {
        //物品组
        Dictionary<int, S_ItemsType> dicItems = ClientDataManager.CurrNewPlayerData.m_sItemMap;
        //没有物品背包
        if (!dicItems.ContainsKey(1))
        {
            // Key 1 must exist because it is the map searched for materials; key 3, checked next,
            // holds the entries tested against formulas.
            IsCanScale = false;
            return;
        }
        if (!dicItems.ContainsKey(3))
        {
            IsCanScale = false;
            return;
        }
        //3 表示合成植
        if (dicItems.ContainsKey(3))
        {
            if (dicItems[3].m_itemMapType.Count <= 0)
            {
                IsCanScale = false;
                return;
            }

            // Entries are looked up by keys 1..Count, so an entry keyed outside that range is
            // never checked. A missing key in that range sets IsCanScale false for that step.
            for (int i = 0; i < dicItems[3].m_itemMapType.Count; i++)
            {
                if (dicItems[3].m_itemMapType.ContainsKey(i + 1))
                {
                    //道具
                    ItemData itemData = DataTables.GetItemData((int)dicItems[3].m_itemMapType[i + 1].m_tableID);
                    // A missing item record skips the entry without touching IsCanScale, so the
                    // value from the previous entry carries over.
                    if (itemData == null)
                        continue;
                    FormulaData fomulaData = DataTables.GetFormulaData(itemData.m_ClassID);
                    //判断材料
                    //材料ID
                    if (fomulaData.m_MaterialID1 > 0)
                    {
                        ItemData materialItem = DataTables.GetItemData((int)fomulaData.m_MaterialID1);
                        //需要材料数量
                        int needMaterialCount1 = fomulaData.m_MaterialNum1;
                        if (dicItems.ContainsKey(1))
                        {
                            int hasMaterialCount1 = 0;
                            for (int n = 0; n < dicItems[1].m_itemMapType.Count; n++)
                            {

                                // Takes the m_num of the map-1 entry whose table id equals the
                                // material; if several match, the last wins, and no match leaves
                                // the count at 0. Example: the formula needs 5 of material 101 and
                                // key 2 holds 101 with m_num 3, so 3 < 5 and IsCanScale becomes
                                // false.
                                if (dicItems[1].m_itemMapType.ContainsKey(n + 1) && dicItems[1].m_itemMapType[n + 1].m_tableID == fomulaData.m_MaterialID1)
                                {
                                    hasMaterialCount1 = dicItems[1].m_itemMapType[n + 1].m_num;
                                }
                            }
    

                            if (hasMaterialCount1 < needMaterialCount1)
                            {
                                IsCanScale = false;

                            }
                            else
                            {
                                IsCanScale = true;
                            }
                        }
                    }
                    //材料ID
                    if (fomulaData.m_MaterialID2 > 0)
                    {
                        // Once an earlier material is short, the remaining materials are skipped
                        // and the loop moves to the next entry; continue also skips the break
                        // check below.
                        if (!IsCanScale)
                            continue;
                        ItemData materialItem2 = DataTables.GetItemData((int)fomulaData.m_MaterialID2);
                        //需要材料数量
                        int needMaterialCount2 = fomulaData.m_MaterialNum2;
                        if (dicItems.ContainsKey(1))
                        {
                            int hasMaterialCount2 = 0;
                            for (int n = 0; n < dicItems[1].m_itemMapType.Count; n++)
                            {

                                if (dicItems[1].m_itemMapType.ContainsKey(n + 1) && dicItems[1].m_itemMapType[n + 1].m_tableID == fomulaData.m_MaterialID2)
                                {
                                    hasMaterialCount2 = dicItems[1].m_itemMapType[n + 1].m_num;
                                }
                            }


                            if (hasMaterialCount2 < needMaterialCount2)
                            {
                                IsCanScale = false;

                            }
                            else
                            {
                                IsCanScale = true;
                            }
                        }
                    }
                    //材料ID
                    if (fomulaData.m_MaterialID3 > 0)
                    {
                        if (!IsCanScale)
                            continue;
                        ItemData materialItem3 = DataTables.GetItemData((int)fomulaData.m_MaterialID3);
                        //需要材料数量
                        int needMaterialCount3 = fomulaData.m_MaterialNum3;
                        if (dicItems.ContainsKey(1))
                        {
                            int hasMaterialCount3 = 0;
                            for (int n = 0; n < dicItems[1].m_itemMapType.Count; n++)
                            {

                                if (dicItems[1].m_itemMapType.ContainsKey(n + 1) && dicItems[1].m_itemMapType[n + 1].m_tableID == fomulaData.m_MaterialID3)
                                {
                                    hasMaterialCount3 = dicItems[1].m_itemMapType[n + 1].m_num;
                                }
                            }


                            if (hasMaterialCount3 < needMaterialCount3)
                            {
                                IsCanScale = false;

                            }
                            else
                            {
                                IsCanScale = true;
                            }
                        }
                    }
                }
                else
                {
                    IsCanScale = false;
                }
                // Stops at the first combinable entry. Otherwise IsCanScale ends as the value left
                // by the last entry processed.
                if (IsCanScale)
                    break;
            }
        }
    }
}
