// The start (no Unity counterpart): the shop area's part of the missing scene and prefab files (Scenes.cs says what a
// line means): the recharge window's tabs and goods cells, the first-charge window, the events panel, the chest shop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Host
{
    public static partial class Scenes
    {
        static partial void ShapeShopPrefabs()
        {
            // The recharge window: the goods tab and the VIP tab in the charge page, the goods in the goods tab's grid; the
            // first-charge page with its five rewards (each an icon "ItemIcon" with the index, which the code reads back)
            // and its claim button; the pay-type chooser, shown only when the code shows it.
            foreach (GameObject prefab in Prefab("UI/UIRoot/UI Root Charge(2D)"))
            {
                Component vip = prefab.GetComponent("VIPPanel");
                Under(prefab, "ChargePanel", "VipInfoPanel", "MerchandisePanel");
                Under(prefab, "ChargePanel/MerchandisePanel", "MerchandiseCellsGrid");
                Under(prefab, "FirstChargePanel", "PromotionFirstLineLabel", "PromotionSecondLineLabel", "ItemIcons0", "ItemIcons1",
                    "ItemIcons2", "ItemIcons3", "ItemIcons4", "ClaimFirstChargeRewardButton", "ClaimButtonTitle");
                for (int i = 0; i < 5; i++)
                {
                    Path(prefab, "FirstChargePanel/ItemIcons" + i, false).name = "ItemIcon" + i;
                }
                Click(Path(prefab, "FirstChargePanel/ClaimFirstChargeRewardButton", false), vip, "ClaimFirstChargeReward");
                Under(prefab, "chooseObj", "chooseBG", "chooseAlipay", "chooseWxpay", "m_BuyCommodity", "m_title", "m_Details",
                    "m_payType", "m_Hint");
                Under(prefab, "chooseObj/chooseAlipay", "chooseAlipayLabel");
                Under(prefab, "chooseObj/chooseWxpay", "chooseWxpayLabel");
                Path(prefab, "chooseObj", false).SetActive(false);
                Path(prefab, "FirstChargePanel", false).SetActive(false);
            }
            // A goods cell: its name, diamonds (with their icon), bonus, price and the buy button beside them.
            foreach (GameObject prefab in Prefab("UI/Charge/ChargeElementCell", ": MerchandiseCell", "PurchaseButton: UIButton",
                "DiamondCountLabel/DiamondIcon: UISprite"))
            {
                Under(prefab, "PurchaseButton", "m_PurchaseButtonLabel");
                Click(Path(prefab, "PurchaseButton", false), prefab.GetComponent("MerchandiseCell"), "buyItem");
            }
            // The events panel: the list of events on the left, each grid in its scroll view; on the right the event's
            // title, countdown and rank, its tasks (two grids: with and without the top-up totals) and its rules page, the
            // unlock bar (the top-up totals and the unlock button); the sale pop-up, shown only when the code shows it.
            GameObject events = Resources.Load<GameObject>("UI/Panel/Activities");
            Under(events, "LeftScrollView", "LeftGrid");
            Under(events, "RightScrollViewRecharge", "RightRecharge");
            Under(events, "RightScrollViewNoRecharge", "RightNoRecharge");
            Under(events, "m_GuiZeDesObj", "RightScrollViewDesRecharge", "RightScrollViewDesNoRecharge");
            Under(events, "m_GuiZeDesObj/RightScrollViewDesNoRecharge", "m_GuiZeDes");
            Under(events, "m_GuiZe", "m_GuiZeLabel");
            Under(events, "m_CountdownObj", "m_Countdown", "m_Totaltime");
            Under(events, "m_RankObj", "m_Rank", "m_RankLabel");
            Under(events, "m_Nocharge", "NoChargeLabel");
            Under(events, "m_Recharge", "m_BuyActiyDesc");
            Under(events, "BuyObj", "m_BuyItemBtn", "m_CloseBuyBtn", "m_Old", "m_Current", "m_FirstReChargeLabel", "m_BoxOldNum",
                "m_BoxCurrentNum", "m_BuyLabel", "m_BoxOldObj", "m_BoxCurrentObj", "m_BuyHeroAtlasObj");
            Path(events, "BuyObj", false).SetActive(false);
            // An event of the list: its name, its state, its pictures and the highlight of the chosen one.
            foreach (GameObject prefab in Prefab("UI/UIRoot/Activities/ActivitiesTem", ": ActivitiesTem", "Bright: UISprite"))
            {
                Path(prefab, "Bright", false).SetActive(false);
            }
            // A task of an event: its title, its five reward slots (each "Item" with the index, which the code reads back,
            // holding its background, icon, frame and count), the stamp of its state, and the price row (old and new).
            foreach (GameObject prefab in Prefab("UI/UIRoot/Activities/AwardsTem", ": ActivitiesAwardsCell"))
            {
                foreach (string part in new string[] { "ItemObj", "BackColor", "Icon", "ColorFrame", "Num" })
                {
                    for (int i = 0; i < 5; i++)
                    {
                        // In place of the blank slots the engine made for the array.
                        Object.DestroyImmediate(prefab.transform.Find("m_" + part + i).gameObject);
                    }
                    Slots(prefab, "m_" + part, part == "ItemObj" ? "Item{0}" : "Item{0}/" + part, 5);
                }
                Under(prefab, "m_Price", "m_NewDes", "m_Current", "m_NewObj");
                Under(prefab, "m_Price/Old", "m_OldDes", "m_Old", "m_OldObj");
            }
            // The new-events window that the events' notice opens.
            Prefab("UI/UIRoot/BagClickProfab/NewActivity", ": newActivity");
        }

        static partial void BuildShop(string scene)
        {
            if (scene == "MainCity" || scene == "DJC_day")
            {
                // The events button's icon, which shakes and brightens to a new picture while a reward waits.
                Make(null, "UIMainCity/ActivityAnimationIcon: UITexture, TextureBright");
            }
        }

        // Moves the named children of go under its child at path (made when missing), as the prefab nests them.
        static void Under(GameObject go, string path, params string[] children)
        {
            Transform parent = Path(go, path, true).transform;
            foreach (string name in children)
            {
                go.transform.Find(name).SetParent(parent, false);
            }
        }
    }
}
