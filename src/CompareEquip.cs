/*
 * Shows an equipped item and a candidate item side by side: name, quality colour, attribute rows,
 * a derived fight value and suit progress for each. refreshUI is the only entry point; it fills
 * the worn panel first and records that item's numeric attribute values in a local list. The
 * candidate panel then reads that list to show per-attribute increase or decrease markers. HasNum
 * counts how many of the role's equipped slots hold a suit piece. Awake publishes the first
 * instance through the static Active.
 */
using UnityEngine;
using System.Collections.Generic;


public class CompareEquip : MonoBehaviour {

	public GameObject m_Wear;
	public UILabel m_WearName;
	public UILabel m_WearFightValue;
	public	List<UILabel> m_WearShuXingName = new List<UILabel>();
	public	List<UILabel> m_WearShuXingValue = new List<UILabel>();
	public GameObject m_NoWear;
	public UILabel m_NoWearName;
	public UILabel m_NoWearFightValue;
	public	List<UILabel> m_NoWearShuXingName = new List<UILabel>();
	public	List<UILabel> m_NOWearShuXingValue = new List<UILabel>();
	public  List<UILabel> m_ChangeValue = new List<UILabel>();
	public	List<UISprite> m_Increase = new List<UISprite>();
	public GameObject m_MainObj;
	public UILabel WearTzName;
	public UILabel WearTzCurNum;
	public UILabel WearTzTotalNum;
	public UILabel WearXieGang;
	public UILabel NoWearTzName;
	public UILabel NoWearTzCurNum;
	public UILabel NoWearTzTotalNum;
	public UILabel NoWearXieGang;
	public static CompareEquip Active = null;
	public UILabel m_WearStatus;
	public UILabel m_WearFighting;
	public UILabel m_NowearStatus;
	public UILabel m_NowearFighting;
	// Use this for initialization

	void Awake()
	{
		// Only the first instance to wake registers itself, so a later CompareEquip never replaces
		// Active.
		if(Active == null)
		{
			Active = this;
		}
	}

