/*
 * Logs the map id stored in MainPlot_M.BtnId when created.
 */
using UnityEngine;

public class MapDetailsCtrl : MonoBehaviour 
{
    int id;
	// Use this for initialization
    void Awake()
    {
        // The id must be set before this object is created, since Awake reads it.
        id = MainPlot_M.BtnId;
        GetMapDetailsData();
    }

    public void GetMapDetailsData()
    {    
        MainPlotData md = DataTables.GetMainPlotData(id);
        Debug.LogError(this.id);
        Debug.Log(this.id);
    }
}
