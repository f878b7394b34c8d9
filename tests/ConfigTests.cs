/*
 * Checks the starting configuration and the upgrade panel. It covers the sixteen property ids and
 * their levels, the hero's stats, the rows the panel lists, the gold and kill conditions for
 * buying a level, and the entries that upgrades skip at their cap.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ConfigTests : GameTest
{
    [Fact]
    public void AFreshStartGivesTheStartingLevelsAndTheHerosStats()
    {
        Start();
        int[] vID = { 19, 0, 14, 15, 101, 201, 301, 402, 502, 602, 702, 802, 1102, 1202, 1302, 1402 };
        Assert.Equal(vID, Manager.m_pConfigManage.m_vShuXing);
        // The levels line up with the ids above. Their sum is 4 + 10 + 0 + 20 = 34, and other
        // tests use that sum to detect one added level.
        Assert.Equal(new[] { 1, 1, 1, 1, 5, 5, 0, 0, 0, 0, 0, 0, 5, 5, 5, 5 }, Manager.m_tLevelData.vEFFECTLV);
        Assert.Equal(1000, Hero.m_tEnemyData.nHP);
        Assert.Equal(10, Hero.m_tEnemyData.nAttack);
        Assert.Equal(100, Manager.GetEffectValue(1302));
        Assert.True(Shows("Hero HP: 1000 / 1000"));
        // An id the table lacks gives an empty row.
        Assert.Null(Manager.m_pConfigManage.GetSkillData(2, 3).strName);
    }

    [Fact]
    public void TheUpgradePanelListsEachEntryAndUpBuysOneLevel()
    {
        Start();
        Manager.m_tLevelData.nGold = 150;
        Play("click UpLv");
        Extract pPanel = (Extract)Object.FindObjectOfType(typeof(Extract));
        Assert.True(Manager.m_bPause);
        Assert.Equal(16, pPanel.m_pList.childCount);
        Assert.Equal("普攻  <color=green>LV1</color>", Row(pPanel, 0));
        // Rows follow the id order: row 0 is id 19, row 4 is id 101 at level 5, and row 12 is id
        // 1102 at level 5.
        Assert.Equal("攻击力提高  <color=green>10</color>", Row(pPanel, 4));
        Assert.Equal("切换武器1附加  <color=green>100%</color>", Row(pPanel, 12));
        Assert.Contains("剩余升级次数<color=green>5</color>次", pPanel.m_pTips.text);

        Play("click Up");
        // One level cost 100 of the 150 gold, and the list still holds all 16 rows afterwards.
        Assert.Equal(50, Manager.m_tLevelData.nGold);
        Assert.Equal(35, Manager.m_tLevelData.vEFFECTLV.Sum());
        Assert.Equal(1, Manager.m_tLevelData.nUpgradeCount);
        Assert.Contains("剩余升级次数<color=green>4</color>次", pPanel.m_pTips.text);
        Assert.Equal(16, pPanel.m_pList.childCount);
        Assert.Equal("50", Text("Canvas/FatheUI/Gold/Text"));

        Play("click Close");
        Assert.False(Manager.m_bPause);
    }

    [Fact]
    public void UpTakesNothingWithoutGoldOrWithNoUpgradesLeft()
    {
        Start();
        Manager.m_tLevelData.nGold = 99;
        // 99 gold is one short of the 100 a level cost above, so nothing is spent and no upgrade
        // is counted.
        Play("click UpLv", "click Up");
        Assert.True(Shows("当前金币不够！"));
        Assert.Equal(99, Manager.m_tLevelData.nGold);
        Assert.Equal(0, Manager.m_tLevelData.nUpgradeCount);

        Manager.m_tLevelData.nGold = 500;
        Manager.m_tLevelData.nKillCout = 23;
        Manager.m_tLevelData.nUpgradeCount = 7;
        // Even with enough gold, 23 kills block the eighth upgrade, and the message shows 7
        // enemies still needed.
        Play("click Up");
        Assert.True(Shows("还需要消灭7个敌人！"));
        Assert.Equal(500, Manager.m_tLevelData.nGold);
        Assert.Equal(7, Manager.m_tLevelData.nUpgradeCount);
    }

    [Fact]
    public void UpgradesPassOverEntriesAtTheirCap()
    {
        Start();
        var vID = Manager.m_pConfigManage.m_vShuXing;
        var vLv = Manager.m_tLevelData.vEFFECTLV;
        foreach (int nID in new[] { 19, 0, 14, 15 })
            vLv[vID.IndexOf(nID)] = 10;
        vLv[vID.IndexOf(602)] = 5;
        vLv[vID.IndexOf(702)] = 20;
        // 1000 kills keep the kill requirement out of the way for all 60 upgrades.
        Manager.m_tLevelData.nKillCout = 1000;
        Play("click UpLv");
        for (int i = 0; i < 60; i++)
            Play("click AD");
        // All 60 clicks count as upgrades, yet the entries set to 10, 5 and 20 never rise, so
        // those levels are their caps.
        Assert.Equal(60, Manager.m_tLevelData.nUpgradeCount);
        Assert.Equal(new[] { 10, 10, 10, 10 }, new[] { 19, 0, 14, 15 }.Select(n => vLv[vID.IndexOf(n)]));
        Assert.Equal(5, vLv[vID.IndexOf(602)]);
        Assert.Equal(20, vLv[vID.IndexOf(702)]);
    }

    static string Row(Extract pPanel, int n)
    {
        return pPanel.m_pList.GetChild(n).GetComponent<UnityEngine.UI.Text>().text;
    }
}
