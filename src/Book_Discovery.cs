/*
 * Backs the discovery book page: entering it sends a discovery-info request packet, and Start
 * fills the labels.
 */
using UnityEngine;

public class Book_Discovery : PageBase
{
    public UILabel m_Label_Title;
    public UILabel m_Label_Description;
    public UILabel m_Label_enter;
    public UILabel m_ToBeContinuedLabel;

    /// <summary>
    /// Only sends the request. No page or scene change happens here.
    /// </summary>
    public void enterDiscovery()
    {
        CXGetDiscoveryInfo packet = new CXGetDiscoveryInfo();
        packet.SetHeaderData();
        ClientDataManager.SendGamePacket(packet);
    }

    void Start()
    {
        PageInit();
        m_Label_Title.text = Global.GetErrorString("28141");
        m_Label_Description.text = Global.GetErrorString("28142");
        m_Label_enter.text = Global.GetErrorString("28143");
        m_ToBeContinuedLabel.text = Global.GetErrorString("28144");
    }
}
