/// <summary>
/// The five UI pages, numbered 0 (Map) to 4 (DailyBonus) in order.
/// </summary>
public enum UIPages
{
    Map,
    Garage,
    BuyBooster,
    InGame,
    DailyBonus,
}
