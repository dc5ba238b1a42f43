/*
 * Loads the arena achievement table from a tab-separated text asset into a static dictionary keyed
 * by id. While loading, it also records in maxmums the highest-level entry of each of the three
 * types, which ArenaProgress uses when no open achievement remains. loadAll is a coroutine that
 * waits for the asset loader before parsing, and the loading flag stops a second call from
 * starting while it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ArenaProgressTable
{

	public class AchievementData
	{
		public int id;
		/// <summary>
		/// One-based type, used as type - 1 to pick a slot in maxmums.
		/// </summary>
		public short type;
		public int lvl;
		public int target;
		public int rewardID;
		public int rewardNum;
		/// <summary>
		/// Not read from the table; set only on fallback entries by ArenaProgress.
		/// </summary>
		public bool isTaken;
	}
	
	private const string tablePath = "Table/Client/Arena/Arena_Achievement";
	
	private static ArenaProgressTable _instance = null; 
	private static bool loading = false;
	private static Dictionary<int, AchievementData> _all;
	
	/// <summary>
	/// Number of header lines skipped before the data rows.
	/// </summary>
	private static readonly int IndexOffSet = 3;
	public static AchievementData[] maxmums = new AchievementData[3];
	
	/*
	 * Accessors for all the data items in the table
	 */
	public static ArenaProgressTable Instance
	{
		get
		{
			if ( _instance == null ) 
			{
				_instance = new ArenaProgressTable();
			}
			return _instance;
		}
	}
	
	public static Dictionary<int, AchievementData> all
	{
		get
		{
			if( _all == null )
				_all = new Dictionary<int, AchievementData>();
			
			return _all;
		}
	}
	
	/*
	 * Loads all the entries contained in this table
	 */
	public static IEnumerator loadAll()
	{
		if( loading )
			yield break;
		
		loading = true;
		
		// Emptied before the asset arrives; maxmums is not cleared.
		all.Clear();
		
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine( textLoader.loadTable( tablePath ) );
		
		MyTextAsset txt = textLoader.loadedMyTextAsset;
		
		try
		{
			if ( txt ) 
			{
				// Turning CRLF into CR first lets a single split on CR handle both line endings.
				string[] strLines = txt.text.Replace("\r\n", "\r").Split(new char[]{'\r'});

				if( strLines == null )
					throw new Exception();
				
				int arraySize = strLines.Length - IndexOffSet;
				//for last empty row of txt file
				arraySize -= 1;
				
				int[] mylvl = new int[3];
				
				// store each line into array 1st dimension
				for(int i = 0; i < arraySize; i++)
				{
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					
					string[] contents = strLines[i + IndexOffSet].Split(new char[]{'\t'}); //reads each line by tab-deliminated
					
					// set the res entry
					AchievementData temp = new AchievementData();
					// Column 1 is not read. A repeated id overwrites the earlier row.
					temp.id = int.Parse ( contents[0] );
					temp.type = short.Parse ( contents[2] );
					temp.lvl = int.Parse ( contents[3] );
					temp.target = int.Parse ( contents[4] );
					temp.rewardID = int.Parse ( contents[5] );	
					temp.rewardNum = int.Parse( contents[6] );
					all[temp.id] = temp;
					
					// mylvl starts at 0, so an entry with level 0 or below never becomes a
					// maximum; on equal levels the first row is kept.
					if( temp.lvl > mylvl[(int)( temp.type - 1)] ) {
						maxmums[(int)(temp.type - 1)] = temp;
						mylvl[(int)(temp.type - 1)] = temp.lvl;
					}
				}
			}
			
		}
		catch(System.Exception e)
		{
			// A parse error stops the loop, but rows stored before it remain in all.
			Debug.LogError("The EnemyGroup.txt file could not be read:");
			Debug.LogError(e.Message);
		}
	}
}
