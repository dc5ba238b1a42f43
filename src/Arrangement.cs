/// <summary>
/// Direction in which SocialRoom lays out its scrolled items.
/// </summary>
public enum Arrangement
{
    Horizontal,
    Vertical,
}
