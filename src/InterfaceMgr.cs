/// <summary>
/// Panel index of the shop that the shop reply opens.
/// </summary>
public enum InterfaceMgr
{
    DOWN_GOLDSEC_SHOP = 10,
}
