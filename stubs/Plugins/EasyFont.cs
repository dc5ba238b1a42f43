// Stand-in for EasyFont (the text-mesh plug-in): EasyFontTextMesh holds the text it shows.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    private string m_Text = "";

    public string Text
    {
        get { return m_Text; }
        set { m_Text = value; }
    }
}
