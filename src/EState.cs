/// <summary>
/// The state name Mission compares BasePanel.m_currState with.
/// </summary>
public static class EState
{
    public const BasePanel.PanelState Open = BasePanel.PanelState.Open;
}
