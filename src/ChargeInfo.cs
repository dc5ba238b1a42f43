/*
 * Holds the shop's merchandise records and starts purchases through the current SDK. buyProduct
 * does nothing when the SDK reports no payment is needed or the VIP panel's touch blocker is set.
 * When the SDK has a payment-choice type, it opens the VIP panel's chooser and fills in a price
 * label. Otherwise it either opens the payment URL tagged with the player's guid or sends an
 * order-id request packet. getAllProducts only sends the goods-list request, and the static lists
 * are shared by every caller.
 */
using System;
using System.Collections.Generic;
using ClientApp;
using UnityEngine;
using FenriVio;

public class ChargeInfo
{
    public static string monthcardID;
    public static string supercardID;

    public class Merchandise
    {
        public string name { get { return Global.GetString(descriptionStringID); } }

        public int m_TableID;
        public string ID;
        public enum Type
        {
            Charge,
            Subscription,
            Item,
            /// <summary>
            /// Diamond, Diamonds and Gem share Charge's value, so a Type holding any of them
            /// compares equal to Charge.
            /// </summary>
            Diamond = Charge,
            Diamonds = Charge,
            Gem = Charge
        }
        public int descriptionStringID;
        public string iconName;
        public Type type;
        public double Price;
        public int diamonds;
        public List<int> valueList = new List<int>();
        public int firstBonusPercentage; // 首衝額外▲%
        /// <summary>
        /// Starts true for every new record.
        /// </summary>
        public bool isFirstCharge = true; // 是否可以
        public int expirationLength; // 月卡保存時間, 玩家須確認後才發給獎勵
        public int normalBonusPercentage; // 回購額外▲%
        public int diamondsPerDay; // 降落傘每日可領取鑽石
        public int vipExp; // VIP點數
    }

    public static List<Merchandise> AvailableMerchandises = new List<Merchandise>();
    public static List<Merchandise> merchandiseInfoList = new List<Merchandise>();

    public static void buyProduct(Merchandise product) {

        // Both checks come before the null test, so a blocked or no-pay state ignores the call
        // even for a valid product.
        if (!SDK.current.m_needPay|| VIPPanel.Instance.m_touchBlocker)
            return;
        if (product != null)
        {
            // 選擇支付方式

            if(SDK.current.m_chooseType != null)
            {
                VIPPanel.Instance.ShowChooseObj(product, SDK.current.m_chooseType);

                // Taiwanese prices get ￥, Dollar gets $, and Korean or any other currency gets 원,
                // with the price appended unformatted.
                VIPPanel.Instance.m_BuyCommodity.text =
                        "[515151]" + Global.GetErrorString("28450") + product.name + "   "
                        + Global.GetErrorString("28451") + "[FF0000]" + (SDK.current.currency == SDK.Currency.Taiwanese ? "￥" 
                            : SDK.current.currency == SDK.Currency.Dollar ? "$" : SDK.current.currency == SDK.Currency.Korean ? "원" : "원") + product.Price;
            }
            else
            {
                string url = Launcher.payURL();
                if(url != null){
                    // Only the player's guid is passed in the query, not the product.
                    Application.OpenURL(url + "?guid=" + ClientDataManager.CurrNewPlayerData.PlayerInfo.m_guid.ToString());
                }else{
                    // The packet carries the product ID, platform, display name and the SDK's
                    // default pay type, and its header is filled before sending.
                    CXGetOrderID data = new CXGetOrderID();
                    data.productID = product.ID;
                    data.platform = (int)SDK.current.type;
                    data.productName = product.name;
                    data.payType = SDK.current.m_defaultPayType;
                    data.SetHeaderData();
                    ClientDataManager.SendGamePacket(data);
                }
            }
        }
    }



    public static void getAllProducts() {

        CXGetGoodsList data = new CXGetGoodsList();
        data.SetHeaderData();
        ClientDataManager.SendGamePacket(data);
    }
}
