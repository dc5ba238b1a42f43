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
        }

        static partial void BuildShop(string scene)
        {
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
