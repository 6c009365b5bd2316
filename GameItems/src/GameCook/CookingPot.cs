/*
 * A pot that heats while a lit fire is within its trigger and announces when the player walks in
 * or out. Fire triggers add their GameFire to a list and start Warming, which adds one degree per
 * second up to maxTemperature while any listed fire burns; leaving a fire trigger or disabling the
 * pot stops it. Player triggers raise static events that CookingSystem uses to show the pot's
 * temperature.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameItems;

namespace GameCook
{
    public class CookingPot : MonoBehaviour, PlaceAble
    {



        /// <summary>
        /// Fires whose triggers overlap the pot; destroyed entries are pruned in IsFireNear.
        /// </summary>
        private readonly List<GameFire> fire = new List<GameFire>();

        public float temperature { get; set; }


        private IEnumerator _warming;
        public float maxTemperature = 300;

        public static event CookingPotHandler onCookingTriggerEnter
        {
            add { cookingTriggerEnterHandler += value; }
            remove { cookingTriggerEnterHandler -= value; }
        }

        public static event CookingPotHandler onCookingTriggerExit
        {
            add { cookingTriggerExitHandler += value; }
            remove { cookingTriggerExitHandler -= value; }
        }

        private static CookingPotHandler cookingTriggerEnterHandler;

        private static CookingPotHandler cookingTriggerExitHandler;

        /// <summary>
        /// Cycling the object's active state runs OnDisable, which halts any warming in progress.
        /// </summary>
        public void Place()
        {
            Debug.Log("Place");
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        private IEnumerator Warming()
        {
            while (IsFireNear())
            {
                // Stops at the cap without overshoot: 299 becomes 300, then stays there.
                temperature += temperature < maxTemperature ? 1 : 0;
                yield return new WaitForSeconds(1f);
            }
            _warming = null;
        }

        private bool IsFireNear()
        {
            // Unity's overloaded null check drops fires destroyed since they entered the trigger.
            fire.RemoveAll(item => item == null);
            foreach (GameFire f in fire)
            {
                if (f.IsFire()) return true;
            }
            return false;
        }

        /// <summary>
        /// Ratio of current to maximum temperature for the UI fill; 150 of 300 gives 0.5.
        /// </summary>
        public float GetTemperatureFill()
        {
            return temperature / maxTemperature;
        }

        private void OnTriggerEnter(Collider _collider)
        {
            if (_collider.CompareTag(PlayerStats.firePlaceTag))
            {

                // The Contains check keeps a fire with several colliders from being listed twice.
                if (!fire.Contains(_collider.GetComponentInParent<GameFire>()))
                    fire.Add(_collider.GetComponentInParent<GameFire>());

                if (_warming == null)
                {
                    _warming = Warming();
                    StartCoroutine(_warming);
                }
            }
            if (_collider.CompareTag(PlayerStats.playerTag))
            {
                OnCookingTriggerEnter(this);
            }
        }

        private void OnTriggerExit(Collider _collider)
        {
            if (_collider.CompareTag(PlayerStats.firePlaceTag))
            {
                // Leaving any fire trigger stops warming; a later fire entry starts it again.
                if (_warming != null)
                {
                    StopCoroutine(_warming);
                    _warming = null;
                }
                fire.Remove(_collider.GetComponentInParent<GameFire>());
            }
            if (_collider.CompareTag(PlayerStats.playerTag))
            {
                OnCookingTriggerExit(this);
            }
        }

        private void OnDisable()
        {
            if (_warming != null)
            {
                StopCoroutine(_warming);
                _warming = null;
            }
        }

        /// <summary>
        /// Public static raisers; the null check skips the call when nobody has subscribed.
        /// </summary>
        public static void OnCookingTriggerEnter(CookingPot e)
        {
            if (cookingTriggerEnterHandler != null)
                cookingTriggerEnterHandler.Invoke(e);
        }

        public static void OnCookingTriggerExit(CookingPot e)
        {
            if (cookingTriggerExitHandler != null)
                cookingTriggerExitHandler.Invoke(e);
        }


    }
}
