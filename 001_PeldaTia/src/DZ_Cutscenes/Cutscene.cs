/*
 * While enabled, a cutscene switches off every enabled camera, audio listener, audio source and
 * canvas in the scene except those beneath its own transform. It records each one so OnDisable can
 * switch the same ones back on. OnEnable also hides the skip button and hooks it to the child
 * TextAnimatorController, which reveals the button when its animation ends. Update destroys the
 * object once the duration has passed; destroying also disables it, so restoring the components
 * and raising OnCutsceneDisabled both happen in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace DZ_Cutscenes
{
    public class Cutscene : MonoBehaviour
    {
        /// <summary>
        /// Raised from OnDisable after the recorded components have been switched back on.
        /// </summary>
        public Action OnCutsceneDisabled;
        
        private float _endTime;
        
        [SerializeField] private Button skipButton;
        [SerializeField] private float _duration = 5;
        
        private TextAnimatorController textController;
        /// <summary>
        /// Keeps ShowSkipButton from being added twice when the object is enabled again.
        /// </summary>
        private bool subscribed = false;
        
        private List<Behaviour> _disabledComponents = new List<Behaviour>();

        private void OnEnable()
        {
            if (skipButton != null)
            {
                skipButton.gameObject.SetActive(false);
            }

            InitComixTextShower();
            SubscribeToTextShown();

            // A new list on each enable, so a second run restores only what it turned off itself.
            _disabledComponents = new List<Behaviour>();
            // Example: with _duration 5 and enabling at time 12, Update destroys the object on the
            // first frame after time 17.
            _endTime = Time.time + _duration;

            foreach (Camera camera in FindObjectsOfType<Camera>())
            {
                AddBehaviourInDisabled(camera);
            }
            
            foreach (AudioListener al in FindObjectsOfType<AudioListener>())
            {
                AddBehaviourInDisabled(al);
            }
            
            foreach (AudioSource audoSourse in FindObjectsOfType<AudioSource>())
            {
                AddBehaviourInDisabled(audoSourse);
            }
            
            foreach (Canvas canvas in FindObjectsOfType<Canvas>())
            {
                AddBehaviourInDisabled(canvas);
            }
        }
        
        private void AddBehaviourInDisabled(Behaviour behaviour)
        {
            Transform parent = behaviour.transform.parent;
            
            // Walks up the ancestors; a match means the component belongs to the cutscene and
            // stays on.
            while(parent != null)
            {
                if (parent == transform)
                {
                    return;
                }

                parent = parent.parent;
            }

            // Only enabled components are recorded, so ones that were already off before the
            // cutscene stay off afterwards.
            if (behaviour.enabled)
            {
                _disabledComponents.Add(behaviour);

                behaviour.enabled = false;
            }
        }

        private void InitComixTextShower()
        {
            if (textController == null)
            {
                textController = GetComponentInChildren<TextAnimatorController>();
            }
        }
        
        private void SubscribeToTextShown()
        {
            if (textController != null && skipButton != null && !subscribed)
            {
                textController.OnTextShown += ShowSkipButton;
                subscribed = true;
            }
        }
        
        private void UnsubscribeToTextShown()
        {
            if (textController != null && subscribed)
            {
                textController.OnTextShown -= ShowSkipButton;
                subscribed = false;
            }
        }

        private void ShowSkipButton()
        {
            if (skipButton != null)
            {
                skipButton.gameObject.SetActive(true);
            }
        }

        private void OnDisable()
        {
            foreach (Behaviour component in _disabledComponents)
            {
                // A component destroyed in the meantime compares equal to null in Unity and is
                // skipped.
                if (component == null)
                {
                    continue;
                }

                component.enabled = true;
            }

            if(OnCutsceneDisabled != null)
            {
                OnCutsceneDisabled();
            }

            UnsubscribeToTextShown();
        }
        
        private void Update()
        {
            if(Time.time > _endTime)
            {
                Destroy(gameObject);
            }
        }
    }
}
