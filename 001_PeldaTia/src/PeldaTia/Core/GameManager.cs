/*
 * A scene-wide holder that the localization, spawner and scenes controllers hand themselves to
 * through the Set methods. Instance finds an existing GameManager in the scene or, if there is
 * none, creates one on a new "[GameManager]" object. Each Set call replaces the previous
 * reference.
 */
using PeldaTia.Core;
using UnityEngine;

namespace PeldaTia
{
    /// <summary>
    /// Scene singleton the core components register with
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        private static GameManager instance;

        private LocalizationController localizator;
        private PlayerSpawner spawner;
        private ScenesController scener;

        public static GameManager Instance
        {
            get
            {
                // Unity's null check also rebuilds the cache once the cached manager has been
                // destroyed.
                if (instance == null)
                {
                    instance = FindObjectOfType<GameManager>() ?? new GameObject("[GameManager]").AddComponent<GameManager>();
                }
                return instance;
            }
        }

        public void SetLocalizator(LocalizationController localizationController)
        {
            localizator = localizationController;
        }

        public void SetSpawner(PlayerSpawner playerSpawner)
        {
            spawner = playerSpawner;
        }

        public void SetScener(ScenesController scenesController)
        {
            scener = scenesController;
        }
    }
}
