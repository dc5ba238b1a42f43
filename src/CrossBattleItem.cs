/*
 * Fills one battle-record row of a Unity UI: win or loss corner, a time, left and right role
 * levels and portraits, attack or defense sign, enemy name, a battle number and a signed change
 * value. Callers pass values in a fixed order to SetInfo, which hands each one to a private
 * property whose setter updates its widget and skips any widget left unassigned. Start sets the
 * fixed captions. Order matters: Home's setter calls SetResUI, which reads WinOrLose and
 * UpDownVal, and each portrait setter reads the matching level, so those values must be set first.
 */
using UnityEngine;

public class CrossBattleItem : MonoBehaviour
{
	public UILabel m_upDownVal;
	public UILabel m_changeTime;
	public UILabel m_roleLvL;
	public UILabel m_roleLvR;
	public UILabel m_enemyName;
	public UILabel m_battle;
	public UILabel m_homeDesc;
	
	public UITexture m_roleHeadIconL;
	public UITexture m_roleHeadIconR;
	public UISprite m_resultSign;
	public UISprite m_arrowSign;
	public UISprite m_homeSign;

	public UILabel m_BattleDesc;
	public UILabel m_changeDesc;
	public UILabel m_SuccessRes;
	public UILabel m_FailRes;

	/// <summary>
	/// Starts at 0, so until a result is given SetResUI takes the loss branches.
	/// </summary>
	private int m_winOrLose = 0;
	private int _updownVal;
	private int m_RoleLevelL;
	private int iHome;
	private int m_RoleLevelR;

	// Use this for initialization
	void Start ()
	{
		// Only caption text is set here; whether m_changeDesc, m_SuccessRes and m_FailRes are
		// shown is decided later by the WinOrLose setter and SetResUI.
		if(m_BattleDesc != null)
		{
			m_BattleDesc.text = Global.GetErrorString("28100");
		}
		if(m_changeDesc != null)
		{
			m_changeDesc.text = Global.GetErrorString("28726");
		}
		if(m_SuccessRes != null)
		{
			m_SuccessRes.text = Global.GetErrorString("3000096");
		}
		if(m_FailRes != null)
		{
			m_FailRes.text = Global.GetErrorString("3000097");
		}
	}

	/// <summary>
	/// Only 1 (win) and 0 (loss) touch widgets; any other value is stored but leaves the corner
	/// sprite and both result captions unchanged.
	/// </summary>
	private int WinOrLose
	{
		get{ return m_winOrLose;}
		set{
			m_winOrLose = value;
			if(1 == m_winOrLose)
			{
				if(m_resultSign != null)
				{
					m_resultSign.spriteName = "WinCorner";
				}

				if(m_SuccessRes != null)
				{
					m_SuccessRes.enabled = true;
				}

				if(m_FailRes != null)
				{
					m_FailRes.enabled = false;
				}
			}
			else if(0 == m_winOrLose)
			{
				if(m_resultSign != null)
				{
					m_resultSign.spriteName = "FailCorner";
				}
				if(m_FailRes != null)
				{
					m_FailRes.enabled = true;
				}
				
				if(m_SuccessRes != null)
				{
					m_SuccessRes.enabled = false;
				}
			}
		}
	}

	private int ChangeTime
	{
		set
		{
			int iTime = value;
			if(m_changeTime != null)
			{
				m_changeTime.text = UIGlobal.CaculateTimeDelay(iTime);
			}
		}
	}

	/// <summary>
	/// Plain storage with no redraw; only SetResUI reads it, so changing it alone does not update
	/// the row.
	/// </summary>
	private int UpDownVal
	{
		get { return _updownVal;}
		set { _updownVal = value;}
	}

	private int RoleLvL
	{
		get { return m_RoleLevelL;}
		set
		{
			m_RoleLevelL = value;
			if(m_roleLvL != null)
			{
				m_roleLvL.text = "LV." + m_RoleLevelL.ToString();
			}
		}
	}

	private int RoleHeadIconL
	{
		set
		{
			int iRoleID = value;
			// The role is built at the current RoleLvL, cast to short, so the level must be set
			// before this; only its head icon is used.
			ClientDefine.S_Role roleInfo = ClientDataManager.CurrNewPlayerData.CreateNewRole(iRoleID, (short)RoleLvL,false);
			if(roleInfo != null)
			{
				if(m_roleHeadIconL != null)
					ABLoader.setPortrait(m_roleHeadIconL,roleInfo.m_data.m_HeadIcon);
			}
		}
	}

	/// <summary>
	/// 1 shows the attack sign, 0 the defense sign, other values change neither, but SetResUI runs
	/// in every case.
	/// </summary>
	private int Home
	{
		set
		{
			iHome = value;
			if(1 == iHome)
			{
				if(m_homeSign != null)
				{
					m_homeSign.spriteName = "AttackIcon";
				}
				if(m_homeDesc != null)
				{
					m_homeDesc.text = Global.GetErrorString("28621");
				}
			}
			else if(0 == iHome)
			{
				if(m_homeSign != null)
				{
					m_homeSign.spriteName = "DefenseIcon";
				}
				if(m_homeDesc != null)
				{
					m_homeDesc.text = Global.GetErrorString("28642");
				}
			}
			SetResUI(iHome);
		}
	}

