/*
 * The fishing tap target: each press hides its tip and raises a static pull event, and each
 * reposition event from FishingSystem moves the button to a random local spot.
 */
using System;
using UnityEngine;

namespace Fishing
{
    public class FishingTapButton : MonoBehaviour
    {
        [SerializeField] private Transform rotateImage;
        [SerializeField] private GameObject tip;
        [SerializeField] private Vector4 randVector2;
        private Transform _transform;
        /// <summary>
        /// Hides the inherited transform property with a cached lookup.
        /// </summary>
        private Transform transform
        {
            get
            {
                if (this._transform == null)
                {
                    this._transform = gameObject.transform;
                }
                return this._transform;
            }
        }

        private void OnEnable()
        {
            FishingSystem.setRandomPossition += Randomize;
        }

        private void OnDisable()
        {
            FishingSystem.setRandomPossition -= Randomize;
        }

        public static event GameEvents.EmptyHandler pull
        {
            add { pullHandler += value; }
            remove { pullHandler -= value; }
        }


        public void Pull()
        {
            SetTip(false);
            if (pullHandler != null)
                pullHandler.Invoke();
        }

        private static GameEvents.EmptyHandler pullHandler;

        private System.Collections.IEnumerator retip;

        /// <summary>
        /// Replaces any pending Retip, so the tip reappears one second after the latest call; Retip
        /// calls back here, so once started the tip is shown again every second.
        /// </summary>
        public void SetTip(bool state)
        {
            tip.SetActive(state);
            if (retip != null)
                StopCoroutine(retip);
            retip = Retip();
            StartCoroutine(retip);
        }

        private System.Collections.IEnumerator Retip()
        {
            yield return new WaitForSeconds(1);
            SetTip(true);
        }

        private void Randomize()
        {
            // x is drawn from randVector2.x to y and y from z to w; the local z stays 0.
            transform.localPosition = new Vector3(UnityEngine.Random.Range(randVector2.x, randVector2.y), UnityEngine.Random.Range(randVector2.z, randVector2.w), 0);
        }
    }
}
