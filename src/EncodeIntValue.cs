/*
 * Keeps an int stored in shifted form: the field holds the value plus or minus Global.UnCheatCode,
 * and Code records which way it was shifted. The IntValue getter undoes the shift through
 * DecodeInt.
 */
using UnityEngine;

public class EncodeIntValue {

    private int m_intValue;
    private int Code = Global.CHEAT_CODE_NONE;

    /// <summary>
    /// Leaves m_intValue at zero and Code at CHEAT_CODE_NONE, so IntValue reads zero.
    /// </summary>
    public EncodeIntValue()
    {
    }

    public EncodeIntValue(int val)
    {
        m_intValue = val + Global.UnCheatCode;
        Code = Global.CHEAT_CODE_LEFT;
    }
    
    public int IntValue
    {
        get
        {
            return DecodeInt(m_intValue, Code);
        }

        set
        {
            m_intValue = EncodeInt(value, ref Code);
        }
    }
    
    public static int EncodeInt(int num, ref int cheatCode)
    {
    
        // Random.Range with int arguments excludes the upper bound, so transId is 0 to 9 and each
        // direction is chosen half the time.
        int transId = Random.Range(0, 10);
        
        if (transId < 5)
        {
            cheatCode = Global.CHEAT_CODE_LEFT;
            return num + Global.UnCheatCode;     
        }
        else
        {
            cheatCode = Global.CHEAT_CODE_RIGHT;
            return num - Global.UnCheatCode;     
        }
    }
    
    public static int DecodeInt(int num, int cheatCode)
    {
        // A code matching neither constant, such as CHEAT_CODE_NONE, returns num unchanged.
        if (cheatCode == Global.CHEAT_CODE_LEFT)
        {
            num -= Global.UnCheatCode;
        }
        else if (cheatCode == Global.CHEAT_CODE_RIGHT)
        {
            num += Global.UnCheatCode;
        }   
        return num;
    }
}
