/*
 * Checks the companion: walking back to the hero, saying a chat line every thirty seconds, and
 * dying under hits and coming back with the ad revive.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CompanionTests : GameTest
{
    [Fact]
    public void TheCompanionLeftBehindWalksBackWithinThreeUnits()
    {
        Start();
        Companion.transform.position = new Vector3(0, 0, -6);
        Engine.Step(Frame);
        Assert.Equal((int)ACTION_FATHE_TYEP.Walk, State(Companion.gameObject));
        Engine.Run(2f);
        // Placed 6 units behind, it walks in and stops between 2.5 and 3 units from the hero
        // within two seconds.
        Assert.InRange(Vector3.Distance(Companion.transform.position, Hero.transform.position), 2.5f, 3f);
        Assert.Equal((int)ACTION_FATHE_TYEP.Idle, State(Companion.gameObject));
    }

    [Fact]
    public void TheCompanionSaysOneOfItsLinesEveryThirtySeconds()
    {
        Start();
        Engine.Run(29f);
        Assert.Null(Object.FindObjectOfType(typeof(Chat)));
        Engine.Run(1f);
        Chat pChat = (Chat)Object.FindObjectOfType(typeof(Chat));
        Assert.Contains(pChat.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text, Manager.m_pConfigManage.m_vChatP);
    }

    [Fact]
    public void TheCompanionKilledByHitsComesBackWithTheRevive()
    {
        Start();
        Companion.OnTakeHurt(400);
        Assert.Equal((int)ACTION_FATHE_TYEP.Hit, State(Companion.gameObject));
        // 400 then 600 make 1000 damage, which kills it. After the revive, a further 999 leaves it
        // alive.
        Companion.OnTakeHurt(600);
        Assert.True(Companion.m_bDead);
        Engine.Step(Frame);
        Play("click AD");
        Assert.False(Companion.m_bDead);
        Assert.Equal((int)ACTION_FATHE_TYEP.Idle, State(Companion.gameObject));
        Companion.OnTakeHurt(999);
        Assert.False(Companion.m_bDead);
    }
}
