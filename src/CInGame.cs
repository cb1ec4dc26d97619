/*
 * Links the in-game screen to the board and menu: Play starts a new board game, and BackToMain
 * reactivates and shows the menu.
 */
using UnityEngine;

public class CInGame : MonoBehaviour
{
	public GameObject menu;
	public GameObject pBoard;

	private float DegToRad (float deg)
	{
		float pi = 3.14159265359f;
		return (pi / 180.0f) * deg;
	}

	private void Start ()
	{
	}

	private void Update ()
	{
	}

	public void BackToMain ()
	{
		menu.SetActive (true);
		menu.GetComponent<CMenu> ().Show ();
	}

	private void Anim ()
	{
		
	}

	public void Resume ()
	{
	}

	public void PlayAgain ()
	{
	}




	public void Play ()
	{
		pBoard.GetComponent<CBoard> ().NewGame ();
	}

	public void Hide ()
	{
	}

	public void Show ()
	{
	}
}
