/*
 * Keeps the player's UserController.LookTarget current on every physics step. With no weapon in
 * any hand, the target is cleared. Otherwise a current target is dropped when it is over 40 units
 * away, unknown to RPGGOTransformsManager, not a HumanCharacter, or dead. Nearby visible living
 * characters of another faction mask are then scanned, and one becomes the target if there is none
 * or it is much closer, provided nothing on layer 0 blocks the line.
 */
using DZ_RPG_Engine;
using TPC_Controller;
using TPC_Controller.DZInteractiveObject;
using UnityEngine;

namespace AdapterRPGtoTPC
{
    public class UserCharacterAdapter : MonoBehaviour
    {
        HumanCharacter _humanRPGObject = null;
        UserController _userController = null;
        TPC_Controller.DZInteractiveObject.Human _human;
        // Use this for initialization
        void Start()
        {
            RPGGameObject go;
            RPGGOTransformsManager.TryGetRPGGO(transform, out go);
            _human = InteractiveObject.Get(transform) as TPC_Controller.DZInteractiveObject.Human;
            _humanRPGObject = go as HumanCharacter;
            _userController = GetComponent<UserController>();
        }

        void FixedUpdate()
        {
            CheckLookTarget();
        }

        /// <summary>
        /// True when any carried object held in the left hand, right hand or both hands is a
        /// Weapon; items carried any other way do not count.
        /// </summary>
        bool CheckWeaponInHand()
        {
            foreach (CarredObject carObj in _humanRPGObject.ClosedOnHuman.AllCarringObjects)
            {
                if (carObj.UsedClosingType == CarringType.inBothHands || carObj.UsedClosingType == CarringType.inLeftHand || carObj.UsedClosingType == CarringType.inRightHand)
                {
                    if (carObj.CarredRPGGameObject is Weapon)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        void CheckLookTarget()
        {
            if (_userController == null)
            {
                return;
            }

            if (!CheckWeaponInHand())
            {
                _userController.LookTarget = null;
                return;
            }

            #region Проверка текущего таргета
            if (_userController.LookTarget != null)
            {
                if (Vector3.Distance(transform.position, _userController.LookTarget.position) > 40f)
                {
                    _userController.LookTarget = null;
                    return;
                }
                else
                {
                    RPGGameObject rpgGOTr;
                    if (RPGGOTransformsManager.TryGetRPGGO(_userController.LookTarget, out rpgGOTr))
                    {
                        if (!(rpgGOTr is HumanCharacter) || (rpgGOTr as HumanCharacter).CurrentHealth <= 0)
                        {
                            _userController.LookTarget = null;
                        }
                    }
                    else
                    {
                        _userController.LookTarget = null;
                    }
                }
            }
            #endregion

            foreach (InteractiveObject intrObj in _human.GetVisible())
            {
                // Only candidates within 3 units, measured to their visible position, are
                // considered.
                if (Vector3.Distance(transform.position, intrObj.GetVisiblePos()) > 3f)
                {
                    continue;
                }
                RPGGameObject rpgGOTr;
                if (RPGGOTransformsManager.TryGetRPGGO(intrObj.ObjTransform, out rpgGOTr))
                {
                    if (rpgGOTr is HumanCharacter && _humanRPGObject.FractionMask != (rpgGOTr as HumanCharacter).FractionMask)
                    {
                        if ((rpgGOTr as HumanCharacter).CurrentHealth <= 0)
                        {
                            continue;
                        }
                        // Switches only when the candidate is closer than half the current
                        // target's distance. With a target 10 units away, a candidate at 4 wins
                        // and one at 6 does not. Each switch tightens this test for later
                        // candidates in the same loop.
                        if (_userController.LookTarget == null || Vector3.Distance(_userController.LookTarget.position, transform.position) / 2f > Vector3.Distance(intrObj.GetVisiblePos(), transform.position))
                        {
                            var raydir = intrObj.ObjTransform.position - transform.position;
                            // The ray starts one unit along the character's up axis, runs to the
                            // candidate's transform position, and tests layer mask 1 only.
                            if (!Physics.Raycast(transform.position + transform.up, raydir.normalized, raydir.magnitude, 1))
                            {
                                _userController.LookTarget = intrObj.ObjTransform;
                            }
                        }
                    }
                }
            }
            
        }

    }
}
