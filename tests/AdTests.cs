/*
 * Checks the paths that run through the ad button: reviving the dead hero, the free level in the
 * upgrade panel, and equipping a skill from the swap panel. Each test starts the game, drives it
 * with Play commands and frame steps, then reads the results from Manager, Hero and the on-screen
 * text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
    [Fact]
    public void TheReviveAdRevivesTheHeroWithFullHPAndImmunity()
    {
        Start();
        Engine.Run(5f);
        Hero.OnTakeHurt(5000);
        Engine.Step(Frame);
        Assert.True(Hero.m_bDead);
        Assert.True(Shows("倒下了！看视频原地复活？"));

        Play("click AD");
        Assert.False(Hero.m_bDead);
        // The revive restores the full 1000 HP. A hit of 100 taken 4.5 s later still leaves 1000,
        // so the immunity lasts at least that long.
        Assert.Equal(1000, Manager.m_tLevelData.nCurHP);
        Assert.Null(Object.FindObjectOfType(typeof(Resurrection)));
        Engine.Run(4.5f);
        Hero.OnTakeHurt(100);
        Assert.Equal(1000, Manager.m_tLevelData.nCurHP);
        Assert.True(Shows("Canvas/Text: 免疫"));
    }

    [Fact]
    public void TheUpgradeAdGivesOneFreeLevelOnlyWhenThePanelAskedForIt()
    {
        Start();
        Play("click UpLv", "click AD");
        // The starting levels sum to 34, so 35 means the ad gave exactly one level and cost no
        // gold.
        Assert.Equal(35, Manager.m_tLevelData.vEFFECTLV.Sum());
        Assert.Equal(0, Manager.m_tLevelData.nGold);

        // Sending the same callback when no panel asked for it adds nothing.
        Manager.OnADCallback("AD_1");
        Assert.Equal(35, Manager.m_tLevelData.vEFFECTLV.Sum());
    }

    [Fact]
    public void PickingASkillInTheSwapPanelEquipsAndSavesIt()
    {
        Start();
        Play("click Hero1");
        Assert.True(Manager.m_bPause);
        Assert.True(Shows("Button/Text: 使用中"));
        Assert.NotNull(Program.Command("click Button 1"));

        // The rows follow m_vHero1Skill: 19 (in use), 0, 14, 15; the in-use button takes no click.
        Play("click Button 3");
        Assert.Equal(14, Manager.m_tLevelData.nHeroSkillID1);
        Assert.Equal(14, Manager.m_SaveData.ReadJson().nHeroSkillID1);
        Assert.Equal("技能2", Text("Canvas/MainUI/Hero1/Name"));
        Assert.Null(Object.FindObjectOfType(typeof(Replace)));
        Assert.False(Manager.m_bPause);
    }
}
