/*
 * Runs the in-game heads-up display. On each mouse or touch release it finds which button collider
 * contains the point, plays a click, and sends hint, restart or menu to the board. It also shows
 * the level number as three digit sprites and up to three stars, starting at three and losing one
 * per hint used.
 */
using UnityEngine;

public class CHud : MonoBehaviour
{
	public GameObject[] pButtons;
	public Collider2D[] pColliders;
	public GameObject[] pStars;
	public GameObject[] pLevelNumbers;
	public Sprite[] pDigitsSprite;
	private int iStars;
	public AudioClip click;
	public Camera cam;

	private void Start ()
	{
		SetStars (3);
	}

	private void Update ()
	{	
		if (Input.GetMouseButtonUp (0)) {
			CheckButton (Input.mousePosition);
		}
	}

	/// <summary>
	/// Plays only when sound is on and nothing is already playing, so rapid taps don't restart the
	/// click.
	/// </summary>
	private void SfxPlay ()
	{
		GameObject game = GameObject.FindGameObjectWithTag ("Game");
		if (game.GetComponent<CGame> ().GetSoundActive () == true && GetComponent<AudioSource>().isPlaying == false) {
			GetComponent<AudioSource>().clip = click;
			GetComponent<AudioSource>().Play ();
		}
	}

	/// <summary>
	/// Writes the hundreds, tens and units digits; e.g. 42 shows 0, 4, 2. A digit outside 0–9
	/// leaves that sprite unchanged.
	/// </summary>
	public void SetLevelID (int levelID)
	{
		int level = levelID;
		int digit = 0;
		int pow = 100;
		
		for (int i = 0; i < 3; ++i) {
			digit = level / pow;
			if (digit >= 0 && digit < 10)
				pLevelNumbers [i].GetComponent<SpriteRenderer> ().sprite = pDigitsSprite [digit];
			
			level -= digit * pow;
			pow /= 10;
		}
	}

	private void ShowStars (int stars)
	{
		for (int i = 0; i < 3; ++i) {
			if (i < stars)
				pStars [i].SetActive (true);
			else
				pStars [i].SetActive (false);
		}
	}

	public void SetStars (int stars)
	{
		iStars = stars;
		ShowStars (iStars);
	}

	public int GetStars ()
	{
		return iStars;
	}

	/// <summary>
	/// Stops at zero, so hints beyond the third remove no more stars.
	/// </summary>
	private void SubStar()
	{
		iStars--;
		if(iStars < 0)
			iStars = 0;
		
		ShowStars(iStars);
	}

	/// <summary>
	/// Commands match button indexes: 0 hint, 1 restart, 2 menu.
	/// </summary>
	private void ExecuteCMD (int cmd)
	{
		GameObject gBoard = GameObject.FindGameObjectWithTag ("Board");
		SfxPlay ();
		switch (cmd) {
			
			// hint
			case 0x0:
				gBoard.GetComponent<CBoard> ().UseHint ();
				SubStar();
				break;
					
			// restart
			case 0x1:
				gBoard.GetComponent<CBoard> ().Restart ();
				break;
	       
			//  menu
			case 0x2:
				gBoard.GetComponent<CBoard> ().BackToMain ();
				break;
		}
	}

	/// <summary>
	/// pColliders must line up with pButtons by index; the first entry equal to the collider
	/// Physics2D reports at the point wins.
	/// </summary>
	private void CheckButton (Vector3 touchPosition)
	{
		Vector3 worldPos = cam.ScreenToWorldPoint (touchPosition);
		Vector2 pos = new Vector2 (worldPos.x, worldPos.y);
		
		for (int i = 0; i < pButtons.Length; ++i) {
			
			if (pColliders [i] == Physics2D.OverlapPoint (pos)) {
				ExecuteCMD (i);
				break;
			}
		}
	}

	public void SaveHScore ()
	{
	}

	public void SetScores (int score)
	{
	}

	public void Reset ()
	{
	}
}
