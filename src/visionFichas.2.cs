using UnityEngine;

// The rest of VisionFichas, from its older version: the rarity particles that FichaSacadaAS starts.
public partial class VisionFichas
{
	public void Activar_particulas_rarezas ()
	{
		ActivarSol ();
	}

	private void ActivarSol ()
	{
		_sistema_particulas_principal.gameObject.SetActive (true);
	}
}
