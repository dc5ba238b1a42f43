/*
 * Field-only container whose two lists both start empty and are not kept in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShareData
{

    public int		m_ID;

    public List<int>        m_ItemIDList = new List<int>();

    public List<int>        m_ItemNumList = new List<int>();

};
