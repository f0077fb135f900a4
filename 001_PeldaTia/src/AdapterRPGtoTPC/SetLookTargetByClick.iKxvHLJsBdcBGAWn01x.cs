/*
 * Lets the player pick an enemy as look target with a tap or click that moves less than
 * _maxDraging pixels between press and release. Touches are followed in Update by finger id, and
 * pointer presses come through the down and up callbacks; both paths end in CheckNewLookTarget.
 * That method ignores points over a block zone, sweeps a capsule from the camera through the
 * point, and makes the first living HumanCharacter of another faction mask the LookTarget.
 */
using System.Collections.Generic;
using DZ_RPG_Engine;
using TPC_Controller;
using UnityEngine;
using UnityEngine.EventSystems;

namespace AdapterRPGtoTPC
{
    public class SetLookTargetByClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        private const float _maxDraging = 5f;

		private const string analyticSelect = "Fight_Change_Enemy";
		
        [SerializeField]
        private RectTransform[] _blockZones = new RectTransform[0];

        /// <summary>
        /// -1 means no finger is tracked; any other value is the id of the finger whose tap is
        /// being measured.
        /// </summary>
        private int _touchID = -1;
        private Vector2 lastDownPos = Vector3.zero;
        private Vector2 lastUpPos = Vector3.zero;


        void Start()
        {
        }

        void Update()
        {
            // While the tracked finger stays down, each frame only updates lastUpPos and returns
            // early. With nothing tracked, the first touch in the list is adopted.
            foreach (var t in Input.touches)
            {
                if (_touchID == -1)
                {
                    _touchID = t.fingerId;
                    lastDownPos = t.position;
                    lastUpPos = t.position;
                    return;
                }
                else
                {
                    if (_touchID == t.fingerId)
                    {
                        lastUpPos = t.position;
                        return;
                    }
                }
            }
            // Reached only when the tracked finger is no longer among the touches, which counts as
            // a release. A short enough move is treated as a tap, and tracking then resets.
            if (_touchID != -1)
            {
                if (Vector2.Distance(lastDownPos, lastUpPos) < _maxDraging)
                {
                    CheckNewLookTarget(lastUpPos);
                }
            }
            _touchID = -1;
        }

        #region IPointerDownHandler implementation

        public void OnPointerDown(PointerEventData data)
        {
            lastDownPos = data.position;
        }

        #endregion

        #region IPointerUpHandler implementation

        public void OnPointerUp(PointerEventData data)
        {
            if (Vector2.Distance(lastDownPos, data.position) < _maxDraging)
            {
                CheckNewLookTarget(data.position);
            }
        }

        #endregion

        private void CheckNewLookTarget(Vector2 pointOnScreen)
        {
            foreach (RectTransform zone in _blockZones)
            {
                if (RectTransformUtility.RectangleContainsScreenPoint(zone, pointOnScreen))
                {
                    return;
                }
            }

            if (TPCStaticActionListner.TPCHuman == null)
            {
                return;
            }
            HumanCharacter userCharacter = RPGGOTransformsManager.GetRPGGO(TPCStaticActionListner.TPCHuman.ObjTransform) as HumanCharacter;
            if (Camera.main != null)
            {
                Ray cameraRay = Camera.main.ScreenPointToRay(new Vector3(pointOnScreen.x, pointOnScreen.y, 0));

                // A radius-1 capsule spanning 2 to 40 units along the ray is swept a further 40
                // units and hits only layer 8. The loop below takes the first qualifying hit in
                // the returned array.
                RaycastHit[] hits = Physics.CapsuleCastAll(cameraRay.origin + cameraRay.direction * 2, cameraRay.origin + cameraRay.direction * 40, 1, cameraRay.direction, 40, 1 << 8);

                foreach (RaycastHit hit in hits)
                {
                    HumanCharacter hitPerson = RPGGOTransformsManager.GetRPGGO(hit.transform) as HumanCharacter;
                    if (hitPerson != null && hitPerson != userCharacter && hitPerson.FractionMask != userCharacter.FractionMask && hitPerson.CurrentHealth > 0)
                    {
                        UserController userController = TPCStaticActionListner.TPCHuman.ObjTransform.GetComponent<UserController>();
                        // Picking the current target again changes nothing and sends no event, but
                        // the search still stops here.
                        if (userController != null && userController.LookTarget != hit.transform)
                        {
                            userController.LookTarget = hit.transform;
							SendAnalyticChangeEnamy();
                        }
                        return;
                        
                    }
                }
            }
        }
		
		private void SendAnalyticChangeEnamy() {
			// The flag is stored before sending, so the event goes out at most once per saved
			// preference store.
			if (PlayerPrefs.GetInt("SavedFight_Change_Enemy", 0) == 0) {
				PlayerPrefs.SetInt("SavedFight_Change_Enemy", 1);
				MediatorUnityAnalytics.SendEvent(analyticSelect, new Dictionary<string, object>());
			}
		}
    }
}
