/*
 * Runs a tap-to-reel fishing minigame. A start-fishing event launches StartFishing, which waits a
 * random delay, opens the panel with progress at 20 of a random target, then waits for the first
 * tap. Each tap arriving through FishingTapButton's pull event adds 1, while DisProgress, started
 * by that first tap, drains 1 every 0.33 seconds; Pulled is the flag both coroutines share. While
 * Pulled holds, the tap button is moved at random intervals. Reaching the target lands fish, and
 * reaching zero ends in failure and may cost a hook.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameItems;

namespace Fishing
{
    public class FishingSystem : MonoBehaviour
    {
        [SerializeField] private Slider level;
        [SerializeField] private Slider value;
        [SerializeField] private Vector2 randomPossitionInterval = new Vector2(1, 5);
        [SerializeField] private GameObject panel;
        [SerializeField] private Image proressImage;
        [SerializeField] private Text progressText;
        [SerializeField] private float maxProgress = 6;
        [SerializeField] [Range(0, 1)] private float chanseToLoseHook = 0.3f;
        [SerializeField] private float progress;

        private bool fishingFlag;
        private bool Pulled;
        private IEnumerator disProgressHandler;
        /// <summary>
        /// Static, so every FishingTapButton subscribes no matter which FishingSystem raises it; it
        /// is raised between random delays while reeling.
        /// </summary>
        public static event GameEvents.EmptyHandler setRandomPossition
        {
            add { setRandomPossitionHandler += value; }
            remove { setRandomPossitionHandler -= value; }
        }

        private IEnumerator startFishing;

        private static GameEvents.EmptyHandler setRandomPossitionHandler;
        private void OnEnable()
        {
            GameEvents.EventManager.Instance.onStartFishing += SetFishing;
            FishingTapButton.pull += Pull;
        }

        private void OnDisable()
        {
            FishingTapButton.pull -= Pull;
            GameEvents.EventManager.Instance.onStartFishing -= SetFishing;
        }

        /// <summary>
        /// The null check keeps a second start event from launching a parallel session;
        /// StartFishing clears the field when it ends.
        /// </summary>
        private void SetFishing()
        {
            if (startFishing == null)
            {
                startFishing = StartFishing();
                StartCoroutine(startFishing);
            }
        }

        private void SetActive()
        {
            Pulled = false;
            // Integer Range excludes its upper bound, so the target is 40 to 79. The next call
            // sets progress to exactly 20 whatever it held before, so 20 of 50 shows 40%.
            maxProgress = UnityEngine.Random.Range(40,80);
            Debug.Log(maxProgress);
            AddProgress(-progress + 20);
            panel.SetActive(true);
            fishingFlag = true;
        }

        /// <summary>
        /// Drain loop started by the first tap; it runs until a win or loss clears Pulled, then
        /// clears its handle so the next session's first tap can start it again.
        /// </summary>
        private IEnumerator DisProgress()
        {
            Pulled = true;
            while (Pulled)
            {
                yield return new WaitForSeconds(0.33f);
                AddProgress(-1);
            }
            disProgressHandler = null;
        }

        private IEnumerator StartFishing()
        {
            yield return WaitForFish();
            Debug.Log(Pulled + "d ");
            SetActive();
            Debug.Log(Pulled);
            // Pulled only turns true when the first tap starts DisProgress, so the session idles
            // here until the player taps.
            while (!Pulled)
            {
                Debug.Log(Pulled);
                yield return null;
            }
            Debug.Log("RandomizePossition");
            // Exits once AddProgress or Pull clears Pulled on a loss or a win.
            while (Pulled)
            {
                Debug.Log("RandomizePossition");
                var interval = UnityEngine.Random.Range(randomPossitionInterval.x, randomPossitionInterval.y);
                Debug.Log("RandomizePossition" + interval);
                yield return new WaitForSeconds(interval);
                if (setRandomPossitionHandler != null)
                    setRandomPossitionHandler.Invoke();
            }

            startFishing = null;
        }

        private IEnumerator WaitForFish()
        {
            // Integer overload, so the delay is 3 to 9 whole seconds.
            var wait = UnityEngine.Random.Range(3, 10);
            Debug.Log("wait for fish "+ wait);
            yield return new WaitForSeconds(wait);
        }

        /// <summary>
        /// Applies a signed change, redraws the fill and percentage, and ends the session as a loss
        /// once progress reaches zero or below.
        /// </summary>
        private void AddProgress(float value)
        {
            progress += value;
            proressImage.fillAmount = (progress / maxProgress);
            progressText.text = (int)(progress / maxProgress * 100) + "%";
            if (progress <= 0)
            {
                Pulled = false;
                GameEvents.EventManager.Instance.OnFinishFishing(false);
                fishingFlag = false;
                panel.SetActive(false);
                // With the default of 0.3, about three losses in ten also remove one hook from the
                // inventory.
                if (chanseToLoseHook > UnityEngine.Random.Range(0f, 1f))
                {
                    ErrorDialog.instance.SetError(ErrorDialog.ErrorType.HookLosed, ErrorDialog.ActionType.onlyCansel);
                    InventoryDB.inventoryDB.RemoveItem((int)AllItems.Hook, 1);
                    GameEvents.EventManager.Instance.OnAddLog((int)AllItems.Hook, 0);
                }
            }
        }

        /// <summary>
        /// Reached through the tap button's static pull event; each tap is worth 1 against a drain
        /// of 1 per 0.33 seconds, so the player must tap more than about three times a second to
        /// gain ground.
        /// </summary>
        public void Pull()
        {
            if (disProgressHandler == null)
            {
                disProgressHandler = DisProgress();
                StartCoroutine(disProgressHandler);
            }
            AddProgress(1);
            if (progress >= maxProgress)
            {
                Pulled = false;
                GameEvents.EventManager.Instance.OnFinishFishing(true);
                // Catch size comes from the level slider ratio: a ratio of 0 gives (int)1.35 = 1,
                // and a ratio of 0.65 or more gives 2.
                InventoryDB.inventoryDB.AddItem((int)AllItems.Fish, (int)(level.value / level.maxValue + 1.35 ));
                GameEvents.EventManager.Instance.OnAddLog((int)AllItems.Fish, (int)(level.value / level.maxValue + 1.35));
                fishingFlag = false;
                panel.SetActive(false);
            }
        }
    }
}
