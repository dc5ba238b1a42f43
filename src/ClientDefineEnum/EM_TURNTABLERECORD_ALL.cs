namespace ClientDefineEnum
{
    /// <summary>
    /// XCMjlmTurnTableRecord.m_IsAll: 1 when the reply holds the whole record list.
    /// </summary>
    public enum EM_TURNTABLERECORD_ALL
    {
        EM_TURNTABLERECORD_ALL = 1,
    }
}
