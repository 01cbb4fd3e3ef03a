/*
 * Shows the cards passed to Init in fixed slots, then starts the Animator. When effects are on, it
 * also plays the welcome sound and lowers the music for the clip's length.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WelcomeToTheTournament : MonoBehaviour
{
	public GameObject[] positions;

	public GameObject cardInstantiate;

	public TournamentController TGM;

	public AudioSource soundWelcome;

	public void Init(List<KeyValuePair<int, CardData>> cards)
	{
		// Sorts a copy so the caller's list keeps its order: highest rarity first, then highest
		// power, then by name. With 5 slots and 7 cards only the first 5 appear; with fewer cards
		// the later slots stay empty.
		List<KeyValuePair<int, CardData>> list = new List<KeyValuePair<int, CardData>>(cards);
		list = (from x in list
			orderby x.Value.Rarity descending, x.Value.Power descending, x.Value.Name
			select x).ToList();
		for (int i = 0; i < positions.Length; i++)
		{
			if (i < list.Count)
			{
				GameObject card = Object.Instantiate(cardInstantiate);
				card.GetComponent<CardUI>().Init(list.ElementAt(i).Value, true, true);
				card.transform.SetParent(positions[i].transform, false);
				card.transform.localPosition = Vector3.zero;
			}
		}
		GetComponent<Animator>().enabled = true;
		if (SoundManager.IsEffectsActive())
		{
			soundWelcome.Play();
			SoundMenu.instance.ReduceMusicVolume(soundWelcome.clip.length);
		}
	}

	public void CreateLineUp(int i)
	{
		TGM.FillSpecificLineUp(i);
	}

	public void DestroyWelcome()
	{
		Object.Destroy(base.gameObject);
	}
}
