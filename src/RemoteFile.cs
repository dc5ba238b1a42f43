using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// One file fetched with WWW and written to a local path; Download may be run again after a failure.
/// </summary>
public class RemoteFile
{
    private string m_url;
    private string m_localPath;
    private float m_timeout;

    public bool downloadSuccess = false;
    public float progress = 0f;

    /// <summary>
    /// A timeout of 0 waits for the request without limit.
    /// </summary>
    public RemoteFile(string url, string localPath, float timeout)
    {
        m_url = url;
        m_localPath = localPath;
        m_timeout = timeout;
    }

    public IEnumerator Download()
    {
        downloadSuccess = false;
        progress = 0f;
        float startTime = Time.realtimeSinceStartup;
        using (WWW request = new WWW(m_url))
        {
            while (!request.isDone)
            {
                progress = request.progress;
                if (m_timeout > 0 && Time.realtimeSinceStartup - startTime > m_timeout)
                {
                    Debug.Log("download " + m_url + " timed out");
                    yield break;
                }
                yield return null;
            }
            if (!string.IsNullOrEmpty(request.error))
            {
                Debug.Log("download " + m_url + " fail: " + request.error);
                yield break;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(m_localPath));
            File.WriteAllBytes(m_localPath, request.bytes);
        }
        progress = 1f;
        downloadSuccess = true;
    }
}
