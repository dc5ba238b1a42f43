/*
 * Shows the three arena achievement tracks (victories, rank and defends) with the current target
 * and reward for each. update picks, per type, the lowest-level achievement whose status is
 * Finished or Unfinished; if there is none, it falls back to the table's highest-level entry and
 * marks it taken. The claim button and red hint appear only when the stored value meets the target
 * of an untaken entry. Clicking a button sends a claim with that entry's id, and awardGot plays
 * the diamond effect from the matching button and asks for fresh arena info.
 */
using UnityEngine;

public class ArenaProgress : MonoBehaviour
{
	public int currentVictoryCount;
	public int currentRank;
	public int currentDefCount;
	
	/// <summary>
	/// Slot is the achievement type minus one; update treats slot 0 as victory, 1 as rank and 2 as
	/// defend.
	/// </summary>
	private readonly ArenaProgressTable.AchievementData[] currentData = new ArenaProgressTable.AchievementData[3];
	
	public Material shine;
	public ThrowDiamonds td;
	
	public GameObject vicSprite;
	public GameObject rankSprite;
	public GameObject defSprite;
	
	public UIButton victory;
	public UIButton rank;
	public UIButton def;
	
	public UISprite victoryRedHint;
	public UISprite rankRedHint;
	public UISprite defRedHint;
	
	public UILabel victoryCount;
	public UILabel victoryReward;
	public UILabel rankCount;
	public UILabel rankReward;
	public UILabel defCount;
	public UILabel defReward;
	  
	
	public void victoryButtonClicked()
	{
		// These handlers read the values and entries stored by update, which Start runs first.
		if ( currentVictoryCount >= currentData[0].target ) 
		{
			ArenaInfo.getRankAwardRequest( currentData[0].id );
		}
	}
	
	public void rankButtonClicked()
	{
		// A lower rank number is better, so rank 8 with a target of 10 qualifies.
		if ( currentRank <= currentData[1].target ) 
		{
			ArenaInfo.getRankAwardRequest( currentData[1].id );
		}
	}
	
	public void defButtonClicked()
	{
		if ( currentDefCount >= currentData[2].target ) 
		{
			ArenaInfo.getRankAwardRequest( currentData[2].id );
		}
	}
	
	/* 
	 * Public methods
	 */ 

	public void update( int vic, int rank, int def )
	{
		for ( int i = 0; i < 3; i++ )
		{
			// Cleared so a previous call's picks cannot survive into this one.
			currentData[i] = null;
		}
		
		// find the nearest unfinished achievement
		foreach ( ArenaInfo.AchievementInfo a in Arena.allAchievements ) 
		{
			var thisData = ArenaProgressTable.all[a.tableID];
			if ( thisData == null )
			{
				continue;
			}
			
			if ( a.status == ArenaInfo.AchievementInfo.Status.Finished || a.status == ArenaInfo.AchievementInfo.Status.Unfinished ) 
			{
				// Keeps the lowest level per type, so an already finished but unclaimed entry
				// beats a higher unfinished one.
				if ( currentData[(int)( thisData.type - 1 )] == null || currentData[(int)( thisData.type - 1 )].lvl > thisData.lvl) 
				{
					currentData[(int)( thisData.type - 1 )] = thisData;
				}
			}
		}
		if( ArenaProgressTable.all == null ) {
			Debug.LogError("null progresstable!");
		}
		// if yet to be found on certain
		for ( int i = 0; i < 3; i++ ) 
		{
			if ( currentData[i] == null ) 
			{
				// This sets isTaken on the shared table entry itself, so the flag stays on that
				// object for later calls.
				currentData[i] = ArenaProgressTable.maxmums[i];
				currentData[i].isTaken = true;
			}
		}

		// display progress

		// victory
		victoryCount.text = string.Format( "{0}/{1}", vic, currentData[0].target );
		victoryReward.text = currentData[0].rewardNum.ToString();

		// While the target is unmet, the plain sprite shows instead of the claim button.
		if ( !currentData[0].isTaken ) 
		{
			victory.gameObject.SetActive( vic >= currentData[0].target );
			vicSprite.SetActive( vic < currentData[0].target );
			victoryRedHint.gameObject.SetActive (vic >= currentData[0].target );
		}
		else
		{
			victory.gameObject.SetActive( false );
			vicSprite.SetActive( true );
			victoryRedHint.gameObject.SetActive( false );
		}

		// rank
		rankCount.text = string.Format( "{0}/{1}", ( rank > 0 ) ? Arena.info.m_nMaxRanking.ToString () : Global.GetErrorString( "3000060" ),  currentData[1].target );
		rankReward.text = currentData[1].rewardNum.ToString();

		if ( !currentData[1].isTaken ) 
		{
			// Rank 0 or below never qualifies, whatever the target.
			this.rank.gameObject.SetActive( rank > 0 && rank <= currentData[1].target );
			rankSprite.SetActive( rank <= 0 || rank > currentData[1].target );
			rankRedHint.gameObject.SetActive( rank > 0 && rank <= currentData[1].target );
		} 
		else
		{
			//hide them!
			this.rank.gameObject.SetActive (false);
			rankSprite.SetActive (true);
			rankRedHint.gameObject.SetActive( false );
		}

		// def
		defCount.text = string.Format( "{0}/{1}", def, currentData[2].target );
		defReward.text = currentData[2].rewardNum.ToString();
		
		if ( !currentData[2].isTaken ) 
		{
			this.def.gameObject.SetActive( def >= currentData[2].target );
			defSprite.SetActive( def < currentData[2].target );
			defRedHint.gameObject.SetActive( def >= currentData[2].target );
		}
		else
		{
			this.def.gameObject.SetActive( false );
			defSprite.SetActive( true );
			defRedHint.gameObject.SetActive( false );
		}
		
		// record
		currentVictoryCount = vic;
		currentRank = rank;
		currentDefCount = def;
	}
	
	
	public void awardGot( int tableID )
	{
		// get the award
		int reward = ArenaProgressTable.all[tableID].rewardNum;
		
		Vector3 pos = Vector3.zero;
		
		// The effect starts from the button of the achievement's type; an unknown type leaves it
		// at the world origin.
		switch( (ArenaInfo.AchievementType)ArenaProgressTable.all[tableID].type )
		{
		  case ( ArenaInfo.AchievementType.Victory ):
		    pos = this.victory.transform.position;
		    break;
		  case ( ArenaInfo.AchievementType.Rank ):
		    pos = this.rank.transform.position;
		    break;
		  case ( ArenaInfo.AchievementType.Defend ):
		    pos = this.def.transform.position;
		    break;
		  default:
		    break;
		}

		td.splash( reward, pos );
		
		
		// update info
		ArenaInfo.infoRequest( false );
	}
	
	/*
	 * Private methods
	 */ 
	
	private void Start()
	{
		update( Arena.info.victoryCount, Arena.info.ranking, Arena.info.defCount );
	}
}
