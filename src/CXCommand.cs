/*
 * Builds request message 1094: a size byte from m_CommandSize, then the command string when the
 * size is above zero. Writing the body also has a UI side effect.
 */
using UnityEngine;
using UnityNetwork;

public class CXCommand : MessageStruct
{
	public string m_Command;
	public byte m_CommandSize;

	public CXCommand()
	{
        
	}

	public override void SetHeaderData()
	{
        m_Msgid = 1094;
	}

	public override uint Send(byte[] bytes, uint offset)
	{
        uint pos = 0;
        uint bodySize = offset;

        WriteByte(bytes, bodySize, m_CommandSize, out pos);
        bodySize += pos;
        if (m_CommandSize > 0)
        {
            WriteString(bytes, bodySize, m_Command, out pos);
            bodySize += pos;
        }

        // This runs on every call to Send, and only when a UIMainCity is active.
        if (UIMainCity.Active != null)
        {
            UIMainCity.Active.CheckGemRed();
        }
        return bodySize;
	}
}
