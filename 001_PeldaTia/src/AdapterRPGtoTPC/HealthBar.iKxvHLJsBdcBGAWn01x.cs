/*
 * Each frame, finds the RPG character behind the player's TPC transform and sets this Image's fill
 * to CurrentHealth divided by MaxHealth. When the lookup yields no HumanCharacter, the fill keeps
 * its last value.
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
    public class HealthBar : MonoBehaviour
    {
        private Image _image;

        void Start()
        {
            _image = GetComponent<Image>();
        }

        void Update()
        {
            var go = RPGGOTransformsManager.GetRPGGO(TPCStaticActionListner.TPCTransform) as HumanCharacter;

            if (go != null)
            {
                _image.fillAmount = go.CurrentHealth / go.MaxHealth;
            }
        }
    }
}
