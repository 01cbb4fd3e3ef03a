/*
 * Lets callers switch a particle object on or off and start a named state on an animator.
 */
using UnityEngine;

public class Reward_card_AS : MonoBehaviour {

    public GameObject Sol_particles;
    public Animator Canvas_animator;

    public void OnEnableParticles()
    {
            Sol_particles.SetActive(true);
    }
    public void OnDisableParticles()
    {
            Sol_particles.SetActive(false);
    }
    public void OnEnableCanvasanimation()
    {
        // The state name must match the Animator state exactly.
        Canvas_animator.Play("Reward-Card_Canvas_animation_explosión");
    }

}
