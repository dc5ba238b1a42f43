/*
 * Shows one reward card in the shop result. showItem fills the name, count, icon, frame,
 * background and a quality-specific glow material. For gold-or-better equipment, or item ids from
 * 11001 to 99999, it also adds a flip effect and shakes the camera. flip completes the tutorial
 * steps and marks the card. fade plays a glow, fades the card and destroys it. Start routes
 * selectedGlow's render callback to OnRender, which runs PerformOnce subscribers a single time and
 * PerformEachFrame subscribers on every call.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShopCard : MonoBehaviour
{
    public UILabel name;
    public UILabel itemCount;
    public UITexture itemIcon;
    public UISprite itemFrame;
    public UISprite itemBG;
    public UITexture selectedGlow;
    public UITexture fadeGlow;
    [HideInInspector]
    public bool flipped = false;
    private int quality;
    private int itemType;
    private int _itemID;
    public void showItem(int itemID, int count)
    {
        _itemID = itemID;
        ItemData itemData = DataTables.GetItemData(itemID);
        if (itemData != null)
        {
            name.text = Global.GetString(itemData.m_Name);
            name.color = Global.colorOfQuality(itemData.m_Quality);
            quality = itemData.m_Quality;
            itemType = itemData.m_Type;
            ABLoader.setItemIcon(itemIcon,itemData.m_Icon);
            itemFrame.spriteName = UIGlobal.FrameNameFromQuality(itemData.m_Quality,itemData.m_ClassValue1,itemData.m_Type);
            itemBG.spriteName = UIGlobal.BGNameFromQuality(itemData.m_Quality);
            // Counts of 1 or less show nothing; a count of 3 shows "3".
            itemCount.text = count > 1 ? count.ToString() : string.Empty;
            selectedGlow.material =
                Resources.Load<Material>("Materials/ShopCardGlowWave" + quality);

            if (itemType == (int)SuperConstants.ITEMTYPE.ITEMTYPE_EQUIP || (_itemID >= 11001 && _itemID <= 99999))
            {
                if (quality >= (int)SuperConstants.QUALITY.QUALITY_GOLD)
                {
                    string path = "UI/Shop/CardFX/CardFlip_" + quality;
                    GameObject cardFlipFXGO = Resources.Load<GameObject>(path);
                    NGUITools.AddChild(gameObject, cardFlipFXGO);

                    if (CameraControl.Active)
                    {
                        CameraControl.Active.ManualShakeStart();
                    }
                }
            }
        }

        // Set even when the item lookup fails, so the card still counts as revealed.
        flipped = true;

    }

    void TipsClick()
    {
        // The card's position in m_TipsObj is used as its position in lastRewards, so the two
        // lists must share an order.
        int index = -1;
        foreach (GameObject obj in ShopPanel.instance.m_TipsObj)
        {
            if (gameObject == obj)
            {
                index = ShopPanel.instance.m_TipsObj.IndexOf(obj);
            }
        }

        ItemData itemD = DataTables.GetItemData(ShopPanel.instance.lastRewards[index]);

        if (itemD == null)
        {
            return;
        }

    }

    public void initMoveComplete()
    {
        GetComponent<GameObjectFloat>().move();
    }
    public void flip()
    {
        TutorialManager.finishStep((int)TutorialManager.TASStep.FinishOpenBox_2, true);
        TutorialManager.finishStep((int)TutorialManager.TASStep.FinishCounterBox_2, true);
        flipped = true;
        TipsClick();
    }

    public delegate void MaterialEvent(Material mat);
    public event MaterialEvent PerformOnce;
    public event MaterialEvent PerformEachFrame;

    public void showSelected()
    {
        selectedGlow.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        selectedGlow.gameObject.GetComponent<TweenAlpha>().Play();
    }

    /// <summary>
    /// Timing: the glow plays for 0.5 s, the card's own alpha tween is then enabled, and the card
    /// is destroyed 0.6 s later, about 1.1 s in total.
    /// </summary>
    IEnumerator _fade()
    {
        fadeGlow.enabled = true;
        TweenAlpha ta = fadeGlow.gameObject.GetComponent<TweenAlpha>();
        ta.duration = 0.5f;
        ta.ResetToBeginning();
        ta.Play();
        yield return new WaitForSeconds(0.5f);
        GetComponent<TweenAlpha>().enabled = true;
        yield return new WaitForSeconds(0.6f);
        Destroy(gameObject);
    }

    public void fade()
    {
        StartCoroutine(_fade());
    }

    public void OnRender(Material mat)
    {
        if (PerformOnce != null)
        {
            PerformOnce(mat);
            // Clearing the event after invoking it means each subscription runs once, on the next
            // render.
            PerformOnce = null;
        }

        if (PerformEachFrame != null)
        {
            PerformEachFrame(mat);
        }
    }

    void Start()
    {
        selectedGlow.onRender = OnRender;
    }
}
