/*
 * Shows the health of whatever the player's UserController is looking at. The controller is
 * fetched lazily from the TPC transform, and nothing updates until it exists. After that, the fill
 * tracks the target's health ratio, and _imagesHideble are enabled only while the target resolves
 * to a HumanCharacter.
 */
using UnityEngine;
using UnityEngine.UI;
using DZ_RPG_Engine;
using TPC_Controller;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;

namespace AdapterRPGtoTPC
{
    public class TargetHealthBar : MonoBehaviour
    {
        public float MinBarValue = 0.05f;

        [SerializeField]
        private Image[] _imagesHideble = new Image[0];
        private Image _image;
        private UserController _userController;

        void Start()
        {
            _image = GetComponent<Image>();
        }

        void Update()
        {
            if (_userController == null)
            {
                if (TPCStaticActionListner.TPCTransform != null)
                {
                    _userController = TPCStaticActionListner.TPCTransform.GetComponent<UserController>();
                }
                return;
            }

            var go = RPGGOTransformsManager.GetRPGGO(_userController.LookTarget) as HumanCharacter;

            if (go != null)
            {
                _image.fillAmount = go.CurrentHealth / go.MaxHealth;
                // The bar never drops below MinBarValue: 2 of 100 health gives 0.02, which is
                // shown as 0.05.
                if (_image.fillAmount < MinBarValue)
                {
                    _image.fillAmount = MinBarValue;
                }
            }

            foreach (var t in _imagesHideble)
            {
                t.enabled = !(go == null);
            }
        }
    }
}
