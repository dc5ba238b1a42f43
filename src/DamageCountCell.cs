/*
 * Fills one damage row with a portrait, quality and rank sprites, the level, the damage truncated
 * to a whole number, and a bar for this entry's share of the highest damage.
 */
using System.Security.Cryptography;
using UnityEngine;

public class DamageCountCell : MonoBehaviour
{
    public UITexture PortraiTexture;
    public UISprite RankSprite;
    public UISprite RankLeftSprite;
    public UILabel LevelLabel;
    public UILabel DamageLabel;
    public UIProgressBar PercentageBar;

    public void showDamage(GlobalFunction.DamageDealerInfo info, float maxDamage)
    {
        ABLoader.setPortrait(PortraiTexture, info.IconName);
        RankSprite.spriteName = UIGlobal.RoleQuality(info.Quality);
        RankLeftSprite.spriteName = UIGlobal.RoleQualityLeft(info.Rank);
        LevelLabel.text = info.Level.ToString();
        DamageLabel.text = ((int)info.DamageDealt).ToString();
        // A zero maximum gives an empty bar instead of dividing by zero. For example, 250 out of
        // 1000 gives 0.25.
        PercentageBar.value = maxDamage > 0 ? (info.DamageDealt) / (maxDamage) : 0f;
    }
}
