/*
 * Runs in edit mode too and acts as a pair of one-shot Inspector switches: setting disableShadows
 * or enableShadows makes the next Update walk every Renderer under this object, inactive ones
 * included, and turn shadow casting, shadow receiving and reflection probes off or on. Each flag
 * resets itself.
 */
using UnityEngine;

    [ExecuteInEditMode]
    public class DisableShadows : MonoBehaviour
    {
        public bool disableShadows;
        public bool enableShadows;

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (disableShadows)
            {
                disableShadows = false;
                Renderer[] rens = gameObject.GetComponentsInChildren<Renderer>(true);
                foreach (Renderer ren in rens)
                {
                    ren.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                    ren.receiveShadows = false;
                    ren.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
                }
            }

            // If both flags are set in one frame, this block runs last, so shadows end up on.
            if (enableShadows)
            {
                enableShadows = false;
                Renderer[] rens = gameObject.GetComponentsInChildren<Renderer>(true);
                foreach (Renderer ren in rens)
                {
                    ren.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
                    ren.receiveShadows = true;
                    ren.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Simple;
                }
            }
        }
    }
