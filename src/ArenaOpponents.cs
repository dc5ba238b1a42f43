/*
 * Shows four arena opponents and animates replacing them with a fresh set. Two parallel lists hold
 * the on-screen cells and a reserve set parked at x = 320. A refresh click only sends a request;
 * when new opponents arrive, swapOpponents fills the reserve cells and runs the swap coroutine,
 * which slides both sets 320 units left with a small stagger and then trades the list entries so
 * enemyCellsCurrent again names the visible cells. Starting a fight reports the clicked cell's
 * index in the current list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object=UnityEngine.Object;


public class ArenaOpponents : MonoBehaviour
{
	
	/// <summary>
	/// Sliding left by 320 carries a reserve cell from x 320 to x 0.
	/// </summary>
	private const float reserveXPos = 320.0f;
	private const float swapDuration = 0.6f;
	private const float swapInterval = 0.15f;

	static ArenaOpponents _instance;
	
	public List<GameObject> enemyCellsCurrent = new List<GameObject>( 4 );
	public List<GameObject> enemyCellsReserve = new List<GameObject>( 4 );
	
	public UILabel challengesRemaining;
	
	public static int currentOpponentIndex;
	
	public UIButton refreshButton;
	
	public static ArenaOpponents Instance
	{
		get{ return _instance; }
	}
	
	// Use this for initialization
	private void Start()
	{
		// Instance stays null until this Start has run.
		_instance = this;
		
		// move reserve cells out of position
		foreach( GameObject c in enemyCellsReserve )
		{
			Vector3 orig = c.transform.localPosition;
			c.transform.localPosition = new Vector3( reserveXPos, orig.y, orig.z );
		}
	}
	
	private IEnumerator swap()
	{
		// Disabled for the whole animation, so a second swap cannot start while cells are moving.
		refreshButton.isEnabled = false;
		Hashtable args = new Hashtable();
		args ["time"] = swapDuration;
		args["easetype"] = iTween.EaseType.easeOutCubic;
		args["islocal"] = true;
		
		// swap the enemy cells
		for(int i = 0; i < 4; i++)
		{
			args ["position"] = enemyCellsCurrent[i].transform.localPosition + new Vector3(-320.0f, 0.0f, 0.0f);
			iTween.MoveTo(enemyCellsCurrent[i], args);
			
			args ["position"] = enemyCellsReserve[i].transform.localPosition + new Vector3(-320.0f, 0.0f, 0.0f);
			iTween.MoveTo(enemyCellsReserve[i], args);
			
			// spec. require slight delay in between!
			if( i != 3 )
				yield return new WaitForSeconds( swapInterval );
		}
		
		// The extra 0.1 s lets the last tween finish before positions are reset below.
		yield return new WaitForSeconds(swapDuration + 0.1f);
		
		// move reserve cells out of position
		for( int i = 0; i < 4; i++ )
		{
			// Trades references so the cells now on screen become the current set; the old cells
			// jump back to x 320, hidden for the next swap.
			GameObject tmp = enemyCellsCurrent[i];
			enemyCellsCurrent[i] = enemyCellsReserve[i];
			enemyCellsReserve[i] = tmp;
			
			enemyCellsReserve[i].transform.localPosition = new Vector3( reserveXPos,  enemyCellsReserve[i].transform.localPosition.y,  enemyCellsReserve[i].transform.localPosition.z );
		}
		refreshButton.isEnabled = true;
	}
	
	
	
	/*
	 * Public methods
	 */ 
	public void swapButtonClicked()
	{
		ArenaInfo.refreshEnemiesRequest();
	}
	
	public void addButtonClicked()
	{
		ArenaInfo.addChallengeCountRequest();
	}
	
	/*
	 * Private methods
	 */ 
	private void updateDisplay( int remaining )
	{
		// The challenge limit shown is fixed at 5, as in challengeAdded.
		challengesRemaining.text = string.Format( "{0}/{1}", remaining, 5 );
	}
	
	public void showOpponents( List<ArenaInfo.PlayerInfo> opponents )
	{
		int i = 0;
		foreach( GameObject c in enemyCellsCurrent )
		{
			ArenaEnemyCell cell = c.GetComponent<ArenaEnemyCell>();
			// opponents is read in parallel with the cells, so it needs at least one entry per
			// cell.
			cell.show( opponents[i] );
			
			i++;
		}
		
	}
	
	public void swapOpponents( List<ArenaInfo.PlayerInfo> opponents )
	{
		int i = 0;
		foreach( GameObject c in enemyCellsReserve )
		{
			ArenaEnemyCell cell = c.GetComponent<ArenaEnemyCell>();
			cell.show( opponents[i] );
			
			i++;
		}
		
		StartCoroutine( swap() ); // needed delay
	}
	
	public void challengeAdded( int num )
	{
		challengesRemaining.text = string.Format( "{0}/5", num );
	}
	
	public void startFight( ArenaEnemyCell cell )
	{
		// Cells in the reserve list are ignored. The same index picks the request target, the
		// stored currentOpponentIndex and the entry in Arena.info.opponents.
		if( enemyCellsCurrent.Contains( cell.gameObject ) )
		{
			ArenaInfo.startFight( enemyCellsCurrent.IndexOf( cell.gameObject ) );
			
			currentOpponentIndex = enemyCellsCurrent.IndexOf( cell.gameObject );
			Arena.opponentIsPlayer = !Arena.info.opponents[enemyCellsCurrent.IndexOf( cell.gameObject )].isMonster;
		}
	}
}
