/*
 * Loads the team level table in a coroutine and refills the shared static list with one entry per
 * data row, holding experience needed, stamina recovery and max stamina. Rows are kept in file
 * order, so TeamLvUp reads a level's entry at index level minus one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TeamLevelData
{
    private const string DATA_PATH = "Table/Client/Coefficient/TeamLevel";
    /// <summary>
    /// Recreates an empty list if the backing field is null, so readers get an empty list, not
    /// null.
    /// </summary>
    public static List<TeamLevelData> levels
    {
        get
        {
            if (_levels == null)
            {
                _levels = new List<TeamLevelData>();
            }
            return _levels;
        }
    }

    public int id;
    public int expNeeded;
    public int staminaRecovery;
    public int maxStamina;

    private static List<TeamLevelData> _levels = new List<TeamLevelData>();

    /// <summary>
    /// Number of leading lines skipped before the data rows start.
    /// </summary>
    private static int IndexOffSet = 3;
    public static IEnumerator readTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(DATA_PATH));
        MyTextAsset txt = textLoader.loadedMyTextAsset;

        try
        {
            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split(new string[] { "\r" }, System.StringSplitOptions.None);
                if (strLines == null)
                {
                    throw (new Exception());
                }

                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;

                _levels.Clear();

                for (int i = 0; i < arraySize; ++i)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    string[] contents = strLines[i + IndexOffSet].Split(new string[] { "\t" }, System.StringSplitOptions.None);

                    TeamLevelData tld = new TeamLevelData();
                    // Columns are tab separated, and column 1 is not read.
                    tld.id = int.Parse(contents[0]);
                    tld.expNeeded = int.Parse(contents[2]);
                    tld.staminaRecovery = int.Parse(contents[3]);
                    tld.maxStamina = int.Parse(contents[4]);

                    _levels.Add(tld);
                }
            }
        }
        catch (Exception e)
        {
            // A failing row stops parsing here, and the rows already added stay in the list.
            Debug.LogError("The teamLevel.txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }
}
