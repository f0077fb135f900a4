/// <summary>
/// A window that handles the back button itself; Back returns true when the window may close
/// </summary>
public interface IBackHandler
{
    bool Back();
}
