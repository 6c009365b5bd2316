/*
 * Log entry slot that shows an item's sprite and localized name, or an upper-case fail word for a
 * zero count, and despawns itself three seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using GameEvents;
using GameItems;

public class LoggingSlot : BaseSlot
{
    
    public static BaseSlot lastCraft;

    public override void UpdateSlot(int id, int count)
    {
        // The fail word is Russian when the loaded culture is ru, English otherwise.
        countText.text = count > 0? Localization.GetItemName(((AllItems)id).ToString()) : 
            SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture.languageCode=="ru"?
            "провал".ToUpper():"fail".ToUpper();
		if (this.id != id)
		{
            this.id = id;
            _typeItem = (AllItems)id;
            image.sprite = DB_Core.GetItemSprite(_typeItem.ToString());            
            nameRes = Localization.GetItemName(_typeItem.ToString());
        }
        Invoke("Despawn", 3);
	}

    public override void SetActive()
    {
        ChangeActive(ref lastCraft);

    
        backGround.color = activeColor;

        CraftManager.instance.SetInfo(this);        

    }
}
