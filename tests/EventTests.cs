/*
 * Dispatches game events and an ad callback into a started game, then reads HUD text and level
 * data to see which listeners reacted.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class EventTests : GameTest
{
    [Fact]
    public void AGoldUpdateShowsGoldAndKillsOnTheHud()
    {
        Start();
        Manager.m_tLevelData.nGold = 250;
        Manager.m_tLevelData.nKillCout = 7;
        ObjectEventDispatcher.dispatcher.dispatchEvent(new UEvent("UI_UpdateGold"), this);
        Assert.Equal("250", Text("Canvas/FatheUI/Gold/Text"));
        Assert.Equal("7", Text("Canvas/FatheUI/Kill/Text"));
    }

    [Fact]
    public void AClosedPanelNoLongerHearsItsAdEvent()
    {
        Start();
        Play("click UpLv");
        Extract pPanel = (Extract)Object.FindObjectOfType(typeof(Extract));
        // An ad that the panel started is still under way when it closes.
        typeof(Extract).GetField("m_bShowAD", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pPanel, true);
        Play("click Close");
        // The ad reports back only after the panel has closed. An upgrade count still at 0 shows
        // that the closed panel did not act on it.
        Manager.OnADCallback("AD_1");
        Assert.Equal(0, Manager.m_tLevelData.nUpgradeCount);
    }
}
