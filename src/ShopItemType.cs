/// <summary>
/// Three item kinds, Life, Kame and Power, valued 0, 1 and 2 in that order.
/// </summary>
public enum ShopItemType
{
    Life,
    Kame,
    Power
}
