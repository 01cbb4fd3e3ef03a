/*
 * Paints a card's faces by passing textures to the ControlDeTextura on the same object. Awake
 * finds the CargadorDeImagenes, through the object tagged "CargadorImagenes", and the FaceLoader;
 * asignaTextura needs both, so Awake has to run first. asignaTextura picks the blue background and
 * normal number textures for an ally or the lilac background and enemy set for an opponent, maps
 * each side value to a texture, sets the rarity texture and stores the rarity value, and then sets
 * the photo or a fallback face. ProtectedOnEnable switches the shield layer between the shield
 * texture and a fully transparent one.
 */
using UnityEngine;

/// <summary>
/// Este script es el que se va encargar de asignar las texturas a las caras de la carta, contiene codigo para el script de control de texturas.
/// </summary>
public class TextureGeneratorPacks : MonoBehaviour
{
    public bool _debug;

    /// <summary>
    /// Holds the shared texture banks; it is set in Awake from the object tagged
    /// "CargadorImagenes".
    /// </summary>
    CargadorDeImagenes cargadorDeImagenes;

    /// <summary>
    /// Set in Awake and set again at the start of asignaTextura; ProtectedOnEnable and
    /// CambiarIndice use whichever value is stored.
    /// </summary>
    ControlDeTextura controladorTextura;

    /// <summary>
    /// The rarity passed to the last asignaTextura call, read through Rareza; it is 0 until that
    /// first call.
    /// </summary>
    int rar;

    public int Rareza { get => rar; }

    /// <summary>
    /// Gives the fallback face in asignaTextura when no photo is passed.
    /// </summary>
    FaceLoader faceLoader;
  
