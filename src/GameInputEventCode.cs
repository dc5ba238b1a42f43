/// <summary>
/// Touch (or mouse button) indexes that GameInput reads for each input.
/// </summary>
public static class GameInputEventCode
{
    public const int CAMERA_MOVE_2 = 0;
}
