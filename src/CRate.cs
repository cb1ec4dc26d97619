/*
 * Handles the rating popup. While it is active, each frame with a release checks the pointer, and
 * a release on one of its two colliders hides the popup and passes that collider's index to the
 * CGame found by the Game tag. A release that hits neither does nothing.
 */
using UnityEngine;

public class CRate : MonoBehaviour
{
	public Collider2D[] pColliders;
	public Camera cam;

	private void Start ()
	{
	}

	private void Update ()
	{
		if (Input.GetMouseButtonUp (0)) {
			CheckButton (Input.mousePosition);
		}
	}

	public void Show ()
	{
		gameObject.SetActive (true);
	}

	private void CheckButton (Vector3 touchPosition)
	{
		Vector3 worldPos = cam.ScreenToWorldPoint (touchPosition);
		Vector2 pos = new Vector2 (worldPos.x, worldPos.y);
		
		for (int i = 0; i < pColliders.Length; ++i) {
			
			// The button index is the state RateAndroid takes: 0 is "later", 1 is "rate now".
			if (pColliders [i] == Physics2D.OverlapPoint (pos)) {
				gameObject.SetActive (false);
				GameObject game = GameObject.FindGameObjectWithTag ("Game");
				game.GetComponent<CGame> ().RateAndroid (i);
				break;
			}
		}
	}
}
