/// <summary>
/// Holds table text and converts to true whenever the reference is not null.
/// </summary>
public class MyTextAsset
{
    public string text;

    public static implicit operator bool(MyTextAsset mta)
    {
        return !ReferenceEquals(mta, null);
    }
}
