// Stand-in for ZipUtil (the Unity zip plug-in): unpacks a zip file into a folder.
using System.IO.Compression;

public class ZipUtil
{
    public static void Unzip(string zipFilePath, string location)
    {
        ZipFile.ExtractToDirectory(zipFilePath, location, true);
    }
}
