/// <summary>
/// Touch helpers for the battle and scene-entry screens: the first touch, or the left mouse
/// button off the device.
/// </summary>
public class JFConst
{
    public static bool TouchBegin()
    {
        return GameInput.OnPressed(0);
    }

    public static bool TouchEnd()
    {
        return GameInput.OnReleased(0);
    }
}
