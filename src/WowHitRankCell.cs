/*
 * Fills one row of the boss damage ranking with rank, role name and damage. Any label left
 * unassigned is skipped.
 */
using UnityEngine;
using static ClientDefine;

public class WowHitRankCell : MonoBehaviour {

	public UILabel m_Rank;

	public UILabel m_RoleName;

	public UILabel m_HitValue;

	public void Show(ServerBossCharts _rankInfo)
	{
		int _rankNum = _rankInfo.m_nRanking;
		if (m_Rank != null) 
		{
			m_Rank.text = _rankNum.ToString();
			// The gradient is applied only to ranks 3 and below. Example: rank 3 is on and rank 4
			// is off.
			m_Rank.applyGradient = _rankNum > 3 ? false : true;
		}
		if (m_RoleName != null) 
		{
			m_RoleName.text = _rankInfo.m_name;
		}
		if (m_HitValue != null) 
		{
			m_HitValue.text = _rankInfo.m_nDamage.ToString();
		}
	}
}
