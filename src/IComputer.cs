/// <summary>
/// What a code panel calls on the computer that opened it: PC, PC2 and PC3.
/// </summary>
public interface IComputer
{
    void ExecutePlatformAction();
    void ExecuteSecondAction();
    void MarkAsSolved();
    void OnPanelClosed();
}
