/// <summary>
/// The state name Combine compares BasePanel.m_currState with.
/// </summary>
public static class StateType
{
    public const BasePanel.PanelState ST_SHOW = BasePanel.PanelState.Show;
}
