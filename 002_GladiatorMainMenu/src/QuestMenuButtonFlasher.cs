/*
 * Makes the quest menu button flash whenever any regular quest has a completed step waiting to be
 * claimed. It checks once at Start and again each time the in-app store manager signals it has
 * ended.
 */
using QuestSystem;
using System.Linq;
using UnityEngine;

public class QuestMenuButtonFlasher : MonoBehaviour
{
    private ButtonFlasher _buttonFlasher;

    private void Start()
    {
        _buttonFlasher = GetComponent<ButtonFlasher>();

        Check();

        InAppsManager.OnEndManager += OnStoreClosed;
    }


    private void OnDestroy()
    {

        InAppsManager.OnEndManager -= OnStoreClosed;
    }

    void OnStoreClosed()
    {
        Check();
    }

    private void Check()
    {
        if(_buttonFlasher != null)
        {
            foreach (var quest in QuestSystem.QuestSystem.Instance.GetAllRegularQuests())
            {
                // One claimable step is enough, so the scan stops at the first match. The flash is
                // stopped only when none is found.
                if (quest.Data.Any(d => d.Completed))
                {
                    _buttonFlasher.FlashEnable();
                    return;
                }
            }
            _buttonFlasher.FlashDisable();
        }
        else
        {
            Debug.Log("Button Flasher component not found!");
        }
    }

    void Set(bool vol)
    {
    }
}
