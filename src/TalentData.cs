/*
 * Field-only container in which m_TalentGroup is an int list that starts empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
	
public class TalentData
{
    public int m_ID;
    public int      m_HeroID;
    public String m_Note;
    public int      m_AttributeType;

    public List<int> m_TalentGroup = new List<int>();

};
