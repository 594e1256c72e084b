/// <summary>
/// How a fighter is priced in ConfigFighter. ADS counts the total of ads watched, and
/// COMMING_SOON fighters are not playable.
/// </summary>
public enum CurrencyType
{
    ZENI,
    DIAMOND,
    ADS,
    DIRECT_ADS,
    COMMING_SOON
}
