using UnityEngine;

public class CLogicItem {
	
	public int iState = 0;
	public int[] pSlots = new int[2];
	public int[] pTilesID = new int[2];

	static int HARD_ITEM = -2;
	static int FREE_ITEM = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Slots and tile IDs become FREE_ITEM (-1) and the state becomes HARD_ITEM (-2).
	/// </summary>
	public void Clear(){

		pSlots[0] = FREE_ITEM;
		pSlots[1] = FREE_ITEM;
		
		pTilesID[0] = FREE_ITEM;
		pTilesID[1] = FREE_ITEM;
		
		iState = HARD_ITEM;	
	}
}
