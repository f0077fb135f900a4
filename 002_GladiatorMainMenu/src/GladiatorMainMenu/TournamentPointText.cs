/*
 * Shows the MedalRed currency balance each frame, falling back to "0" until PlayerDataManager
 * reports its data loaded; Awake also runs Update once.
 */
using Game.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    public class TournamentPointText : MonoBehaviour
    {
        Text text;
        void Awake()
        {
            text = GetComponent<Text>();
            Update();
        }
        void Update()
        {
            if(PlayerDataManager.IsDataLoaded)
                text.text = PlayerDataManager.GetCurrency(PeldaTia.Currency.MedalRed).ToString();
            else
                text.text = "0";
        }
    }
}