	/// <summary>
	/// The change value appears only when UpDownVal is non-zero and either _iHome &gt; 0 with a win
	/// (green "+", up arrow) or _iHome &lt;= 0 with a loss (red "-", down arrow). In the other 0/1
	/// cases m_changeDesc is shown instead. Example: _iHome 1, WinOrLose 1, UpDownVal 15 gives
	/// "+15" with an up arrow and hides m_changeDesc. If WinOrLose is neither 0 nor 1, nothing
	/// changes.
	/// </summary>
	private void SetResUI(int _iHome)
	{
		if(_iHome > 0)
		{
			if(1 == WinOrLose)
			{
				if( 0 == UpDownVal)
				{
					if(m_changeDesc != null)
					{
						m_changeDesc.enabled = true;
					}
					if(m_upDownVal != null)
					{
						m_upDownVal.enabled = false;
					}

					if(m_arrowSign != null)
					{
						m_arrowSign.enabled = false;
					}
				}
				else
				{
					if(m_changeDesc != null)
					{
						m_changeDesc.enabled = false;
					}
					if(m_upDownVal != null)
					{
						m_upDownVal.enabled = true;
						// The bracketed hex code and "[-]" are label colour markup around the sign
						// and number; the sign comes from this prefix, not from the value.
						m_upDownVal.text = "[A5FF44FF]+" + _updownVal.ToString() + "[-]";
					}

					if(m_arrowSign != null)
					{
						m_arrowSign.enabled = true;
						m_arrowSign.spriteName = "up";
					}
				}
			}
			else if(0 == WinOrLose)
			{
				if(m_changeDesc != null)
				{
					m_changeDesc.enabled = true;
				}
				
				if(m_upDownVal != null)
				{
					m_upDownVal.enabled = false;
				}
				
				if(m_arrowSign != null)
				{
					m_arrowSign.enabled = false;
				}
			}
		}
		else
		{
			if(1 == WinOrLose)
			{
				if(m_changeDesc != null)
				{
					m_changeDesc.enabled = true;
				}
				
				if(m_upDownVal != null)
				{
					m_upDownVal.enabled = false;
				}
				
				if(m_arrowSign != null)
				{
					m_arrowSign.enabled = false;
				}
			}
			else if(0 == WinOrLose)
			{
				if( 0 == UpDownVal)
				{
					if(m_changeDesc != null)
					{
						m_changeDesc.enabled = true;
					}
					if(m_upDownVal != null)
					{
						m_upDownVal.enabled = false;
					}
					
					if(m_arrowSign != null)
					{
						m_arrowSign.enabled = false;
					}
				}
				else
				{
					if(m_changeDesc != null)
					{
						m_changeDesc.enabled = false;
					}
					if(m_upDownVal != null)
					{
						m_upDownVal.enabled = true;
						// The prefix supplies the minus sign, so UpDownVal is passed as a
						// magnitude here.
						m_upDownVal.text = "[FB4343FF]-" + _updownVal.ToString() + "[-]";
					}
					
					if(m_arrowSign != null)
					{
						m_arrowSign.enabled = true;
						m_arrowSign.spriteName = "down";
					}
				}
			}
		}

	}

	private int RoleLvR
	{
		get { return m_RoleLevelR;}
		set
		{
			m_RoleLevelR = value;
			if(m_roleLvR != null)
			{
				m_roleLvR.text = "LV." + m_RoleLevelR.ToString();
			}
		}
	}

	private int RoleHeadIconR
	{
		set
		{
			int iRoleID = value;
			ClientDefine.S_Role roleInfo = ClientDataManager.CurrNewPlayerData.CreateNewRole(iRoleID,(short)RoleLvR,false);
			if(roleInfo != null)
			{
				if(m_roleHeadIconR != null)
					ABLoader.setPortrait(m_roleHeadIconR,roleInfo.m_data.m_HeadIcon);
			}

		}
	}

	private string EnemyName
	{
		set{
			if(m_enemyName != null)
			{
				m_enemyName.text = value;
			}
		}
	}

	private int Battle
	{
		set{
			int iValue = value;
			if(m_battle != null)
			{
				m_battle.text = iValue.ToString();
			}
		}
	}

	/// <summary>
	/// Expected order: result, time, change value, left level, left role id, home flag, right
	/// level, right role id, enemy name, battle number. A shorter array stops early and leaves
	/// later widgets as they were. Each item is unboxed with an exact cast, so a boxed value of
	/// another type, such as a long, throws InvalidCastException.
	/// </summary>
	public void SetInfo(params object[] _params)
	{
		int iParamsIndex = 0;
		
		if(_params.Length > iParamsIndex)
		{
			WinOrLose = (int)_params[iParamsIndex++];
		}
		if(_params.Length > iParamsIndex)
		{
			ChangeTime = (int)_params[iParamsIndex++];
		}
		if(_params.Length > iParamsIndex)
		{
			UpDownVal = (int)_params[iParamsIndex++];
		}
		if(_params.Length > iParamsIndex)
		{
			RoleLvL = (int)_params[iParamsIndex++];
		}
		if(_params.Length > iParamsIndex)
		{
			RoleHeadIconL = (int)_params[iParamsIndex++];
		}
		if(_params.Length > iParamsIndex)
		{
			Home = (int)_params[iParamsIndex++];
		}
		if(_params.Length > iParamsIndex)
		{
			RoleLvR = (int)_params[iParamsIndex++];
		}
		if(_params.Length > iParamsIndex)
		{
			RoleHeadIconR = (int)_params[iParamsIndex++];
		}
		if(_params.Length > iParamsIndex)
		{
			EnemyName = (string)_params[iParamsIndex++];
		}
		if(_params.Length > iParamsIndex)
		{
			Battle = (int)_params[iParamsIndex++];
		}
	} 
}
