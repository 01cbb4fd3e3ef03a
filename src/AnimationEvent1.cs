/*
 * Handlers for one token-reveal sequence, all acting on a shared VisionFichas. OscurecerFondo
 * darkens the background and Activar_explosion bursts two particle systems. InitSlideTokenEffect
 * moves the token parent to x 1500, shows it, sets its Animator flag and flips the displayed
 * token. acabarAnimación switches the state from taking tokens out to tokens taken out. The
 * private methods have no callers in this class, so they are reached by name, for example through
 * Unity animation events.
 */
using UnityEngine;

public class AnimationEvent1 : MonoBehaviour
{
    //Constantes
    private const int DEFAULT_START_TOKENS_POSITION_X = 1500;

    public VisionFichas _vision;
    public ParticleSystem _falsa_explosion;
    public ParticleSystem _complemento;

    private bool _animacion_activa;

    private void acabarAnimación()
    {
        _vision.ControlDeEstado_salida_fichas(false);
        _vision.ControlDeEstado_fichas_sacadas(true);

    }

    private void OscurecerFondo()
    {
        _vision.FondoNegroOnEnable();
    }

    private void Activar_explosion()
    {
        _falsa_explosion.Emit(50);
        _complemento.Emit(300);
    }

    private void InitSlideTokenEffect()
    {
        Vector3 newPosition = _vision.tokensParent.transform.position;
        // Only x is replaced; y and z keep the parent's current position.
        newPosition.x = DEFAULT_START_TOKENS_POSITION_X;
        _vision.tokensParent.transform.position = newPosition;
        _vision.tokensParent.gameObject.SetActive(true);
        _vision.tokensParent.SetBool("hasOpened", true);
        _vision.FlipTokenDisplayed();
    }

    private void Desactivar_explosion()
    {
    }
}
