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
                Nest(prefab, "ChargePanel", "VipInfoPanel", "MerchandisePanel");
                Nest(prefab, "ChargePanel/MerchandisePanel", "MerchandiseCellsGrid");
                Nest(prefab, "FirstChargePanel", "PromotionFirstLineLabel", "PromotionSecondLineLabel", "ItemIcons0", "ItemIcons1",
                    "ItemIcons2", "ItemIcons3", "ItemIcons4", "ClaimFirstChargeRewardButton", "ClaimButtonTitle");
                for (int i = 0; i < 5; i++)
                {
                    Path(prefab, "FirstChargePanel/ItemIcons" + i, false).name = "ItemIcon" + i;
                }
                Click(Path(prefab, "FirstChargePanel/ClaimFirstChargeRewardButton", false), vip, "ClaimFirstChargeReward");
                Nest(prefab, "chooseObj", "chooseBG", "chooseAlipay", "chooseWxpay", "m_BuyCommodity", "m_title", "m_Details",
                    "m_payType", "m_Hint");
                Nest(prefab, "chooseObj/chooseAlipay", "chooseAlipayLabel");
                Nest(prefab, "chooseObj/chooseWxpay", "chooseWxpayLabel");
                Path(prefab, "chooseObj", false).SetActive(false);
                Path(prefab, "FirstChargePanel", false).SetActive(false);
            }
            // A goods cell: its name, diamonds (with their icon), bonus, price and the buy button beside them.
            foreach (GameObject prefab in Prefab("UI/Charge/ChargeElementCell", ": MerchandiseCell", "PurchaseButton: UIButton",
                "DiamondCountLabel/DiamondIcon: UISprite"))
            {
                Nest(prefab, "PurchaseButton", "m_PurchaseButtonLabel");
                Click(Path(prefab, "PurchaseButton", false), prefab.GetComponent("MerchandiseCell"), "buyItem");
            }
            // The events panel: the list of events on the left, each grid in its scroll view; on the right the event's
            // title, countdown and rank, its tasks (two grids: with and without the top-up totals) and its rules page, the
            // unlock bar (the top-up totals and the unlock button); the sale pop-up, shown only when the code shows it.
            GameObject events = Resources.Load<GameObject>("UI/Panel/Activities");
            Nest(events, "LeftScrollView", "LeftGrid");
            Nest(events, "RightScrollViewRecharge", "RightRecharge");
            Nest(events, "RightScrollViewNoRecharge", "RightNoRecharge");
            Nest(events, "m_GuiZeDesObj", "RightScrollViewDesRecharge", "RightScrollViewDesNoRecharge");
            Nest(events, "m_GuiZeDesObj/RightScrollViewDesNoRecharge", "m_GuiZeDes");
            Nest(events, "m_GuiZe", "m_GuiZeLabel");
            Nest(events, "m_CountdownObj", "m_Countdown", "m_Totaltime");
            Nest(events, "m_RankObj", "m_Rank", "m_RankLabel");
            Nest(events, "m_Nocharge", "NoChargeLabel");
            Nest(events, "m_Recharge", "m_BuyActiyDesc");
            Nest(events, "BuyObj", "m_BuyItemBtn", "m_CloseBuyBtn", "m_Old", "m_Current", "m_FirstReChargeLabel", "m_BoxOldNum",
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
                Nest(prefab, "m_Price", "m_NewDes", "m_Current", "m_NewObj");
                Nest(prefab, "m_Price/Old", "m_OldDes", "m_Old", "m_OldObj");
            }
            // The new-events window that the events' notice opens.
            Prefab("UI/UIRoot/BagClickProfab/NewActivity", ": newActivity");
            ShapeChestShopPrefabs();
        }

        // The chest shop's content, which the shop puts behind its door: the four box buttons (wooden, iron, silver, gold;
        // each its name and price) and the four boxes they show (each opened by its clip "Take 001"), the box base that
        // opens and shuts under the box (its clips' events call the shop back), the magma lines, the chosen box's info
        // panel, the preview button, the close button and the preview panel (its list and the chosen item's details), the
        // reward cards' background; the preview list's cell and a reward card.
        static void ShapeChestShopPrefabs()
        {
            foreach (GameObject content in Prefab("UI/Shop/ShopContent", ": ShopContent", "normal elements/base: Animation, ShopDoorCallbacks",
                "normal elements/lines/line: MeshRenderer"))
            {
                GameObject bottom = Path(content, "normal elements/base", false);
                Set(bottom, "shop", null);
                // Guessed lengths: the base takes half a second to open or shut, a box two seconds to burst open.
                ShopClip(bottom, "BoxBaseOpen", 0.5f, "show_box_complete");
                ShopClip(bottom, "BoxBaseShut", 0.5f, "openBox");
                Refer(content, "baseTransform", bottom);
                Set(content, "rewardCellPrefab", null);
                string[] selects = { "selectWooden", "selectIron", "selectSilver", "selectGold" };
                for (int i = 0; i < 4; i++)
                {
                    Make(content, "Buttons/Box" + i + ": UIButton", "Buttons/Box" + i + "/Price: UILabel", "Boxes/Box" + i + ": ShopBox",
                        "Boxes/Box" + i + "/Model: MeshRenderer");
                    Click(Path(content, "Buttons/Box" + i, false), content.GetComponent("ShopContent"), selects[i]);
                    Nest(content, "Buttons/Box" + i, "m_ButtonNames" + (i + 1));
                    ShopClip(Path(content, "Boxes/Box" + i, false), "Take 001", 2f, null);
                }
                Slots(content, "boxButtons", "Buttons/Box{0}", 4);
                Slots(content, "PriceLabels", "Buttons/Box{0}/Price", 4);
                Slots(content, "boxTransform", "Boxes/Box{0}", 4);
                // The boxes are the models the shop copies onto the base.
                Path(content, "Boxes", false).SetActive(false);
                Nest(content, "itemInfoPanel", "name", "desc", "cost", "costIcon", "itemFrame", "itemBG", "itemIcon");
                Make(content, "m_boxPreView: UIButton", "CloseShop: UIButton");
                Click(Path(content, "CloseShop", false), content.GetComponent("ShopContent"), "close");
                Click(Path(content, "m_boxPreView", false), content.GetComponent("ShopContent"), "ShowBoxPreviewBtn");
                Path(content, "m_boxPreView", false).SetActive(false);
                // Guessed places: the buttons below the box on the base, out of the way of a finger on the box.
                Path(content, "Buttons", false).transform.localPosition = new Vector3(0, -3, 0);
                Path(content, "m_boxPreView", false).transform.localPosition = new Vector3(3, -3, 0);
                Path(content, "CloseShop", false).transform.localPosition = new Vector3(3, 3, 0);
                // The preview panel waits above the screen (y 200) until the preview button brings it down.
                GameObject preview = Path(content, "m_BoxPreviewObj", false);
                preview.transform.localPosition = new Vector3(0, 200, 0);
                Nest(content, "m_BoxPreviewObj", "m_scrollView", "m_BoxPreviewPanelTweenScale");
                Nest(content, "m_BoxPreviewObj/m_scrollView", "m_Grid");
                Path(content, "m_BoxPreviewObj/m_scrollView", false).AddComponent<UIPanel>().SetRect(0, 0, 400, 600);
                Path(content, "m_BoxPreviewObj/m_scrollView", false).GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
                UIGrid list = Path(content, "m_BoxPreviewObj/m_scrollView/m_Grid", false).GetComponent<UIGrid>();
                list.maxPerLine = 1;
                list.cellHeight = 100;
                Make(preview, "LeftItemInfo: LeftItemInfo", "CloseButton: UIButton");
                GameObject details = Path(preview, "LeftItemInfo", false);
                Nest(details, "m_IconObj", "m_itemFrame", "m_itemIconBg", "m_itemIcon");
                Nest(details, "m_DesObj", "m_DesLabel");
                Nest(details, "m_BaseAttrObj", "m_BaseAttrLabel", "m_BaseAttrGrid", "m_EnchantAttrLabel", "m_EnchatAttrGrid");
                Nest(details, "m_GemObj", "m_GemaddattrLabel", "m_GemaddattrGrid");
                Click(Path(preview, "CloseButton", false), content.GetComponent("ShopContent"), "ShowBoxPreviewClose");
            }
            Prefab("UI/Shop/BoxPreviewCell", ": BoxPreviewItem", "Background: UISprite");
            // A reward card: it floats once in place, glows and fades out.
            Prefab("UI/Shop/ShopResultCell", ": ShopCard, GameObjectFloat, TweenAlpha", "selectedGlow: UITexture, TweenAlpha",
                "fadeGlow: UITexture, TweenAlpha");
        }

        // A clip of the missing art: its length and the event (none for null) that it sends at its end.
        static void ShopClip(GameObject go, string name, float length, string end)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.length = length;
            if (end != null)
            {
                AnimationEvent e = new AnimationEvent();
                e.functionName = end;
                e.time = length;
                clip.AddEvent(e);
            }
            go.GetComponent<Animation>().AddClip(clip, name);
        }

        static partial void BuildShop(string scene)
        {
            if (scene == "MainCity" || scene == "DJC_day")
            {
                // The events button's icon, which shakes and brightens to a new picture while a reward waits.
                Make(null, "UIMainCity/ActivityAnimationIcon: UITexture, TextureBright");
                // The chest shop behind its door: its camera (which takes the touches while the shop is open), the door
                // (its clips' events call the shop back: the door shut at the start of opening while the content loads,
                // and at the end of shutting), the touch blocker and the reward cards' container. The content comes
                // from its prefab when the door has shut.
                string shop = "MaincityElements/UI Root Shop (3D)";
                Make(null, shop + ": ShopPanel", shop + "/shopCam: Camera, UICamera", shop + "/doorAnimation: Animation",
                    shop + "/rewardCellContainer: BoxCollider, UIButton", shop + "/rewardCellContainer/SwipeFingerHint");
                // A tap on the shown cards puts them away; the swipe hint waits among them, hidden, and is no card.
                Click(Path(null, shop + "/rewardCellContainer", false), Path(null, shop, false).GetComponent("ShopPanel"), "hideRewards");
                Path(null, shop + "/rewardCellContainer/SwipeFingerHint", false).SetActive(false);
                EngineHost.Complete(Path(null, shop + "/rewardCellContainer/SwipeFingerHint", false));
                Path(null, shop + "/rewardCellContainer", false).GetComponent<BoxCollider>().enabled = false;
                Set(shop, "closeContentButtonCollider", shop + "/rewardCellContainer");
                Set(shop, "content", null);
                Set(shop, "sc", null);
                // Guessed places: the shop stands well away from the city, its camera in front of the box base.
                Path(null, shop, false).transform.position = new Vector3(0, 1000, 0);
                Path(null, shop + "/shopCam", false).transform.localPosition = new Vector3(0, 0, -5);
                // Guessed: the door takes a second to open or to shut.
                GameObject door = Path(null, shop + "/doorAnimation", false);
                ShopClip(door, "ShopDoorShut", 1f, "quiting_shut");
                ShopClip(door, "ShopDoorOpen", 1f, null);
                AnimationEvent loaded = new AnimationEvent();
                loaded.functionName = "loading_shut";
                door.GetComponent<Animation>().GetClip("ShopDoorOpen").AddEvent(loaded);
            }
        }

        // Moves the named children of go under its child at path (made when missing), as the prefab nests them.
        static void Nest(GameObject go, string path, params string[] children)
        {
            Transform parent = Path(go, path, true).transform;
            foreach (string name in children)
            {
                go.transform.Find(name).SetParent(parent, false);
            }
        }
    }
}
