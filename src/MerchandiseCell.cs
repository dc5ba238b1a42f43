/*
 * Displays one purchasable charge product and forwards a purchase request for it.
 * VIPPanel.ShowMerchandises assigns the Content property, and its setter fills the labels and icon
 * by product type. To do that it reads the player's first-charge list, achievement progress and
 * purchase flag from ClientDataManager. Start sets the button text and currency icon on its own,
 * apart from the content. buyItem acts on whichever product was last assigned, so Content must be
 * set before the button is used.
 */
using UnityEngine;
using System.Collections.Generic;

public class MerchandiseCell : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel DiamondCountLabel;
    public UILabel BonusDiamondLabel;
    public UILabel PriceLabel;
    public UISprite ItemSprite;
    public UILabel m_PurchaseButtonLabel;
    /// <summary>
    /// Last product assigned through Content; buyItem reads it, so it stays null until the setter
    /// has run once.
    /// </summary>
    private ChargeInfo.Merchandise _currentContent;
    public UISprite m_CurrencyType;
    void Start()
    {
        m_PurchaseButtonLabel.text = Global.GetErrorString("3000093");

        // Picks the currency symbol from the SDK's current currency; a currency other than these
        // three leaves the prefab's sprite unchanged.
        if (FenriVio.SDK.current.currency == FenriVio.SDK.Currency.Rmb)
        {
            m_CurrencyType.spriteName = "yuan";
        }
        else if (FenriVio.SDK.current.currency == FenriVio.SDK.Currency.Dollar)
        {
            m_CurrencyType.spriteName = "meiyuan";
        }
        else if (FenriVio.SDK.current.currency == FenriVio.SDK.Currency.Korean)
        {
            m_CurrencyType.spriteName = "hanyuan";
        }
            
    }
    /// <summary>
    /// Write-only property. Every type first gets its name and diamond count. A type-specific
    /// branch then adjusts the bonus label and button. The shared tail at the end sets price and
    /// icon, unless a subscription branch has already returned.
    /// </summary>
    public ChargeInfo.Merchandise Content
    {
        set
        {
            _currentContent = value;
            NameLabel.text = Global.GetString(_currentContent.descriptionStringID);
            DiamondCountLabel.text = _currentContent.diamonds.ToString();
            if (_currentContent.type == ChargeInfo.Merchandise.Type.Diamond)
            {
                
                BonusDiamondLabel.gameObject.SetActive(true);
                // True when this product's table ID appears in the player's m_FirtCharge list,
                // which switches the label from the first-purchase bonus to the normal bonus.
                bool firstBonus = false;
                ClientDefine.S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
                for (int i = 0; i < player.m_FirtCharge.Count; i++)
                {
                    if (_currentContent.m_TableID == player.m_FirtCharge[i])
                    {
                        firstBonus = true;
                        break;
                    }
                }

                if (!firstBonus)
                {
                    // firstBonusPercentage is divided as an integer, so a value of 100 gives
                    // 100/100+1 = 2 as the format argument.
                    BonusDiamondLabel.text = string.Format(Global.GetErrorString("charge_first_bonus"), (_currentContent.firstBonusPercentage / 100 + 1));
                }
                else if (_currentContent.normalBonusPercentage > 0)
                {
                    // Float division here, so a normalBonusPercentage of 50 gives 50/100.0+1.0 =
                    // 1.5; with no normal bonus the label is hidden instead.
                    BonusDiamondLabel.text = string.Format(Global.GetErrorString("charge_normal_bonus"), (_currentContent.normalBonusPercentage / 100.0f + 1.0f));
                }
                else
                {
                    BonusDiamondLabel.gameObject.SetActive(false);
                }
            }
            else if (_currentContent.type == ChargeInfo.Merchandise.Type.Subscription)
            {
                Dictionary<int, ClientDefine.S_AchievementData> list = ClientDataManager.CurrNewPlayerData.AllAchievemen;

                int num760 = 0;
                int num720 = 0;
                // Scans the achievements for the entry tied to this subscription product. A
                // matching branch fills the cell and returns. If nothing matches, the loop ends
                // and the shared tail below sets price and icon.
                foreach (KeyValuePair<int, ClientDefine.S_AchievementData> pair in list)
                {

                    ClientDefine.S_AchievementData achiveData = pair.Value;
                    if (_currentContent.ID == ChargeInfo.monthcardID)
                    {
                        if (achiveData.m_nTableID == 200015)
                        {
                            BonusDiamondLabel.text = Global.GetErrorString("28259");
                            PriceLabel.text = _currentContent.Price.ToString();
                            ItemSprite.spriteName = _currentContent.iconName;
                          
                            AchievementData data760 = DataTables.GetAchievementData(achiveData.m_nTableID);
                            // Progress is checked only for status 2 or 3; any other status leaves
                            // the button as it is.
                            if (achiveData.m_nStatus == 2 || achiveData.m_nStatus == 3)
                            {
                                int needCount = int.Parse(data760.m_Target);
                                // Caps progress at the target so the remainder never goes
                                // negative: a target of 30 with m_nData 12 leaves num760 = 18,
                                // while m_nData 40 leaves 0.
                                int count = achiveData.m_nData > needCount ? needCount : achiveData.m_nData;

                                num760 = needCount - count;

                                if (num760 != 0)
                                {
                                    // A non-zero remainder hides the sibling PurchaseButton found
                                    // under the name label's parent, and the bonus label shows the
                                    // remainder.
                                    NameLabel.transform.parent.FindChild("PurchaseButton").gameObject.SetActive(false);
                                    BonusDiamondLabel.text = string.Format(Global.GetErrorString("278628"), num760);
                                }
                            }

                            return;
                        }
                      
                    }
                    else if (_currentContent.ID == ChargeInfo.supercardID)
                    {
                        if (achiveData.m_nTableID == 200021)
                        {
                            BonusDiamondLabel.text = Global.GetErrorString("28258");
                            PriceLabel.text = _currentContent.Price.ToString();

                            // The Korean currency uses a fixed sprite instead of the product's
                            // icon name.
                            if (FenriVio.SDK.current.currency == FenriVio.SDK.Currency.Korean)
                            {
                                ItemSprite.spriteName = "goods_perpetual_gold";
                            }
                            else
                            {
                                ItemSprite.spriteName = _currentContent.iconName;
                            }
                            AchievementData data720 = DataTables.GetAchievementData(achiveData.m_nTableID);
                            
                            if (achiveData.m_nStatus == 2 || achiveData.m_nStatus == 3)
                            {
                                int needCount = int.Parse(data720.m_Target);
                                int count = achiveData.m_nData > needCount ? needCount : achiveData.m_nData;

                                num720 = needCount - count;
                         

                                // Same remainder rule as the other card, but only the button is
                                // hidden; the bonus label keeps its fixed text.
                                if (num720 != 0)
                                {
                                    NameLabel.transform.parent.FindChild("PurchaseButton").gameObject.SetActive(false);
                                }
                            }


                            // Returning here stops the shared tail from replacing the
                            // currency-dependent sprite chosen above.
                            return;
                        }
                        
                    }
                }
            }
            else if (_currentContent.type == ChargeInfo.Merchandise.Type.Item)
            {
                BonusDiamondLabel.text = Global.GetErrorString("28268");
                // Item products take their count from the second entry of valueList, so that list
                // needs at least two entries.
                DiamondCountLabel.text = _currentContent.valueList[1].ToString();

                // Swaps the small icon under the count label from the diamond sprite to
                // physicalPower.
                DiamondCountLabel.transform.FindChild("DiamondIcon").GetComponent<UISprite>().spriteName = "physicalPower";

                if(ClientDataManager.CurrNewPlayerData.PlayerInfo.m_OneYuanBuyPoint == 1)
                {
                    NameLabel.transform.parent.FindChild("PurchaseButton").gameObject.SetActive(false);
                }
            }
            // Shared tail, reached by diamond and item products and by subscriptions whose
            // achievement entry was not found.
            PriceLabel.text = _currentContent.Price.ToString();
            ItemSprite.spriteName = _currentContent.iconName;
        }
    }

    /// <summary>
    /// Buys the product last assigned through Content; ChargeInfo.buyProduct carries the purchase
    /// on from there.
    /// </summary>
    public void buyItem()
    {
        Debug.Log(string.Format("buy item with id: {0}", _currentContent.ID));

        ChargeInfo.buyProduct(_currentContent);
    }
}
