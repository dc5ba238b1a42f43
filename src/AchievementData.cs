using UnityEngine;

public class AchievementData  {

    public int m_ID;			//编号
	public string m_Note;			//备注
	public string m_Icon;			//图标
	/// <summary>
	/// Name and explanation are int ids, unlike the string icon.
	/// </summary>
	public int m_Name;			//名称
	public int m_Explain;//说明
	public int m_Type;//成就类型
	public int m_ActivateType;//激活类型
	public string m_Activate;//激活参数
	public int m_TargetType;//目标类型
	public string m_Target;//目标参数
	public int m_Refresh;//刷新类型
	/// <summary>
	/// Three fixed reward slots; each type pairs with the count below it.
	/// </summary>
	public int m_Reward1;//奖励类型1
	public int m_Number1;//奖励数量1
	public int m_Reward2;//奖励类型2
	public int m_Number2;//奖励数量2
	public int m_Reward3;//奖励类型3
	public int m_Number3;//奖励数量3
	public int m_Double;//奖励翻倍
	public int m_GotoUI;//前往UI

}
