using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheGameStartsWithLevelOneBuiltAndReady()
    {
        Boot();

        Assert.True(GameManager.isReady);
        Assert.False(GameManager.isRunning);
        Assert.NotEmpty(Blocks("Friend"));
        Assert.NotEmpty(Blocks("Enemy"));
        Assert.Equal("1", UI.txts.txt_lvlStart.text);
        Assert.Equal("2", UI.txts.txt_lvlEnd.text);
        Assert.Equal("Welcome to game", UI.txts.txt_welcome.text);
        Assert.True(UI.panels.pnl_menu.activeSelf);
    }
}
