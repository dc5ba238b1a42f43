/*
 * One region tile on the mine page. Assigning RegionData redraws the background and icon from the
 * region's status. The static selected field tracks the single glowing cell across all tiles.
 */
using UnityEngine;

public class MineExploreCell : MonoBehaviour
{
    public MineRegion.RewardType RewardType
    {
		get;
        set;
    }
    
	/// <summary>
	/// Indexed by (int)RewardType, so the order must match Gold, Diamond, GoldKey, DiamondKey.
	/// </summary>
	private static readonly string[] rewardIconNames = new string[]{"coin", "diamond", "key_iron", "key_gold"};
	
    private MineRegion _regionData;
    public MineRegion RegionData
    {
        get
        {
            return _regionData;
        }
        set
        {
            _regionData = value;
            // Hidden regions show the back face, and the content icon stays off unless the region
            // is Shown or Finished.
            bg.spriteName = _regionData.status == MineRegion.Status.Hidden ? "back" : "front";
            content.gameObject.SetActive(false);

            if (_regionData.status == MineRegion.Status.Shown)
            {
                content.gameObject.SetActive(true);
                content.spriteName = rewardIconNames[(int)_regionData.reward];
            }
            else if (_regionData.status == MineRegion.Status.Finished)
            {
                content.gameObject.SetActive(true);
                content.spriteName = "pass";
            }
        }
    }
    
    public UISprite bg;
    public UISprite content;
    public UISprite glow;

    public bool isSelected
    {
        // Only true has an effect: it turns off the previous cell's glow and lights this one.
        // Setting false does nothing.
        set
        {
            if (value == true)
            {
                if (selected != null)
                {
                    selected.glow.gameObject.SetActive(false);
                }
                selected = this;
                selected.glow.gameObject.SetActive(true);
            }
        }
    }
    public static MineExploreCell selected = null;

    public void OnCellClicked()
    {
        // Clicks act only on Shown regions.
        if (RegionData.status == MineRegion.Status.Shown)
        {
            Book_Mine.Instance.showSingleRegion(this);
        }
    }
}
