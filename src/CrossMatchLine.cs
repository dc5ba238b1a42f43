/*
 * Holds one column of CrossMatchItem slots and scrolls them one slot at a time. The column moves
 * up when its index matches the panel's m_UpIndex and down otherwise, and the slot that leaves the
 * view is recycled. StopAllTween halts the iTween animations on every slot.
 */
using UnityEngine;

/// <summary>
/// 交战数据
/// </summary>
public class CrossMatchLine : MonoBehaviour
{
    public int m_LineIndex = 0;
    public CrossMatchItem[] m_Items;

    float m_yPos
    {
        get { return CrossCompetitionPanel.Instance.m_yPos; }
    }

    void Start()
    {
      
    }

    public void MoveLineItems()
    {
        // Both loops index m_Items up to the panel's m_LineItemsMax, so the array needs at least
        // that many entries.
        for ( int i = 0; i < CrossCompetitionPanel.Instance.m_LineItemsMax; i++)
        {
            if (m_Items[i] != null)
            {
                if (m_LineIndex == CrossCompetitionPanel.Instance.m_UpIndex)     //上移
                {
                    // A slot that has risen above +spacing is wrapped to the bottom and refilled
                    // with the panel's Record before every slot tweens up. With spacing 100, a
                    // slot at 200 jumps to -100 and tweens to 0.
                    if (m_Items[i].transform.localPosition.y > m_yPos)
                    {
                        m_Items[i].transform.localPosition = new Vector3(0, -m_yPos, 0);   //第一个选手移动到最后一个
                        m_Items[i].SetMatchInfo(CrossCompetitionPanel.Instance.Record);
                    }
                    m_Items[i].TweenMoveTo(true);
                }

                else
                {

                    if (m_Items[i].transform.localPosition.y < -m_yPos)
                    {
                        m_Items[i].transform.localPosition = new Vector3(0, m_yPos, 0);
                        m_Items[i].SetMatchInfo(CrossCompetitionPanel.Instance.Record);
                    }
                    m_Items[i].TweenMoveTo(false);
                }
            }
        }
    }

    public void StopAllTween()
    {
        for (int i = 0; i < CrossCompetitionPanel.Instance.m_LineItemsMax; i++)
        {
            if (m_Items[i] != null)
            {
                iTween.Stop(m_Items[i].gameObject);
            }
        }
    }
}
