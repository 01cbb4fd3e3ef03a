using UnityEngine;
using UnityEngine.UI;

public class PricePack:MonoBehaviour
{
	private Text priceText;
	public bool isPremium;
	// Start is called before the first frame update
	void Start ()
	{
		priceText = GetComponent<Text> ();
		priceText.text = isPremium ? Config.premiumPackPrice.ToString () : Config.packPrice.ToString ();
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
