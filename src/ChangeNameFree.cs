/*
 * Variant of the name popup for setting a first name: closing is disabled, the name is sent with
 * name type 1, and the dice button picks a normal or special random name depending on how long ago
 * OnPress was last called.
 */
using UnityEngine;
using System.Text;
using FenriVio;

public class ChangeNameFree : ChangeName
{
    private float timestamp;

    protected override void Close(GameObject obj)
    {/* do nothing. can not close */}

    public void OnPress()
    {
        timestamp = Time.timeSinceLevelLoad;
    }

    protected override void ShaiZiBtnClick(GameObject Btn)
    {
        // For example, pressed at 5 s and clicked at 7 s gives 2 s and a normal name; a gap of 10
        // s or more gives a special name.
        if (Time.timeSinceLevelLoad - timestamp < 10) base.ShaiZiBtnClick(Btn);
        else setRandomName(true);
    }    
    protected override void ChangeNameBtnClick(GameObject obj)
    {
        if (nameInput.value.Length <= 0)
        {
            Debug.Log("name too short");
            TextLabel.Active.SetTextLabel(Global.GetErrorString("set_name_too_short"));
            return;
        }

        // Sets the flag on the shared Active instance, which need not be this object.
        ChangeName.Active.m_FirstCreateName = true;
        CXMjlmChangeTeamName packet = new CXMjlmChangeTeamName();
        packet.TeamName = Encoding.UTF8.GetBytes(nameInput.value+"\0");
        packet.m_ChangeTeamNameSize = (byte)Encoding.UTF8.GetBytes(nameInput.value + "\0").Length;
        packet.m_NameType = 1;
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    private void Start()
    {        
        UIEventListener.Get(MainObj).onClick = Close;
        UIEventListener.Get(CloseBtn).onClick = Close;
        UIEventListener.Get(ChangeNameBtn).onClick = ChangeNameBtnClick;

        // On this platform the dice button is hidden and no initial random name is filled in.
        if (FenriVio.SDK.current.type == FenriVio.SDK.Platform.BelviVio)
        {
            ShaiZiBtn.SetActive(false);
        }
        else
        {
            UIEventListener.Get(ShaiZiBtn).onClick = ShaiZiBtnClick;
            setRandomName();
        }
        
        NameLabel.text = Global.GetErrorString("28458");

        m_Title.text = Global.GetErrorString("28457");
        m_ButtonLabel.text = Global.GetErrorString("28070");
    }

    private void Update()
    {
    }
}
