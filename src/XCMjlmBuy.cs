/*
 * Handles the server's reply to a purchase. Recv reads a result code, a purchase type and a
 * number, then updates the open UI at once, so Execute only delegates to it. On success the type
 * picks which screens and cached data to refresh, and then equipment, role and top-icon views are
 * refreshed whatever the type. Result 1 shows a failure text, 2 refreshes the recharge view and
 * closes the message box, and 3 shows either a VIP prompt or a plain message box, depending on
 * UIGlobal.VipRefreshCount.
 */
using UnityEngine;

public class XCMjlmBuy : UnityNetwork.MessageStruct
{
    public int Result;
    public int TypeID;
    /// <summary>
    /// BuyNum's meaning depends on TypeID: type 3 uses it as an instance key, while types 4 and 5
    /// pass it on as a number to a text or to panels.
    /// </summary>
    public int BuyNum;

    public override void Recv(byte[] bytes, uint offset)
    {
        uint iRecv = (uint)offset;
        uint addLen = 0;

        ReadInt(bytes, iRecv, ref Result, out addLen);
        iRecv += addLen;

        ReadInt(bytes, iRecv, ref TypeID, out addLen);
        iRecv += addLen;

        ReadInt(bytes, iRecv, ref BuyNum, out addLen);
        iRecv += addLen;

        if (Result == 0)//成功
        {
            // The open message box is refreshed and its OK button re-enabled before any
            // type-specific handling.
            if (MsgBox.Active)
            {
                MsgBox.Active.UpdateUI();
                MsgBox.Active.OK.GetComponent<UIButton>().isEnabled = true;
            }

            if (TypeID == 1)//体力
            {
                TextLabel.Active.getTextLabel("272600");
                if (Sweep.Active != null)
                {
                    Sweep.Active.RefreshTili();
                }
                if (Trial.Active)
                {
                    Trial.Active.RefreshTili();
                    Trial.Active.AddTrialTIli();
                }
				if (Challenge.Active)
				{
					Challenge.Active.AddChallengeTili();
					Challenge.Active.RefreshTili();
				}
                if (UIMainCity.Active)
                {
                    UIMainCity.Active.AddStaminuaButton();
                }
                Debug.Log("E_MJLM_BUY_ERR_TILITIMES");
            }
            else if (TypeID == 2)//耐力
            {
                if (UIDiscovery.Active)
                {
                    UIDiscovery.Active.AddStaminaMsgBox();
                }
                TextLabel.Active.getTextLabel("272601");
            }
            else if (TypeID == 3)//副本
            {
                // Type 3 edits the cached instance record directly, setting today's used count to
                // 0 and adding one bought time, so the panels refreshed next read the new counts.
                ClientDefine.S_Instance inst = ClientDataManager.CurrNewPlayerData.GetInstance(BuyNum);
                inst.m_todayTimes = 0;
                inst.m_todayBuyTimes++;

                if (Book_Dungeon.Active != null)
                {
                    Book_Dungeon.Active.OnlyRefreshInstanceData();
                }
                
                if (UIInstanceItemDrop.Active != null)
                {
                    UIInstanceItemDrop.Active.RefreshCellData();
                }

                if (MsgBox.Active != null)
                {
                    MsgBox.Active.CloseOKClick();
                }
            }
            else if (TypeID == 4)//训练场
            {
                // BuyNum is formatted into the error-string template; for example, BuyNum 3 fills
                // the template's first placeholder with "3".
                TextLabel.Active.SetTextLabel(string.Format(Global.GetErrorString("2000009"), BuyNum.ToString()));
            }
            else if (TypeID == 5) //竞技场和试炼场刷新次数
            {
                // RefreshTimes receives BuyNum on each open panel before AddTimes runs on either
                // one.
                if (Trial.Active)
                {
                    Trial.Active.RefreshTimes(BuyNum);  //刷新次数
                }
				if (Challenge.Active)
				{
					Challenge.Active.RefreshTimes(BuyNum);
				}
                if (Trial.Active)
                {
                    Trial.Active.AddTimes();
                }
				if (Challenge.Active)
				{
					Challenge.Active.AddTimes();
				}
            }
            else if (TypeID == 12)     //主线购买三星 每日挑战次数
            {
                if (WarExpedition.Active != null)
                {
                    WarExpedition.Active.UpdateAbleTimes();
                }

                if (MsgBox.Active != null)
                {
                    MsgBox.Active.CloseOKClick();
                }
            }
           
            // These refreshes run after every successful purchase, including types that have no
            // branch above.
            if (NewEquipEnchant.Instance != null)
            {
                NewEquipEnchant.Instance.RefreshCostGold();
            }
            if(RoleInfo.Active != null)
            {
                RoleInfo.Active.CanShowRedPoint();
                RoleInfo.Active.EquipRedPoint();
            }
            
            //刷新主界面上的竞技场
            int n = ClientDataManager.CurrNewPlayerData.myEffectslist.Count;
            for(int i=0;i<n;++i)
            {
                if ( ClientDataManager.CurrNewPlayerData.myEffectslist[i] == null )
                {
                    continue;
                }
                TopIconScaleNew tis = ClientDataManager.CurrNewPlayerData.myEffectslist[i].GetComponent<TopIconScaleNew>();
                if ( tis != null )
                {
                    if ( tis.m_FuntionType == TopIconScaleNew.ActorFuntion.Trial )
                    {
                        tis.NewrecalculateTopIcon();
                        break;
                    }
                }
            }
            
            Debug.Log("E_MJLM_BUY_ERR_SUCCESS");
        }
        else if (Result == 1)//失败
        {
            TextLabel.Active.getTextLabel("27261");
            Debug.Log("E_MJLM_BUY_ERR_FAILED");
        }
        else if (Result == 2)//钻石不足
        {
            // Refreshes the recharge view first, then closes any open message box.
            GoRecharge.Active.RefreshUI();
            if (MsgBox.Active != null)
            {
                MsgBox.Active.CloseOKClick();
            }
            Debug.Log("E_MJLM_BUY_ERR_DIAMOND");
        }
        else if (Result == 3)//限制
        {
            // Only type 1 logs here; types 2 and 3 do nothing before the shared prompt below.
            if (TypeID == 1)//体术
            {
                Debug.Log("E_MJLM_BUY_ERR_TILITIMES");
            }
            else if (TypeID == 2)//耐力
            {
            }
            else if (TypeID == 3)//副本
            {
            }
            // TypeID is cast straight to MsgBox.BuyType, so that enum's values must match the
            // server's type numbers. A true result shows the VIP prompt; false shows a message box
            // of type CloseUI.
            if (UIGlobal.VipRefreshCount((MsgBox.BuyType)TypeID))
            {
                MsgBox.Active.VipShow("27263", MsgBox.MsgBoxType.Vip);
            }
            else
            {
                MsgBox.Active.getMsgBox("1000009", MsgBox.MsgBoxType.CloseUI);
            }
        }
    }

    public override void Execute(byte[] bytes, uint offset)
    {
        Recv(bytes, offset);
    }
    // 获得类对象采用RegistMessage方法 
    public static UnityNetwork.MessageStruct Clone()
    {
        return new XCMjlmBuy();
    }
}
