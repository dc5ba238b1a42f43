/// <summary>
/// The state name Activities compares BasePanel.m_currState with.
/// </summary>
public static class UIStateType
{
    public static class UIType_State
    {
        public const BasePanel.PanelState UIState_Start = BasePanel.PanelState.Show;
    }
}
