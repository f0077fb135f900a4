/*
 * Creates a MeleeWeapon on this transform in Awake from the serialized attack and block settings,
 * and destroys it in OnDestroy, so the weapon lives as long as the component.
 */
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject
{
    public class MeleeWeaponInteractiveObject : MonoBehaviour
    {
        #region Values
        private InteractiveObject _io;

        [SerializeField]
        private float _attackDistance = 1.5f;
        [SerializeField]
        private float _attackPower = 1f;
        [SerializeField]
        private float _attackDuration = 1f;
        [SerializeField]
        private float _damageDelay = 1f;
        [SerializeField]
        private float _blockAngle = 30f;
        [SerializeField]
        private float _blockPower = 1f;
        #endregion

        #region BaseOverrides
        private void Awake()
        {
            // The float settings are copied once here; later edits in the inspector do not reach
            // the created weapon.
            _io = new MeleeWeapon(_attackDistance, _attackPower, _attackDuration, _damageDelay, _blockAngle, _blockPower, transform);
        }
        private void OnDestroy()
        {
            _io.Destroy();
        }
        #endregion
    }
}
