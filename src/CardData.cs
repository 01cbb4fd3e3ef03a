/*
 * Holds one card's stats and display data: an id, name, team, position code, rarity, shiny and
 * server-image flags, and four side values whose sum is Power. Most values are fixed at
 * construction. The exceptions are the sides, which SetRandomValues can reroll; the shiny flag,
 * which can only be switched on; and the counter, which starts at 1 and is changed by callers.
 */
using UnityEngine;

public class CardData {
	private int id;
	private string name;
	private string team;
	private string teamName;

	private int position;
	private int rarity;
	private bool shiny;

	private int top;
	private int bottom;
	private int left;
	private int right;
   
	public int counter;
	private bool serverImage;

	/// <summary>
	/// Constructor for a custom card
	/// </summary>
	public CardData( int _id, string name, string _team, string _teamName, int rarity, int top, int bottom, int left, int right, bool serverImage, int position, bool shiny)
	{
		this.id = _id;
		this.name = name;
		this.rarity = rarity;
		this.team = _team;
		this.teamName = _teamName;

		this.top = top;
		this.bottom = bottom;
		this.left = left;
		this.right = right;
		this.serverImage = serverImage;

		this.counter = 1;
		this.position = position;
		this.shiny = shiny;
	}

	public void SetRandomValues() {
		// Random.value lies in the closed range 0 to 1, so a side is usually 1 to 10, and 11 only
		// when it returns exactly 1. For example, 0.37 * 10 = 3.7 truncates to 3, giving 4.
		this.top = (int) (Random.value*10) + 1;
		this.bottom = (int) (Random.value*10) + 1;
		this.left = (int) (Random.value*10) + 1;
		this.right = (int) (Random.value*10) + 1;
	}

	private void LoadCardData(int id) {

		}

	public int Id{
		get{ return this.id; }
	}
		
	public string Name{
		get{ return this.name; }
	}

	public string Team
	{
		get{ return this.team; }
	}

	public string TeamName
	{
		get{ return this.teamName; }
	}

	public string PositionString
	{
		get 
		{ 
			// Position codes 1 to 4 map to single letters. Any other value, including 0, shows
			// N/A.
			switch (position) {
			    case 1:
				    return "G";
			    case 2:
				    return "D";
			    case 3:
				    return "M";
			    case 4:
				    return "F";
			    default:
				    return "N/A";

			}
		}
	}

	public int Position
	{
		get{ return this.position; }
	}

	public int Rarity
	{
		get{ return this.rarity; }
	}

	public bool Shiny
	{
		get{ return this.shiny;}
	}

	public int Top
	{
		get{ return this.top; }
	}

	public int Bottom
	{
		get{ return this.bottom; }
	}

	public int Left
	{
		get{ return this.left; }
	}

	public int Right
	{
		get{ return this.right; }
	}

	public bool ServerImage
	{
		get{ return this.serverImage; }
	}

	public int Counter
	{
		get{ return this.counter; }
	}

	public int Power
	{
		// For example, sides 4, 7, 2 and 9 give 22. CardRepository sorts each rarity list by this
		// value.
		get{ return top+bottom+left+right; }
	}
	public void setCounter(int cont){
		this.counter = cont;
	}

    public void SetAsShiny() {
        this.shiny = true;
    }

	public void IncreaseCounter() {
		this.counter++;
	}
	/// <summary>
	/// Has no lower bound, so the counter can reach zero or go below it.
	/// </summary>
	public void ReduceCounter() {
		this.counter--;
	}
}
