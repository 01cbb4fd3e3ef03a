/*
 * Animates the shiny effect of a card: on a card's face image, with the material of its rarity; on
 * a token, with the material at one of its renderer's slots.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrbAnimator : MonoBehaviour
{
    public float speed = 0.5f;

    private Material material;

    public void SetMaterial(Material newMaterial)
    {
        material = newMaterial;
        GetComponent<Image>().material = newMaterial;
    }

    public void LinkMaterial(int materialIndex)
    {
        material = GetComponent<Renderer>().materials[materialIndex];
    }

    private void Update()
    {
        if (material != null)
        {
            material.SetFloat("_Offset", Mathf.Repeat(Time.time * speed, 1f));
        }
    }
}
