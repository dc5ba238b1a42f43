/*
 * Runs the blessing panel: it shows five buff choices from the shared m_nBuff, grays those listed
 * in m_nUsedBuff, and lets the player pick one to replace the current buff. Show must run each
 * time the panel opens; it sets the shaders, picks a default selection and refreshes the
 * highlight. The use button opens a confirmation box only when something is selected, and UseBuff
 * sends the old and new buff ids to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WarExpeditionBless : MonoBehaviour {

	public GameObject m_CloseButton;
    public GameObject m_UseButton;
    /// <summary>
    /// Button names "Buff1" to "Buff5" are parsed into 0-based indexes into m_nBuff.
    /// </summary>
    public List<GameObject> m_BuffButtons;

    /// <summary>
    /// 0-based index into m_nBuff, or -1 when nothing is selected.
    /// </summary>
    private int m_currentSelect = 0;

    public UILabel m_Content;
    public UILabel m_BuffName;

    public UILabel m_InfoLabel;
    public UILabel m_UseLabel;

    public static WarExpeditionBless Active = null;

    void Awake()
    {
        if (Active == null)
            Active = this;

        UIEventListener.Get(m_CloseButton.gameObject).onClick = ClickCloseButton;

        UIEventListener.Get(m_UseButton.gameObject).onClick = ClickUseButton;

        for (int i = 0; i < m_BuffButtons.Count; ++i)
        {
            UIEventListener.Get(m_BuffButtons[i]).onClick = ClickBuffButton;
        }

        if( m_InfoLabel!= null)
        {
            m_InfoLabel.text = Global.GetErrorString("28534");
        }
        if( m_UseLabel!= null)
        {
            m_UseLabel.text = Global.GetErrorString("28535");
        }
    }

    // Use this for initialization
    void Start () {
	
	}

    /// <summary>
    /// Scans the whole used list and returns true if any entry equals buffId; an empty list gives
    /// false.
    /// </summary>
    private bool isBuffUse(int buffId)
    {
        var isUsed = false;

        var buffs = WarExpedition.m_WarExpeditionInfo.m_nUsedBuff;

        for (int i = 0; i < buffs.Count;i++)
        {
            var buff = buffs[i];

            if(buff == buffId)
            {
                isUsed = true;
            }
        }

        return isUsed;
    }

	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Reads the first five buffs and buttons, so both lists need at least five entries.
    /// </summary>
    public void Show()
    {
        var buffs = WarExpedition.m_WarExpeditionInfo.m_nBuff;

        for(int i = 0;i < 5; i++)
        {
            var obj = m_BuffButtons[i];

            var buffId = buffs[i];

            var background = obj.transform.Find("Background").GetComponent<UITexture>();

            if (isBuffUse(buffId))
            {
                background.shader = Shader.Find("Unlit/Transparent Grayed");
            }
            else
            {
                background.shader = Shader.Find("Unlit/Transparent Colored");
            }
            
        }

        // Selection rule: the slot holding the current buff, or else the first unused slot, or
        // else -1. For buffs [11,12,13,14,15] with current buff 0 and used {11,12}, slot 2 is
        // chosen; if the current buff appears twice, the last match wins.
        m_currentSelect = -1;

        var curBuff = WarExpedition.m_WarExpeditionInfo.m_nCurBuff[0];

        for(int i= 0;i < 5;i++)
        {
            var buff = buffs[i];

            if(curBuff == buff)
            {
                m_currentSelect = i;
            }
        }

        if( m_currentSelect == -1)
        {
            for (int i = 0; i < 5; i++)
            {
                var buff = buffs[i];

                if (isBuffUse(buff))
                {

                }
                else
                {
                    m_currentSelect = i;
                    break;
                }
            }
        }

        highLightButton();
    }

	public void ClickCloseButton (GameObject btn)
	{
        if (WarExpedition.Active != null)
        {
            WarExpedition.Active.HideBlessPanel();
        }
	}

    public void ClickUseButton(GameObject btn)
    {
        // With nothing selected the confirmation box is not shown.
        if( m_currentSelect == -1)
        {
            return;
        }

        MsgBox.Active.SetMsgBox(Global.GetErrorString("28481"),MsgBox.MsgBoxType.WarExpeditionBless);
    }

    /// <summary>
    /// Sends the current buff (0 when none) as OldBuff and the selected buff as NewBuff;
    /// m_currentSelect must not be -1, or the index lookup throws.
    /// </summary>
    public void UseBuff()
    {
        var buffs = WarExpedition.m_WarExpeditionInfo.m_nBuff;

        var info = new CXMjlmUseExpeditionBuff();

        info.OldBuff = WarExpedition.m_WarExpeditionInfo.m_nCurBuff[0];
        info.NewBuff = buffs[m_currentSelect];
        info.SetHeaderData();

        ClientDataManager.SendGamePacket(info);
    }

    public void ClickBuffButton(GameObject btn)
    {
        // "Buff3" gives index 2; a used buff cannot be selected and shows a message instead.
        var index = int.Parse(btn.name.Replace("Buff", string.Empty)) - 1;

        var buffId = WarExpedition.m_WarExpeditionInfo.m_nBuff[index];

        if (!isBuffUse(buffId))
        {
            m_currentSelect = index;
            highLightButton();
        }
        else
        {
            TextLabel.Active.getTextLabel("28480");
        }
    }

    /// <summary>
    /// Loops over m_nBuff.Count rather than five, so m_BuffButtons must be at least as long. The
    /// selected slot gets the "_selected" texture and its light turned on.
    /// </summary>
    private void highLightButton()
    {
        for (int i = 0;i < WarExpedition.m_WarExpeditionInfo.m_nBuff.Count;i++)
        {
            var light = m_BuffButtons[i].transform.Find("Light").GetComponent<UISprite>();
            var background = m_BuffButtons[i].transform.Find("Background").GetComponent<UITexture>();

            var id = WarExpedition.m_WarExpeditionInfo.m_nBuff[i];

            var data = DataTables.GetBlessingBuffData(id);

            if (i == m_currentSelect)
            {   
                background.mainTexture = Resources.Load("UI/UITexture/Other/BlessingRune" + data.m_Icon + "_selected", typeof(Texture)) as Texture;

                light.gameObject.SetActive(true);
            }
            else
            {
                background.mainTexture = Resources.Load("UI/UITexture/Other/BlessingRune" + data.m_Icon, typeof(Texture)) as Texture;

                light.gameObject.SetActive(false);
            }
        }

        // The name and description labels always follow the current selection.
        if (m_currentSelect != -1)
        {
            var id = WarExpedition.m_WarExpeditionInfo.m_nBuff[m_currentSelect];

            var data = DataTables.GetBlessingBuffData(id);
            m_Content.text = Global.GetString(data.m_Describe);
            m_BuffName.text = Global.GetString(data.m_Name);
            m_Content.gameObject.SetActive(true);
            m_BuffName.gameObject.SetActive(true);
        }
        else
        {
            // These labels are hidden here and shown again once a slot is selected.
            m_Content.gameObject.SetActive(false);
            m_BuffName.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts a looping, local-space iTween rotation that lasts 10 seconds, begins after a
    /// 0.1-second delay, and uses ease-in-out-expo easing.
    /// </summary>
    private void rotate(GameObject obj)
    {
        Hashtable ht = new Hashtable();
        ht.Add("rotation", new Vector3(1, 100, 1));
        ht.Add("x",100);
        ht.Add("y",1);
        ht.Add("z",1);
        ht.Add("islocal",true);
        ht.Add("time",10f);
        ht.Add("delay",.1f);
        ht.Add("easeType", iTween.EaseType.easeInOutExpo);
        ht.Add("loopType", iTween.LoopType.loop);
        iTween.RotateTo(obj, ht);
    }
}
