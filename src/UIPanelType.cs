/// <summary>
/// Indices into UIPanelManager.m_PanelPrefabList: first each slot under the name of the panel
/// class it holds, then the names callers use. Slots 4, 5, 6, 8, 19 and 24 are opened by no code
/// that names the panel, so which of MailPanel, Shop, Equip, Casting, Recharge and Refine each
/// holds is this list's choice.
/// </summary>
public enum UIPanelType
{
    RoleInfo = 0,
    Bag = 1,
    Formation = 2,
    Social = 3,
    MailPanel = 4,
    Shop = 5,
    Equip = 6,
    Mission = 7,
    Casting = 8,
    Combine = 9,
    SecretShop = 10,
    Activities = 11,
    Arena = 12,
    Ranking = 13,
    Trial = 14,
    OtherRoleInfo = 15,
    Challenge = 16,
    Achievement = 17,
    OnlinerewardsManager = 18,
    Recharge = 19,
    WarPanel = 20,
    TempleManager = 21,
    FaceBook = 22,
    AddressBookPanel = 23,
    Refine = 24,
    Turn = 25,
    CrossCompetitionPanel = 26,

    FamilyIkePanel = Refine,
    EquipCompositionPanel = Combine,
    SecretShopPanel = SecretShop,
    UIRank = Arena,
    UIRanking = Ranking,
    PlayerRankingPanel = Ranking,
    TrialPanel = Trial,
    BasePanel14 = Trial,
    ChallengePanel = Challenge,
    BasePanel16 = Challenge,
    TribulationPanel = WarPanel,
    ArtifactPanel = Casting,
}
