namespace Games.GlobeDefine
{
    /// <summary>
    /// ItemData.m_ClassID of a hero's lock card, which counts m_ClassValue1 copies to a hero.
    /// </summary>
    public enum ITEM_CLASS_VALUE
    {
        ITEM_CLASS_LOCKCARD = 601,
    }
}
