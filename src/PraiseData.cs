/*
 * Field-only container whose two lists start empty, and nothing keeps them the same length.
 */
using UnityEngine;
using System.Collections.Generic;

public class PraiseData
{

    public int m_ID;

    public int m_Name;

    public int m_NeedPraiseNum;

    public List<int>        m_ItemIDList = new List<int>();

    public List<int>        m_ItemNumList = new List<int>();

};
