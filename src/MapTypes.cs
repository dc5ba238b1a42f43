/// <summary>
/// Types of the kept boss-fight data (NewPlayerData.m_BossFightKeepData.Type).
/// </summary>
public enum MapTypes
{
    WowDungeons = 1,
}
