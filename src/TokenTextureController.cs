/*
 * Paints a 3D token by editing its renderer's materials: the rarity colour, the face background,
 * four numeral textures loaded from Resources as "Cards_Mini/n_<value>", and the player face
 * texture. Materials are found by a substring of their names or by slot index. CurrentMaterial
 * acts as a shared cursor, so each MaterialReload call must come directly before the line that
 * writes to the material it selected. The face background is either tinted or replaced by a shiny
 * material copy, and the original is kept so that it can be restored.
 */
using UnityEngine;

public class TokenTextureController : MonoBehaviour
{
    private int rar;

	/// <summary>
	/// Slot 2 of the renderer's material array is treated as the face background.
	/// </summary>
	private const int CANAL_FONDO_CARA = 2;
	private int materialIndice;
	/// <summary>
	/// The name-based lookup leaves this on its previous value when no material name matches.
	/// </summary>
	private Material CurrentMaterial;
	/// <summary>
	/// This keeps the original slot-2 material so that a later non-shiny call can put it back;
	/// materialFondoCaraShiny is a copy destroyed before each replacement.
	/// </summary>
	private Material materialFondoCara;
	private Material materialFondoCaraShiny;

	public int Rareza
    {
        get
        {
            return rar;
        }
    }

    /// <summary>
    /// Asigna la textura a todos y cada uno de los canales de la figura del token (el "Token").</summary>
    /// <param name="id">El ID del jugador.</param>
    /// <param name="top">El Numeral superior.</param>
    /// <param name="bottom">El Numeral inferior.</param>
    /// <param name="left">El Numeral izquierdo.</param>
    /// <param name="right">El Numeral derecho.</param>
    /// <param name="rareza">La Rareza de la figura.</param>
    public void asignaTextura(

        int id,
        int top, int bottom,
        int left, int right,
        int rareza, bool shiny)
    {
        rar = rareza;
    	MaterialReload("Rareza");
		// Rarity is 1-based here: rareza 1 reads colour index 0.
		CurrentMaterial.color = RarityDontDestroy.instance.getColorRarezaToken(rareza-1, shiny);
        // The face background is resolved before the numerals and face, because it may swap the
        // material in slot 2.
        SetFondoCara(shiny, rareza);
        SetValues(top, bottom, left, right);
        MaterialReload("Cara");
        CurrentMaterial.SetTexture("_MainTex", FaceLoader.instance.GetPlayerfaceTexture(id));
    }
    /// <summary>
    /// Sets the values.
    /// </summary>
    public void SetValues(int top, int bottom, int left, int right)
    {

        MaterialReload("N_inferior");
        // For example, bottom = 7 loads "Cards_Mini/n_7".
        CurrentMaterial.SetTexture("_MainTex", Resources.Load<Texture2D>("Cards_Mini/n_" + bottom));

        MaterialReload("N_Izquierda");
        CurrentMaterial.SetTexture("_MainTex", Resources.Load<Texture2D>("Cards_Mini/n_" + left));

        MaterialReload("N_Derecha");
        CurrentMaterial.SetTexture("_MainTex", Resources.Load<Texture2D>("Cards_Mini/n_" + right));

        MaterialReload("N_Superior");
        CurrentMaterial.SetTexture("_MainTex", Resources.Load<Texture2D>("Cards_Mini/n_" + top));
    }

	public void SetColorBorder (int teamID) {

		MaterialReload ("Lado Azul");
		// The colour comes from TeamsUtil.GetColorPrincipalTeam(true).
		CurrentMaterial.color = TeamsUtil.GetColorPrincipalTeam (true);
	}



	private Material MaterialReload (int IDMaterial) {
		// This both returns the slot's material and moves the cursor onto it.
		CurrentMaterial = GetComponent<Renderer>().materials[IDMaterial];
		return CurrentMaterial;
	}

	private void MaterialReload (string nameMaterial) {

		Material[] materials = GetComponent<Renderer>().materials;
		
		// There is no break, so if several names contain the substring, the last match becomes
		// current.
		foreach (Material mat in materials) {
			if (mat.name.Contains(nameMaterial))
			{
				CurrentMaterial = mat;
			}
		}
	}

	private void SetMaterial(int idMaterial, Material newMaterial) {

		Material[] materials = GetComponent<Renderer>().materials;
		// The materials getter returns an array, so the edited array must be assigned back to the
		// renderer to take effect.
		materials[idMaterial] = newMaterial;

		GetComponent<Renderer>().materials = materials;

	}



	/// <summary>
	/// Returns the first slot whose material name contains the text, or -1 when none does.
	/// </summary>
	private int GetMaterialIndex (string nameMaterial) {
		
		Material[] materials = GetComponent<Renderer>().materials;

		for (int i = 0; i < materials.Length; i++)
		{
			if (materials[i].name.Contains(nameMaterial))
			{	
				return i;
			}
		}
		return -1;
	}
		// Asigna el material del fondo de la cara segun la rareza y el efecto shiny.
	private void SetFondoCara(bool shiny, int rar) {
		
		//Selector de efecto shiny
		if (shiny) {
			OrbAnimator anim = GetComponent<OrbAnimator>();

			// The previous shiny copy is destroyed before a fresh one is built from the rarity's
			// shiny effect material.
			if (materialFondoCaraShiny != null) Destroy(materialFondoCaraShiny);
			materialFondoCaraShiny = new Material(RarityDontDestroy.instance.GetColoresRareza(rar).efectoShiny);

			// The original background is saved only the first time shiny is applied, so repeated
			// shiny calls do not overwrite it with a shiny copy.
			if(materialFondoCara == null) {
				materialFondoCara = MaterialReload (CANAL_FONDO_CARA);
			}
			SetMaterial(CANAL_FONDO_CARA, materialFondoCaraShiny);
			anim.LinkMaterial(CANAL_FONDO_CARA);
		} else {
			// If shiny had replaced slot 2, the saved original goes back before it is tinted.
			if(materialFondoCara != null) {
				SetMaterial(CANAL_FONDO_CARA, materialFondoCara);
			}

			MaterialReload(CANAL_FONDO_CARA);
			// Like the rarity colour, this is indexed with rar - 1. The same colour is written to
			// _Color, _SurfaceColor and _BaseColor.
			Color c = RarityDontDestroy.instance.getColorFondoRarezaToken(rar-1);
			CurrentMaterial.SetColor("_Color", c);
			CurrentMaterial.SetColor("_SurfaceColor", c);
			CurrentMaterial.SetColor("_BaseColor", c);
		}
	}
}
