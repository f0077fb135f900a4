using UnityEngine;

/// <summary>
/// The arena lobby: hands each of its cards its arena from DMAsset, in order, before the cards start.
/// </summary>
public class DeathmatchCardsInitializer : MonoBehaviour
{
    private void Awake()
    {
        DeathmatchCard[] cards = GetComponentsInChildren<DeathmatchCard>();
        for (int i = 0; i < cards.Length; i++)
            cards[i].Init(DMAsset.Instance.ArenaConfigurations[i]);
    }
}
