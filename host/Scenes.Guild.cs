// The start (no Unity counterpart): the guild area's part of the missing scene and prefab files (see Scenes.cs): life
// inside a guild (the guild menu's panels: hall, management, donation altar, shop, academy, bounty tasks, training
// challenge), sharing and likes, and red packets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void ShapeGuildPrefabs()
        {
            // The guild menu: one prefab a guild function, in the order of HasSocial.SocialType (the guild war and the
            // mainland king open no panel of the list). The paths are guessed: no code names them.
            GameObject menu = Path(Resources.Load<GameObject>("UI/Panel/Social"), "m_HasSocialObj", false);
            List<GameObject> panels = new List<GameObject> { GuildHall(), GuildShop(), GuildAltar(), GuildBounty(), GuildTraining(),
                GuildAcademy(), null, null };
            Field(menu, "m_SocialPanel").SetValue(Owner(menu, "m_SocialPanel"), panels);
            Prefab("UI/Social/MainSocialCell", ": MainSocialCell");
            // The create page's emblem picker (the hall's management has its own), shown when its button opens it.
            GameObject create = Path(Resources.Load<GameObject>("UI/Panel/Social"), "m_NoSocialObj/m_CreateSocialObj", false);
            Make(create, "m_ChangeIconObj: ChangeSocialIcon");
            Settle(Path(create, "m_ChangeIconObj", false).transform);
            Path(create, "m_ChangeIconObj", false).SetActive(false);
            Sharing();
            RedPackets();
        }

        // A list inside its vertical scroll view: the grid of one row a line in a window of the given size (the sizes
        // are guessed, as large as the lists' rows need).
        static void GuildList(GameObject go, string scroll, string grid, float width, float height)
        {
            GameObject view = Path(go, scroll, false);
            view.AddComponent<UIPanel>().SetRect(0, 0, width, height);
            view.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
            Path(go, grid, false).transform.SetParent(view.transform, false);
            view.transform.Find(grid).GetComponent<UIGrid>().maxPerLine = 1;
        }

        // The guild hall (SocialRoom): its member list and log, the level rule and the management window (SocialManger,
        // shown by the hall's manage button) with its five buttons named by their SociaMageType and its pages, each
        // shown when its button opens it; the emblem picker on the settings page.
        static GameObject GuildHall()
        {
            GameObject hall = Prefab("UI/Social/SocialRoom", ": SocialRoom")[0];
            GuildList(hall, "m_ScrollView", "m_Grid", 600, 600);
            GuildList(hall, "m_LogScrollView", "m_LogGrid", 600, 300);
            Path(hall, "m_SocialRuleUpObj", false).SetActive(false);
            GameObject manage = Path(hall, "m_SocialMangeObj", false);
            Make(manage, ": SocialManger");
            Settle(manage.transform);
            List(manage, "m_Btnlist", "0", "1", "2", "3", "4");
            GuildList(manage, "m_JoinSocialScrollView", "m_JoinSocialGrid", 600, 600);
            GuildList(manage, "m_MemberScrollView", "m_MemberGrid", 600, 600);
            Make(manage, "m_ChangeIconObj: ChangeSocialIcon");
            Settle(Path(manage, "m_ChangeIconObj", false).transform);
            Nest(manage, "m_JoinObj", "m_JoinCurrentNum", "m_JoinTotalNum", "m_CloseJoinSocialBtn", "m_JoinSocialScrollView",
                "m_CanJoinOK", "m_Refruse");
            Nest(manage, "m_MemberMangerObj", "m_MemberCurrentNum", "m_MemberTotalNum", "m_CloseMemberSocialBtn",
                "m_MemberScrollView", "m_ChangeHuiZhangBtn", "m_SetJingYingBtn", "m_OutMemberBtn");
            Nest(manage, "m_ChangeNoticeObj", "m_ChangeNotice", "m_OkBtn", "m_CloseChangeNotice");
            Nest(manage, "m_SocialSetObj", "m_CloseSocialSetBtn", "m_SocialSetShade", "m_SocialSetPic", "m_ChangeSocialIconBtn",
                "m_ChangeSocialSetName", "m_ChangeSocialSetNameBtn", "m_HuiZhang", "m_JingYing", "m_HuiYuan",
                "m_ChangeSocialPostionBtn", "m_ChangeSocialType", "m_ChangeSocialTypeRightBtn", "m_ChangeSocialTypeLeftBtn",
                "m_ChangeLevelLimit", "m_ChangeSocialLimitRight", "m_ChangeSocialLimitLeft", "m_ChangeOKBtn");
            Nest(manage, "m_ChangeNameObj", "m_ChangeNameObjOK", "m_ChangeNameObjCancel", "m_InputChangeName", "m_Cost");
            Nest(manage, "m_ChangePositionObj", "m_ChangeHuizhangInput", "m_ChangeJingYingInput", "m_ChangeHuiYuanInput",
                "m_ChangePositionOK", "m_ChangePositionCancel", "m_PositionCost");
            foreach (string page in new string[] { "m_JoinObj", "m_MemberMangerObj", "m_ChangeNoticeObj", "m_SocialSetObj",
                "m_ChangeIconObj", "m_ChangeNameObj", "m_ChangePositionObj" })
            {
                Path(manage, page, false).SetActive(false);
            }
            manage.SetActive(false);
            Prefab("UI/Social/SocialMemberCell", ": SocialMemberCell");
            Prefab("UI/Social/LogCell", ": LogCell");
            Prefab("UI/Social/JoinSingleDataCell", ": JoinSingleDataCell");
            Prefab("UI/Social/MemberMangerCell", ": MemberMangerCell");
            Prefab("UI/Social/SocialIconBG", ": UITexture, UIButtonScale");
            Prefab("UI/Social/SocialIconIcon", ": UITexture, UIButtonScale");
            return hall;
        }
        // The guild shop (GuildStoreManager): its goods in three grids by tier; inside it the old donation list
        // (GuildDonateManager), which its tab fills, asking the server for the list. A good's row: the exchange button
        // (its caption on a child "Label") and the item count it shows; a donation's row: its donate button, the same.
        static GameObject GuildShop()
        {
            GameObject shop = Prefab("UI/Guild/GuildStore", ": GuildStoreManager")[0];
            foreach (string tier in new string[] { "EarlyTargetObj", "MiddleTargetObj", "HighTargetObj" })
            {
                Make(shop, tier + ": UIGrid");
                Path(shop, tier, false).GetComponent<UIGrid>().maxPerLine = 1;
            }
            Make(shop, "m_GoodsView: TGScrollView");
            GuildList(shop, "m_GoodsView", "m_Grid", 600, 600);
            Make(shop, "m_DonateObj: GuildDonateManager", "DonateTab: UIButton");
            Settle(Path(shop, "m_DonateObj", false).transform);
            Make(shop, "m_DonateObj/m_Grid: UIGrid");
            Path(shop, "m_DonateObj/m_Grid", false).GetComponent<UIGrid>().maxPerLine = 1;
            Click(Path(shop, "DonateTab", false), Path(shop, "m_DonateObj", false).GetComponent("GuildDonateManager"), "GetAllGuildDonateData");
            Prefab("UI/Guild/GuildShopItem", ": GuildStoreCell", "MeritBtn/Label: UILabel", "MeritBtn: BoxCollider");
            Prefab("UI/Guild/GuildDonateItem", ": GuildDonateCell", "m_button/Label: UILabel", "m_button: BoxCollider");
            return shop;
        }

        // The donation altar (GuildNewDonateManager): its two tabs (donate, collect), toggles of one group, each
        // turning its background as it turns; the donation requests and the goods to collect, each list a grid; the
        // rule window, shown when asked. A request's row: its donate button with the caption on a child "Label".
        static GameObject GuildAltar()
        {
            GameObject altar = Prefab("UI/Guild/GuildNewDonate", ": GuildNewDonateManager")[0];
            foreach (string tab in new string[] { "m_JuanZengBtn", "m_MuJuanBtn" })
            {
                Make(altar, tab + ": UIToggle, UIButton, SetGuildStoreButton");
                Settle(Path(altar, tab, false).transform);
                UIToggle toggle = Path(altar, tab, false).GetComponent<UIToggle>();
                toggle.group = 1;
                toggle.onChange.Add(new EventDelegate((MonoBehaviour)Path(altar, tab, false).GetComponent("SetGuildStoreButton"), "ChangeButtonBg"));
            }
            Nest(altar, "m_JuanZengContent", "m_JuanZengGrid");
            Nest(altar, "m_MuJuanContent", "m_MuJuanGrid");
            foreach (string grid in new string[] { "m_JuanZengContent/m_JuanZengGrid", "m_MuJuanContent/m_MuJuanGrid" })
            {
                Make(altar, grid + ": UIGrid");
                Path(altar, grid, false).GetComponent<UIGrid>().maxPerLine = 1;
            }
            Path(altar, "m_RuleObj", false).SetActive(false);
            Prefab("UI/Guild/JuanZengCell", ": JuanZengCell", "m_Btn/Label: UILabel", "m_Btn: UISprite, BoxCollider");
            Prefab("UI/Guild/MuJuanCell", ": MuJuanCell");
            return altar;
        }

        // The bounty tasks (SocialDelegation): the task's frame, on which its stars are put.
        static GameObject GuildBounty()
        {
            return Prefab("UI/Social/SocialDelegation", ": SocialDelegation")[0];
        }

        // The training challenge (ProfessionalChallage): three challenges, each a button "Challage" with its index
        // holding its profession icon, its buff, its three stars and its enemy's portrait; the star leaderboard's window
        // with its list, shown when asked.
        static GameObject GuildTraining()
        {
            GameObject training = Prefab("UI/Social/ProfessionalChallage", ": ProfessionalChallage")[0];
            FieldInfo f = Field(training, "m_CP");
            IList challenges = (IList)f.GetValue(Owner(training, "m_CP"));
            Type challenge = f.FieldType.GetGenericArguments()[0];
            for (int i = 0; i < 3; i++)
            {
                string name = "Challage" + i;
                Make(training, name + "/Icon: UISprite", name + "/m_Des: UILabel", name + "/m_Num: UILabel", name + "/m_HeroIcon: UITexture",
                    name + "/Star0", name + "/Star1", name + "/Star2");
                object item = Activator.CreateInstance(challenge);
                challenge.GetField("m_MainObj").SetValue(item, Path(training, name, false));
                challenge.GetField("m_Des").SetValue(item, Path(training, name + "/m_Des", false).GetComponent<UILabel>());
                challenge.GetField("m_Num").SetValue(item, Path(training, name + "/m_Num", false).GetComponent<UILabel>());
                challenge.GetField("m_HeroIcon").SetValue(item, Path(training, name + "/m_HeroIcon", false).GetComponent<UITexture>());
                ((List<UISprite>)challenge.GetField("m_Icon").GetValue(item)).Add(Path(training, name + "/Icon", false).GetComponent<UISprite>());
                for (int j = 0; j < 3; j++)
                {
                    ((List<GameObject>)challenge.GetField("m_Star").GetValue(item)).Add(Path(training, name + "/Star" + j, false));
                }
                challenges.Add(item);
            }
            Nest(training, "m_Ranking", "m_ScrollView", "m_Grid", "m_CloseRanking", "m_RankNum", "m_StarNum", "m_GetNum", "m_TotalXunZhangNum",
                "m_CurrentPage", "m_TotalPage", "m_FreBtn", "m_NextBtn");
            GuildList(Path(training, "m_Ranking", false), "m_ScrollView", "m_Grid", 600, 600);
            Path(training, "m_Ranking", false).SetActive(false);
            Prefab("UI/Social/SocialRankingCell", ": SocialRankingCell");
            return training;
        }

        // The academy (SocialCollege): the professions' list, found by the name of its scroll view; the chosen
        // profession's skills in a grid; the chosen skill's details, found by their name "RightBgDown", with the skill's
        // icon. A profession's button (a tap on it chooses it) and a skill's icon (its level "Label2", its name, its
        // icon, its check mark). The icons fade by the second grey material (the skill panel's first is its own).
        static GameObject GuildAcademy()
        {
            GameObject academy = Prefab("UI/Social/SocialCollege", ": SocialCollege")[0];
            Path(academy, "scrollView", false).name = "GulidSkillScrollView";
            Nest(academy, "GulidSkillScrollView", "grid");
            Make(academy, "m_rightUpBg: UIGrid", "RightBgDown");
            Set(academy, "m_rightDownBg", "RightBgDown");
            Nest(academy, "RightBgDown", "m_rightDownLv", "m_rightContent", "m_rightContentnext", "m_Need", "m_NeedLabel", "m_itemIcon",
                "m_update", "m_DownSkillIcon");
            Make(academy, "RightBgDown/m_DownSkillIcon: SwitchIcon");
            Path(academy, "RightBgDown/m_DownSkillIcon", false).GetComponent<SwitchIcon>().m_Type = 1;
            foreach (GameObject prefab in Prefab("UI/Social/SocialCollegeJob", ": UIButton, SocialCollegeJobButton", "Label: UILabel", "NewHint"))
            {
                Click(prefab, prefab.GetComponent("SocialCollegeJobButton"), "onRelease");
            }
            foreach (GameObject prefab in Prefab("UI/Social/SocialCollegeSkillIcon", ": UIButton, GameObjectTag", "Icon: UITexture, SwitchIcon",
                "Label2: UILabel", "name: UILabel", "Checkmark: UISprite"))
            {
                Path(prefab, "Icon", false).GetComponent<SwitchIcon>().m_Type = 1;
            }
            return academy;
        }

        // The share and like panel (FaceBook): its two tabs (likes, share), toggles of one group, each turning as it
        // turns; the like rewards' list in its scroll view; a reward row, whose claim button holds its background.
        static void Sharing()
        {
            GameObject facebook = Resources.Load<GameObject>("UI/Panel/FaceBook");
            Make(facebook, "m_ShareTab");
            foreach (string tab in new string[] { "m_PraiseButton", "m_ShareTab" })
            {
                Make(facebook, tab + ": UIToggle, UIButton, SetFaceBookButton");
                Settle(Path(facebook, tab, false).transform);
                UIToggle toggle = Path(facebook, tab, false).GetComponent<UIToggle>();
                toggle.group = 2;
                toggle.onChange.Add(new EventDelegate((MonoBehaviour)Path(facebook, tab, false).GetComponent("SetFaceBookButton"), "valueChanged"));
            }
            Path(facebook, "m_PraiseButton", false).GetComponent<UIToggle>().startsActive = true;
            GuildList(facebook, "m_Scrollview", "m_Grid", 600, 600);
            foreach (GameObject prefab in Prefab("UI/UIRoot/PraiseItem", ": PraiseCell"))
            {
                Nest(prefab, "m_ReceiveButton", "m_ReceiveButtonbg", "m_ReceiveBtnLabel");
            }
        }

        // The red packets in the online rewards' panel: a packet's window, shown when asked, with who got what in a grid;
        // a packet's row; a receiver's row, whose rank shows on a badge of its own.
        static void RedPackets()
        {
            GameObject rewards = Resources.Load<GameObject>("UI/Panel/OnlinerewardsManager");
            Nest(rewards, "m_RedPacketInfoObj", "m_RedPacketInfoCloseBtn", "m_RedPacketInfoTitle", "m_Receive", "m_Residual", "m_ReceiveLabel",
                "m_ResidualLabel", "m_ScrollView", "m_PlayerInfoGrid");
            Nest(Path(rewards, "m_RedPacketInfoObj", false), "m_ScrollView", "m_PlayerInfoGrid");
            Make(rewards, "m_RedPacketInfoObj/m_ScrollView/m_PlayerInfoGrid: UIGrid");
            Path(rewards, "m_RedPacketInfoObj/m_ScrollView/m_PlayerInfoGrid", false).GetComponent<UIGrid>().maxPerLine = 1;
            Path(rewards, "m_RedPacketInfoObj", false).SetActive(false);
            Prefab("UI/UIRoot/RedPacketItem", ": RedPacketCell");
            foreach (GameObject prefab in Prefab("UI/UIRoot/RedPacketInfoItem", ": RedPacketInfoCell", "RankBadge"))
            {
                Nest(prefab, "RankBadge", "m_Rank");
            }
        }
    }
}
