using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Only the Obscured fields resist tampering; the plain int, float and string fields do not.
/// </summary>
public class BufferData {


    public ObscuredInt m_ID;

    public int m_Type;              //buff类型 1状态 2开关 3改变技能的 5魔法护盾吸收伤害
    public float m_Time;			//buff持续时间

    public ObscuredInt m_OtCount;
    public int m_SubType; 		//1.BUFF 2.DEBUFF 3.状态
    public ObscuredInt m_buffGroupId;        //buff组id 新增的时候 如果组id相同 替换上一个.
    public ObscuredInt m_Priority;           //优先级
    public ObscuredInt m_destroyType;          // 1:对自己 2：对目标
    public ObscuredInt m_LoopEffectId1;
    public ObscuredInt m_LoopEffectId2;
    public ObscuredInt m_BuffAddSuceefullEffect;
    public ObscuredInt m_BuffDestroySuceefullEffect;
    public ObscuredInt m_DOTEffect;
    public ObscuredString m_NodeName;       //节点名称
    public int m_BuffEffectType;    //BUFF效果类型 0：叠加 ，1：时间累加， 2：通用有上限叠加，3：通用无上限叠加
    public string m_Param1;           //通用参数1
    public string m_Param2;           //通用参数2
    public string m_Param3;           //通用参数3

    /// <summary>
    /// Stored as an int flag rather than a bool.
    /// </summary>
    public ObscuredInt m_ActiveIfDead;   //死亡是否触发或者消失

}