    private void Awake()
    {
        this.controladorTextura = GetComponent<ControlDeTextura>();
        // Finding by tag needs exactly one active object with that tag; FindGameObjectWithTag
        // returns only the first match.
        cargadorDeImagenes = GameObject.FindGameObjectWithTag("CargadorImagenes").GetComponent<CargadorDeImagenes>();
        faceLoader = FindObjectOfType<FaceLoader>();
    }
    private void Start()
    {
    }
    /// <summary>
    /// Each side value from 1 to 10 chooses array index value − 1 in the chosen set, and rareza
    /// chooses Rarezas[rareza − 1]. Any value outside these cases logs a warning and leaves that
    /// layer as it was. Aliado chooses the ally or enemy set.
    /// </summary>
    public void asignaTextura(bool aliado , int Top, int bottom, int left, int right, int rareza, Texture2D foto)
    {
        // Getting the component again here lets asignaTextura work even if it is called on this
        // object before this component's own Awake has run.
        controladorTextura = GetComponent<ControlDeTextura>();
        if (_debug)
        { Debug.LogWarning("Se va a asignar todas las texturas optenidas al material."); }

        if (aliado)
        {
            if (_debug)
            { Debug.Log("Ficha aliada"); }
            // The blue background marks an allied card; the enemy branch below uses the lilac one
            // instead.
            controladorTextura.CambiarFondo(cargadorDeImagenes.FondoAzul);
            // Top chooses the upper number: for example, Top 4 picks _NumerosSuperiores[3].
            switch (Top)
            {
                case 1:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._NumerosSuperiores[0]);
                    break;
                case 2:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._NumerosSuperiores[1]);
                    break;
                case 3:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._NumerosSuperiores[2]);
                    break;
                case 4:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._NumerosSuperiores[3]);
                    break;
                case 5:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._NumerosSuperiores[4]);
                    break;
                case 6:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._NumerosSuperiores[5]);
                    break;
                case 7:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._NumerosSuperiores[6]);
                    break;
                case 8:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._NumerosSuperiores[7]);
                    break;
                case 9:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._NumerosSuperiores[8]);
                    break;
                // 10 is the highest value accepted and reads index 9, the last of the ten slots.
                case 10:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._NumerosSuperiores[9]);
                    break;
                default:
                    // Values such as 0 or 11 end here, so the upper number keeps the texture it
                    // already had.
                    Debug.LogWarning("No se cumple ningun caso");
                    break;
            }

            // Bottom follows the same rule, value − 1: bottom 1 picks _NumerosInferiores[0].
            switch (bottom)
            {
                case 1:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._NumerosInferiores[0]);
                    break;
                case 2:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._NumerosInferiores[1]);
                    break;
                case 3:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._NumerosInferiores[2]);
                    break;
                case 4:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._NumerosInferiores[3]);
                    break;
                case 5:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._NumerosInferiores[4]);
                    break;
                case 6:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._NumerosInferiores[5]);
                    break;
                case 7:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._NumerosInferiores[6]);
                    break;
                case 8:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._NumerosInferiores[7]);
                    break;
                case 9:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._NumerosInferiores[8]);
                    break;
                case 10:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._NumerosInferiores[9]);
                    break;
                default:
                    // An out-of-range bottom value leaves the lower number unchanged and only
                    // logs.
                    Debug.LogWarning("No se cumple ningun caso");
                    break;
            }

            // Left follows the same mapping: left 6 picks _NumerosIzquierda[5].
            switch (left)
            {
                case 1:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._NumerosIzquierda[0]);
                    break;
                case 2:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._NumerosIzquierda[1]);
                    break;

                case 3:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._NumerosIzquierda[2]);
                    break;
                case 4:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._NumerosIzquierda[3]);
                    break;
                case 5:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._NumerosIzquierda[4]);
                    break;
                case 6:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._NumerosIzquierda[5]);
                    break;
                case 7:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._NumerosIzquierda[6]);
                    break;
                case 8:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._NumerosIzquierda[7]);
                    break;
                case 9:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._NumerosIzquierda[8]);
                    break;
                case 10:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._NumerosIzquierda[9]);
                    break;
                default:
                    // An out-of-range left value leaves the left number unchanged.
                    Debug.LogWarning("No se cumple ningun caso");
                    break;
            }

            // Right uses the same mapping: right 9 picks _NumerosDerecha[8].
            switch (right)
            {
                case 1:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._NumerosDerecha[0]);
                    break;
                case 2:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._NumerosDerecha[1]);
                    break;
                case 3:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._NumerosDerecha[2]);
                    break;
                case 4:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._NumerosDerecha[3]);
                    break;
                case 5:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._NumerosDerecha[4]);
                    break;
                case 6:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._NumerosDerecha[5]);
                    break;
                case 7:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._NumerosDerecha[6]);
                    break;
                case 8:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._NumerosDerecha[7]);
                    break;
                case 9:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._NumerosDerecha[8]);
                    break;
                case 10:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._NumerosDerecha[9]);
                    break;
                default:
                    // An out-of-range right value leaves the right number unchanged.
                    Debug.LogWarning("No se cumple ningun caso");
                    break;

            }

        }
        else
        {
            if (_debug)
            { Debug.Log("Ficha enemiga"); }
            // Enemy cards get the lilac background and read every number from the _E_ arrays, with
            // the same value − 1 indexing.
            controladorTextura.CambiarFondo(cargadorDeImagenes.FondoLila);
            // Example: Top 2 on an enemy card picks _E_NumerosSuperiores[1].
            switch (Top)
            {
                case 1:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._E_NumerosSuperiores[0]);
                    break;
                case 2:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._E_NumerosSuperiores[1]);
                    break;
                case 3:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._E_NumerosSuperiores[2]);
                    break;
                case 4:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._E_NumerosSuperiores[3]);
                    break;
                case 5:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._E_NumerosSuperiores[4]);
                    break;
                case 6:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._E_NumerosSuperiores[5]);
                    break;
                case 7:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._E_NumerosSuperiores[6]);
                    break;
                case 8:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._E_NumerosSuperiores[7]);
                    break;
                case 9:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._E_NumerosSuperiores[8]);
                    break;
                case 10:
                    controladorTextura.CambiarNSuperior(cargadorDeImagenes._E_NumerosSuperiores[9]);
                    break;
                default:
                    // An out-of-range top value on an enemy card logs and keeps the previous
                    // texture.
                    Debug.LogWarning("No se cumple ningun caso");
                    break;
            }

            // Enemy bottom value: bottom 10 picks _E_NumerosInferiores[9].
            switch (bottom)
            {
                case 1:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._E_NumerosInferiores[0]);
                    break;
                case 2:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._E_NumerosInferiores[1]);
                    break;
                case 3:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._E_NumerosInferiores[2]);
                    break;
                case 4:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._E_NumerosInferiores[3]);
                    break;
                case 5:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._E_NumerosInferiores[4]);
                    break;
                case 6:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._E_NumerosInferiores[5]);
                    break;
                case 7:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._E_NumerosInferiores[6]);
                    break;
                case 8:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._E_NumerosInferiores[7]);
                    break;
                case 9:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._E_NumerosInferiores[8]);
                    break;
                case 10:
                    controladorTextura.CambiarNInferior(cargadorDeImagenes._E_NumerosInferiores[9]);
                    break;
                default:
                    // Out-of-range enemy bottom values leave the lower number as it was.
                    Debug.LogWarning("No se cumple ningun caso");
                    break;
            }

            // Enemy left value: left 3 picks _E_NumerosIzquierda[2].
            switch (left)
            {
                case 1:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._E_NumerosIzquierda[0]);
                    break;
                case 2:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._E_NumerosIzquierda[1]);
                    break;

                case 3:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._E_NumerosIzquierda[2]);
                    break;
                case 4:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._E_NumerosIzquierda[3]);
                    break;
                case 5:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._E_NumerosIzquierda[4]);
                    break;
                case 6:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._E_NumerosIzquierda[5]);
                    break;
                case 7:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._E_NumerosIzquierda[6]);
                    break;
                case 8:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._E_NumerosIzquierda[7]);
                    break;
                case 9:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._E_NumerosIzquierda[8]);
                    break;
                case 10:
                    controladorTextura.CambiarNIzquierda(cargadorDeImagenes._E_NumerosIzquierda[9]);
                    break;
                default:
                    // Out-of-range enemy left values leave the left number as it was.
                    Debug.LogWarning("No se cumple ningun caso");
                    break;
            }

            // Enemy right value: right 5 picks _E_NumerosDerecha[4].
            switch (right)
            {
                case 1:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._E_NumerosDerecha[0]);
                    break;
                case 2:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._E_NumerosDerecha[1]);
                    break;
                case 3:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._E_NumerosDerecha[2]);
                    break;
                case 4:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._E_NumerosDerecha[3]);
                    break;
                case 5:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._E_NumerosDerecha[4]);
                    break;
                case 6:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._E_NumerosDerecha[5]);
                    break;
                case 7:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._E_NumerosDerecha[6]);
                    break;
                case 8:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._E_NumerosDerecha[7]);
                    break;
                case 9:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._E_NumerosDerecha[8]);
                    break;
                case 10:
                    controladorTextura.CambiarNDerecha(cargadorDeImagenes._E_NumerosDerecha[9]);
                    break;
                default:
                    // Out-of-range enemy right values leave the right number as it was.
                    Debug.LogWarning("No se cumple ningun caso");
                    break;

            }
        }



        #region Rareza 
        // The rarity is stored before the switch, so Rareza returns the value passed in even when
        // no case matches.
        rar = rareza;
        // Rareza 1 to 5 picks Rarezas[rareza − 1]; for example, rareza 2 picks Rarezas[1].
        switch (rareza)
        {
            case 1:
                controladorTextura.CambiarRareza(cargadorDeImagenes.Rarezas[0]);
                break;
            case 2:
                controladorTextura.CambiarRareza(cargadorDeImagenes.Rarezas[1]);
                break;
            case 3:
                controladorTextura.CambiarRareza(cargadorDeImagenes.Rarezas[2]);
                break;
            case 4:
                controladorTextura.CambiarRareza(cargadorDeImagenes.Rarezas[3]);
                break;
            case 5:
                controladorTextura.CambiarRareza(cargadorDeImagenes.Rarezas[4]);
                break;
            default:
                // Any other rareza logs a warning and keeps the current rarity texture.
                Debug.LogWarning("No se cumple ningun caso");
                break;
        }
        #endregion
        // Texture2D converts to bool through Unity's object check, so a null or destroyed texture
        // sends the code to the fallback.
        if (foto)
        {
            controladorTextura.CambiarFoto(foto);
        }
        else
        {
            // With no photo, the face for id 0 from FaceLoader is used instead.
            Texture2D fotoLocal = faceLoader.GetPlayerfaceTexture(0);

            controladorTextura.CambiarFoto(fotoLocal);


        }
    }



    //Aqui el Shader que diga si esta prendido o no dpende del parametro.


    public void ProtectedOnEnable(bool b)
    {
        // True shows the shield texture; false puts the fully transparent texture in the same
        // slot, which hides the shield without removing the layer.
        if (b)
        {
            controladorTextura.CambiarEscudo(cargadorDeImagenes.escudo);
        }
        else
        {
            controladorTextura.CambiarEscudo(cargadorDeImagenes.TotalTransparent);
        }
    }

    public void CambiarIndice(int i)
    {
        // Passes the index on to ControlDeTextura unchanged, using the controller stored in Awake
        // or asignaTextura.
        controladorTextura.CambiarIndice(i);
    }
}
