/*
 * Fills one offer reward tile. It looks up the configured entry for the reward type, shows the
 * amount, name and sprite, and tints the tile with the principal team colour and its contrast
 * colour. Under the Arabian language, the names COINS and PACKS are replaced with dictionary text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OfferItemController : MonoBehaviour {
    public Image icon;
    public Text quantityText;
    public Text typeText;
    public List<TypeItem> typeItems;
    public List<Image> imagesToDye;

    [System.Serializable]
    public struct TypeItem
    {
        public RewardTypes type;
        public Sprite sprite;
        public string name;
    }

    public void Setup(OfferItem item)
    {
        TypeItem typeItem = GetTypeItem(item.type);

        quantityText.text = item.amount.ToString();
        typeText.text = typeItem.name;


        if (PlayerPrefs.GetString("Language") == "Arabian")
        {
            if (typeItem.name == "COINS")
            {
                typeText.text = I18NDictionary.Get("coins");
            }
            else if (typeItem.name == "PACKS")
            {
                typeText.text = I18NDictionary.Get("packs");
            }

        }
        icon.sprite = typeItem.sprite;
        
        
        Color c = TeamsUtil.GetColorPrincipalTeam();
        foreach (Image img in imagesToDye)
        {
            img.color = c;
        }

        c = TeamsUtil.getColorContrastePrincipalTeam(User.instance.GetFranchiseID());
        quantityText.color = c;
        typeText.color = c;
    }

    TypeItem GetTypeItem(RewardTypes type)
    {
        // Find on a list of structs returns a default TypeItem when no entry matches, so the name
        // and sprite come out null instead of throwing.
        return typeItems.Find(child => child.type == type);
    }
}
