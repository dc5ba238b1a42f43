/*
 * Popup for renaming the team: a typed name is sent to the server as UTF-8 text, and a dice button
 * fills the input with a random name. Close and CloseUI play the scale tween backwards and start a
 * 0.3 second countdown, and Update hides MainObj when it ends. Close, ChangeNameBtnClick and
 * ShaiZiBtnClick are virtual so a subclass can replace them.
 */
using System.Text;
using UnityEngine;
using FenriVio;

public class ChangeName : MonoBehaviour
{
    public GameObject MainObj;
    public TweenPosition tween;

    private float m_ChangeNameTime = 0.3f;
    private bool CanChangeNameInfo = false;

    public GameObject ChangeNameBtn;
    public UILabel NameLabel;
    public GameObject CloseBtn;
    public GameObject ShaiZiBtn;
    public TweenScale MainScale;
    public UIInput nameInput;
    public bool m_FirstCreateName;
    public UILabel m_CostZuanShi;
    public UILabel m_Title;
    public UILabel m_ButtonLabel;
    /// <summary>
    /// Only the first instance to wake becomes Active; later ones leave it unchanged.
    /// </summary>
    public static ChangeName Active = null;
    
    private void Awake()
    {
        if (Active == null)
        {
            Active = this;
        }
    }

    void Start()
    {
        UIEventListener.Get(MainObj).onClick = Close;
        UIEventListener.Get(CloseBtn).onClick = Close;
        UIEventListener.Get(ChangeNameBtn).onClick = ChangeNameBtnClick;
        UIEventListener.Get(ShaiZiBtn).onClick = ShaiZiBtnClick;

        m_Title.text = Global.GetErrorString("28173");
        m_ButtonLabel.text = Global.GetErrorString("28168");
    }

    void Update()
    {
        if (CanChangeNameInfo)
        {
            if (m_ChangeNameTime > 0)
            {
                m_ChangeNameTime -= Time.deltaTime;
            }
            else
            {                
                CanChangeNameInfo = false;
                m_ChangeNameTime = 0;
                MainObj.SetActive(false);
            }
        }
    }

    protected virtual void Close(GameObject obj)
    {        
        TweenScale tweenScale = MainScale.GetComponent<TweenScale>();
        tweenScale.enabled = true;
        tweenScale.PlayReverse();
        CanChangeNameInfo = true;
        m_ChangeNameTime = 0.3f;
    }

    /// <summary>
    /// Public entry that runs the same closing sequence as Close without needing a clicked object.
    /// </summary>
    public void CloseUI()
    {        
        TweenScale tweenScale = MainScale.GetComponent<TweenScale>();
        tweenScale.enabled = true;
        tweenScale.PlayReverse();
        CanChangeNameInfo = true;
        m_ChangeNameTime = 0.3f;
    }

    protected virtual void ChangeNameBtnClick(GameObject obj)
    {
        if (nameInput.value.Length > 0)
        {
            CXMjlmChangeTeamName ChangeTeamNNetPacket = new CXMjlmChangeTeamName();
            // A terminating zero byte is appended, so Ann becomes 4 bytes, and that length goes
            // into the size field. The byte cast keeps only the low 8 bits, so a 300-byte name
            // would be sent with size 44.
            ChangeTeamNNetPacket.TeamName = Encoding.UTF8.GetBytes(nameInput.value + "\0");
            ChangeTeamNNetPacket.m_ChangeTeamNameSize = (byte)ChangeTeamNNetPacket.TeamName.Length;
            ChangeTeamNNetPacket.m_NameType = 0;
            ChangeTeamNNetPacket.SetHeaderData();
            ClientDataManager.SendGamePacket(ChangeTeamNNetPacket);
        }
        else
        {
            // An empty input sends nothing and shows the message for key 2000006 instead.
            TextLabel.Active.getTextLabel("2000006");
        }
    }

    protected virtual void ShaiZiBtnClick(GameObject Btn)
    {
        setRandomName(false);
    }

    public void setRandomName(bool special = false)
    {
        // auto set name
        if (special) nameInput.value = RandomName.get(true);
        else nameInput.value = RandomName.get(false);
    }
}
