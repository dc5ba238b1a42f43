/// <summary>
/// Panel indices that the challenge panel switches between.
/// </summary>
public enum PanelValue
{
    Formation = 2,
    TrialLineup = 16,
}
