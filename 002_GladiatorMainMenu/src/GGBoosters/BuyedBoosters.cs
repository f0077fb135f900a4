/*
 * Stores which boosters are bought as PlayerPrefs flags keyed by "BoostersType" plus the enum
 * name, and raises OnSomeChanges after every write.
 */
using UnityEngine;

namespace GGBoosters
{
    class BuyedBoosters {
        public static System.Action OnSomeChanges;

        public static bool IsBuyed(BoostersTypes bType)
        {
			return PlayerPrefs.GetInt("BoostersType" + bType.ToString(), 0)>0;
        }

        public static void SetBuyed(BoostersTypes bType, bool isBayed = true)
        {
            PlayerPrefs.SetInt("BoostersType" + bType.ToString(), isBayed ? 1 : 0);
            if(OnSomeChanges!=null)
                OnSomeChanges();
        }
    }
}
