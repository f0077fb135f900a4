/*
 * Registers itself with the game manager as the spawner; each InstantiatePlayerPrefab call creates
 * a new copy of the serialized prefab at the serialized position, unrotated.
 */
using UnityEngine;

namespace PeldaTia.Core
{
    [DisallowMultipleComponent]
    public class PlayerSpawner : MonoBlueprint
    {
        [UnityEngine.SerializeField]
        private GameObject playerPrefab;
        [UnityEngine.SerializeField]
        private Vector3 spawnPoint;

        protected override void SetupParams()
        {
            GameManager.Instance.SetSpawner(this);
        }

        public void InstantiatePlayerPrefab()
        {
            Instantiate(playerPrefab, spawnPoint, Quaternion.identity);
        }
    }
}
