/*
 * Makes a character blink while its HumanAdapter reports UndeadDelay above 0. StartEffect stores
 * each enabled, non-particle renderer's shared materials once, and UpdateEffect toggles those
 * renderers every physics step. StopEffect restores the stored materials, re-enables the renderers
 * and clears both maps. The component removes itself when no HumanAdapter is found on its
 * GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AdapterRPGtoTPC
{
    public class UndeadVisualEffect : MonoBehaviour
    {
        HumanAdapter humAdapter;

        Dictionary<Renderer, Material[]> rememberedMaterials = new Dictionary<Renderer, Material[]>();
        Dictionary<Renderer, Material[]> effectMaterials = new Dictionary<Renderer, Material[]>();

        void Start()
        {
            humAdapter = GetComponent<HumanAdapter>();
        }

        void FixedUpdate()
        {
            if (humAdapter == null)
            {
                Destroy(this);
                return;
            }

            if (humAdapter.UndeadDelay > 0)
            {
                StartEffect();
            }
            else
            {
                StopEffect();
            }

            UpdateEffect();
        }

        private void UpdateEffect()
        {

            foreach (var rendMatPair in effectMaterials)
            {
                if (rendMatPair.Key == null)
                { 
                    continue;
                }
                // sin(t·20)+1 spans 0 to 2, so a renderer is hidden only while sin is below -0.8.
                // That is about a fifth of each cycle of roughly 0.31 s.
                rendMatPair.Key.enabled = Mathf.Sin(Time.fixedTime*20) + 1 > 0.2f;
            }
        }

        void StartEffect()
        {
            // A non-empty rememberedMaterials marks the effect as running, so materials are
            // captured only once per activation.
            if (rememberedMaterials.Count > 0)
            {
                return;
            }
            foreach (Renderer rend in GetComponentsInChildren<Renderer>())
            {
                // Renderers that are already disabled are skipped, so they neither blink nor get
                // re-enabled on stop.
                if (rend is ParticleSystemRenderer || !rend.enabled)
                {
                    continue;
                }

                rememberedMaterials.Add(rend, rend.sharedMaterials);

                List<Material> savedMaterials = new List<Material>();
                foreach (Material mat in rememberedMaterials[rend])
                {
                    savedMaterials.Add(mat);
                }

                rend.sharedMaterials = savedMaterials.ToArray() ;

                effectMaterials.Add(rend, rend.sharedMaterials);
            }
        }

        void StopEffect()
        {
            if (rememberedMaterials.Count == 0)
            {
                return;
            }
            foreach (KeyValuePair<Renderer, Material[]> KVpair in rememberedMaterials)
            {
                if (KVpair.Key == null)
                {
                    continue;
                }
                KVpair.Key.sharedMaterials = KVpair.Value;
                KVpair.Key.enabled = true;
            }
            rememberedMaterials.Clear();
            effectMaterials.Clear();
        }
    }
}
