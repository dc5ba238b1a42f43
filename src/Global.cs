/*
 * A static set of game-wide constants and helpers: enums and integer codes for server replies and
 * table values, Unity tag, layer and animation-state names, and utility methods. Most text helpers
 * depend on the static CurrLanguage. GetLanguageSetting works out a language from PlayerPrefs or
 * the device language, and StoreLanguageSetting assigns and saves it. GetString and GetErrorString
 * then read the matching column of a table row and expand its line-break markers. Gate checks such
 * as LevelAndPass and LevelAndVip read the current player from ClientDataManager and can post a
 * message through TextLabel.Active. Talent helpers turn a role's talent groups into row ids (group
 * * 10 + 1 to 3) and test stat requirements, and the Xor helpers apply ClientDataManager keys to
 * single values.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Linq;
using FenriVio;
using MJLM;
using SOLLELIN;

public class Global 
{
    /// <summary>
    /// StoreLanguageSetting and GetLanguageSetting save the integer value of each entry under the
    /// "CurrLanguage" PlayerPrefs key. Inserting or reordering entries therefore changes which
    /// language an already saved number means.
    /// </summary>
    public enum Language : int
    { 
        SimplifiedChinese,	// zh-Hans
        ChineseTraditional,	// zh-Hant
        English,			// en
        Thai,				// th
        XingJiang,          // en (t append) 
        Korean,				// ko
        Russian,			// ru
        /// <summary>
        /// Max is not a language; GetLanguageSetting treats any saved value at or above it as
        /// unset.
        /// </summary>
        Max,				// last
    };

    /// <summary>
    /// Server status from the login server's list; 0 is a server that is down.
    /// </summary>
    public enum tagServerStatute
    {
        SERVER_STATUTE_LOGIN_FINE = 1,
        SERVER_STATUTE_LOGIN_BUSY = 2,
        SERVER_STATUTE_LOGIN_MAINTAIN = 3,
        SERVER_STATUTE_NEW = 4,
    }

    /// <summary>
    /// BaseAttribute.m_WeaponType values of the ranged classes.
    /// </summary>
    public enum eWeaponType
    {
        Bow = 2,
        Wand = 3,
    }

    /// <summary>
    /// Phases of the guild competition (its status in XCMJLMGUILDCOMPETDATA).
    /// </summary>
    public const int GUILDCOMPET_BEGIN_UNSTART = 0;
    public const int GUILDCOMPET_BEGIN_ENROL = 1;
    public const int GUILDCOMPET_BEGIN_INSPIRE = 2;
    public const int GUILDCOMPET_BEGIN_COMBAT = 3;

    /// <summary>
    /// Result codes of the guild competition and duel replies.
    /// </summary>
    public const int RET_SUCC = 0;
    public const int RET_ERR_PARAM = 1;
    public const int RET_ERR_TYPE = 2;
    public const int RET_ERR_MYSTATE = 3;
    public const int RET_ERR_NOGUILD = 4;
    public const int RET_ERR_NOOPENSYS = 5;
    public const int RET_ERR_NOMATCH = 6;
    public const int RET_ERR_NOFIND = 7;
    public const int RET_ERR_NOSELF = 8;
    public const int RET_ERR_ENEMYFIRZADAN = 9;
    public const int RET_ERR_WINMAX = 10;
    public const int RET_ERR_NOGEM = 11;
    public const int RET_ERR_INCD = 12;
    public const int RET_ERR_NOENOUGH = 13;
    public const int RET_ERR_FIGHTING = 14;
    public const int RET_ERR_ISINTEAM = 15;
    public const int RET_ERR_NOZUANSHI = 16;

    public static int UnCheatCode = 8888888;

    public static int CHEAT_CODE_NONE = 0;
    public static int CHEAT_CODE_LEFT = 11;
    public static int CHEAT_CODE_RIGHT = 22;

    


    public static string TAG_MYSELF = "Myself";
    public static string TAG_ENEMY = "Enemy";
    public static string TAG_BASE = "MyBase";
    public static string TAG_ENEMY_BASE = "EnemyBase";

    /// <summary>
    /// These are plain ints. Wherever they are passed to Unity as layers, they must stay within
    /// Unity's 0 to 31 layer range.
    /// </summary>
    public static int LAYER_DEFAULT = 0;
    public static int LAYER_MYSELF = 9;
    public static int LAYER_ENEMY = 10;
    public static int LAYER_GROUND = 8;
    public static int LAYER_CURRSCENE = 12;
    public static int LAYER_NEXTSCENE
        = 13;
    public static int LAYER_HIDESCENE = 14;
    public static int LAYER_EDGE = 15;
    public static int LAYER_TERRMESH = 16;
    public static int LAYER_TEMPLE = 23;

    /// <summary>
    /// These state names are kept exactly as written: "Show" and the "_SLG" suffixes differ in case
    /// from the rest.
    /// </summary>
    public static string ActionDie = "die";
    public static string ActionIdle = "idle";
    public static string ActionWin = "win";
    public static string ActionShow = "Show";
    public static string ActionMove = "move";
    public static string ActionBorn = "born";
    public static string ActionMoveBack = "move_back";
    public static string ActionMoveLeft = "move_left";
    public static string ActionMoveRight = "move_right";
    public static string ActionBreath = "breath";
    public static string ActionPrepare1 = "battle_prepare_1";
    public static string ActionPrepare2 = "battle_prepare_2";
    public static string ActionWinStart = "win_start";
    public static string ActionWinLoop = "win_loop";
    public static string ActionLoseStart = "lose_start";
    public static string ActionLoseLoop = "lose_loop";
    public static string ActionBornSlg = "born_SLG";//SLG出生的动作
    public static string ActionSelectSlg = "select_SLG";
    public static string ActionOccupySlg = "occupy_SLG";
    public static string ActionExploreSlg = "explore_SLG";
    public static string ActionBattleSlg = "battle_SLG";
    public static string ActionWinSlg = "win_SLG";

    public static float RotationSpeed = 15f;

    //节点名字
    public static string NodeRoot = "Root";
    public static string NodeHead = "Head";
    public static string BulletMesh = "Mesh";



    //最大阵容数量
    public static int MAX_FORMATION_NUM = 4;
    //当前阵容上阵人数
    public static int MAX_ROLE_FORMATION = 5;
    //当前格子上限
    public static int MAX_ROLE_POS_FORMATION = 6;
    public static int CURR_ROLE_FORMATION = 6;

    public static int MAX_ROLE_ALL_FORMATION = 24;

    /// <summary>
    /// Sentinel for "no position": a real position of (-1, -1, -1) cannot be told apart from it.
    /// </summary>
    public static Vector3 InvalidPosition = new Vector3(-1, -1, -1);

	// 無效技能id
	public static int INVALID_SKILL_ID = 0;

	public static int MinFlashEffectId = 1000;
	public static int MaxFlashEffectId = 1999;

	//玩家的最大等级
    public static int MaxLevel = 20;
    public static int MaxHeroLevel = 25;
    public static int MaxExp = 1000000;
    public static int MaxHeroHp = 3000;
    public static int MaxHeroPower = 3000;

	//技能默认图
	public static string UnknowIcon = "Skill_Unknow";

	//上阵英雄数量上限
	public static int MaxHeroCount = 3;

    //Pvp竞技场
    public static int MAX_BATTLE_NUM_GOLD_ARENA = 10;// 金币竞技场最大战斗次数
    public static int MAX_HERO_NUM_GOLDARENA = 10;// 金币竞技场英雄数量上限
    public static int WIN_MARK_GOLD_ARENA = 2;
    public static int LOST_MARK_GOLD_ARENA = 1;
    public static int CostDiamondMode = 1000;
    public static int CostHeroMode = 1000;
    public static int TotalWinNumUnlockPos_6 = 10;
	public static int TotalWinNumUnlockPos_7 = 100;
	public static int TotalWinNumUnlockPos_8 = 1000;
	public static int TotalWinNumUnlockPos_9 = 5000;

    //是否需要同比缩放比例
    public static bool UiNeedScale = true;

    //是否将Ui的根节点缩放
    public static bool UiNeedScaleRoot = false;

    //MSG包头大小
    public static int HeaderSize = 6;

    //传入Window版还是一直true
    public static bool WindowsEve = true;


    //数据表格版本号
    public static string GameDataVersion = "1.0.2";


    public static int BossFightFinishSign = 0;
    public static int BossFightBuffDownTimer = 3600;

    /// <summary>
    /// Reads the app version from Unity's player settings on each access; it is separate from
    /// GameDataVersion above.
    /// </summary>
    public static string version
    {
        get
        {
            return Application.version;
        }
    }

    /// <summary>
    /// Stays SimplifiedChinese until a caller assigns it. Every language-dependent helper below
    /// reads it at call time, so a change only affects later lookups.
    /// </summary>
    public static Language CurrLanguage = Language.SimplifiedChinese;
    public static bool NeedLanguageSelect = false;
    public static bool NeedSimplifiedChinese = true;
    
    /// <summary>
    /// Assigns and persists in one step; GetLanguageSetting reads the saved int on a later start.
    /// </summary>
    public static void StoreLanguageSetting(Language lang)
    {
        CurrLanguage = lang;
        PlayerPrefs.SetInt("CurrLanguage", (int)CurrLanguage);
        Debug.Log("Save CurrLanguage to " + System.Enum.GetName(typeof(Language), CurrLanguage));
    }

    /// <summary>
    /// Returns a language without assigning CurrLanguage; the caller decides whether to. Example: a
    /// Thai device with no saved value yields Thai and stores 3. A Russian device falls to the
    /// default branch and gets English, since Russian has no case here.
    /// </summary>
    public static Language GetLanguageSetting(bool needSimplifiedChinese = true)
    {
        // -1 is the fallback when the key was never saved. It and any value at or above Max send
        // the code down the device-language path, and that choice is saved at once.
        int savedLanguage = PlayerPrefs.GetInt("CurrLanguage", -1);
        Language lang;
        if (savedLanguage == -1 || savedLanguage >= (int)Language.Max)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    lang = Language.SimplifiedChinese;
                    break;
                case SystemLanguage.English:
                    lang = Language.English;
                    break;
                case SystemLanguage.ChineseTraditional:
                    lang = Language.ChineseTraditional;
                    break;
                case SystemLanguage.Korean:
                    lang = Language.Korean;
                    break;
                case SystemLanguage.Thai:
                    lang = Language.Thai;
                    break;
                default:
                    lang = Language.English;
                    break;
            }
            // With needSimplifiedChinese false, a Simplified Chinese device gets Traditional
            // instead. A previously saved SimplifiedChinese value is returned unchanged, because
            // this check only runs on the unset path.
            if (lang == Language.SimplifiedChinese && !needSimplifiedChinese)
            {
                lang = Language.ChineseTraditional;
            }
            PlayerPrefs.SetInt("CurrLanguage", (int)lang);
            Debug.Log("Save CurrLanguage to " + System.Enum.GetName(typeof(Language), lang));
        }
        else
        {
            lang = (Language)savedLanguage;
        }
        // Both flags are set on every call, whichever path chose the language.
        NeedLanguageSelect = true;
        NeedSimplifiedChinese = needSimplifiedChinese;
		return lang;
    }

    /// <summary>
    /// Constant false, whatever the language.
    /// </summary>
    public static bool NeedSpecInput()
    {
        return false;
    }

    
    /// <summary>
    /// True only for the two Chinese languages; XingJiang, English, Thai, Korean and Russian get
    /// false.
    /// </summary>
    public static bool NeedVoice()
    {
        if(CurrLanguage == Language.SimplifiedChinese 
           || CurrLanguage == Language.ChineseTraditional)
        {
            return true;
        }
        
        return false;

    }
    
    /// <summary>
    /// On the BelviVio platform, and for either Chinese language, the server's own name is shown.
    /// Other languages get "Server " followed by its list position.
    /// </summary>
    public static string GetServerName(ClientDefine.S_SERVER_LIST sinfo)
    {

        if( SDK.current.type == SDK.Platform.BelviVio)
        {
            return sinfo.name;
        }
        
        if(CurrLanguage == Language.SimplifiedChinese 
           || CurrLanguage == Language.ChineseTraditional)
        {
            return sinfo.name;
        }
        else
        {
            return "Server " + sinfo.position;
        }
    }

    /// <summary>
    /// Looks the id up in UILogin's static server list, so it can only resolve ids already in that
    /// list. An unknown id gives an empty string rather than null.
    /// </summary>
    public static string GetServerName(int sid)
    {
        ClientDefine.S_SERVER_LIST serverInfo = UILogin.m_serverList.Find(delegate(ClientDefine.S_SERVER_LIST info){ return info.id == sid;});
        if( serverInfo != null)
        {
            return GetServerName(serverInfo);
        }
        return string.Empty;
    }

    /// <summary>
    /// Thai and Korean get their own files, while XingJiang shares the English one. Any other
    /// value, including Russian, also gets English.
    /// </summary>
    public static string GetDownloadTextFile()
    {
        switch (CurrLanguage)
        {
            case Language.English:
                return "download_text_English";
            case Language.SimplifiedChinese:
                return "download_text";
            case Language.ChineseTraditional:
                return "download_text_Traditional";
            case Language.Thai:
                return "download_text_Thai";
			case Language.XingJiang:
				return "download_text_English";
			case Language.Korean:
				return "download_text_Korean";
            default:
                return "download_text_English";
        }
    }
    
    /// <summary>
    /// Only SimplifiedChinese depends on the SDK's m_needNewLogo flag. Russian and other unlisted
    /// languages fall to the English logo.
    /// </summary>
    public static string GetLogoTextureFileName()
    {
        switch(CurrLanguage)
        {
            case Language.SimplifiedChinese:
            {
                if (SDK.current.m_needNewLogo)
                {
                    return "Logo_new";
                }
                else
                {
                    return "Logo";
                }
            }
            case Language.XingJiang:
			case Language.English:
            {
                return "Logo_English";
            }
            case Language.ChineseTraditional:
            {
                return "Logo_Traditional";
            }
			case Language.Korean:
			{
				return "Logo_Korea";
			}
			case Language.Thai:
			{
				return "Logo_Thai";
			}
            default:
            {
				return "Logo_English";
            }
        }
    }

    /// <summary>
    /// Korean alone uses a 486 by 306 size; every other language returns 456 by 345, and z is 128
    /// in all cases. If a language gets a logo of a different shape in GetLogoTextureFileName, it
    /// needs a case here too.
    /// </summary>
    public static Vector3 GetLogoTextureSize()
    {
        switch(CurrLanguage)
        {
            case Language.SimplifiedChinese:
            {
                return new Vector3(456f, 345f, 128f);
            }
            case Language.ChineseTraditional:
            {
                return new Vector3(456f, 345f, 128f);
            }
			case Language.Korean:
			{
				return new Vector3(486f, 306f, 128f);
			}
            default:
            {
                return new Vector3(456f, 345f, 128f);
            }
        }
    }

    /// <summary>
    /// Mirrors GetLogoTextureFileName with a "Loading" prefix, so a new language case usually has
    /// to be added to both.
    /// </summary>
    public static string GetLoadingLogoTextureFileName()
    {
        switch(CurrLanguage)
        {
            case Language.SimplifiedChinese:
            {
                if (SDK.current.m_needNewLogo)
                {
                    return "LoadingLogo_new";
                }
                else
                {
                    return "LoadingLogo";
                }
            }
            case Language.XingJiang:
			case Language.English:
            {
                return "LoadingLogo_English";
            }
            case Language.ChineseTraditional:
            {
                return "LoadingLogo_Traditional";
            }
			case Language.Korean:
			{
				return "LoadingLogo_Korea";
			}
			case Language.Thai:
			{
				return "LoadingLogo_Thai";
			}
            default:
            {
				return "LoadingLogo_English";
            }
        }
    }
    
    /// <summary>
    /// Thai has no case here, so it gets the English name table through default.
    /// </summary>
    public static string GetRandomNameFile()
    {
        switch (CurrLanguage)
        {
            case Language.English:
                return "Table/Client/RandomNameEnglish";
            case Language.SimplifiedChinese:
                return "Table/Client/RandomName";
            case Language.ChineseTraditional:
                return "Table/Client/RandomNameTraditional";
            case Language.XingJiang:
                return "Table/Client/RandomNameEnglish";
			case Language.Korean:
				return "Table/Client/RandomNameKorea";
            default:
                return "Table/Client/RandomNameEnglish";
        }
    }


    /// <summary>
    /// Only items with m_Type 5 and m_ClassValue1 of 1 or 2 get a localized label; anything else
    /// returns an empty string.
    /// </summary>
    public static string GetItemClassName(ItemData itemData)
    {
        string name = string.Empty;
        if( itemData.m_Type == 5)
        {
            if( itemData.m_ClassValue1 == 1)
            {
                name = GetErrorString("3000079");
            }
            else if( itemData.m_ClassValue1 == 2)
            {
                name = GetErrorString("3000080");
            }
        }
        return name;

    }

    /// <summary>
    /// Picks the CurrLanguage column of the error message table row. The converted text is written
    /// back into the row, so the first call pays for CheckStringEnter and later calls find no
    /// marker left. Unlike GetString, it does not replace {playername}. An unknown id returns a
    /// text naming the id instead of null.
    /// </summary>
    public static string GetErrorString(string Id)
    {
        ErrorMessageData errorMessageData = DataTables._GetErrorMessageData(Id);
        if (errorMessageData != null)
        {
            switch (CurrLanguage)
            {
                case Language.English:
                    errorMessageData.m_en = CheckStringEnter(errorMessageData.m_en);
                    return errorMessageData.m_en;
                case Language.SimplifiedChinese:
                    errorMessageData.m_zhHans = CheckStringEnter(errorMessageData.m_zhHans);
                    return errorMessageData.m_zhHans;
                case Language.ChineseTraditional:
                    errorMessageData.m_zhHant = CheckStringEnter(errorMessageData.m_zhHant);
                    return errorMessageData.m_zhHant;
                case Language.Thai:
                    errorMessageData.m_th = CheckStringEnter(errorMessageData.m_th);
                    return errorMessageData.m_th;
                case Language.XingJiang:
                    errorMessageData.m_en = CheckStringEnter(errorMessageData.m_en);
                    return errorMessageData.m_en;
                case Language.Korean:
                    errorMessageData.m_ko = CheckStringEnter(errorMessageData.m_ko);
                    return errorMessageData.m_ko;
				default:
					errorMessageData.m_en = CheckStringEnter(errorMessageData.m_en);
					return errorMessageData.m_en;
            }
        }
        return "Error ErrorMessage Id " + Id;
    }
    
    /// <summary>
    /// Replaces every "#n#" with "\r\n" inside a char buffer. Each match shrinks the string by one,
    /// so the tail shifts left and str_len drops, and the loop bound is re-read from the new
    /// length. Trace for "a#n#b": the match at i = 1 moves 'b' to index 3, str_len becomes 4,
    /// "\r\n" fills indexes 1 and 2, and the result is "a\r\nb". Strings without the marker are
    /// returned as given.
    /// </summary>
    public static string CheckStringEnter(string str)
    {
        if (str.Contains("#n#"))
        {
            string src = "#n#";
            string dst = "\r\n";
            char[] chars = str.ToCharArray();
            char[] source = src.ToCharArray();
            char[] destination = dst.ToCharArray();
            int str_len = chars.Length;
            int src_len = source.Length;
            int dst_len = destination.Length;
            int i, j, k;
            int count = 0;
            for (i = 0; i < str_len - src_len + 1; i++)
            {
                for (j = 0; j < src_len; j++)
                {
                    if (chars[j + i] != source[j])
                        break;
                }
                if (j == src_len)
                { 
                    count++;
                    // With these two fixed strings, dst_len is 2 and src_len is 3, so only the
                    // left-shift branch below runs.
                    if(dst_len >= src_len)
                    {
                        for (k = str_len - 1; k >= i + src_len - 1; k--)
                            chars[k + dst_len - src_len] = chars[k];
                    }
                    else
                    {
                        for (k = i + src_len; k < str_len; k++)
                            chars[k + dst_len - src_len] = chars[k];
                    }
                    
                    str_len += dst_len - src_len;  
                    // The index stays inside the buffer because the string only shrinks here. The
                    // final copy takes exactly str_len chars, so nothing past that index reaches
                    // the result.
                    chars[str_len] = '\0';        
                    for (k = i; k < dst_len + i; k++)
                        chars[k] = destination[k - i];
                    // Moves i to the last inserted char; the loop's i++ then resumes just after
                    // "\r\n", so inserted text is never rescanned.
                    i += dst_len - 1;
                }
            }
            str = new string(chars, 0, str_len);

        }
        return str;
    }
    /// <summary>
    /// Uses the same column choice and write-back as GetErrorString, but reads the language table
    /// by int id and then swaps {playername} for the player's name. A missing id gives "Error
    /// Language Id " followed by the id.
    /// </summary>
    public static string GetString(int Id)
    {
        LanguageData languageData = DataTables._GetLanguageData(Id);
        string str = string.Empty;
        if (languageData != null)
        {
            switch (CurrLanguage)
            {
                case Language.English:
                    languageData.m_en = CheckStringEnter(languageData.m_en);
                    str = languageData.m_en;
                    break;
                case Language.SimplifiedChinese:
                    languageData.m_zhHans = CheckStringEnter(languageData.m_zhHans);
                    str = languageData.m_zhHans;
                    break;
                case Language.ChineseTraditional:
                    languageData.m_zhHant = CheckStringEnter(languageData.m_zhHant);
                    str = languageData.m_zhHant;
                    break;
                case Language.Thai:
                    languageData.m_th = CheckStringEnter(languageData.m_th);
                    str = languageData.m_th;
                    break;
                case Language.XingJiang:
                    languageData.m_en = CheckStringEnter(languageData.m_en);
                    str = languageData.m_en;
                    break;
                case Language.Korean:
                    languageData.m_ko = CheckStringEnter(languageData.m_ko);
                    str = languageData.m_ko;
                    break;
				default:
					languageData.m_en = CheckStringEnter(languageData.m_en);
					str = languageData.m_en;
					break;
            }
            return replaceLanguageTokens(str);
        }
        return  "Error Language Id " + Id.ToString();
    }
    //显示过去的时间
    public static string GetTimeString(float m_Countdown)
    {
        // Formats seconds as hh:mm:ss, each field padded to two digits. Example: 3725 gives hour
        // 1, (3725 % 3600) / 60 = 2 and 3725 % 60 = 5, so "01:02:05". Fractions are dropped, hours
        // of 100 or more print three digits, and zero or negative input gives "00:00:00".
        if (m_Countdown > 0)
        {   
            int hour = (int)(m_Countdown / 3600);
            int min = (int)((m_Countdown % 3600)/60);
            int sec = (int)(m_Countdown % 60) ;
            string str = min.ToString();
            string hourstr = hour.ToString();
            string secstr = sec.ToString();
            if (hour < 10)
            {
                hourstr = "0" + hourstr;
            }
            if (min < 10)
            {
                str = "0" + str;
            }
            if (sec < 10)
            {
                secstr = "0" + secstr;
            }
            return hourstr + ":" + str + ":" + secstr;

        }
        else 
            return "00:00:00";
        
    }
    //显示过去的時間
    public static string GetTimeSeconsString(float m_Countdown)
    {
        // Same as GetTimeString without the hour field; whole hours are discarded, so 3725 gives
        // "02:05" and 3600 gives "00:00".
        if (m_Countdown > 0)
        {
            int min = (int)((m_Countdown % 3600) / 60);
            int sec = (int)(m_Countdown % 60);
            string str = min.ToString();           
            string secstr = sec.ToString();         
            if (min < 10)
            {
                str = "0" + str;
            }
            if (sec < 10)
            {
                secstr = "0" + secstr;
            }
            return str + ":" + secstr;

        }
        else
            return "00:00";

    }

	/// <summary>
	/// GetComponentsInChildren with no argument searches the object itself and its active
	/// descendants. The first sprite whose name matches exactly is returned, or null if none does.
	/// </summary>
	public static UISprite getChildSpriteByName(GameObject gameObject, string name)
	{
		UISprite[] arrayUISprite = gameObject.GetComponentsInChildren<UISprite>();
		for (int i = 0; i < arrayUISprite.Length; i++)
		{
			if(arrayUISprite[i].name.Equals(name))
			{
				return arrayUISprite[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Ranged classes are identified only by weapon type 2 or 3 from eWeaponType.
	/// </summary>
	public static bool isRemoteUser(Actor actor)
	{
		if(actor.m_roleData.m_data.m_WeaponType == (int)eWeaponType.Bow
		   || actor.m_roleData.m_data.m_WeaponType == (int)eWeaponType.Wand)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A skill counts as a normal attack when it equals either attack skill id in the skill group
	/// of the actor's base attribute row.
	/// </summary>
	public static bool isCommonAttack(Actor actor, int skillId)
	{
		BaseAttributeData baseAttributeData = DataTables.GetBaseAttributeData(actor.m_roleData.m_data.m_ID);
		HeroSkillGroupData heroSkillGroupData =  DataTables.GetHeroSkillGroupData(baseAttributeData.m_SkillGroup);
		if(skillId == heroSkillGroupData.m_AttackSkillID1 || skillId == heroSkillGroupData.m_AttackSkillID2)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Adds to the base value the sum of three Buffer contributions for the buff of each activated
	/// talent. A null or empty talent list returns the base unchanged.
	/// </summary>
	public static float getAttributeVaule(ClientDefine.S_Role role, float vaule, int type)
	{
		float change = 0.0f;
		float currVaule = vaule;
		List<ObscuredInt> currActiveIdList = role.m_ActivatedTalentID;
		if(null != currActiveIdList)
		{
			if(currActiveIdList.Count > 0)
			{
				for(int i=0; i<currActiveIdList.Count; i++)
				{
					int bufferId = DataTables.GetTalentGroupData(currActiveIdList[i]).m_BuffID;
					// currVaule is not updated inside the loop, so each talent's contribution here
					// is based on the original value, not on earlier talents' changes.
					change += Buffer.ProcessBufferCareAttributeData(bufferId, currVaule, type);
					change += Buffer.addPreAttributeBuff(bufferId, role, type);
					change += Buffer.addAttributeByAttributeBuff(bufferId, role, type);
				}
			}
		}
		float totalVaule = change + currVaule;
		return totalVaule;
	}
	
	/// <summary>
	/// True only for a non-null actor whose role data ID is 1000002.
	/// </summary>
	public static bool isObserveUser(Actor Actor)
	{
		if(Actor != null && Actor.m_roleData.m_data.m_ID == 1000002)
		{
			return true;
		}
		return false;
	}
	
	public static void printUserList(List<Actor> userList)
	{
		for(int i=0; i<userList.Count; i++)
		{
			Actor actor = userList[i];
			Debug.Log("printUserList i = " + i +  " id = "+ actor.m_roleData.m_data.m_ID);
		}
			
	}

    //判断关卡是否已通关
    public static bool IsPassLevel(int chapterId, int level)
    {
        // A level counts as passed when its instance record exists with at least one star; a
        // missing instance reads as not passed.
        ClientDefine.S_Chapter chapter = ClientDataManager.CurrNewPlayerData.GetChapter(chapterId);
        ClientDefine.S_Instance inst;
        chapter.m_instanceMap.TryGetValue(level, out inst);
        if (inst != null && inst.m_stars > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Empty body: calls run but log nothing.
    /// </summary>
    public static void BattleLog(string message)
    {
    }

    /// <summary>
    /// Appends local time with milliseconds. "hh" is the 12-hour clock and the format has no AM/PM
    /// field, so 1 AM and 1 PM print the same hour.
    /// </summary>
    public static string TimeLog(string message)
    {
        System.DateTime time = System.DateTime.Now;
        string timeMessage = message + " time = " + time.ToString("yyyy-MM-dd hh:mm:ss fff");
        Debug.Log(timeMessage);
        return timeMessage;
    }
	
	/// <summary>
	/// Builds one role per slot of the enemy group's m_IDList. A null is kept wherever the id is
	/// zero or less or role creation fails, so result index i always matches slot i. A level other
	/// than -1 overrides every slot's table level. An unknown group id returns an empty list.
	/// </summary>
	public static List<ClientDefine.S_Role> getBattleRoleListByDungeonsId(int id, int argIndex, int level = -1)
	{
        EnemyGroupData enemyGroupData = DataTables.GetEnemyGroupData(id);
		
		List<ClientDefine.S_Role> roleList = new List<ClientDefine.S_Role>();

		List<int> buffIds = new List<int>();
		
		if(enemyGroupData != null)
		{
			List<BattleScene.EnemyInfo> teamInfoList = new List<BattleScene.EnemyInfo>();

			for (int i = 0; i < enemyGroupData.m_IDList.Count; i++) 
			{
				if(enemyGroupData.m_IDList[i] > 0)
				{
					var info = new BattleScene.EnemyInfo();

					info.id = enemyGroupData.m_IDList[i];

					if(level != -1)
					{
						info.level = (short)level;
					}
					else
					{
						info.level = (short)enemyGroupData.m_LevelList[i];
					}

					info.extraRateHP = enemyGroupData.m_ExtraRateHP;
					info.extraRatePA = enemyGroupData.m_ExtraRatePA;
					info.extraRateMA = enemyGroupData.m_ExtraRateMA;
					info.extraRatePD = enemyGroupData.m_ExtraRatePD;
					info.extraRateMD = enemyGroupData.m_ExtraRateMD;

                    // Read once per slot. When the current server's config has m_EnemyGroupFix
                    // equal to 1, the group's fix values are added to the extra rates; for
                    // example, an extra HP rate of 10 with an HP fix of 5 becomes 15.
                    ServerConfig data = DataTables.GetServerConfigData(ClientDataManager.CurrNewPlayerData.m_serverID);
                    if (data != null && data.m_EnemyGroupFix == 1)
                    {
                        info.extraRateHP += enemyGroupData.m_HPFix;
                        info.extraRatePA += enemyGroupData.m_PAFix;
                        info.extraRateMA += enemyGroupData.m_MAFix;
                        info.extraRatePD += enemyGroupData.m_PDFix;
                        info.extraRateMD += enemyGroupData.m_MDFix;
                    }

					teamInfoList.Add(info);
				}
				else
				{
					teamInfoList.Add(null);
				}
			}
			
			for(int index = 0; index < teamInfoList.Count; index++)
			{
                if (teamInfoList[index] == null)
                {
                    roleList.Add(null);
                    continue;
                }

				ClientDefine.S_Role role = ClientDataManager.CurrNewPlayerData.CreateNewRoleWithoutBattleScene(teamInfoList[index].id, teamInfoList[index].level, true, enemyGroupData);
			   if (role == null)
                {
                    roleList.Add(null);
                    continue;
                }
				roleList.Add(role);
			}
		}
		
		return roleList;
	}

    /// <summary>
    /// Replaces {playername} only when a player with a non-null name is loaded; otherwise the token
    /// is left in the text.
    /// </summary>
    private static string replaceLanguageTokens(string original)
    {
        if(ClientDataManager.CurrNewPlayerData != null 
           && ClientDataManager.CurrNewPlayerData.m_sPlayer != null
           && ClientDataManager.CurrNewPlayerData.m_sPlayer.m_charName != null)
        {
            string result = original.Replace("{playername}", ClientDataManager.CurrNewPlayerData.m_sPlayer.m_charName);
            return result;     
        }
       
        return original;
    }


    /// <summary>
    /// Time.realtimeSinceStartup counts seconds since the app started, so checkClientTime must use
    /// the same unit and base. The float difference is truncated toward zero, so 125.7 - 100 gives
    /// 25.
    /// </summary>
    public static long GetClientTimeInterval(long checkClientTime)
    {
        long nCurDiff = (long)(Time.realtimeSinceStartup - checkClientTime);
        return nCurDiff;
    }

    /// <summary>
    /// Quality colors for quality 1 to 6 in order. colorQuality holds the same values as hex tags
    /// (220/255 is DC), so a change must be made in both places.
    /// </summary>
    private static Color[] colorArray = 
    {
        new Color(220.0f / 255, 220.0f / 255, 220.0f / 255),
        new Color(144.0f / 255, 235.0f / 255, 70.0f / 255),
        new Color(89.0f / 255, 148.0f / 255, 1f),
        new Color(200.0f / 255, 80.0f / 255, 248.0f / 255),
        new Color(1f, 142.0f / 255, 63.0f / 255),
        new Color(1f, 0, 0),
    };

    /// <summary>
    /// The index is q - 1, so valid q is 1 to 6; any other value throws IndexOutOfRangeException.
    /// </summary>
    public static Color colorOfQuality(int q)
    {
        return colorArray[q - 1];
    }

    //等级字体品质颜色
    public static string colorQuality(int q)
    {
        // Returns the NGUI color tag matching the colorArray entry, to prefix label text. Unlike
        // colorOfQuality, an out-of-range q gives an empty string instead of throwing.
        string color = string.Empty;
        switch (q-1)
        {
            case 0:
                color = "[DCDCDC]";
                break;
            case 1:
                color = "[90EB46]";
                break;
            case 2:
                color = "[5994FF]";
                break;
            case 3:
                color = "[C850F8]";
                break;
            case 4:
                color = "[FF8E3F]";
                break;
            case 5:
                color = "[FF0000]";
                break;
            default:
                color = string.Empty;
                break;
        }
        return color;
       
    }

	/// <summary>
	/// Returns true when the feature is blocked, after showing the reason, and false when it is
	/// open; LevelAndPassNoMsg uses the opposite sense. A PassId of 9999 or more is always blocked;
	/// otherwise team level is checked first, and then the stage must exist with at least one star.
	/// </summary>
	public static bool LevelAndPass(int Level, int PassId)
	{
		if(PassId >= 9999) 
		{
            TextLabel.Active.getTextLabel("FunctionHasNotOpen");
			return true;
		}
        ClientDefine.S_Player loc_player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (loc_player.m_teamLevel < Level)
        {
            // Builds the message as text 2000001, then the required level in red between NGUI tags
            // ([-] closes the color), then text 2000002.
            string str = GetErrorString("2000001");
            str += "[FF0000]";
            str += Level.ToString();
            str += "[-]";
            str += GetErrorString("2000002");
            TextLabel.Active.SetTextLabel(str);
            return true;
        }
		
		// A stage with no MainPlotData row gives no message and does not block, so it falls
		// through to false.
		if(ClientDataManager.CurrNewPlayerData.GetInstance(PassId) == null)
		{
			MainPlotData passData =  DataTables.GetMainPlotData(PassId);
			if(passData != null)
			{
				string str = GetErrorString("2000003");
				str += "[FF0000]";
				str += GetString(passData.m_SectionName);
				str += "[-]";
                str += GetErrorString("2000004");
                TextLabel.Active.SetTextLabel(str);
                return true;
            }
        }
        else if (ClientDataManager.CurrNewPlayerData.GetInstance(PassId).m_stars < 1)
        {
            MainPlotData passData = DataTables.GetMainPlotData(PassId);
            if (passData != null)
            {
                string str = GetErrorString("2000003");
                str += "[FF0000]";
                str += GetString(passData.m_SectionName);
                str += "[-]";
                str += GetErrorString("2000004");
				TextLabel.Active.SetTextLabel(str);
				return true;
			}
		}
        return false;
	}

    /// <summary>
    /// Returns true when open. Unlike LevelAndPass it has no 9999 check, and a missing instance
    /// blocks even when no MainPlotData row exists. A zero-star instance only blocks when the row
    /// exists.
    /// </summary>
    public static bool LevelAndPassNoMsg(int Level, int PassId)
    {
        ClientDefine.S_Player loc_player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (loc_player.m_teamLevel < Level)
        {
            return false;
        }

        if (ClientDataManager.CurrNewPlayerData.GetInstance(PassId) == null)
        {
            return false;
        }
        else if (ClientDataManager.CurrNewPlayerData.GetInstance(PassId).m_stars < 1)
        {
            MainPlotData passData = DataTables.GetMainPlotData(PassId);
            if (passData != null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Level-only check in which true means open; when blocked, it shows the same red level message
    /// as LevelAndPass.
    /// </summary>
    public static bool LevelPass(int Level)
    {
        ClientDefine.S_Player loc_player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (loc_player.m_teamLevel < Level)
        {
            string str = GetErrorString("2000001");
            str += "[FF0000]";
            str += Level.ToString();
            str += "[-]";
            str += GetErrorString("2000002");
            TextLabel.Active.SetTextLabel(str);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same test as LevelPass, without the message.
    /// </summary>
    public static bool LevelPassNoMsg(int Level)
    {
        ClientDefine.S_Player loc_player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (loc_player.m_teamLevel < Level)
        {
            return false;
        }
        return true;
    }

	/// <summary>
	/// Opens when either requirement is met: team level at least TeamLevel, or VIP level at least
	/// Viplevel. Otherwise it shows text 28496 with {0} as the team level and {1} as the VIP level,
	/// and returns false. Example: team 20 and VIP 0 against (30, 2) is blocked, while team 30 and
	/// VIP 0 is open.
	/// </summary>
	public static bool LevelAndVip(int TeamLevel,int Viplevel)
	{
        ClientDefine.S_Player loc_player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
		if (loc_player.m_teamLevel >= TeamLevel || VipInfo.MyLevel >= Viplevel)
		{
			return true;
		}
		else if (loc_player.m_teamLevel < TeamLevel || VipInfo.MyLevel < Viplevel)
		{
			TextLabel.Active.SetTextLabel(string.Format(GetErrorString("28496"),TeamLevel,Viplevel));
			return false;
		}
		return true;
	}

    /// <summary>
    /// Same either-or rule as LevelAndVip, with no message.
    /// </summary>
    public static bool LevelAndVipNoMsg(int TeamLevel, int Viplevel)
    {
        ClientDefine.S_Player loc_player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        if (loc_player.m_teamLevel >= TeamLevel || VipInfo.MyLevel >= Viplevel)
        {
            return true;
        }
        else if (loc_player.m_teamLevel < TeamLevel || VipInfo.MyLevel < Viplevel)
        {
            
            return false;
        }
        return true;
    }

    /// <summary>
    /// Collects effect ids referenced by the buffs of a role's talents. Types 8 and 9 take a skill
    /// behavior id from m_Param2, and 26 and 27 take one from m_Param1; both are expanded through
    /// getSkillEffectList. Types 13 and 14 add m_Param3 directly, and 18 adds m_Param2; other types
    /// add nothing. Params are strings read with int.Parse, which throws on non-numeric text. Ids
    /// can repeat in the result.
    /// </summary>
    public static List<int> GetTalentFxList(int m_RoleTableID)
	{
        List<int> BuffFxList = new List<int>();
		
		List<int> buffidlist = getTalentList(m_RoleTableID);
		if(null == buffidlist)
		{
			return BuffFxList;
		}
		
        if (null != buffidlist)
        {
			for(int i=0; i<buffidlist.Count; i++)
			{
				BufferData buffData = DataTables.GetBufferData(buffidlist[i]);
                if (buffData.m_BuffEffectType == 8 || buffData.m_BuffEffectType == 9 || buffData.m_BuffEffectType == 13 || buffData.m_BuffEffectType == 14 || buffData.m_BuffEffectType == 18 ||//对Action添加特效  天赋Buff
                   buffData.m_BuffEffectType == 26 || buffData.m_BuffEffectType == 27)
                {
                    if (buffData.m_BuffEffectType == 8 || buffData.m_BuffEffectType == 9)
                    {
                        getSkillEffectList(BuffFxList, int.Parse(buffData.m_Param2));
                    }
                    else if (buffData.m_BuffEffectType == 26 || buffData.m_BuffEffectType == 27)
                    {
                        getSkillEffectList(BuffFxList, int.Parse(buffData.m_Param1));
                    }
                    else if (buffData.m_BuffEffectType == 13) //添加特效  天赋Buff
                    {
                        BuffFxList.Add(int.Parse(buffData.m_Param3));
                    }
                    else if (buffData.m_BuffEffectType == 14)
                    {
                        BuffFxList.Add(int.Parse(buffData.m_Param3));
                    }
                    else if (buffData.m_BuffEffectType == 18)  //替换普通攻击的SkillBehavior
                    {
                        BuffFxList.Add(int.Parse(buffData.m_Param2));
                    }

                }
			}
        }
        return BuffFxList;
    }
   
    /// <summary>
    /// Appends the source, target and shape effect ids of a skill behavior in that order, skipping
    /// any that are 0.
    /// </summary>
    public static void getSkillEffectList(List<int> buffFxList, int SkillBehaviorId)
    {
        SkillBehaviorData skillBehaviorData = DataTables.GetSkillBehaviorData(SkillBehaviorId);

        if (skillBehaviorData.m_SourceAniEffectId != 0)
        {
            buffFxList.Add(skillBehaviorData.m_SourceAniEffectId);
        }
        if (skillBehaviorData.m_TargetAniEffectId != 0)
        {
            buffFxList.Add(skillBehaviorData.m_TargetAniEffectId);
        }
        if (skillBehaviorData.m_ShapeAniEffectId != 0)
        {
            buffFxList.Add(skillBehaviorData.m_ShapeAniEffectId);
        }
    }
    
    /// <summary>
    /// Each nonzero talent group names three TalentGroupData rows at group * 10 + 1 to 3; for
    /// example, group 12 gives rows 121, 122 and 123. Missing rows are skipped, and each buff id is
    /// kept once in first-seen order. A role with no talent data gives an empty list.
    /// </summary>
    public static List<int> getTalentList(int m_RoleTableID)
    {
		TalentData talentData = DataTables.GetTalentData(m_RoleTableID);
        List<int> buffidlist = new List<int>();
        if (talentData == null)
        {
            return buffidlist;
        }

        for (int i = 0; i < talentData.m_TalentGroup.Count; i++)
        {
            int talentGroup = talentData.m_TalentGroup[i];
            if (talentGroup == 0)
                continue;
			
			for(int index = 1; index < 4; index++)
			{
				int tindex = talentGroup * 10 + index;
				TalentGroupData groupData = DataTables.GetTalentGroupData(tindex);
				if (groupData != null && !buffidlist.Contains(groupData.m_BuffID))
				{
					buffidlist.Add(groupData.m_BuffID);
				}
			}
        }
        return buffidlist;

    }

    /// <summary>
    /// Returns null for role id 0, an empty list when there is no talent data, and otherwise one
    /// talent id for each group with a row that passes. Exactly six entries of m_TalentGroup are
    /// read, so the row must hold at least six. The single attack argument is tested against both
    /// the physical and magic attack requirements.
    /// </summary>
    public static List<ObscuredInt> GetTalentID(int m_RoleTableID, int m_Life, int m_Attack, int m_PDefense, int m_MDefense)
    {
        if (m_RoleTableID == 0)
        {
            return null;
        }
        List<TalentGroupData> IsActivateData = new List<TalentGroupData>();
        List<TalentGroupData> NoActivateData = new List<TalentGroupData>();
        List<ObscuredInt> TempTalentIDList = new List<ObscuredInt>();
        List<ObscuredInt> NoActivateDataIDList = new List<ObscuredInt>();
        List<ObscuredInt> TalentIDList = new List<ObscuredInt>();
        TalentIDList.Clear();
        TempTalentIDList.Clear();
        NoActivateDataIDList.Clear();
        TalentData talentData = DataTables.GetTalentData(m_RoleTableID);
        if (talentData == null)
        {
            return TalentIDList;
        }
        for (int i = 0; i < 6; i++)
        {
            IsActivateData.Clear();
            NoActivateData.Clear();
            int talentGroup = talentData.m_TalentGroup[i];
            for (int j = 1; j < 4; j++)
            {
                GetTalentList(talentGroup, j, m_Life, m_Attack, m_PDefense, m_MDefense, IsActivateData, NoActivateData);
            }

            TalentIDList.Clear();

            if (IsActivateData.Count != 0)
            {
                // Rows are tested in index order, so the last passing row is the highest tier
                // among 1 to 3 that passed.
                TalentGroupData groupData = IsActivateData[IsActivateData.Count - 1];
                TempTalentIDList.Add(groupData.m_TalentID);
            }
            else if (NoActivateData.Count != 0)
            {
                TalentGroupData groupData = NoActivateData[0];
                NoActivateDataIDList.Add(groupData.m_TalentID);
            }
        }

        // The returned list is filled only here, from the ids chosen per group, in group order.
        for (int i = 0; i < TempTalentIDList.Count; i++)
        {
            TalentIDList.Add(TempTalentIDList[i]);
        }
        return TalentIDList;
    }
	
    /// <summary>
    /// A requirement of -1 is ignored; the row goes to IsActivateData when every other requirement
    /// is met, and to NoActivateData otherwise. A row with all requirements at -1 has total 0 and
    /// counts as active. Example: life 500 and physical defense 300 required, others -1; with life
    /// 600 and defense 200, right is 1 of total 2, so the row is not active.
    /// </summary>
    private static void GetTalentList(int TalentGroupID, int index, int m_Life, int m_Attack, int m_PDefense, int m_MDefense, List<TalentGroupData> IsActivateData, List<TalentGroupData> NoActivateData)
    {
        int right = 0;
        int total = 0;
        int tindex = TalentGroupID * 10 + index;
        TalentGroupData groupData = DataTables.GetTalentGroupData(tindex);
        if (null == groupData)
        {
            return;
        }
        if (groupData.m_LifeRequired != -1)
        {
            total++;
            if (m_Life >= groupData.m_LifeRequired)
            {
                right++;
            }
        }
        if (groupData.m_PAttackRequired != -1)
        {
            total++;
            if (m_Attack >= groupData.m_PAttackRequired)
            {
                right++;
            }
        }
        if (groupData.m_MAttackRequired != -1)
        {
            total++;
            if (m_Attack >= groupData.m_MAttackRequired)
            {
                right++;
            }
        }
        if (groupData.m_PDefenseRequired != -1)
        {
            total++;
            if (m_PDefense >= groupData.m_PDefenseRequired)
            {
                right++;
            }
        }
        if (groupData.m_MDefenseRequired != -1)
        {
            total++;
            if (m_MDefense >= groupData.m_MDefenseRequired)
            {
                right++;
            }
        }
        if (right == total)
        {
            IsActivateData.Add(groupData);
        }
        else
        {
            NoActivateData.Add(groupData);
        }
    }

    /// <summary>
    /// Edits the mail text in place. "[itemid]" takes its name from the first award entry, and
    /// "[itemid0]" to "[itemid2]" from award entries 0 to 2. A marker is replaced only when its
    /// item row exists; otherwise it stays in the text.
    /// </summary>
    public static void GetMailItemName(ClientDefine.S_MailData rcvdMail)
    {
        if (rcvdMail.m_szContext.Contains("[itemid]"))
        {
            ItemData itemData = DataTables.GetItemData(rcvdMail.m_nAwardData[0]);
            if (itemData != null)
            {
                rcvdMail.m_szContext = rcvdMail.m_szContext.Replace("[itemid]", GetString(itemData.m_Name));
            }
        }

        for (int i = 0; i < 3; i++)
        {
            if (rcvdMail.m_szContext.Contains("[itemid" + i.ToString() + "]"))
            {
                ItemData itemData = DataTables.GetItemData(rcvdMail.m_nAwardData[i]);
                if (itemData != null)
                {
                    rcvdMail.m_szContext = rcvdMail.m_szContext.Replace("[itemid" + i.ToString() + "]", GetString(itemData.m_Name));
                }
            }
        }
    }

    /// <summary>
    /// Reinterprets the float's 32 bits as an int, XORs them with Xorkey4 and reinterprets them
    /// back. Calling it again on the result restores the original bits exactly; the float in
    /// between has no meaningful numeric value. With isXor false, the value passes through
    /// unchanged.
    /// </summary>
    public static float XorFloat(float value, bool isXor = true)
    {
        if (!isXor)
        {
            return value;
        }
        byte[] valueBytes = System.BitConverter.GetBytes(value);
        int intValue = System.BitConverter.ToInt32(valueBytes, 0);
        intValue = intValue ^ ClientDataManager.Xorkey4;
        byte[] valueBack = System.BitConverter.GetBytes(intValue);
        return System.BitConverter.ToSingle(valueBack, 0);
    }
    
    /// <summary>
    /// XOR is its own inverse, so each Xor helper both encodes and decodes with the same key; each
    /// width uses a different ClientDataManager key.
    /// </summary>
    public static byte XorByte(byte vaule, bool isXor = true)
    {
        if (!isXor)
        {
            return vaule;
        }
        return (byte)(ClientDataManager.Xorkey1 ^ vaule);
    }

    /// <summary>
    /// The XOR is computed as int and cast back to short, keeping only the low 16 bits.
    /// </summary>
    public static short XorInt16(short vaule, bool isXor = true)
    {
        if (!isXor)
        {
            return vaule;
        }
        return (short)(ClientDataManager.Xorkey2 ^ vaule);
    }

    /// <summary>
    /// Uses the same key as XorFloat, so an int and a float holding the same bits encode to the
    /// same bits.
    /// </summary>
    public static int XorInt32(int vaule, bool isXor = true)
    {
        if (!isXor)
        {
            return vaule;
        }
        return ClientDataManager.Xorkey4 ^ vaule;
    }
    
    public static ulong XorUInt64(ulong vaule, bool isXor = true)
    {
        if (!isXor)
        {
            return vaule;
        }
        return (ulong)ClientDataManager.Xorkey8 ^ vaule;
    }

    /// <summary>
    /// Sizes a chat bubble background to the label on its parent. When a drawRegion other than the
    /// full (0, 0, 1, 1) is set, the size comes from the drawn dimensions, plus 10 in height.
    /// Otherwise, labels at least 430 wide and 48 tall switch to ResizeHeight, and labels 24 or
    /// less tall switch to ResizeFreely; pivots change only for the player's own bubbles. The
    /// background then gets 30 extra width and 20 extra height.
    /// </summary>
    public static void UpdateChatPlayerSprite(UISprite bg, bool IsPlayer)
    {
        if (bg != null)
        {
            GameObject parentGameObject = bg.gameObject;
            UIWidget widget = parentGameObject.transform.parent.GetComponent<UIWidget>();
            UILabel label = parentGameObject.transform.parent.GetComponent<UILabel>();
            if (widget != null)
            {
                Vector4 drawRegion = widget.drawRegion;
                if (drawRegion.x != 0f || drawRegion.y != 0f || drawRegion.z != 1f || drawRegion.w != 1f)
                {//程序设置label的drawRegion后，父节点的宽高都不是实际宽高  
                    Vector4 drawingDimensions = widget.drawingDimensions;  
                    bg.width = ((int)drawingDimensions.z) - ((int)drawingDimensions.x);  
                    bg.height = ((int)drawingDimensions.w) - ((int)drawingDimensions.y) + 10;  
                }
                else
                {
                    Vector3[] corners = widget.localCorners; // 一定要先调用这个，要不localSize 有可能是之前的  
                    if (widget.localSize.x >= 430 && widget.localSize.y >= 48) //如果字符太长UI还是UILABEL为处理好的最大值，这是要改变类型为 左对齐  
                    {
                        label.overflowMethod = UILabel.Overflow.ResizeHeight;
                        if (IsPlayer)
                        {
                            widget.pivot = UIWidget.Pivot.TopLeft;
                            label.transform.localPosition = new Vector3(-102, 0.6f, label.transform.localPosition.z);
                            bg.transform.localPosition = new Vector3(450, 10, label.transform.localPosition.z);
                        }
                    }
                    else if (widget.localSize.y <= 24)
                    {
                        label.overflowMethod = UILabel.Overflow.ResizeFreely;
                        if (IsPlayer)
                        {
                            widget.pivot = UIWidget.Pivot.TopRight;
                        }
                    }
                    bg.width = (int)widget.localSize.x + 30;
                    bg.height = (int)corners[2].y - (int)corners[0].y + 20;
                }
            }
        }
    }

	//===============NGUI==Item 装备模块相关字符转换============
	//类型
	public static string GetEquipPart(int q)
	{
		// Parts 1 to 9 map to error-message text ids, which are not in numeric order (part 4 uses
		// 28111). Part 0 and any other value give an empty string.
		string str = string.Empty;
		switch (q)
		{
			case 0:
				str = string.Empty;
				break;
			case 1:
				str = GetErrorString("28112");
				break;
			case 2:
				str = GetErrorString("28113");
				break;
			case 3:
				str = GetErrorString("28114");
				break;
			case 4:
				str = GetErrorString("28111");
				break;
			case 5:
				str = GetErrorString("28104");
				break;
			case 6:
				str = GetErrorString("28105");
				break;
			case 7:
				str = GetErrorString("28106");
				break;
			case 8:
				str = GetErrorString("28108");
				break;
			case 9:
				str = GetErrorString("28109");
				break;
			default:			
				str = string.Empty;
				break;
		}
		return str;
	}


}
