/// <summary>
/// The state name Social compares BasePanel.m_currState with.
/// </summary>
public static class UiState
{
    public const BasePanel.PanelState show = BasePanel.PanelState.Show;
}
