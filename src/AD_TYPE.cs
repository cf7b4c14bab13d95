/// <summary>
/// Reward ids of the HUD's videos; IvySdk hands 9 to 11 to HUD.PanelVideoResult.
/// </summary>
public enum AD_TYPE
{
    GATLING = 9,
    REWARD_DOUBLE = 10,
    PLAYER_REVIVE = 11
}
