/*
 * Plays the level one job at a time through the host's text commands (goto, press, click, choose,
 * wait, type, call) and checks what each job leaves behind: which objects are active, panel texts,
 * hero fields, the time scale and lines written to the log. Each test relies on GameTest's
 * constructor restarting the level and resetting the time scale. The tests reach game state only
 * through commands and lookups by object name, so a renamed scene object breaks them. Several
 * chain earlier jobs, such as getting the remote before opening the terminal, because later jobs
 * need those results first.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job of DESIGN.md's list, in its order.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void TutorialHintsHideOnTheirKeys()
    {
        Do("press E");
        Assert.False(Active("TutorE"));
        // Space and A leave the movement hint showing; only the assertion after D shows that D
        // hides it.
        Do("press Space", "press A");
        Assert.True(Active("TutorMove"));
        Do("press D");
        Assert.False(Active("TutorMove"));
    }

    [Fact]
    public void HintTriggersShowTheirTextWhileTheHeroStandsInThem()
    {
        // Each goto puts the hero in a new trigger, so it also leaves the previous one, and that
        // trigger's text must go.
        Do("goto BearGolo");
        Assert.True(Active("BearText"));
        Do("goto Disk1");
        Assert.False(Active("BearText"));
        Assert.True(Active("Disk1Text"));
        Do("goto Teleport");
        Assert.False(Active("Disk1Text"));
    }

    [Fact]
    public void DiskPickupGivesTheHeroADiskAndDisappears()
    {
        Do("goto Disk");
        Assert.True(Hero.HasDisk());
        // The pickup is gone from the scene, so looking it up by name finds nothing.
        Assert.Null(Find("Disk"));
    }

    [Fact]
    public void TriggerSwapsTheCanvasesAndPoshalkRevealsTheSecret()
    {
        Do("goto Trigger");
        Assert.True(Active("CanvasA"));
        Assert.False(Active("CanvasB"));
        // The secret is checked only after the hero has passed Poshalk and then Teleport, in that
        // order.
        Do("goto Poshalk", "goto Teleport");
        Assert.True(Active("SecretImage"));
        Assert.True(Active("SecretBlocks"));
    }

    [Fact]
    public void ParallaxBackgroundFollowsTheCameraByItsFactor()
    {
        Do("goto Disk1");
        // The last argument is a precision: x must equal 4 to three decimal places.
        Assert.Equal(4f, Find("Background").transform.position.x, 3);
    }

    [Fact]
    public void LanguageChoiceIsStoredReloadsTheSceneAndShowsAfterIt()
    {
        var before = Find("Player");
        Do("choose LanguageDropdown 2");
        Assert.Equal(2, PlayerPrefs.GetInt("language", 0));
        // This uses UnityEngine.Object's ==, which counts a destroyed object as null. The reload
        // destroys the old Player, so the stored reference compares equal to null even though it
        // is not a null reference, and Assert.Null would fail on it.
        Assert.True(before == null);
        Assert.Equal(2, Find("LanguageDropdown").GetComponent<Dropdown>().value);
        // Sets the stored language back to 0 before the test ends, since GameTest's constructor
        // restarts the host but does not clear PlayerPrefs.
        Do("choose LanguageDropdown 0");
    }

    [Fact]
    public void ExitButtonQuits()
    {
        bool quit = false;
        System.Action onQuit = () => quit = true;
        Application.quitting += onQuit;
        Do("click ExitButton");
        // Application.quitting is static, so the handler comes off straight away and a later quit
        // cannot write to this test's local.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void CodePanelsOpenPausedAnswerWithFeedbackAndCloseToResume()
    {
        // Each tuple names a computer, its panel, a wrong option and the right option.
        var panels = new[]
        {
            ("PC_Wall", "ErrorScript", 2, 1), ("PC2_Platform", "ErrorScript4", 2, 1), ("PC_Lift", "ErrorScript2", 1, 3),
            ("PC_Spawn", "ErrorScript6", 1, 2), ("PC_Door", "ErrorScript8", 1, 3), ("PC_Quiz", "ErrorScript3", 1, 4),
            ("PC3_Barrier", "ErrorScript7", 1, 3),
        };
        foreach (var (computer, panel, wrong, right) in panels)
        {
            Do("goto " + computer, "press E");
            Assert.True(Active(panel), panel);
            // An open panel sets the time scale to 0, and closing it must bring the scale back to
            // 1.
            Assert.Equal(0f, Time.timeScale);
            string code = Text(panel + "_Code");
            Do($"click {panel}_Option{wrong}");
            Assert.StartsWith("Неверно", Text(panel + "_Feedback"));
            // A wrong answer only changes the feedback; the code text stays exactly as it was.
            Assert.Equal(code, Text(panel + "_Code"));
            Do($"click {panel}_Option{right}");
            Assert.StartsWith("Правильно", Text(panel + "_Feedback"));
            // A right answer rewrites the code with a rich-text colour tag.
            Assert.Contains("<color", Text(panel + "_Code"));
            Do($"click {panel}_Close");
            Assert.False(Active(panel), panel);
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void ComputerActsOnceTakesTheDiskForItsSecondPanelAndResets()
    {
        // The disk is taken first so that the solved computer can take it for its second panel.
        Do("goto Disk");
        Solve("PC_Wall", "ErrorScript", 1);
        Assert.False(Active("Wall"));
        Assert.True(Active("PC_Wall_Solved"));
        Assert.False(Active("PC_Wall_Normal"));
        Assert.True(Active("PC_Wall_DiskSlot"));
        // With a disk, E on a solved computer takes the disk and hides the slot; a second E then
        // opens the panel named ErrorScript5_ plus the computer's name.
        Do("press E");
        Assert.False(Hero.HasDisk());
        Assert.False(Active("PC_Wall_DiskSlot"));
        Do("press E", "click ErrorScript5_PC_Wall_Option1");
        Assert.StartsWith("Правильно", Text("ErrorScript5_PC_Wall_Feedback"));
        Assert.Contains("Second code solved", log.ToString());
        // The call command runs ResetPCState on PC_Wall directly; afterwards the computer looks
        // normal again and E opens its first panel once more.
        Do("click ErrorScript5_PC_Wall_Close", "call PC_Wall ResetPCState");
        Assert.True(Active("PC_Wall_Normal"));
        Assert.False(Active("PC_Wall_Solved"));
        Do("press E");
        Assert.True(Active("ErrorScript"));
        Do("click ErrorScript_Close");

        Solve("PC_Lift", "ErrorScript2", 3);
        // Half a second is enough for the lift to rise above 0.5.
        Do("wait 0.5");
        Assert.True(Find("Lift").transform.position.y > 0.5f);
        Solve("PC_Spawn", "ErrorScript6", 2);
        Assert.True(Active("Bridge"));
        Solve("PC_Door", "ErrorScript8", 3);
        Assert.False(Active("Door"));
    }

    [Fact]
    public void Pc2StartsThePlatformAcrossThenAlsoUpAndDown()
    {
        Solve("PC2_Platform", "ErrorScript4", 1);
        Do("wait 0.5");
        var platform = Find("Platform").transform;
        // For the first half second the platform moves only along x; y stays exactly 0.
        Assert.True(platform.position.x > 56.5f);
        Assert.Equal(0f, platform.position.y);
        // Fetches Disk_3 and solves PC2's second panel; only after that does the platform also
        // move in y.
        Do("goto Disk_3", "goto PC2_Platform", "press E", "press E", "click ErrorScript5_PC2_Platform_Option1", "click ErrorScript5_PC2_Platform_Close", "wait 0.5");
        Assert.True(platform.position.y > 0.5f);
    }

    [Fact]
    public void Pc3SpawnsTheRemotePickupThenDisablesItsBarriers()
    {
        Solve("PC3_Barrier", "ErrorScript7", 3);
        Assert.False(Active("Barrier1"));
        // Solving PC3 clears only Barrier1 and spawns the pickup; Barrier2 stays until the second
        // panel is solved.
        Assert.True(Active("RemotePickup(Clone)"));
        Assert.True(Active("Barrier2"));
        Do("goto Disk_3", "goto PC3_Barrier", "press E", "press E", "click ErrorScript5_PC3_Barrier_Option1");
        Assert.False(Active("Barrier2"));
    }

    [Fact]
    public void RemoteOpensWithRTerminalWithFBackButtonAndEscapeCloses()
    {
        GetRemote();
        Assert.True(Hero.hasRemote);
        // Picking up the remote sets hasRemote but does not open the remote.
        Assert.False(Active("Remote(Clone)"));
        Do("press R");
        Assert.True(Active("RemoteScreen"));
        Assert.False(Active("Terminal"));
        Do("press F");
        Assert.True(Active("Terminal"));
        Assert.False(Active("RemoteScreen"));
        Do("click BackButton");
        Assert.True(Active("RemoteScreen"));
        Do("press Escape");
        Assert.False(Active("Remote(Clone)"));
        // A second R closes the remote that the first R opened.
        Do("press R", "press R");
        Assert.False(Active("Remote(Clone)"));
    }

    [Fact]
    public void TerminalBootsAndTheRightPasswordSwitchesOffEveryWasp()
    {
        OpenTerminal();
        Assert.Equal("> ЗАГРУЗКА ТЕРМИНАЛА БЕРЛОГИ...", Text("ScreenLine1"));
        Assert.All(new[] { "ScreenLine7", "ScreenLine8", "ScreenLine9" }, line => Assert.Contains("*", Text(line)));
        Assert.Equal("> ВВЕДИТЕ ПАРОЛЬ: ", Text("ScreenLine12"));
        // The password is typed in lower case and the test expects it to be accepted. Two seconds
        // after the right password, closing is still refused.
        Do("type " + Password.ToLower(), "wait 2", "call Terminal CloseTerminal");
        Assert.Contains("Нельзя закрыть терминал до отключения ос!", log.ToString());
        Assert.True(Active("Terminal"));
        Do("wait 3");
        // Three seconds later both wasps are gone, and six seconds after that the remote has
        // closed.
        Assert.Null(Find("Wasp"));
        Assert.Null(Find("Wasp_2"));
        Do("wait 6");
        Assert.False(Active("Remote(Clone)"));
    }

    [Fact]
    public void WaspPatrolsStingsWithKnockbackAndDiesWhenDeactivated()
    {
        Do("wait 3");
        // The wasp's x is checked at 3 s and again at 7 s, and it has moved from about 20 to about
        // 21–22.5.
        Assert.InRange(Find("Wasp").transform.position.x, 19.5f, 20.5f);
        Do("wait 4");
        Assert.InRange(Find("Wasp").transform.position.x, 21f, 22.5f);
        Do("goto Wasp");
        Assert.Equal(2, Hero.health);
        // A sting takes health to 2 and pushes the hero sideways, so the x velocity is no longer
        // 0.
        Assert.NotEqual(0f, Find("Player").GetComponent<Rigidbody2D>().linearVelocity.x);
        Do("call Wasp DeactivateWasp", "wait 0.5");
        // After deactivation the wasp still exists for half a second and is gone by one second.
        Assert.NotNull(Find("Wasp"));
        Do("wait 0.5");
        Assert.Null(Find("Wasp"));
    }
}
