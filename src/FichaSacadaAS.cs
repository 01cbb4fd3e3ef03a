/*
 * Calls Master's Activar_particulas_rarezas from activarSol, but only while Master.Sobre_On is
 * true.
 */
using UnityEngine;

public class FichaSacadaAS : MonoBehaviour {

    public VisionFichas Master;

    public void activarSol(){
        if (Master.Sobre_On == true)
        {
            Master.Activar_particulas_rarezas();
        }
    }

}
