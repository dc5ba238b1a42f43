/*
 * Backs the book page that gates and launches the arena scene and the mine page, and fills its
 * labels from the localized strings at Start.
 */
using UnityEngine;
using static ClientDefine;

public class Book_ArenaP : PageBase
{
    public UILabel m_Label_Title;
    public UILabel m_Label_Description;
    public UILabel m_ButtonEnterLabel;
    public UILabel m_ToBeContinuedLabel;

    public void enterArena()
    {
        // When LevelAndPass returns true, the method returns without marking the position or
        // loading the scene.
        if (Global.LevelAndPass(ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_passArenaLevel, ClientDataManager.CurrNewPlayerData.m_sGameInfo.m_passArenaPass))
        {
            return;
        }
        MainCityScene.Active.MarkLastPosition();
        LoadScene.GotoScene("DJC_day", false); 
    }

    public void enterMine()
    {
        TutorialManager.finishStep(1301, true);
        DataTables.BagHeroData();
        // Opens the mine through BookMenu only while MineRegion.allRegionsPassed is false.
        // Otherwise it shows a text message and leaves the page unchanged.
        if (!MineRegion.allRegionsPassed)
        {
            BookMenu.Active.EnterMinePage(null);
        }
        else
        {
            TextLabel.Active.SetTextLabel(Global.GetErrorString("mine_wait_for_refresh"));
        }
      
    }

    public void enterExplore()
    {
    }

    void Start()
    {
        PageInit();
        m_Label_Title.text = Global.GetErrorString("28145");
        m_Label_Description.text = Global.GetErrorString("28146");
        m_ButtonEnterLabel.text = Global.GetErrorString("28143");
        m_ToBeContinuedLabel.text = Global.GetErrorString("28144");
    }
}
