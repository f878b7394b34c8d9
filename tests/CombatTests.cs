using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    [Fact]
    public void ICastsTheSkillAheadThenWaitsForTheCooldown()
    {
        Start();
        SpawnEnemy(new Vector3(0, 0, 3));
        Play("press I", "wait 1");
        // Skill 19 at level 1 hurts 15.
        Assert.Equal(15, EnemyHP());
        GameObject pCD = GameObject.Find("Canvas").transform.Find("CD").gameObject;
        Assert.True(pCD.activeSelf);
        // One second into the cooldown, the label reads 4.x or 5.x followed by S.
        Assert.Matches(@"^[45]\.\dS$", Text("Canvas/CD/Text"));

        Play("press I", "wait 1");
        // A second press inside the cooldown does no damage and never puts the hero into the
        // casting state.
        Assert.Equal(15, EnemyHP());
        Assert.NotEqual((int)ACTION_STATE_TYEP.casting, State(Hero.gameObject));
    }

    [Fact]
    public void TheFreezingSkillHurtsOncePerWaveForItsWaves()
    {
        Start();
        Manager.m_tLevelData.nHeroSkillID1 = 14;
        ObjectEventDispatcher.dispatcher.dispatchEvent(new UEvent("UI_UpdateSkillID"), this);
        Enemy pEnemy = SpawnEnemy(new Vector3(0, 0, 3));
        Play("press I", "wait 1");
        float fZ = pEnemy.transform.position.z;
        Play("wait 1.5");
        // Two waves of 10 at level 1, and frozen in between.
        Assert.Equal(10, EnemyHP());
        // Between the waves the enemy's z does not change, which shows it is held frozen.
        Assert.Equal(fZ, pEnemy.transform.position.z);
    }

    [Fact]
    public void JNextToAnEnemyHurtsItOnceInTheWindow()
    {
        Start();
        SpawnEnemy(new Vector3(0, 0, 1.5f));
        // Lifesteal 10% (602 at level 5) heals past the full HP.
        Manager.m_tLevelData.vEFFECTLV[Manager.m_pConfigManage.m_vShuXing.IndexOf(602)] = 5;
        Play("press J", "wait 0.7");
        // A hit of about 10 takes the enemy to 19–21. The lifesteal heal then lifts HP to 1001 or
        // 1002, above the full 1000.
        Assert.InRange(EnemyHP(), 19, 21);
        Assert.InRange(Manager.m_tLevelData.nCurHP, 1001, 1002);
        Assert.Equal((int)ACTION_STATE_TYEP.idle, State(Hero.gameObject));
    }

    [Fact]
    public void TwoTimelyPressesOfJReachTheSecondStep()
    {
        Start();
        Play("press J", "wait 0.2", "press J", "wait 0.4");
        Assert.Equal((int)ACTION_PLAYER_TYEP.A2, State(Hero.gameObject));
    }

    [Fact]
    public void UChargesAndTheSwordWaveHurtsByHalfTheAttack()
    {
        Start();
        SpawnEnemy(new Vector3(0, 0, 3));
        Play("press U");
        Assert.Equal((int)ACTION_STATE_TYEP.attack_out, State(Hero.gameObject));
        // Steps up to 30 frames until the sword wave first lands. It takes 5, half the hero's
        // attack of 10, so 30 leaves 25.
        for (int i = 0; i < 30 && EnemyHP() == 30; i++)
            Engine.Step(Frame);
        Assert.Equal(25, EnemyHP());
        Assert.True(Hero.transform.position.z > 0.5f);
    }
}
