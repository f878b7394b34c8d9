/*
 * Starts the game and checks the first screen, saves that carry over or are rejected, keyboard
 * movement, the Escape prompt and the sound switches. Restart tests call Engine.Reset between two
 * Start calls, so the second Start reads what the first run saved.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void AFirstStartShowsTheWelcomeTipAnEmptyHudAndMusic()
    {
        Start();
        Assert.False(GameObject.Find("LoadingCanvas").transform.Find("Loading").gameObject.activeSelf);
        Assert.True(Shows("Canvas/TipsText/Text: 没有教学，冲啊！奥利给！"));
        Assert.Equal("0", Text("Canvas/FatheUI/Gold/Text"));
        Assert.Equal("0", Text("Canvas/FatheUI/Kill/Text"));
        AudioSource pBGM = Sounds().Single(s => s.clip.name == "Sound/BG1");
        Assert.True(pBGM.isPlaying && pBGM.loop);
    }

    [Fact]
    public void ASaveLeftByADeathIsReadAtTheNextStartAndOffersTheReviveAgain()
    {
        Start();
        Engine.Run(5f);
        Manager.m_tLevelData.nGold = 40;
        // This damage kills the hero, and that death leaves the save that the second Start must
        // read.
        Hero.OnTakeHurt(5000);
        Engine.Reset();

        Start();
        Assert.True(Hero.m_bDead);
        Assert.Equal((int)ACTION_STATE_TYEP.dead, State(Hero.gameObject));
        Assert.Equal(40, Manager.m_tLevelData.nGold);
        Assert.NotNull(Object.FindObjectOfType(typeof(Resurrection)));
        Assert.False(Shows("没有教学"));
    }

    [Fact]
    public void ASaveMadeOnAnotherDeviceIsIgnored()
    {
        Start();
        Manager.m_tLevelData.nGold = 40;
        // A save stamped with another strUId is dropped, so gold is back to 0 and the welcome tip
        // shows again.
        Manager.m_tLevelData.strUId = "another device";
        Manager.m_SaveData.SaveJson();
        Engine.Reset();

        Start();
        Assert.Equal(0, Manager.m_tLevelData.nGold);
        Assert.True(Shows("没有教学，冲啊！奥利给！"));
    }

    [Fact]
    public void HoldingWWalksTheHeroForwardWithTheWalkSound()
    {
        Start();
        Engine.Hold(KeyCode.W);
        Engine.Run(1f);
        // Holding W for one second should move the hero about 4 units along z. The range allows
        // for frame timing.
        Assert.InRange(Hero.transform.position.z, 3.5f, 4.5f);
        Assert.Equal((int)ACTION_STATE_TYEP.walk, State(Hero.gameObject));
        Assert.Contains(Sounds(), s => s.clip.name == "Sound/Player/k_move_01" && s.loop);

        Engine.Release(KeyCode.W);
        // Two frames give the release time to return the hero to idle and stop the looping walk
        // sound.
        Engine.Run(2 * Frame);
        Assert.Equal((int)ACTION_STATE_TYEP.idle, State(Hero.gameObject));
        Assert.DoesNotContain(Sounds(), s => s.clip.name == "Sound/Player/k_move_01");
    }

    [Fact]
    public void EscapeLeavesOneExitPromptThatClosesOrQuits()
    {
        Start();
        // The second Escape must not stack another prompt.
        Play("press Escape", "press Escape");
        Assert.Single(Engine.Objects, go => go.GetComponent<OutGame>());
        Play("click Close");
        Assert.DoesNotContain(Engine.Objects, go => go.GetComponent<OutGame>());
        Assert.False(Engine.QuitRequested);
        Play("press Escape", "click Quit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void WithEffectsOffNoSoundIsMadeAndWithMusicOffTheMusicIsSilent()
    {
        Start();
        Manager.m_pSoundManager.SetSound(false);
        Engine.Step(Frame);
        // With effects off, this count must not grow when the buttons are clicked.
        int nSounds = Sounds().Length;
        Play("click UpLv", "click Up");
        Assert.Equal(nSounds, Sounds().Length);

        Manager.m_pSoundManager.SetMusic(false);
        Manager.m_pSoundManager.PlayBGM("Sound/BG1");
        Engine.Step(Frame);
        // Music off keeps the track playing at volume 0, and turning music on restores 0.5.
        Assert.Equal(0, Sounds().Single(s => s.clip.name == "Sound/BG1").volume);
        Manager.m_pSoundManager.SetMusic(true);
        Assert.Equal(0.5f, Sounds().Single(s => s.clip.name == "Sound/BG1").volume);
    }
}
