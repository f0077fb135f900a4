namespace TPC_Controller
{
    /// <summary>
    /// What an ability's Condition asks for; 0 keeps the ability inactive.
    /// </summary>
    public enum EAStateFlag
    {
        StandingFlag = 1,
        ActionFlag = 2
    }
}
