/*
 * Sets up one level-select icon: its position, a three-digit level number, up to three stars, a
 * background and check mark chosen by state, and a picture chosen from iconID.
 */
using UnityEngine;

public class CIcon : MonoBehaviour
{
	public Sprite[] pBackgroundsSprite;
	public Sprite[] pNumbersSprite;
	public Sprite[] pIconsSprite;
	public GameObject pIcon;
	public GameObject[] pNumbers;
	public GameObject pOkIcon;
	public GameObject[] pStars;
	private int iIconID;

	private void Start ()
	{

	}

	private void Update ()
	{

	}

	/// <summary>
	/// State indexes pBackgroundsSprite, and state 1 also shows the check mark.
	/// </summary>
	public void SetState (int state)
	{
		if (state == 1)
			pOkIcon.SetActive (true);
		else
			pOkIcon.SetActive (false);
		
		gameObject.GetComponent<SpriteRenderer> ().sprite = pBackgroundsSprite [state];
	}

	public void SetStars (int stars)
	{
		for (int i = 0; i < 3; ++i) {
			if (i < stars)
				pStars [i].SetActive (true);
			else
				pStars [i].SetActive (false);
		}
	}

	public void Init (Vector3 pos, int iconID,int levelID,int state,int stars)
	{
		iIconID = iconID;
		gameObject.transform.localPosition = pos;
		
		
		int level = levelID;
		int digit = 0;
		int pow = 100;
		
		// Same three-digit split as the HUD: level 7 shows 0, 0, 7.
		for (int i = 0; i < 3; ++i) {
			digit = level / pow;
			if (digit >= 0 && digit < 10)
				pNumbers [i].GetComponent<SpriteRenderer> ().sprite = pNumbersSprite [digit];
			
			level -= digit * pow;
			pow /= 10;
		}
		
		SetStars(stars);
		
		SetState (state);
		
		// iconID is 1-based, so icon 1 uses the first sprite.
		pIcon.GetComponent<SpriteRenderer> ().sprite = pIconsSprite [iIconID - 1];
	}
}
