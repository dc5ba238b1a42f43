/// <summary>
/// TutorialManager.TutorialStep under the bare name that other files use.
/// </summary>
public class TutorialStep : TutorialManager.TutorialStep
{
}
