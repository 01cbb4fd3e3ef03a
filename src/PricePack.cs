using UnityEngine;
using UnityEngine.UI;

public class PricePack:MonoBehaviour
{
	private Text i;
	public bool isPremium;
	// Start is called before the first frame update
	void Start ()
	{
		i = GetComponent<Text> ();
		i.text = isPremium ? Config.premiumPackPrice.ToString () : Config.packPrice.ToString ();
	}

	// Update is called once per frame
	void Update ()
	{

	}
}
