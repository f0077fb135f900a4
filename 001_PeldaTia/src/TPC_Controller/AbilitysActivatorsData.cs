namespace TPC_Controller
{
    /// <summary>
    /// Flags the abilities read to know what the character may do; the ragdoll ability sets them.
    /// </summary>
    public class AbilitysActivatorsData
    {
        private bool _canMeleeAttack = true;
        private bool _isAlive = true;

        public bool CanMeleeAttack
        {
            get { return _canMeleeAttack; }
            set { _canMeleeAttack = value; }
        }

        public bool IsAlive
        {
            get { return _isAlive; }
            set { _isAlive = value; }
        }
    }
}
