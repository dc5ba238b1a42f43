namespace CrossBowPacket
{
    /// <summary>
    /// Panel index that the recruit message box opens: the role panel.
    /// </summary>
    public enum PanelID
    {
        Recruit = 0,
    }
}
