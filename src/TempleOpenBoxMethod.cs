/*
 * Base for box-opening strategies: subclasses implement OpenBox and write their result to the UI
 * component set by SetUI, which may be null.
 */
using UnityEngine;
using Protocol.Common;

public abstract class TempleOpenBoxMethod
{
    public TempleBoxBase m_UIComponent;
    public abstract void OpenBox(TempleHandle th);

    public void SetUI(TempleBoxBase _tbb)
    {
        m_UIComponent = _tbb; 
    }
}
