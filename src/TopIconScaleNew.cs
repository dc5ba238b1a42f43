/*
 * Pulses an icon and shows a particle effect above an actor when its function has something
 * pending: new marks for Beer, trial attempts for Trial, fights for Arena. Start spawns the effect
 * and evaluates the flag. It then registers TopObj in the player data's shared myEffectslist and
 * recalculates once more. The static recalculateTopIcon refreshes only the last-started instance,
 * while NewrecalculateTopIcon refreshes the one it is called on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static ClientDefine;
public class TopIconScaleNew : MonoBehaviour
{
    public enum ActorFuntion
    {
        None,
        Beer,
        Trial,
        Arena
    }
    public GameObject TopObj;
    public GameObject TopIcon;
    private bool IsShowingAnimate;
    public GameObject planeObj;
    private GameObject IconTeXiao;
    static TopIconScaleNew instance;
    /// <summary>
    /// With None, RefreshShowingAnimate never sets the flag, so it stays false and the icon never
    /// pulses.
    /// </summary>
    public ActorFuntion m_FuntionType = ActorFuntion.None;
    // Use this for initialization
    void Start()
    {
        instance = this;
        TopIcon.transform.localPosition = new Vector3(0, 0.6f, 0);
        GameObject baseObj = Resources.Load("Effect/Particles/CanCombine") as GameObject;
        IconTeXiao = NGUITools.AddChild(planeObj, baseObj);
        IconTeXiao.transform.localPosition = Vector3.zero;
        NewrecalculateTopIcon();

        this.GetComponentInChildren<MeshCollider>().enabled = false;

#region 2.7
        //增加自己的特效
        if (ClientDataManager.CurrNewPlayerData.myEffectslist == null)
        {
            ClientDataManager.CurrNewPlayerData.myEffectslist = new List<GameObject>();
            ClientDataManager.CurrNewPlayerData.myEffectslist.Add(TopObj);
        }
        else
        {
            bool isadd = false;
            // Destroyed objects compare equal to null in Unity, so entries left by destroyed
            // objects are pruned first. i-- re-checks the same index after RemoveAt shifts later
            // items down.
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.myEffectslist.Count; i++)
            {
                if (ClientDataManager.CurrNewPlayerData.myEffectslist[i] == null)
                {
                    ClientDataManager.CurrNewPlayerData.myEffectslist.RemoveAt(i);
                    i--;
                }
            }
            // TopObj is added only if absent, so starting the same actor again doesn't duplicate
            // it.
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.myEffectslist.Count; i++)
            {
                if (ClientDataManager.CurrNewPlayerData.myEffectslist[i] == TopObj)
                {
                    isadd = true;
                    break;
                }
            }
            if (!isadd)
            {
                ClientDataManager.CurrNewPlayerData.myEffectslist.Add(TopObj);
            }
        }
#endregion
        // Runs on the static instance, which at this point is this component.
        recalculateTopIcon();
    }
    public static void recalculateTopIcon() 
    {
        if (instance != null)
        {
            instance.RefreshShowingAnimate();
            instance.updateAnimation();
        }
    }

    public void NewrecalculateTopIcon()
    {
        RefreshShowingAnimate();
        updateAnimation();
    }
    private void updateAnimation()
    {
        string aaa = IconTeXiao.transform.parent.parent.parent.gameObject.name;
        // When the flag is true, ScaleTopIcon runs again on each refresh. When it is false, the
        // icon is reset to 0.05 and its tween is stopped.
        if (IsShowingAnimate)
        {
            IconTeXiao.SetActive(true);
            ScaleTopIcon();

        }
        else 
        {
            IconTeXiao.SetActive(false);
            TopIcon.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
            iTween.Stop(TopIcon);
        }
        
    }
   
    /// <summary>
    /// Ping-pongs the icon's local scale toward 0.06 over 0.5 s per leg with ease-in quad, looping
    /// until iTween.Stop.
    /// </summary>
    public void ScaleTopIcon()
    {
        float delayTime = 0.05f;
        Hashtable targs = new Hashtable();
        targs["scale"] = new Vector3(0.06f, 0.06f, 0.06f);
        targs["islocal"] = true;
        targs["easetype"] = iTween.EaseType.easeInQuad;
        targs["looptype"] = iTween.LoopType.pingPong;
        targs["time"] = 0.5f;

        iTween.ScaleTo(TopIcon, targs);
    }
    public void RefreshShowingAnimate()
    {
        if (m_FuntionType == ActorFuntion.Beer)
        {
            IsShowingAnimate = ClientDataManager.CurrNewPlayerData.HasNewMark();
        }
        else if (m_FuntionType == ActorFuntion.Trial)
        {
            IsShowingAnimate = HasTrialTimes();
            
        }
        else if (m_FuntionType == ActorFuntion.Arena)
        {
            IsShowingAnimate = HasArenaTimes();
        }
        
    }

    private bool HasTrialTimes()
    {
        S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
        // The scan runs if either the trial level or the challenge level has been reached. An
        // entry counts only with openStatus 2, a level limit not above the team level, and
        // todayTime above 0, and the first such entry returns true. Example: team level 20, limit
        // 15, openStatus 2 and todayTime 1 gives true.
        if (ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_trialLevel <= player.m_teamLevel ||
            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_ChallengeLevel <= player.m_teamLevel)
        {
            for (int i = 0; i < ClientDataManager.CurrNewPlayerData.m_sAllTrail.Count; ++i)
            {
                for (int j = 0; j < ClientDataManager.CurrNewPlayerData.m_sAllTrail[i].trialDataList.Count; ++j)
                {
                    if (ClientDataManager.CurrNewPlayerData.m_sAllTrail[i].trialDataList[j].openStatus == 2 &&
                        (int)ClientDataManager.CurrNewPlayerData.m_sAllTrail[i].trialDataList[j].tableData.m_LevelLimit <= player.m_teamLevel)
                    {
                        int residueTime = 0;
                        residueTime = ClientDataManager.CurrNewPlayerData.m_sAllTrail[i].trialDataList[j].todayTime;
                        if (residueTime > 0)
                        {
                            return true;
                        }
                    }
                }
            }

          
        }
        return false;
    }

    //判断竞技场是否有剩余次数
    private bool HasArenaTimes()
    {
        // If the arena's open level and pass are not met, there is no pulse. Otherwise Arena.info
        // is read when Arena.Instance exists, falling back to the player record's
        // m_fightsRemaining.
        if (!Global.LevelAndPassNoMsg(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_arenaOpenLevel,
            ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_arenaOpenPass))
        {
            return false;
        }
        if (Arena.Instance != null)
        {
            if (Arena.info.fightsRemaining > 0)
            {
                return true;
            }
        }
        else
        {
            S_Player player = ClientDataManager.CurrNewPlayerData.PlayerInfo;
            if (player.m_fightsRemaining > 0)
            {
                return true;
            }
        }

        return false;
    }
}
