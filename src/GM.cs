/*
 * Debug panel that turns button clicks into server text commands. Each listed button's GameObject
 * name is parsed as an integer and cast to GMTYPE. The matching case builds one or more CXCommand
 * messages, sets the size and header, and sends each one through ClientDataManager.SendGamePacket.
 * The value None, or a number that matches no case, sends nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class GM : MonoBehaviour
{
    /// <summary>
    /// Each button must be named with the integer of a GMTYPE value, for example "3" for JiNengShu.
    /// </summary>
    public List<GameObject> m_ButtonList = new List<GameObject>();

    void Start()
    {
        foreach (GameObject item in m_ButtonList)
        {
            UIEventListener.Get(item).onClick = GMBtnClick;
        }
    }   
	void Update ()
	{
	
	}

    /// <summary>
    /// Numbering starts at None = 0, so TeamExp is 1 and FuWen is 8.
    /// </summary>
    enum GMTYPE
    {
        None=0,
        TeamExp,
        RoleExp,
        JiNengShu,
        ZuanShi,
        Gold,
        FuBenJinDu,
        HuiZhang,
        FuWen
    }

    void GMBtnClick(GameObject Btn)
    {
        // A name that is not numeric makes int.Parse throw before any command is sent.
        int btnId = int.Parse(Btn.name);
        switch ((GMTYPE)btnId)
        {
            case GMTYPE.TeamExp:
                {
                    CXCommand msg = new CXCommand();
                    msg.m_Command = "additem = 805=9999";
                    // The length is cast to byte, so a command longer than 255 characters would
                    // wrap. The commands here are much shorter.
                    msg.m_CommandSize = (byte)msg.m_Command.Length;
                    // SetHeaderData is called after the fields are filled and before sending, in
                    // every case.
                    msg.SetHeaderData();
                    ClientDataManager.SendGamePacket(msg);
                }
                break;
            case GMTYPE.RoleExp:
                {
                    CXCommand msg = new CXCommand();
                    msg.m_Command = "additem = 844=999";
                    msg.m_CommandSize = (byte)msg.m_Command.Length;
                    msg.SetHeaderData();
                    ClientDataManager.SendGamePacket(msg);
                }
                break;
            case GMTYPE.JiNengShu:
                {
                    CXCommand msg = new CXCommand();
                    msg.m_Command = "additem = 832=999";
                    msg.m_CommandSize = (byte)msg.m_Command.Length;
                    msg.SetHeaderData();
                    ClientDataManager.SendGamePacket(msg);
                }
                break;
            case GMTYPE.ZuanShi:
                {
                    CXCommand msg = new CXCommand();
                    msg.m_Command = "additem = 802=99999";
                    msg.m_CommandSize = (byte)msg.m_Command.Length;
                    msg.SetHeaderData();
                    ClientDataManager.SendGamePacket(msg);
                }
                break;
            case GMTYPE.Gold:
                {
                    CXCommand msg = new CXCommand();
                    msg.m_Command = "additem = 801=9999999";
                    msg.m_CommandSize = (byte)msg.m_Command.Length;
                    msg.SetHeaderData();
                    ClientDataManager.SendGamePacket(msg);
                }
                break;
            case GMTYPE.FuBenJinDu:
                {
                    CXCommand msg = new CXCommand();
                    msg.m_Command = "openinstance = 2011";
                    msg.m_CommandSize = (byte)msg.m_Command.Length;
                    msg.SetHeaderData();
                    ClientDataManager.SendGamePacket(msg);
                }
                break;
            case GMTYPE.HuiZhang:
                {
                    // Sends three separate packets, one each for IDs 781, 782 and 783.
                    for (int i = 781; i < 784; i++)
                    {
                        CXCommand msg = new CXCommand();
                        msg.m_Command = "additem = " + i.ToString() + "=999";
                        msg.m_CommandSize = (byte)msg.m_Command.Length;
                        msg.SetHeaderData();
                        ClientDataManager.SendGamePacket(msg);
                    }
                }
                break;
            case GMTYPE.FuWen:
                {
                    // The range 401 to 458 sends 58 packets, one per ID, in a single click.
                    for (int i = 401; i < 459; i++)
                    {
                        CXCommand msg = new CXCommand();
                        string str = string.Empty;
                        str += "additem = ";
                        str += i.ToString();
                        str += "=999";
                        msg.m_Command = str;
                        msg.m_CommandSize = (byte)msg.m_Command.Length;
                        msg.SetHeaderData();
                        ClientDataManager.SendGamePacket(msg);                        
                    }
                }
                break;
        }
    }
}
