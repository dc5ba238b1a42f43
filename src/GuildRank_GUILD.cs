/*
 * Fills one guild row of a guild PVP ranking list from a positional parameter array.
 * SetRankTokenInfo casts each element in a fixed order and hands it to a write-only property,
 * whose setter formats the value into its label or loads an item icon, skipping any widget left
 * unassigned. The guild id is only stored, not shown.
 */
using UnityEngine;

public class GuildRank_GUILD : GuildPVPBaseRank
{
    public UILabel m_rank;
    public UILabel m_guildName;
    public UILabel m_point;
    public UILabel m_awardNum1;
    public UILabel m_awardNum2;

    public UILabel m_serverName;
    public UITexture m_awardIcon1;
    public UITexture m_awardIcon2;
    /// <summary>
    /// Filled from the eighth parameter; no widget in this class shows it.
    /// </summary>
    ulong guildId = 0;

    int Rank
    {
        set
        {
            int toShow = value;
            if (m_rank != null)
            {
                m_rank.text = toShow.ToString();
            }
        }
    }

    string GuildName
    {
        set
        {
            string toShow = value;
            if (m_guildName != null)
            {
                m_guildName.text = toShow;
            }
        }
    }

    int Point
    {
        set
        {
            int toShow = value;
            if (m_point != null)
            {
                m_point.text = toShow.ToString();
            }
        }
    }

    int AwardNum1
    {
        set
        {
            int toShow = value;
            if (m_awardNum1 != null)
            {
                m_awardNum1.text = toShow.ToString();
            }
        }
    }

    int AwardIcon1
    {
        set
        {
            int awardItemId = value;
            if (m_awardIcon1 != null)
            {
                // The item id is looked up in the item table, and the row's icon name is handed to
                // the asset loader, which draws it onto the texture.
                ItemData temp = DataTables.GetItemData(awardItemId);
                ABLoader.setItemIcon(m_awardIcon1, temp.m_Icon);
            }
        }
    }

    int AwardNum2
    {
        set
        {
            int toShow = value;
            if (m_awardNum2 != null)
            {
                m_awardNum2.text = toShow.ToString();
            }
        }
    }

    int AwardIcon2
    {
        set
        {
            int awardItemId = value;
            if (m_awardIcon2 != null)
            {
                ItemData temp = DataTables.GetItemData(awardItemId);
                ABLoader.setItemIcon(m_awardIcon2, temp.m_Icon);
            }
        }
    }

    ulong GuildUid
    {
        get { return guildId; }
        set { guildId = value; }
    }

    int ServerId
    {
        set
        {
            int toShow = value;
            if (m_serverName != null)
            {
                // A server id of 0 clears the label instead of looking up a name; any other id is
                // resolved through Global.GetServerName.
                m_serverName.text = (toShow == 0) ? string.Empty : Global.GetServerName(toShow);
            }
        }
    }
    /// <summary>
    /// Parameter order: rank, guild name, point, award 1 count, award 1 item id, award 2 count,
    /// award 2 item id, guild uid, server id. An index is read only while it lies inside the array,
    /// so a three-element call sets rank, name and point and leaves the rest of the row as it was.
    /// The unboxing casts need the exact boxed type: an int passed for the uid, or a long passed
    /// for an int field, throws InvalidCastException.
    /// </summary>
    public override void SetRankTokenInfo(params object[] _params)
    {
        int i = 0;
        if (_params.Length > i)
        {
            this.Rank = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.GuildName = (string)_params[i++];
        }
        if (_params.Length > i)
        {
            this.Point = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.AwardNum1 = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.AwardIcon1 = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.AwardNum2 = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.AwardIcon2 = (int)_params[i++];
        }
        if (_params.Length > i)
        {
            this.GuildUid = (ulong)_params[i++];
        }

        if (_params.Length > i)
        {
            this.ServerId = (int)_params[i++];
        }
    }
}
