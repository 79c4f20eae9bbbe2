/*
 * Drives the same level through the edge cases the jobs depend on: a wasp jamming a computer, a
 * disk computer with no disk, platforms turning back, the terminal refusing to close, empty and
 * wrong passwords, and the wasp's sting cooldown.
 */
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void WaspInTheTriggerJamsThePcUntilItLeavesOrDies()
    {
        // After 2 s the wasp is inside PC_Wall's trigger, so E opens nothing. Three seconds later
        // it has left and the panel opens. It comes back three seconds after that, and
        // deactivating it clears the jam at once.
        Do("goto PC_Wall", "wait 2");
        Assert.True(Active("PC_Wall_Interfered"));
        Do("press E");
        Assert.False(Active("ErrorScript"));
        Do("wait 3");
        Assert.False(Active("PC_Wall_Interfered"));
        Do("press E");
        Assert.True(Active("ErrorScript"));
        Do("click ErrorScript_Close", "wait 3");
        Assert.True(Active("PC_Wall_Interfered"));
        Do("call Wasp DeactivateWasp");
        Assert.False(Active("PC_Wall_Interfered"));
        Do("press E");
        Assert.True(Active("ErrorScript"));
    }

    [Fact]
    public void DiskPcWithoutADiskStaysAtRequiresDisk()
    {
        Solve("PC_Wall", "ErrorScript", 1);
        // Without a disk, E on the solved computer only shows the disk requirement and never opens
        // the second panel.
        Do("press E", "press E");
        Assert.Equal("Требуется диск", Text("InteractionText2"));
        Assert.False(Active("ErrorScript5_PC_Wall"));
    }

    [Fact]
    public void PlatformsTurnBackAtTheEndOfTheirRange()
    {
        Solve("PC_Lift", "ErrorScript2", 3);
        Solve("PC2_Platform", "ErrorScript4", 1);
        Do("wait 2");
        Assert.InRange(Find("Lift").transform.position.y, 1.5f, 2.5f);
        Assert.InRange(Find("Platform").transform.position.x, 57.5f, 58.5f);
    }

    [Fact]
    public void TerminalRefusesToCloseDuringBootAndAnEmptyPassword()
    {
        GetRemote();
        Do("press R", "press F", "call Terminal CloseTerminal");
        Assert.Contains("Нельзя закрыть терминал во время загрузки!", log.ToString());
        Assert.True(Active("Terminal"));
        // The type command with nothing after it submits an empty password, which shows an error
        // and leaves the attempts line at 4.
        Do("wait 8", "type ", "wait 1");
        Assert.Equal("> ОШИБКА: ПАРОЛЬ НЕ ВВЕДЕН", Text("ScreenLine12"));
        Assert.Equal("> ПОПЫТОК ОСТАЛОСЬ: 4", Text("ScreenLine5"));
    }

    [Fact]
    public void WrongGuessesGiveHintsCountDownAndLockTheTerminal()
    {
        OpenTerminal();
        Do("type X", "wait 5");
        Assert.StartsWith("🔍 Подсказка:\nУгадано букв: 0", Text("HintText"));
        Assert.Equal("> ПОПЫТОК ОСТАЛОСЬ: 3", Text("ScreenLine5"));
        // The fourth wrong guess locks the terminal; it stays open for about 2 s more, and then
        // the remote closes.
        Do("type X", "wait 5", "type X", "wait 5", "type X", "wait 6.5");
        Assert.Equal("❌ Терминал заблокирован", Text("HintText"));
        Assert.True(Active("Terminal"));
        Do("wait 2");
        Assert.False(Active("Remote(Clone)"));
    }

    [Fact]
    public void WaspStingsOnlyAfterItsCooldownAndNeverADeadHero()
    {
        // At about 1 s the first touch stings and leaves health at 2. A touch straight after that
        // does nothing because of the cooldown. Two more stings, 1 s apart, kill the hero, and a
        // later touch leaves health at 0.
        Do("wait 1", "goto Wasp", "goto Disk1");
        Assert.Equal(2, Hero.health);
        Do("goto Wasp", "goto Disk1");
        Assert.Equal(2, Hero.health);
        Do("wait 1", "goto Wasp", "goto Disk1", "wait 1", "goto Wasp", "goto Disk1");
        Assert.False(Hero.isAlive);
        Do("wait 1", "goto Wasp");
        Assert.Equal(0, Hero.health);
    }
}
