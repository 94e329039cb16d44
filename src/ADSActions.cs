/// <summary>
/// What a finished rewarded ad pays: the menu's free coins, or in a level the revival (the gift
/// once the level is clear).
/// </summary>
public enum ADSActions { FreeCoins, Revival }
