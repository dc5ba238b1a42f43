/// <summary>
/// One row of the ErrorMessage table: a message key and its text in each language.
/// </summary>
public class ErrorMessageData
{
    public string m_id;
    public string m_en;
    public string m_zhHans;
    public string m_zhHant;
    public string m_th;
    public string m_ko;
    public string m_vi;
    public string m_ru;
    public string m_pt;
}
