/*
 * Shows the player's saved arena formations and lets them pick which one to send to the server.
 * Clicking a switch sets currentFormationIndex, whose setter rebuilds the portraits, position
 * labels, selection indicator and total power for that formation. The switch of the formation the
 * server holds as active is marked by its sprite through activeFormationIndex, and the indicator
 * is drawn only over a previewed formation that is not the active one. Start sets the active index
 * before the previewed one, because showFormationOfIndex compares against the active index.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class ArenaFormation : MonoBehaviour
{
	private const string INACTIVE_FORMATION_SPRITE_NAME = "button_formationSelect";
	private const string ACTIVE_FORMATION_SPRITE_NAME = "icon_formationActive";
	
	public GameObject			selectedFormationIndicator;
	public SkillCharPortrait[]	currentFormationPortraits = new SkillCharPortrait[5];
	public List<UIButton>		formationSwitches = new List<UIButton>( 4 );
	public List<UILabel>		formationPositions = new List<UILabel>( 5 );
	
	private int _fIndex;
	private int _activeFormationIndex = -1;
	
	/*
	 * Properties
	 */ 
	public int currentFormationIndex
	{
		get 
		{
			return _fIndex;
		}
		// Every assignment redraws the display, even when the value is unchanged.
		set 
		{
			// record the new value
			_fIndex = value;
			// switch the formation
			showFormationOfIndex( _fIndex );
		}
	}
	
	public int activeFormationIndex
	{
		get 
		{
			return _activeFormationIndex;
		}
		set 
		{
			// -1 means no switch is marked yet, so there is no old sprite to reset. The new value
			// is used directly as an index into formationSwitches, so it must be in range.
			if( value != _activeFormationIndex)
			{
				if( _activeFormationIndex != -1 )
					formationSwitches[_activeFormationIndex].normalSprite = INACTIVE_FORMATION_SPRITE_NAME;
				
				_activeFormationIndex = value;
				
				formationSwitches[_activeFormationIndex].normalSprite = ACTIVE_FORMATION_SPRITE_NAME;
			}
		}
	}
	
	/*
	 * Public Methods
	 */ 
	public void applyButtonClicked()
	{
		// Sends the previewed formation, not the active one.
		ArenaInfo.setArenaFormation( currentFormationIndex ); // set this to current formation index.
	}
	
	public void formationButtonClicked( UIButton b )
	{
		// The formation index is the clicked button's position in formationSwitches.
		currentFormationIndex = formationSwitches.IndexOf( b );
	}
	
	
	/*
	 * private methods
	 */ 
	
	private void showFormationOfIndex( int index )
	{
		ClientDefine.S_Formation formation = ClientDataManager.CurrNewPlayerData.m_sFormationList[index];
		int rolesNum = 0;
		int power = 0;
		// Only the first five slots are counted here. An empty formation shows an error text and
		// returns before any portrait or the indicator is touched.
		for( int i = 0; i < 5; i++ )
		{
			if( formation.unitMap[i] != null )
				rolesNum++;
		}
		
		if( rolesNum <= 0 )
		{
			TextLabel.Active.SetTextLabel( Global.GetErrorString( "arena_formation_set_failure" ) );
			return;
		}
		
		// set up formation portraits
		int normalIndex = 0;
		// Walks all six slots but fills at most five portraits, packed in slot order. For example,
		// with slots 1 and 4 filled, portrait 0 is labelled Front, portrait 1 Back, and portraits
		// 2 to 4 are hidden by the loop below.
		for( int i = 0; i < 6; i++ )
		{
			ClientDefine.S_Role role = formation.unitMap[i];
			if( role == null )
				continue;
			
			if( normalIndex >= 5 )
				break;
			
			this.currentFormationPortraits[normalIndex].gameObject.SetActive( true );
			formationPositions[normalIndex].gameObject.SetActive( true );
			
			if( i < 3 )
			{
				formationPositions[normalIndex].text = Global.GetErrorString( "Front" );
			}
			else
			{
				formationPositions[normalIndex].text = Global.GetErrorString( "Back" );
			}
			
			// Each role's fight value is truncated to int before it is added, so the total can
			// fall below the true sum.
			power += (int)role.m_fightValue;
			
			ABLoader.setPortrait( currentFormationPortraits[normalIndex].headIcon, role.m_data.m_HeadIcon );
			currentFormationPortraits[normalIndex].m_RoleQuality.spriteName = UIGlobal.RoleQuality( role.m_data.m_Quality );
			currentFormationPortraits[normalIndex].m_RoleLeftQuality.spriteName = UIGlobal.RoleQualityLeft( (int)role.m_nAdvanceLevel );
			
			normalIndex++;
		}
		
		// hide irrelevant portraits
		for( ; normalIndex < 5; normalIndex++ )
		{
			this.formationPositions[normalIndex].gameObject.SetActive( false );
			this.currentFormationPortraits[normalIndex].gameObject.SetActive( false );
		}
		
		// is it currently active formation?
		if( index != activeFormationIndex )
		{
			// nope, reset its indicator
			selectedFormationIndicator.SetActive( true );
			selectedFormationIndicator.transform.position = this.formationSwitches[index].transform.position;
		}
		else 
		{
			selectedFormationIndicator.SetActive( false );
		}
		
		if ( Arena.Instance != null ) 
		{
			Arena.Instance.playerInfo.setPowerValue( power );
		}
	}
	
	private void Start()
	{
		// Must run before the next line so the indicator is hidden for the formation that is
		// already active.
		activeFormationIndex = Arena.info.currentFormation;
		currentFormationIndex = Arena.info.currentFormation;
	}
}
