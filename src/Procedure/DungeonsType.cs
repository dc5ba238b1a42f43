namespace Procedure
{
    /// <summary>
    /// DungeonsData.m_Type.
    /// </summary>
    public enum DungeonsType
    {
        DungeonsType_Normal = 0,
    }
}