	void Start () {
		m_WearStatus.text = Global.GetErrorString("28243");
		m_WearFighting.text = Global.GetErrorString("28244");
		m_NowearStatus.text = Global.GetErrorString("28245");
		m_NowearFighting.text = Global.GetErrorString("28244");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Either item may be null, and that side's panel is then hidden. The row lists are indexed
	/// from 0 up to the number of attributes found (at most five), and m_ChangeValue and m_Increase
	/// are indexed at 0 and 1.
	/// </summary>
	public void refreshUI( ClientDefine.S_Item m_WearEquip, ClientDefine.S_Item m_NoWearEquip, ClientDefine.S_Role role)
	{
		if( m_WearEquip == null )
		{
			m_Wear.SetActive( false );
		}
		else
		{
			m_Wear.SetActive( true );
		}
		
		// Collects the worn item's base value and then its first extra value, in that order. This
		// is why the candidate side compares index 0 to its base value and index 1 to its extra
		// value.
		List<int> m_WearShuXing = new List<int>();

		if( m_WearEquip != null )
		{
			// Every row is re-enabled first, because an earlier call may have hidden rows that
			// this item now needs.
			for ( int n = 0; n < m_WearShuXingName.Count; ++n)
			{
				m_WearShuXingName[n].transform.gameObject.SetActive(true);
				m_WearShuXingValue[n].transform.gameObject.SetActive(true);
			}

			m_WearName.text = Global.GetString( m_WearEquip.m_data.m_Name );
			m_WearName.color = UIGlobal.colorOfQuality(m_WearEquip.m_data.m_Quality);
			
			// The quality multiplier comes from the promotion table with first argument 0. It
			// scales every numeric attribute in the fight-value sum.
			float quality = DataTables.GetPromotionEquipLevelUp(0, m_WearEquip.m_data.m_Quality);
			
			float fightValue = 0.0f;
			
			AttrEnumData enumTemp = DataTables.GetAttrEnumData((int)m_WearEquip.m_equip.m_data.m_BaseAttrType);
			int n1 = 0;
			if( enumTemp != null )
			{
				m_WearShuXingName[n1].text = Global.GetString( enumTemp.m_EnumExplain );
				m_WearShuXingValue[n1].text = m_WearEquip.m_equip.m_data.m_BaseAttrValue.ToString();
				// Each numeric attribute adds quality × value × the attribute type's fight
				// parameter. For example, quality 1.2, base 100 and parameter 2 add 240.
				fightValue += quality * (int)m_WearEquip.m_equip.m_data.m_BaseAttrValue * enumTemp.m_FightValueParam;
				n1++;
				m_WearShuXing.Add((int)m_WearEquip.m_equip.m_data.m_BaseAttrValue);
			}
			enumTemp = DataTables.GetAttrEnumData((int)m_WearEquip.m_equip.m_data.m_ExAttrType1);
			if( enumTemp != null )
			{
				m_WearShuXingName[n1].text = Global.GetString( enumTemp.m_EnumExplain );
				m_WearShuXingValue[n1].text = m_WearEquip.m_equip.m_data.m_ExAttrValue1.ToString();
				fightValue += quality * (int)m_WearEquip.m_equip.m_data.m_ExAttrValue1 * enumTemp.m_FightValueParam;
				n1++;
				m_WearShuXing.Add((int)m_WearEquip.m_equip.m_data.m_ExAttrValue1);
			}
			// Enchant attributes show only a name, in a fixed tan colour, with the value label
			// hidden. They add nothing to the fight value and are not recorded for comparison.
			enumTemp = DataTables.GetAttrEnumData((int)m_WearEquip.m_equip.m_data.m_EnchantAttrType1);
			if( enumTemp != null )
			{
				m_WearShuXingName[n1].text = Global.GetString( enumTemp.m_EnumExplain );
				m_WearShuXingName[n1].color = new Color(182f/255.0f, 135.0f/255.0f, 79.0f/255.0f);
				m_WearShuXingValue[n1].transform.gameObject.SetActive(false);
				n1++;
			}
			enumTemp = DataTables.GetAttrEnumData((int)m_WearEquip.m_equip.m_data.m_EnchantAttrType2);
			if( enumTemp != null )
			{
				m_WearShuXingName[n1].text = Global.GetString( enumTemp.m_EnumExplain );
				m_WearShuXingValue[n1].transform.gameObject.SetActive(false);
				m_WearShuXingName[n1].color = new Color(182f/255.0f, 135.0f/255.0f, 79.0f/255.0f);
				n1++;
			}
			enumTemp = DataTables.GetAttrEnumData((int)m_WearEquip.m_equip.m_data.m_EnchantAttrType3);
			if( enumTemp != null )
			{
				m_WearShuXingName[n1].text = Global.GetString( enumTemp.m_EnumExplain );
				m_WearShuXingValue[n1].transform.gameObject.SetActive(false);
				m_WearShuXingName[n1].color = new Color(182f/255.0f, 135.0f/255.0f, 79.0f/255.0f);
				n1++;
			}
			// Rows past the last filled one are hidden, so leftover text from a previous item does
			// not show.
			for ( int n = n1; n < m_WearShuXingName.Count; ++n)
			{
				m_WearShuXingName[n].transform.gameObject.SetActive(false);
				m_WearShuXingValue[n].transform.gameObject.SetActive(false);
			}
			// The sum is divided by 10 and truncated. A sum of 300 shows 30, and 299.9 shows 29.
			int fightValue1 = (int)(fightValue/10.0f);
			m_WearFightValue.text = fightValue1.ToString ();
			
			// When the suit lookup returns null, all four suit widgets are hidden. Otherwise the
			// current count comes from HasNum and the total from the suit's set size.
			SuitData suitData = DataTables.GetSuitData( (int)m_WearEquip.m_equip.m_data.m_SuitID );
			if( suitData != null )
			{
				WearTzName.gameObject.SetActive(true);
				WearTzCurNum.gameObject.SetActive(true);
				WearTzTotalNum.gameObject.SetActive(true);
				WearXieGang.gameObject.SetActive(true);
				WearTzName.text = Global.GetString(suitData.m_SuitName);
				WearTzCurNum.text = HasNum(role, suitData.m_ID).ToString();
				WearTzTotalNum.text = suitData.m_ComSetNumber.ToString();
			}
			else
			{
				WearTzName.gameObject.SetActive(false);
				WearTzCurNum.gameObject.SetActive(false);
				WearTzTotalNum.gameObject.SetActive(false);
				WearXieGang.gameObject.SetActive(false);
			}
		}
		// All change markers start hidden. Each one is shown only when the candidate has the
		// matching attribute.
		for ( int n = 0; n < m_ChangeValue.Count; ++n)
		{
			m_ChangeValue[n].gameObject.SetActive(false);
		}
		// The worn list has already been filled at this point, so the comparison below sees the
		// worn item's values, or sees an empty list when nothing is worn.
		m_NoWear.SetActive( m_NoWearEquip != null );
		if( m_NoWearEquip != null )
		{
			
			m_NoWearName.text = Global.GetString( m_NoWearEquip.m_data.m_Name );
			m_NoWearName.color = UIGlobal.colorOfQuality(m_NoWearEquip.m_data.m_Quality);

			for ( int n = 0; n < m_NoWearShuXingName.Count; ++n)
			{
				m_NoWearShuXingName[n].transform.gameObject.SetActive(true);
				m_NOWearShuXingValue[n].transform.gameObject.SetActive(true);
			}

			float quality = DataTables.GetPromotionEquipLevelUp(0, m_NoWearEquip.m_data.m_Quality);
			float fightValue = 0.0f;
			
			AttrEnumData enumTemp = DataTables.GetAttrEnumData((int)m_NoWearEquip.m_equip.m_data.m_BaseAttrType);
			int n1 = 0;
			if( enumTemp != null )
			{
				m_NoWearShuXingName[n1].text = Global.GetString( enumTemp.m_EnumExplain );
				m_NOWearShuXingValue[n1].text = m_NoWearEquip.m_equip.m_data.m_BaseAttrValue.ToString();
				fightValue += quality * (int)m_NoWearEquip.m_equip.m_data.m_BaseAttrValue * enumTemp.m_FightValueParam;
				n1++;

				// The base-attribute change is shown whether or not a worn item exists.
				m_ChangeValue[0].gameObject.SetActive(true);
				if( m_WearShuXing.Count > 0 )
				{
					// With a worn base value present, the main object sits at x = 0. With none, it
					// shifts to x = -340, and the change shows the candidate's raw value as an
					// increase.
					m_MainObj.transform.localPosition = new Vector3( 0, m_MainObj.transform.localPosition.y, m_MainObj.transform.localPosition.z);

					// The sign picks the sprite and the magnitude is displayed. For example, a
					// candidate at 80 against a worn 100 gives -20, shown as 20 with "decrease". A
					// difference of 0 also takes the "decrease" branch.
					int value = (int)m_NoWearEquip.m_equip.m_data.m_BaseAttrValue - m_WearShuXing[0];
					if( value > 0)
					{
						m_Increase[0].spriteName = "increase";
					}
					else
					{
						value = -value;
						m_Increase[0].spriteName = "decrease";
					}

					m_ChangeValue[0].text = value.ToString();
				}
				else
				{
					m_MainObj.transform.localPosition = new Vector3( -340, m_MainObj.transform.localPosition.y, m_MainObj.transform.localPosition.z);

					m_ChangeValue[0].text = m_NoWearEquip.m_equip.m_data.m_BaseAttrValue.ToString();
					m_Increase[0].spriteName = "increase";
				}
			}
			enumTemp = DataTables.GetAttrEnumData((int)m_NoWearEquip.m_equip.m_data.m_ExAttrType1);
			if( enumTemp != null )
			{
				m_NoWearShuXingName[n1].text = Global.GetString( enumTemp.m_EnumExplain );
				m_NOWearShuXingValue[n1].text = m_NoWearEquip.m_equip.m_data.m_ExAttrValue1.ToString();
				fightValue += quality * (int)m_NoWearEquip.m_equip.m_data.m_ExAttrValue1 * enumTemp.m_FightValueParam;
				n1++;

				m_ChangeValue[1].gameObject.SetActive(true);
				// This needs a second recorded worn value. Otherwise the raw extra value is shown
				// as an increase, without moving m_MainObj.
				if( m_WearShuXing.Count > 1 )
				{
					int value = (int)m_NoWearEquip.m_equip.m_data.m_ExAttrValue1 - m_WearShuXing[1];
					if( value > 0)
					{
						m_Increase[1].spriteName = "increase";
					}
					else
					{
						value = -value;
						m_Increase[1].spriteName = "decrease";
					}
					
					m_ChangeValue[1].text = value.ToString();
				}
				else
				{
					m_Increase[1].spriteName = "increase";
					m_ChangeValue[1].text = m_NoWearEquip.m_equip.m_data.m_ExAttrValue1.ToString();
				}
			}
			enumTemp = DataTables.GetAttrEnumData((int)m_NoWearEquip.m_equip.m_data.m_EnchantAttrType1);
			if( enumTemp != null )
			{
				m_NoWearShuXingName[n1].text = Global.GetString( enumTemp.m_EnumExplain );
				m_NoWearShuXingName[n1].color = new Color(182f/255.0f, 135.0f/255.0f, 79.0f/255.0f);
				m_NOWearShuXingValue[n1].transform.gameObject.SetActive(false);
				n1++;
			}
			enumTemp = DataTables.GetAttrEnumData((int)m_NoWearEquip.m_equip.m_data.m_EnchantAttrType2);
			if( enumTemp != null )
			{
				m_NoWearShuXingName[n1].text = Global.GetString( enumTemp.m_EnumExplain );
				m_NOWearShuXingValue[n1].transform.gameObject.SetActive(false);
				m_NoWearShuXingName[n1].color = new Color(182f/255.0f, 135.0f/255.0f, 79.0f/255.0f);
				n1++;
			}
			enumTemp = DataTables.GetAttrEnumData((int)m_NoWearEquip.m_equip.m_data.m_EnchantAttrType3);
			if( enumTemp != null )
			{
				m_NoWearShuXingName[n1].text = Global.GetString( enumTemp.m_EnumExplain );
				m_NOWearShuXingValue[n1].transform.gameObject.SetActive(false);
				m_NoWearShuXingName[n1].color = new Color(182f/255.0f, 135.0f/255.0f, 79.0f/255.0f);
				n1++;
			}
			for ( int n = n1; n < m_NoWearShuXingName.Count; ++n)
			{
				m_NoWearShuXingName[n].transform.gameObject.SetActive(false);
				m_NOWearShuXingValue[n].transform.gameObject.SetActive(false);
			}
			int fightValue1 = (int)(fightValue/10.0f);
			m_NoWearFightValue.text = fightValue1.ToString ();

			SuitData suitData = DataTables.GetSuitData( (int)m_NoWearEquip.m_equip.m_data.m_SuitID );
			if( suitData != null )
			{
				NoWearTzName.gameObject.SetActive(true);
				NoWearTzCurNum.gameObject.SetActive(true);
				NoWearTzTotalNum.gameObject.SetActive(true);
				NoWearXieGang.gameObject.SetActive(true);
				NoWearTzName.text = Global.GetString(suitData.m_SuitName);
				NoWearTzCurNum.text = HasNum(role, suitData.m_ID).ToString();
				NoWearTzTotalNum.text = suitData.m_ComSetNumber.ToString();
			}
			else
			{
				NoWearTzName.gameObject.SetActive(false);
				NoWearTzCurNum.gameObject.SetActive(false);
				NoWearTzTotalNum.gameObject.SetActive(false);
				NoWearXieGang.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns 0 when the suit ID has no entry. The role is read only through m_ItemMap, so it must
	/// not be null when a suit is found.
	/// </summary>
	private int HasNum(ClientDefine.S_Role m_roleData, int SuitID)
	{
		int hasNum = 0;
		SuitData suitData = DataTables.GetSuitData( SuitID );
		if( suitData == null )
			return hasNum;
		// Only map keys 301 through 306 are checked. Keys not present in the map are skipped.
		for( int n = 301; n <= 306; ++n )
		{
			if( m_roleData.m_ItemMap.ContainsKey(n) )
			{
				for( int m = 0; m < suitData.m_EquipID.Count; ++m )
				{
					// Each suit entry is expected to hold at least three '*'-separated integers.
					// Entries with fewer parts are skipped, and int.Parse throws on any
					// non-numeric part.
					string[] id = suitData.m_EquipID[m].Split('*');
					if( id == null || id.Length < 3 )
						continue;
					int id1 = int.Parse(id[0]);
					int id2 = int.Parse(id[1]);
					int id3 = int.Parse(id[2]);
					bool in1 = (m_roleData.m_ItemMap[n].m_tableID == id1 );
					bool in2 = (m_roleData.m_ItemMap[n].m_tableID == id2 );
					bool in3 = (m_roleData.m_ItemMap[n].m_tableID == id3 );
					// The count goes up once per matching entry, not once per slot. An item whose
					// table ID appears in two entries adds 2. For example, entry "1001*1002*1003"
					// and a slot item with ID 1002 add 1.
					if( in1 || in2 || in3 )
					{
						hasNum++;
					}
				}
			}
		}
		return hasNum;
	}
}
