/*
 * Checks that the battle HUD's auto-fire text starts in Chinese on a new save and, after a refresh
 * message, becomes English for any LanguageSelect other than 0.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void BattleTextsFollowLanguageSelect()
    {
        GameHost.Boot();
        GameHost.Exec("send Canvas/MenuPanel ButtonPlayGameClick", "wait 1");
        Text autoFire = GameHost.Find("GameCamera/Canvas/HUD/BtnAUTOFire/Text").GetComponent<Text>();
        Assert.Equal("自动射击", autoFire.text);
        // 0 is Chinese; any other value is English.
        foreach (int language in new[] { 1, 2 })
        {
            GameDataManager.Instance.LanguageSelect = language;
            // The text is read back only after this explicit refresh is sent.
            GameHost.Exec("send GameCamera/Canvas/HUD RefreshViewForLanguage");
            Assert.Equal("Auto fire", autoFire.text);
        }
        Assert.Empty(EngineLoop.Errors);
    }
}
