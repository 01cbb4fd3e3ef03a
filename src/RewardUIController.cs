/*
 * Shows one tournament reward slot as "quantity name" text with won, lost and padlock states.
 * SetAsWon hides the background and padlock and tints the border green, SetAsLost only shows the
 * loser tick, and ActivatePadlockAnimation sets the padlock Animator's "active" flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardUIController : MonoBehaviour {

	public Text textField;

	public Image border;

	public Image background;

	public Animator padlock;
    public GameObject tickLoser;

	public void SetReward(RewardPRINOTRA reward){
			textField.text = reward.GetQuantity() + " " + reward.GetName();
	}

	public void SetAsWon (){
		background.gameObject.SetActive(false);
		border.color = new Color(0.059f, 0.812f, 0.553f);
		padlock.gameObject.SetActive(false);
	}

    public void SetAsLost () {
        tickLoser.SetActive(true);
    }

	public void ActivatePadlockAnimation () {
		padlock.SetBool("active", true);
	}
}
