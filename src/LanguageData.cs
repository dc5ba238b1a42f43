/// <summary>
/// One row of the Languages table: a text id and its text in each language.
/// </summary>
public class LanguageData
{
    public int    m_id;
    public string m_note;
    public string m_en;
    public string m_zhHans;
    public string m_zhHant;
    public string m_th;
    public string m_ko;
    public string m_vi;
    public string m_ru;
    public string m_pt;
}
