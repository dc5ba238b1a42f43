/*
 * Reads the short result of an expedition end request. Recv shows a text notice for codes 1 to 7,
 * using the same label keys as the box and start replies. Code 0 and other codes show nothing, and
 * Execute adds no handling beyond calling Recv.
 */
using System;
using UnityEngine;
using UnityNetwork;

public class XCMjlmExpeditionEnd : MessageStruct
{
    public Int16 Result;

    public SocialDelegation.SocialDelegateResult m_resultData = null;

    public XCMjlmExpeditionEnd()
    {
    
    }


    public override void Recv(byte[] bytes, UInt32 offset)
    {
		
		UInt32 curPos = offset;
		UInt32 dataSize = 0;
		
		
		// Only the result is read in this message's parse.
		ReadShort(bytes, curPos, ref Result, out dataSize);
		curPos += dataSize;
        if (Result == 0)
        {
        }
		else if (Result == 1)
        {
            TextLabel.Active.getTextLabel ("28461");
        }
        else if (Result == 2)
        {
            TextLabel.Active.getTextLabel ("28462");
        }
        else if (Result == 3)
        {
            TextLabel.Active.getTextLabel ("28463");
        }
        else if (Result == 4)
        {
            TextLabel.Active.getTextLabel ("28464");
        }
        else if (Result == 5)
        {
            TextLabel.Active.getTextLabel ("28465");
        }
        else if (Result == 6)
        {
            TextLabel.Active.getTextLabel ("28466");
        }
        else if (Result == 7)
        {
            TextLabel.Active.getTextLabel ("28467");
        }
    }

    public override void Execute(byte[] bytes, UInt32 offset)
    {
        Recv(bytes, offset);
        if (Result == 0)
        {   
        }
    }

    public static MessageStruct Clone()
    {
		return new XCMjlmExpeditionEnd ();
    }
}
