/*
 * Reads the tab-separated loading table from a bundle into a static dictionary keyed by target
 * scene name, which LoadScene uses to pick a background picture and tip ids.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LoadSceneData
{
	private const string loadDataPath = "Table/Client/Loading";
	
	public static Dictionary<string, LoadSceneData> LoadSceneDatas = new Dictionary<string, LoadSceneData>();

    public int id;

    public string targetSceneName;

    public string loadingPicName;

    public List<int> tips = new List<int>();

	private const int TIPS_PER_LINE = 10;

	private const int TIPS_OFFSET = 4;

	public static IEnumerator loadAll()
	{
		ABLoader textLoader = new ABLoader();
		yield return Utility.CoroutineContainer.StartCoroutine(textLoader.loadTable(loadDataPath));
		MyTextAsset txt = textLoader.loadedMyTextAsset;

		try
		{
			if (txt)
			{
	            // CRLF is folded to CR before splitting, so both line-ending forms give one entry
	            // per row.
	            string[] strLines = txt.text.Replace ("\r\n", "\r").Split(new char[] { '\r' });
	            if (strLines == null) throw new System.Exception();
	            int IndexOffSet = 3; //表格数据首行的索引偏移，在首行需删去，在这里作偏移处理
	            // The first three lines are skipped and the last split entry is dropped, e.g. 3
	            // header lines, 5 rows and a trailing newline give 9 entries and 5 parsed rows.
	            int arraySize = strLines.Length - IndexOffSet;
	            --arraySize;
				LoadSceneDatas.Clear();
	
	            for (int i = 0; i < arraySize; ++i)
	            {
	                strLines[i + IndexOffSet] = strLines[i+ IndexOffSet].Replace("\r", string.Empty) ;
	                string[] contents = strLines[i + IndexOffSet].Split(new char[] { '\t' });
					string SceneName = contents [2];
	                LoadSceneData data = new LoadSceneData();
					data.id = int.Parse(contents[0]);
	                data.targetSceneName = SceneName;
	                data.loadingPicName = contents[3];
					// Columns 4 to 13 hold up to ten tip ids; blanks, non-numbers and zeros are
					// skipped.
					for (int j = 0; j < TIPS_PER_LINE; j++)
					{
						int parsed = 0;
						if (int.TryParse(contents [TIPS_OFFSET + j], out parsed))
						{
							if (parsed != 0)
							{
								data.tips.Add(parsed);
							}
						}
					}
					// A later row with the same scene name replaces the earlier one.
					LoadSceneDatas[SceneName] = data;
	            }
			}
        }
        catch (System.Exception e)
        {
            Debug.LogError("The AnimationEffect.txt file could not be read:");
            Debug.LogError(e.Message);
        }
	}
}
