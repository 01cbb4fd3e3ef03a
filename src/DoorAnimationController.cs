/*
 * Sets each door's Animator "hasPacks" flag from whether the user has any basic packs pending, and
 * can turn on a child "supershiny" animator with that flag forced to true.
 */
using UnityEngine;

public class DoorAnimationController : MonoBehaviour {
    private Animator animatorPieces;
        
    void Awake () {
        animatorPieces = GetComponent<Animator> ();
    }

    public void Setup () {
        animatorPieces.SetBool ("hasPacks", User.instance.pendingPacks > 0);
    }

    public void ActiveSuperShiny () {
        Animator animator = transform.Find ("supershiny").GetComponent<Animator> ();
        animator.gameObject.SetActive (true);
        animator.SetBool ("hasPacks", true);
    }
}
