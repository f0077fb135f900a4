/*
 * Shows the player's current arena glory from GameData once at Start; later changes are not
 * reflected.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentArenaGloryShower : MonoBehaviour
{
    [SerializeField] private Text _currentArenaGloryCountText;
    private void Start()
    {
        _currentArenaGloryCountText.text = GameData.GetGameData().CurrentArenaGlory.ToString();
    }
}
