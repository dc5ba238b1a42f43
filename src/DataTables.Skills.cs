/*
 * Loads a set of tab-separated text tables for skills, buffs, animation effects, achievements and
 * missiles into static dictionaries, and offers static lookups by integer ID. Each reader
 * coroutine waits for an ABLoader to finish loading its path, then splits the text into lines. It
 * skips the leading IndexOffSet lines and the final line, parses fixed column positions into a new
 * record, and stores that record under the ID in column 0. Each Get method returns null until its
 * table has been built, for IDs of zero or below, and for unknown IDs, so the matching reader must
 * run first. Parse and column errors are caught and logged inside each reader rather than passed
 * to the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;
using static Utility;

public partial class DataTables  {
	
	/// <summary>
	/// 技能Command数据表
	/// </summary>
	/// <returns>The skill commond table.</returns>
	IEnumerator ReadSkillCommondTable()
	{
		// A fresh loader is used per read. The yield suspends this coroutine until the loader's
		// own loadTable coroutine completes, so loadedMyTextAsset is read only after loading has
		// finished.
		ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(SkillCommondTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        // Splitting and parsing all sit inside this try. A missing column
        // (IndexOutOfRangeException) or a non-numeric cell (FormatException) stops the loop at
        // that row and is only logged, and SkillCommondTable keeps the rows parsed before it.
        try {
			
			// When no asset was loaded, the table is left as it was. If it was never built it
			// stays null, and GetSkillCommandData then returns null for every ID.
			if(txt)
			{
			    // Windows line endings become single carriage returns, so one Split on '\r'
			    // handles both \r\n and bare \r endings. Lines that end only in \n are not
			    // separated and arrive as one piece.
			    string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (strLines == null) {
					throw new System.Exception();
				}

				// The first IndexOffSet pieces are never parsed, and the decrement also leaves the
				// last piece unparsed, such as the empty piece Split yields after a final line
				// break. Example: with an offset of 3 and 10 pieces, arraySize is 6 and pieces 3
				// to 8 are parsed.
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;
		
				// The table is replaced, not merged, so a re-read drops earlier entries. It is
				// assigned before parsing, so a row that fails leaves a partly filled table
				// visible to lookups.
				SkillCommondTable = new Dictionary<int, SkillCommandData>();
				for (int i = 0; i < arraySize; i ++) {
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					SkillCommandData sd = new SkillCommandData();
					// Columns are tab-separated and read by fixed position. Column 1 is never read
					// here, and a row with fewer than 14 columns throws when contents[13] is
					// reached.
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					// Column 0 becomes the dictionary key. Because the indexer assignment below
					// does not throw on an existing key, a later row with the same ID overwrites
					// the earlier record.
					int IndexiD = int.Parse(contents[0]);
					
					//ID
					sd.m_ID = IndexiD;
                    //攻击起始
                    sd.m_ReadyActionID = int.Parse(contents[2]);
					// The three phases each read a pair of columns, an action ID and an event ID,
					// at columns 2-3, 4-5 and 6-7.
					sd.m_ReadySkillEventID = int.Parse(contents[3]);
					//起始ID
					sd.m_SpellActionID = int.Parse(contents[4]);
					sd.m_SpellSkillEventID = int.Parse(contents[5]);
					//攻击结束
					sd.m_EndActionID = int.Parse(contents[6]);
					sd.m_EndSkillEventID = int.Parse(contents[7]);
					//执行时间
					sd.m_ExecuteTime = int.Parse(contents[8]);
					sd.m_TargetDeadIfStop = int.Parse(contents[9]);
					//连接技能
					sd.m_LinkCommand = int.Parse(contents[10]);
					//场景变黑
					sd.m_SceneBlack = float.Parse(contents[11], CultureInfo.InvariantCulture);
					//黑场时长
                    sd.m_BlackTime = float.Parse(contents[12], CultureInfo.InvariantCulture);
					//场景冻结时间
					sd.m_FreezeTime = float.Parse(contents[13], CultureInfo.InvariantCulture);
					SkillCommondTable[IndexiD] = sd;
				}
			}
			
			
		}
		catch (System.Exception e)
		{
			// After logging, the coroutine ends normally, so code waiting on it cannot tell from
			// the coroutine alone that the table is incomplete.
			Debug.LogError("The SkillCommond.txt file could not be read:");
			Debug.LogError(e.Message);
		}
		
	}
	/// <summary>
    /// 获得Command数据
	/// </summary>
	/// <param name="Id"></param>
	/// <returns></returns>
	public static SkillCommandData GetSkillCommandData (int Id)
	{
		// The null check keeps TryGetValue from running before ReadSkillCommondTable has built the
		// table. IDs of zero or below return null without any lookup.
		if(SkillCommondTable != null && Id >0)
		{
			SkillCommandData SD;
			if(SkillCommondTable.TryGetValue(Id,out SD))
			{
				return SD;
			}
			else
				return null;
		}
		else
			return null;
	}
	
	
	/// <summary>
	/// 动画数据表
	/// </summary>
	/// <returns>The skill action table.</returns>
	IEnumerator ReadSkillActionTable()
	{
        // Follows the same load pattern as the command reader: wait on the loader, then parse only
        // if an asset arrived.
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(SkillActionTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
		{
			if(txt)
			{
			    string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (strLines == null) {
					throw new System.Exception();
				}
				
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;
				// Rebuilt from scratch on every read, before any row is parsed.
				SkillActionTable = new Dictionary<int, SkillActionData>();
				
				for (int i = 0; i < arraySize; i ++) {
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);

					SkillActionData SD = new SkillActionData();
					// Rows need at least 15 columns, because the last value read is contents[14].
					// Column 2 is stored as the name without parsing.
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					int KeyId = int.Parse(contents[0]);
					SD.m_ID = KeyId;
					SD.m_Name = contents[2];
					//播放遍数
					SD.m_PlayCount = int.Parse(contents[3]);
					//速率
					SD.m_PlayRate = float.Parse (contents[4], CultureInfo.InvariantCulture);
					//移动方式
					SD.m_MoveType = int.Parse (contents[5]);
					//曲线类型
					SD.m_MotionCurveType = int.Parse (contents[6]);
					//移动速度
					SD.m_MoveSpeed = float.Parse (contents[7], CultureInfo.InvariantCulture);
					SD.m_IsNeedSlowInHit = int.Parse (contents[8]);
					//锁定目标
					SD.m_TargetLock = int.Parse (contents[9]);
                    // The columns from 10 to 14 are kept as raw strings with no parsing or
                    // trimming, so any numeric use of them has to parse them later.
                    SD.m_ActiveTime = contents[10];
                    //音效
                    SD.m_SoundName = contents[11];
                    //音效时间
                    SD.m_SoundTime = contents[12];
					
                    SD.m_StartEffect = contents[13];
                    SD.m_StartEffectDelayTime = contents[14];
					
					
                    // A later row with the same ID replaces the earlier record.
                    SkillActionTable[KeyId] = SD;
                }
			}
			
        }
	    catch (System.Exception e)
	    {
	        Debug.LogError("The SkillAction.txt file could not be read:");
	        Debug.LogError(e.Message);
	    }
		
	}
	/// <summary>
	/// 获得动作列表成员
	/// </summary>
	/// <param name="Id"></param>
	/// <returns></returns>
	public static SkillActionData GetSkillActionData (int Id)
	{
		// Returns null before ReadSkillActionTable has run, for non-positive IDs, and for IDs not
		// in the table. Callers cannot tell these three cases apart.
		if(SkillActionTable != null && Id >0)
		{
			SkillActionData SD;
			if(SkillActionTable.TryGetValue(Id,out SD))
			{
				return SD;
			}
			else
				return null;
		}
		else
			return null;
	}
	
	/// <summary>
	/// 技能事件表
	/// </summary>
	/// <returns>The skill event table.</returns>
	IEnumerator ReadSkillEventTable()
	{
		ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(SkillEventTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try {
			
			if(txt)
			{
			    string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (strLines == null) {
					throw new System.Exception();
				}
				// Example: with an offset of 1 and three pieces, arraySize is 1 and only piece 1
				// is parsed. Piece 0 is skipped by the offset and piece 2 by the decrement.
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;
		
				SkillEventTable = new Dictionary<int, SkillEventData>();
				for (int i = 0; i < arraySize; i ++) {
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					SkillEventData sd = new SkillEventData();
					// Only columns 0, 2 and 3 are read, so each row needs at least 4 columns, and
					// anything after column 3 is ignored.
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					int kid = int.Parse(contents[0]);
					
					sd.m_ID = kid;
					//命中行为
					sd.m_HitBehaviorId = int.Parse(contents[2]);
					//技能行为
					sd.m_SkillActiveBehaviorId = int.Parse(contents[3]);
					
					// The record is stored only after both integers have parsed, so a row that
					// fails is never added.
					SkillEventTable[kid] = sd;
				}
			}
			
			
		}
		catch (System.Exception e)
		{
			Debug.LogError("The SkillEvent.txt file could not be read:");
			Debug.LogError(e.Message);
		}
		
	}
	/// <summary>
	/// 获得技能事件
	/// </summary>
	/// <param name="Id"></param>
	/// <returns></returns>
	public static SkillEventData GetSkillEventData (int Id)
	{
		// Same guards as the other lookups: a null table or an ID of zero or below gives null.
		if(SkillEventTable != null && Id >0)
		{
			SkillEventData SD;
			if(SkillEventTable.TryGetValue(Id,out SD))
			{
				return SD;
			}
			else
				return null;
		}
		else
			return null;
	}
	
	/// <summary>
	/// 技能行为表
	/// </summary>
	/// <returns>The skill behavior table.</returns>
	IEnumerator ReadSkillBehaviorTable()
	{
		ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(SkillBehaviorTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try {
			if(txt)
			{
			    string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (strLines == null) {
					throw new System.Exception();
				}
				
				// If the split gives no more pieces than IndexOffSet, arraySize is zero or
				// negative. The loop then does not run and the table ends up empty rather than
				// null.
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;
		
				SkillBehaviorTable = new Dictionary<int, SkillBehaviorData>();
				for (int i = 0; i < arraySize; i ++) {
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					SkillBehaviorData sd = new SkillBehaviorData();
					// Columns 2 to 11 are all parsed as integers, so each must hold a whole
					// number. A blank cell throws and ends the read at this row.
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					int kid = int.Parse(contents[0]);
					
					//KeyId
					sd.m_ID = kid;
					//目标阵营
					sd.m_TargetLayout = int.Parse(contents[2]);
					//目标选择逻辑类型
					sd.m_TargetSelectLogicType = int.Parse(contents[3]);
					//范围类型
					sd.m_ShapeId = int.Parse(contents[4]);
					//目标数限制
					sd.m_TargetLimited = int.Parse(contents[5]);
					//行为参数
					sd.m_BehaviorParaId = int.Parse(contents[6]);
					//发起者动画特效
					sd.m_SourceAniEffectId = int.Parse(contents[7]);
					//受击者动画特效
					sd.m_TargetAniEffectId = int.Parse(contents[8]);
					//范围动画特效
					sd.m_ShapeAniEffectId = int.Parse(contents[9]);
					//对boss是否生效
					sd.m_ForBoss = int.Parse(contents[10]);
					//对种族伤害
					sd.m_RaceSet = int.Parse(contents[11]);
                    // Reached only when all ten integer columns parsed.
                    SkillBehaviorTable[kid] = sd;
                }
			}
			
        }
	    catch (System.Exception e)
	    {
	        Debug.LogError("The SkillBehavior.txt file could not be read:");
	        Debug.LogError(e.Message);
	    }
		
	}
	/// <summary>
	/// 获得Behavior数据
	/// </summary>
	/// <param name="Id"></param>
	/// <returns></returns>
	public static SkillBehaviorData GetSkillBehaviorData (int Id)
	{
		// A non-null result comes only from a table built by ReadSkillBehaviorTable.
		if(SkillBehaviorTable != null && Id >0)
		{
			SkillBehaviorData SD;
			if(SkillBehaviorTable.TryGetValue(Id,out SD))
			{
				return SD;
			}
			else
				return null;
		}
		else
			return null;
	}
	
	
	/// <summary>
	/// Reads the behavior parameter table. Each row holds a function ID in column 2, eleven
	/// parameters from columns 3 to 13 kept as raw strings, and a twelfth in column 14 parsed as an
	/// integer, so rows need 15 columns.
	/// </summary>
	IEnumerator ReadSkillBehaviorParaTable()
	{
		ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(SkillBehaviorParaTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try {
			if(txt)
			{
			    string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (strLines == null) {
					throw new System.Exception();
				}
				
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;
		
				// Replaced on every read, like the other tables.
				SkillBehaviorParaTable = new Dictionary<int, SkillBehaviorParaData>();
				for (int i = 0; i < arraySize; i ++) {
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					SkillBehaviorParaData sp = new SkillBehaviorParaData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					int kid = int.Parse(contents[0]);
					
					//KeyId
					sp.m_ID = kid;
					//功能
					sp.m_FunctionId = int.Parse(contents[2]);
					//参数1
					sp.m_Param1 = contents[3];
					//参数2
					sp.m_Param2 = contents[4];
					//参数3
					sp.m_Param3 = contents[5];
					//参数4
					sp.m_Param4 = contents[6];
					//参数5
					sp.m_Param5 = contents[7];
					//参数6
					sp.m_Param6 = contents[8];
					//参数7
					sp.m_Param7 = contents[9];
					//参数8
					sp.m_Param8 = contents[10];
					//参数9
					sp.m_Param9 = contents[11];
					//参数10
					sp.m_Param10 = contents[12];
					//参数11
					sp.m_Param11 = contents[13];
					//参数12
					sp.m_Param12 = int.Parse(contents[14]);
					// Later duplicates of an ID overwrite earlier ones.
					SkillBehaviorParaTable[kid] = sp;
                }
			}
			
        }
	    catch (System.Exception e)
	    {
	        Debug.LogError("The SkillBehaviorPara.txt file could not be read:");
	        Debug.LogError(e.Message);
	    }
		
	}
	/// <summary>
	/// 获得Para成员
	/// </summary>
	/// <param name="Id"></param>
	/// <returns></returns>
	public static SkillBehaviorParaData GetSkillBehaviorParaData (int Id)
	{
		// Returns null for IDs of zero or below even if the table holds such a key.
		if(SkillBehaviorParaTable != null && Id >0)
		{
			SkillBehaviorParaData SD;
			if(SkillBehaviorParaTable.TryGetValue(Id,out SD))
			{
				return SD;
			}
			else
				return null;
		}
		else
			return null;
	}

    /// <summary>
    /// Reads the shape table. Column 2 is an integer, and columns 3 to 8 are all floats, so each
    /// row needs 9 columns.
    /// </summary>
    IEnumerator ReadSkillShapeTable()
    {
		ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(SkillShapeTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try {
			if(txt)
			{
			    string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (strLines == null) {
					throw new System.Exception();
				}
				
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;
		
				SkillShapeTable = new Dictionary<int, SkillShapeData>();
				for (int i = 0; i < arraySize; i ++) {
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					SkillShapeData s = new SkillShapeData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					// The float columns use the invariant culture, so decimals must use a point,
					// such as "1.5", whatever the device locale. A cell like "1,5" fails with
					// FormatException and stops the read at this row.
					int kid = int.Parse(contents[0]);
					
					//KeyId
					s.m_ID = kid;
					//范围样式
					s.m_shapType = int.Parse(contents[2]);
					//X方向中心偏移
					s.m_OffsetX = float.Parse(contents[3], CultureInfo.InvariantCulture);
					//Y方向中心偏移
					s.m_OffsetY = float.Parse(contents[4], CultureInfo.InvariantCulture);
					//Z方向中心偏移
					s.m_OffsetZ = float.Parse(contents[5], CultureInfo.InvariantCulture);
					//参数1
					s.m_Param1 = float.Parse(contents[6], CultureInfo.InvariantCulture);
					//参数2
					s.m_Param2 = float.Parse(contents[7], CultureInfo.InvariantCulture);
					//参数3
					s.m_Param3 = float.Parse(contents[8], CultureInfo.InvariantCulture);
					// Stored only after all six floats have parsed.
					SkillShapeTable[kid] = s;
                }
			}
			
        }
        catch (System.Exception e)
        {
            Debug.LogError("The SkillShape.txt file could not be read:");
            Debug.LogError(e.Message);
        }
    }
    /// <summary>
	/// 获得技能范围数据
	/// </summary>
	/// <param name="Id"></param>
	/// <returns></returns>
    public static SkillShapeData GetSkillShapeData(int Id)
    {
		// Returns null until ReadSkillShapeTable has built the table.
		if(SkillShapeTable != null && Id >0)
		{
            SkillShapeData SD;
            if (SkillShapeTable.TryGetValue(Id, out SD))
			{
				return SD;
			}
			else
				return null;
		}
		else
			return null;
    }
	
	/// <summary>
	/// Buffer数据表
	/// </summary>
	/// <returns>The buffer type table.</returns>
	IEnumerator ReadBufferTypeTable()
	{
		ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(BufferTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try {
			// A buff row is read up to contents[19], so it needs at least 20 columns.
			if(txt)
			{
			    string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (strLines == null) {
					throw new System.Exception();
				}
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;
		
				BufferTable = new Dictionary<int, BufferData>();
				for (int i = 0; i < arraySize; i ++) {
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					BufferData b = new BufferData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					// Column 0 is both the key and m_ID. Columns 14 and 16 to 18 stay strings, and
					// every other read column must parse as a number.
					int kid = int.Parse(contents[0]);
					
					//kid
					b.m_ID = kid;
					//行为类型
					b.m_Type = int.Parse(contents[2]);
					//持续时间
					b.m_Time = float.Parse(contents[3], CultureInfo.InvariantCulture);
					//生效数
					b.m_OtCount = int.Parse(contents[4]);
					//子类型
					b.m_SubType = int.Parse(contents[5]);
					//分组ID
					b.m_buffGroupId = int.Parse(contents[6]);
					//优先级
					b.m_Priority = int.Parse(contents[7]);
					//消失类型
					b.m_destroyType = int.Parse(contents[8]);
					//特效1
					b.m_LoopEffectId1 = int.Parse(contents[9]);
					//特效2
					b.m_LoopEffectId2 = int.Parse(contents[10]);
					//添加BUFF成功特效
					b.m_BuffAddSuceefullEffect = int.Parse(contents[11]);
					//取消BUFF成功特效
					b.m_BuffDestroySuceefullEffect = int.Parse(contents[12]);
					//DOT发生成功时特效
					b.m_DOTEffect = int.Parse(contents[13]);	
					//附加节点
					b.m_NodeName = contents[14];
					//BUFF特效类型
					b.m_BuffEffectType = int.Parse(contents[15]);
					// The three parameter columns are stored unparsed, as strings.
					b.m_Param1 = contents[16];
					b.m_Param2 = contents[17];
					b.m_Param3 = contents[18];
					//死亡状态是否生效
					b.m_ActiveIfDead = int.Parse(contents[19]);
                    // A repeated ID keeps only the last row read.
                    BufferTable[kid] = b;
                }
			}
			
			
        }
	    catch (System.Exception e)
	    {
	        Debug.LogError("The Buffer.txt file could not be read:");
	        Debug.LogError(e.Message);
	    }
	}
	
	/// <summary>
	/// 通过ID获得Buffer数据
	/// </summary>
	/// <param name="Id"></param>
	/// <returns></returns>
	public static BufferData GetBufferData (int Id)
	{
		// Null is returned for a missing table, a non-positive ID or an unknown ID.
		if(BufferTable != null && Id >0)
		{
			BufferData B;
			if(BufferTable.TryGetValue(Id,out B))
			{
				return B;
			}
			else
				return null;
		}
		else
			return null;
	}
	
	/// <summary>
	/// Reads the animation effect table. Column 0 is parsed twice, once for the key and once for
	/// m_ID, and both give the same value. Rows need 7 columns.
	/// </summary>
	IEnumerator ReadAnimationEffectTable()
	{
		ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(AnimationEffectTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try {
			if(txt)
			{
			    string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (strLines == null) {
					throw new System.Exception();
				}
				// When there are fewer pieces than the offset plus one, the loop does not run and
				// the table is left empty.
				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;
		
		        AnimationEffectTable = new Dictionary<int, AnimationEffectData>();
				for (int i = 0; i < arraySize; i ++) {
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					AnimationEffectData a = new AnimationEffectData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					int kid = int.Parse(contents[0]);
					//ID
					a.m_ID = int.Parse(contents[0]);
					//特效路径
					a.m_EffectPath = contents[2];
					//节点位置
					a.m_NodeName = contents[3];
					//方向模式
					a.m_DirectionMode = int.Parse(contents[4]);
					//跟随模式
					a.m_FollowMode = int.Parse(contents[5]);
					//延迟显示时间
					a.m_Rate = int.Parse(contents[6]);
                    
                    // Stored under the key parsed from column 0.
                    AnimationEffectTable[kid] = a;
                }
			}
			
        }
        catch (System.Exception e)
        {
            Debug.LogError("The AnimationEffect.txt file could not be read:");
            Debug.LogError(e.Message);
        }
		
	}
	/// <summary>
	/// 获得动画数据
	/// </summary>
	/// <param name="Id"></param>
	/// <returns></returns>
	public static AnimationEffectData GetAnimationEffectData (int Id)
	{
		// Lookups before ReadAnimationEffectTable has run return null.
		if(AnimationEffectTable != null && Id >0)
		{
			AnimationEffectData ae;
			if(AnimationEffectTable.TryGetValue(Id,out ae))
			{
				return ae;
			}
			else
				return null;
		}
		else
			return null;
	}

    /// <summary>
    /// 成就数据表
    /// </summary>
    /// <returns>The AchievementTable.</returns>
    IEnumerator ReadAchievementTable()
    {
		ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(AchievementTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
			
			// Without a loaded asset, AchievementTable keeps its previous value, which may be
			// null.
			if(txt)
			{
			    string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new System.Exception();
                }

                int arraySize = strLines.Length - IndexOffSet;
                arraySize--;

                AchievementTable = new Dictionary<int, AchievementData>();
                for (int i = 0; i < arraySize; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);

                    AchievementData A = new AchievementData();
                    string[] contents = strLines[i + IndexOffSet].Split('\t');
                    // Column 0 becomes both the key and m_ID.
                    int iKy = int.Parse(contents[0]);
                    A.m_ID = iKy;

                    // This is the only reader here that uses column 1, storing it as m_Note. The
                    // name and explanation columns that follow are parsed as integers, not text.
                    A.m_Note = contents[1];
                    A.m_Icon = contents[2];
                    A.m_Name = int.Parse(contents[3]);
                    A.m_Explain = int.Parse(contents[4]);
                    A.m_Type = int.Parse(contents[5]);
                    A.m_ActivateType = int.Parse(contents[6]);
                    // The activation and target columns stay as raw strings.
                    A.m_Activate = contents[7];
                    A.m_TargetType = int.Parse(contents[8]);
                    A.m_Target = contents[9];
                    A.m_Refresh = int.Parse(contents[10]);
                    // Three reward and number pairs follow, at columns 11-12, 13-14 and 15-16.
                    // With the last read at contents[18], rows need 19 columns.
                    A.m_Reward1 = int.Parse(contents[11]);
                    A.m_Number1 = int.Parse(contents[12]);
                    A.m_Reward2 = int.Parse(contents[13]);
                    A.m_Number2 = int.Parse(contents[14]);
                    A.m_Reward3 = int.Parse(contents[15]);
                    A.m_Number3 = int.Parse(contents[16]);
                    A.m_Double = int.Parse(contents[17]);
                    A.m_GotoUI = int.Parse(contents[18]);
                    // A repeated ID replaces the earlier record.
                    AchievementTable[iKy] = A;
                }
			}
        }
        catch (System.Exception e)
        {
            Debug.LogError("The Achievement.txt file could not be read:");
            Debug.LogError(e.Message);
        }

    }
    /// <summary>
    /// 通过ID获得成就数据成员
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public static AchievementData GetAchievementData(int Id)
    {
        // Returns null when the table is not built, the ID is not positive, or the ID is missing.
        if (AchievementTable != null && Id > 0)
        {
            AchievementData a;
            if (AchievementTable.TryGetValue(Id, out a))
            {
                return a;
            }
            else
                return null;
        }
        else
            return null;
    }

    /// <summary>
    /// Builds a new list of every achievement record on each call, so a caller can change the list
    /// without touching the table. Its order follows dictionary enumeration, not ID order. It reads
    /// AchievementTable directly, so the table must be built before this is called.
    /// </summary>
    public static List<AchievementData> GetAchievementDatalist(int id)
    {
        List<AchievementData> AchievementList = new List<AchievementData>(AchievementTable.Values);
        return AchievementList;
    }
    /// <summary>
    /// 子弹表
    /// </summary>
    /// <returns>The missile table.</returns>
    IEnumerator ReadMissileTable()
	{
		ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(MissileTablePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {
			
			// Missile rows are read up to contents[10], so each needs 11 columns.
			if(txt)
			{
			    string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
				if (strLines == null) {
					throw new System.Exception();
				}

				int arraySize = strLines.Length - IndexOffSet;
				arraySize--;
		
				MissileTable = new Dictionary<int, MissileData>();
				for (int i = 0; i < arraySize; i ++) {
					strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
					MissileData m = new MissileData();
					string[] contents = strLines[i + IndexOffSet].Split('\t');
					// Column 0 is both the key and m_ID.
					int kid = int.Parse(contents[0]);

					//KID
					m.m_ID = kid;
					//动画编号
					m.m_AnimationEffectId = int.Parse(contents[2]);
					//方向模式
					m.DirectionMode = int.Parse(contents[3]);
					//碰撞范围
					m.m_Radius = float.Parse(contents[4], CultureInfo.InvariantCulture);
					//行军方式
					m.m_MoveType = int.Parse(contents[5]);
					//能否穿透
					m.m_Penetrate = int.Parse(contents[6]);
					// The three numeric parameters in columns 7 to 9 are invariant-culture floats,
					// while column 10 stays a string.
					m.m_param1 = float.Parse(contents[7], CultureInfo.InvariantCulture);
					m.m_param2 = float.Parse(contents[8], CultureInfo.InvariantCulture);
					m.m_param3 = float.Parse(contents[9], CultureInfo.InvariantCulture);
					m.m_targetNode = contents[10];
					// Reached only after every numeric column has parsed.
					MissileTable[kid] = m;
				}
			}
			
        }
        catch (System.Exception e)
        {
            Debug.LogError("The Missile.txt file could not be read:");
            Debug.LogError(e.Message);
        }
		
	}
	/// <summary>
	/// 子弹表成员
	/// </summary>
	/// <param name="Id"></param>
	/// <returns></returns>
	public static MissileData GetMissileData (int Id)
	{
		// Non-positive IDs and unknown IDs both give null.
		if(MissileTable != null && Id >0)
		{
			MissileData m;
			if(MissileTable.TryGetValue(Id,out m))
			{
				return m;
			}
			else
				return null;
		}
		else
			return null;
	}

    /// <summary>
    /// Lazily builds a list of the m_ID of every record in HeroBaseAttributeTable, so that table
    /// must be built before the first access. The list is filled once and then cached in
    /// _allHeroesList, so a later reload of that table is not reflected while the cache holds a
    /// list. The same list instance is returned on every access, so a change made by one caller is
    /// seen by all.
    /// </summary>
    public static List<int> allHeroes
    {
        get
        {
            if (_allHeroesList == null)
            {
                _allHeroesList = new List<int>();
                foreach (BaseAttributeData bad in HeroBaseAttributeTable.Values)
                {
                    _allHeroesList.Add(bad.m_ID);
                }
            }
            return _allHeroesList;
        }
    }
    /// <summary>
    /// 技能值数据表
    /// </summary>
    /// <returns>The skill value table.</returns>
    IEnumerator ReadSkillValueTable()
    {
        ABLoader textLoader = new ABLoader();
        yield return CoroutineContainer.StartCoroutine(textLoader.loadTable(SkillValuePath));
        MyTextAsset txt = textLoader.loadedMyTextAsset;
        try
        {

            if (txt)
            {
                string[] strLines = txt.text.Replace("\r\n", "\r").Split('\r');
                if (strLines == null)
                {
                    throw new System.Exception();
                }

                // Uses the same row count rule as the other readers: pieces after the offset,
                // minus the last one.
                int carLevellength = strLines.Length - IndexOffSet;
                carLevellength--;
                SkillValueTable = new Dictionary<int, SkillValueData>();
                for (int i = 0; i < carLevellength; i++)
                {
                    strLines[i + IndexOffSet] = strLines[i + IndexOffSet].Replace("\r", string.Empty);
                    SkillValueData sSD = new SkillValueData();
                    string[] contents = strLines[i + IndexOffSet].Split('\t');
                    sSD.m_ID = int.Parse(contents[0]);
                    // Values and m_ValueUpList entries sit in alternating columns, with values at
                    // 2, 4, 6, 8 and 10 and the others at 3, 5, 7, 9 and 11. For j = 2 the value
                    // comes from column 6 and the other entry from column 7, so each row needs 12
                    // columns.
                    for (int j = 0; j < 5; j++)
                    {
                        // Appends to the record's list rather than setting an index, so entries
                        // keep column order.
                        sSD.m_ValueList.Add(int.Parse(contents[2 + 2 * j]));
                    }
                    for (int j = 0; j < 5; j++)
                    {
                        sSD.m_ValueUpList.Add(int.Parse(contents[3 + 2 * j]));
                    }

                    // Keyed by the m_ID parsed from column 0, so a repeated ID replaces the
                    // earlier record.
                    SkillValueTable[sSD.m_ID] = sSD;
                }
            }

        }
        catch (System.Exception e)
        {
            Debug.LogError("The SkillLevelup.txt file could not be read:");
            Debug.LogError(e.Message);
        }

    }
    /// <summary>
    /// 获得SkillValueData
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public static SkillValueData GetSkillValueData(int Id)
    {
        // As with the other lookups, the result is null before ReadSkillValueTable has run or when
        // the ID is not positive.
        if (SkillValueTable != null && Id > 0)
        {
            SkillValueData SD;
            if (SkillValueTable.TryGetValue(Id, out SD))
            {
                return SD;
            }
            else
                return null;
        }
        else
            return null;
    }
}
