/// <summary>
/// One entry of the TextAsset BuildStates in BM.data: a bundle, its build version and its size in bytes.
/// </summary>
public class BundleBuildState
{
    public string bundleName;
    public int version;
    public long size;
}
