/*
 * Field-only container in which three numbered MaterialID/MaterialNum pairs sit beside single cost
 * and produce item IDs, all starting at 0.
 */
using System;
using UnityEngine;

public class ArtifactFormulaData
{
    public int		m_ID;
    public String m_Note;
    public int		m_CostitemID;
    public int		m_ProduceItemID;	
	public int		m_MaterialID1;	
	public int		m_MaterialNum1;	
	public int		m_MaterialID2;	
	public int		m_MaterialNum2;	
	public int		m_MaterialID3;	
	public int		m_MaterialNum3;	
};
