/*
 * Checks enemies: their hits on the hero, with the interval, armour and immunity; the kill rewards
 * and the HUD; the boss at the hundredth spawn; the choice of target; the cap on living enemies;
 * and freezing. nCurCout counts spawns and nKillCout counts kills, and the tests take their
 * difference as the number alive.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void AnEnemyInReachHitsTheHeroOncePerIntervalLessArmourButNotWhileImmune()
    {
        Start();
        Engine.Run(5f);
        SpawnEnemy(new Vector3(0, 0, 1));
        Engine.Run(2 * Frame);
        // The first hit lands within two frames of spawning one unit away and takes 10.
        Assert.Equal(990, Manager.m_tLevelData.nCurHP);
        Assert.Equal("990", Text("Canvas/FatheUI/Hero/Text"));
        Engine.Run(1.3f);
        Assert.Equal(990, Manager.m_tLevelData.nCurHP);
        Engine.Run(0.3f);
        // There is no second hit after 1.3 s but there is one by 1.6 s, so the hit interval lies
        // between the two.
        Assert.Equal(980, Manager.m_tLevelData.nCurHP);

        // Armour 50 (301 at level 5) takes 3 off a hit of 10.
        Manager.m_tLevelData.vEFFECTLV[Manager.m_pConfigManage.m_vShuXing.IndexOf(301)] = 5;
        Engine.Run(1.5f);
        Assert.Equal(973, Manager.m_tLevelData.nCurHP);

        Hero.OnResurrection();
        Engine.Run(1.5f);
        // After the revive, 1.5 s beside the enemy costs no HP.
        Assert.Equal(1000, Manager.m_tLevelData.nCurHP);
        Assert.True(Shows("Canvas/Text: 免疫"));
    }

    [Fact]
    public void KillingAnEnemyPaysAKillAndGoldThatTheHudShows()
    {
        Start();
        Enemy pEnemy = SpawnEnemy(new Vector3(0, 0, 10));
        Engine.Step(Frame);
        // Its bar shows only after a hit.
        Assert.False(Shows("Canvas/EnemyHP/HP/Lv: Lv1"));
        pEnemy.OnTakeHurt(29, 0);
        Engine.Run(0.3f);
        // 29 damage leaves 1 of the 30 HP, and the level-1 bar is showing 0.3 s later.
        Assert.True(Shows("Canvas/EnemyHP/HP/Lv: Lv1"));
        Assert.False(pEnemy.m_bDead);
        pEnemy.OnTakeHurt(1, 0);
        Assert.True(pEnemy.m_bDead);
        Assert.Equal(1, Manager.m_tLevelData.nKillCout);
        Assert.Equal(10, Manager.m_tLevelData.nGold);
        Assert.Equal("10", Text("Canvas/FatheUI/Gold/Text"));
        Assert.Equal("1", Text("Canvas/FatheUI/Kill/Text"));
        // Hurting an enemy that is already dead adds no kill. It is destroyed within 1.2 s, which
        // the overloaded == reports as equal to null.
        pEnemy.OnTakeHurt(30, 0);
        Assert.Equal(1, Manager.m_tLevelData.nKillCout);
        Engine.Run(1.2f);
        Assert.True(pEnemy == null);
    }

    [Fact]
    public void TheHundredthSpawnIsABossThatHoldsTheWavesUntilItDies()
    {
        Start(true);
        Manager.m_tLevelData.nCurCout = 99;
        Manager.m_tLevelData.nKillCout = 99;
        // After 99 spawns and 99 kills, the next spawn is number 100 and is the boss, and nothing
        // else spawns while it lives.
        Engine.Run(3f);
        Enemy[] vEnemy = Enemies();
        Assert.Single(vEnemy);
        Assert.True(vEnemy[0].m_bBoos);
        Assert.Equal(100, Manager.m_tLevelData.nCurCout);
        Engine.Run(6f);
        Assert.Equal(100, Manager.m_tLevelData.nCurCout);

        vEnemy[0].OnTakeHurt(600, 0);
        Assert.True(vEnemy[0].m_bDead);
        Engine.Run(3.2f);
        // Once the boss dies, three regular enemies spawn within 3.2 s, bringing the count to 103.
        Assert.Equal(103, Manager.m_tLevelData.nCurCout);
        Assert.Equal(3, Enemies().Count(e => !e.m_bBoos));
    }

    [Fact]
    public void AnEnemyGoesForTheNearerLivingOfTheCompanionAndTheHero()
    {
        Start();
        Engine.Run(5f);
        SpawnEnemy(new Vector3(0, 0, -3));
        Engine.Run(2 * Frame);
        // The enemy behind the hero hits the companion first. After the companion takes 1000 and
        // dies, the enemy turns to the hero.
        Assert.Equal((int)ACTION_FATHE_TYEP.Hit, State(Companion.gameObject));
        Assert.Equal(1000, Manager.m_tLevelData.nCurHP);

        Companion.OnTakeHurt(1000);
        Engine.Run(1.5f);
        Assert.Equal(990, Manager.m_tLevelData.nCurHP);
    }

    [Fact]
    public void NoEnemySpawnsWhileFiftyAreAlive()
    {
        Start(true);
        Manager.m_tLevelData.nCurCout = 60;
        Manager.m_tLevelData.nKillCout = 10;
        // 60 spawns less 10 kills leaves 50 alive, so nothing spawns. At 11 kills, 49 are alive
        // and one spawn follows.
        Engine.Run(3.2f);
        Assert.Equal(60, Manager.m_tLevelData.nCurCout);
        Manager.m_tLevelData.nKillCout = 11;
        Engine.Run(3f);
        Assert.Equal(61, Manager.m_tLevelData.nCurCout);
    }

    [Fact]
    public void AFreezingHitStopsAnEnemyForAWhile()
    {
        Start();
        Enemy pEnemy = SpawnEnemy(new Vector3(0, 0, 10));
        Engine.Step(Frame);
        // After a hit whose second argument is 1, the enemy holds its z for 1.8 s, then moves more
        // than a unit in the next second.
        pEnemy.OnTakeHurt(1, 1);
        float fZ = pEnemy.transform.position.z;
        Engine.Run(1.8f);
        Assert.Equal(fZ, pEnemy.transform.position.z);
        Engine.Run(1f);
        Assert.True(pEnemy.transform.position.z < fZ - 1f);
    }

    static Enemy[] Enemies()
    {
        Transform pParent = GameObject.Find("GameScene").transform.Find("Enemy");
        // Children without an Enemy component are left out.
        return Enumerable.Range(0, pParent.childCount).Select(i => pParent.GetChild(i).GetComponent<Enemy>()).Where(e => e).ToArray();
    }
}
