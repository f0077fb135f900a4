/*
 * Shows the BattlePass count against MaxBattlePass as "current/max", such as "3/5". It refreshes
 * every frame and once in Awake, so it is correct before the first frame.
 */
using Game.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    [RequireComponent(typeof(Text))]
    public class TicketsCountText : MonoBehaviour
    {
        private Text text;
        void Awake()
        {
            text = GetComponent<Text>();
            Update();
        }
        void Update()
        {
            int currentTicketCount = PlayerDataManager.GetCurrency(PeldaTia.Currency.BattlePass);
            int maxTicketCount = PlayerDataManager.MaxBattlePass;
            text.text = string.Format("{0}/{1}", currentTicketCount, maxTicketCount);
        }
    }
}
