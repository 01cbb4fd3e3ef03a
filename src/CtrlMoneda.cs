/*
 * Drives the coin-toss object. On start it passes valor to the Animator as IsLila and, for
 * Arabian, fills the start labels from the dictionary. Its public methods set the shader rotation
 * speed, play the player or rival start sound when effects are on, pass the coin sound on to
 * GameManager, and destroy the coin. SetupMoneda finds two ring materials by name and tints them
 * in the home and away colours.
 */
using UnityEngine;

public class CtrlMoneda : MonoBehaviour
{
  public GameObject rend;

  public int valor;
  public AudioSource jugadorSound;
  public AudioSource rivalSound;
  public GameObject anillo;
  public GameObject chapaEscudos;
  public TextMesh youBegin;
  public TextMesh rivalBegin;

  void Start()
  {
    GetComponent<Animator>().SetInteger("IsLila", this.valor);
    if (PlayerPrefs.GetString("Language") == "Arabian")
    {
      youBegin.text = I18NDictionary.Get("youBegin", false);
      rivalBegin.text = I18NDictionary.Get("rivalBegins", false);  
    }
  }

  public void Set_rotation(float n)
  {
    // Reading materials rather than sharedMaterials gives this renderer its own copies. The speed
    // is set on both of the first two slots, so a renderer with fewer than two materials throws
    // here.
    rend.GetComponent<Renderer>().materials[0].SetFloat("_RotationSpeed", n);
    rend.GetComponent<Renderer>().materials[1].SetFloat("_RotationSpeed", n);
  }

  public void Eliminar_moneda()
  {
    Destroy(gameObject);
  }

  public void ActivarSonido()
  {
    GameManager controlador = GameManager.instance;
    // The null check lets the coin run in a scene without a GameManager.
    if (controlador)
    {
      controlador.ActivarSonidoMoneda();
    }
  }

  public void EmpiezaJugador()
  {
    if (SoundManager.IsEffectsActive())
      jugadorSound.Play();
  }

  public void EmpiezaRival()
  {
    if (SoundManager.IsEffectsActive())
      rivalSound.Play();
  }

  /// <summary>
  /// Method executed when the scenario is shown. It establishes home and away colors in the ring
  /// </summary>
  public void SetupMoneda(int teamHomeId, int teamAwayId)
  {
    Color colorHome = TeamsUtil.GetColorPrincipalTeam(true);
    Color colorAway = TeamsUtil.GetColorPrincipalVisitante();

    Material interiorGrandeB = this.GetMaterialAnillo("InteriorGrandeB");
    Material interiorGrandeA = this.GetMaterialAnillo("InteriorGrandeA");

    // These are shared materials, so the colour reaches every renderer that uses them. A name with
    // no match returns null and throws here.
    interiorGrandeB.color = colorHome;
    interiorGrandeA.color = colorAway;
  }

  private Material GetMaterialAnillo(string nameMaterial)
  {
    return GetMaterial(this.anillo.GetComponent<Renderer>(), nameMaterial);
  }

  private Material GetMaterialChapa(string nameMaterial)
  {
    return GetMaterial(this.chapaEscudos.GetComponent<Renderer>(), nameMaterial);
  }

  private Material GetMaterial(Renderer objeto, string nameMaterial)
  {
    // The first material whose name contains the text wins, so a suffixed name such as an instance
    // copy still matches.
    foreach(Material material in objeto.sharedMaterials)
    {
      if (material.name.Contains(nameMaterial))
      {
        return material;
      }
    }
    return null;
  }
}
