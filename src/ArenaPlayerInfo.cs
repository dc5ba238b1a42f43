using UnityEngine;

/// <summary>
/// The player's own row on the arena panel: ranking, power of the shown formation and diamonds.
/// The diamond label holds a plain number, which ThrowDiamonds counts up from.
/// </summary>
public class ArenaPlayerInfo : MonoBehaviour
{
    public UILabel rankingLabel;
    public UILabel powerLabel;
    public UILabel diamondCount;

    public void updateDisplay(int ranking)
    {
        rankingLabel.text = ranking.ToString();
        diamondCount.text = ClientDataManager.CurrNewPlayerData.m_sPlayer.m_Diamond.ToString();
    }

    public void setPowerValue(int power)
    {
        powerLabel.text = power.ToString();
    }
}
