/*
 * The sprites of the line-up slots, one per rarity, shared by the LineUpCardUI slots.
 */
using UnityEngine;

public class ImagenesAlineacion : MonoBehaviour
{
    public static ImagenesAlineacion instance;

    public Sprite[] imagenesAlineacionSprite;

    private void Awake()
    {
        instance = this;
    }
}
