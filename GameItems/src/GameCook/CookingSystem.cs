/*
 * The cooking UI: it shows a pot's temperature when the player enters it, displays the selected
 * recipe's name, image and ingredient slots, and sends the chosen recipe id to the cook event on
 * demand. instance refers to whichever object last ran Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using GameItems;

namespace GameCook
{
    public class CookingSystem : MonoBehaviour
    {
        public static CookingSystem instance;
        [SerializeField] private InventoryDB DB;
        [SerializeField] private Text itemName;
        [SerializeField] private Image itemImage;
        [SerializeField] private Text temperatureText;
        [SerializeField] private Image temperatureFill;
        [SerializeField] private Transform craftRoot;

        public DB_Core activeCookingSlot;
        public GameObject prefab;

        private void Awake()
        {
            instance = this;
        }

        private void OnEnable()
        {
            CookingPot.onCookingTriggerEnter += SetCookingPotInfo;
        }

        private void OnDisable()
        {
            CookingPot.onCookingTriggerEnter -= SetCookingPotInfo;
        }

        /// <summary>
        /// A snapshot taken once on entry; the display is not refreshed as the pot keeps warming.
        /// </summary>
        private void SetCookingPotInfo(CookingPot e)
        {
            temperatureFill.fillAmount = e.GetTemperatureFill();
            temperatureText.text = e.temperature.ToString();
        }

        /// <summary>
        /// With no recipe picked, an error dialog is shown instead of raising the cook event.
        /// </summary>
        public void CookButton()
        {
            if (activeCookingSlot != null)
            {
                Debug.LogError(activeCookingSlot.id);
                GameEvents.EventManager.Instance.OnCookButton(activeCookingSlot.id);
            }
            else
            {
                ErrorDialog.instance.SetError(ErrorDialog.ErrorType.EmptyCraftRecepie, ErrorDialog.ActionType.onlyCansel);
            }
        }

        public void SetInfo(DB_Core item)
        {
            activeCookingSlot = item;
            // Clears the previous recipe's ingredient slots before building new ones.
            InventoryDB.instance.RemovingSlots(craftRoot, true);
            itemName.text = Localization.GetItemName(DB_Core.IdToName(item.id));
            itemImage.sprite = DB_Core.GetItemSprite(DB_Core.IdToName(item.id));
            itemImage.color = Color.white;
            foreach (var i in InventoryDB.cookDB.GetTableData(DB_Core.IdToName(item.id)))
            {
                var slot = Instantiate<GameObject>(prefab);
                // SetParent keeps the world transform by default, so scale is reset to match the
                // parent.
                slot.transform.SetParent(craftRoot);
                slot.transform.localScale = Vector3.one;
                slot.GetComponent<BaseSlot>().UpdateSlot(i.name, i.count);
                slot.GetComponent<BaseSlot>().SetActiveCountText(true);
            }

        }
    }
}
