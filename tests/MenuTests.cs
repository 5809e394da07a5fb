/*
 * Checks that repeated presses keep the host's player count between 2 and 8, with both count
 * labels showing the value and no errors logged.
 */
using StandIns;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void PlayerCountStaysWithinTwoAndEight()
    {
        for (int i = 0; i < 6; i++) s.net.IncreasePlayerCount();
        Assert.Equal(8, s.net.maxPlayer);
        Assert.Equal("8", s.net.maxPlayerText.text);
        for (int i = 0; i < 8; i++) s.net.DecreasePlayerCount();
        Assert.Equal(2, s.net.maxPlayer);
        Assert.Equal("2", s.net.maxPlayerText2.text);
        Assert.Empty(Host.Errors);
    }
}
