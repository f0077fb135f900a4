/*
 * Fills one leaderboard row from a PlayFab entry. The background sprite is chosen by zero-based
 * rank, then replaced for the local player's own entry, which also shows the player image. Finally
 * the rank-and-name text and the score are written.
 */
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;


public class BestScoreListItem : MonoBehaviour
{
    [SerializeField] private Image _playerImage;
    [SerializeField] private Text _nickNameText;
    [SerializeField] private Text _statValueText;

    [SerializeField] private Sprite _goldSprite;
    [SerializeField] private Sprite _silverSprite;
    [SerializeField] private Sprite _bronzeSprite;
    [SerializeField] private Sprite _standartSprite;
    [SerializeField] private Sprite _userSprite;

    public void Init(PlayerLeaderboardEntry entry)
    {
        _playerImage.gameObject.SetActive(false);

        // Positions 0, 1 and 2 get gold, silver and bronze; position 3 and beyond get the standard
        // sprite.
        if (entry.Position == 0)
        {
            GetComponent<Image>().sprite = _goldSprite;
        }
        else if (entry.Position == 1)
        {
            GetComponent<Image>().sprite = _silverSprite;
        }
        else if (entry.Position == 2)
        {
            GetComponent<Image>().sprite = _bronzeSprite;
        }
        else
        {
            GetComponent<Image>().sprite = _standartSprite;
        }

        // This check comes after the rank choice, so the user sprite replaces even a gold, silver
        // or bronze background.
        if (entry.PlayFabId == CloudSaver.PlayFabId)
        {
            GetComponent<Image>().sprite = _userSprite;
            _playerImage.gameObject.SetActive(true);
        }

        // When DisplayName is null, the first five characters of the PlayFab id are shown instead.
        var displayName = entry.DisplayName ?? entry.PlayFabId.Substring(0, 5);

        // The rank is one-based on screen: position 4 becomes "5. name".
        _nickNameText.text = string.Format("{0}. {1}", entry.Position + 1, displayName);
        _statValueText.text = entry.StatValue.ToString();
    }
}
