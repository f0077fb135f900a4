namespace TPC_Controller
{
    /// <summary>
    /// What the player's controller hands to its input handlers.
    /// </summary>
    public class UserControllerData
    {
    }
}
