/*
 * Animates a hint sprite onto the board. Init positions it offset by half its sprite size, hidden,
 * rotated 90 degrees and at double scale. Use shows it, and each Update then shrinks it to normal
 * size while unrotating and fading it in. Reset hides it and restores the start values.
 */
using UnityEngine;

public class CHints : MonoBehaviour
{
	public Camera cam;
	public Sprite[] pSprites;
	private bool isAnim;
	private int iSpriteID;
	private float fActualAlpha;
	private float fScale = 2.0f;
	private float fAlpha = 0.4f;
	private float fSpeed = 2.0f;
	private float fAngle = 90.0f;
	private bool isShow;
	private static float HINT_ALPHA = 0.4f;

	private void Start ()
	{
	}

	private void Update ()
	{
		if (isAnim == true) {
			Anim ();
		}
	}

	/// <summary>
	/// Scale falls by fSpeed per second, so going from 2 to 1 takes half a second. The angle
	/// follows as 90 times the scale above 1 (scale 1.5 gives 45 degrees). Alpha rises twice as
	/// fast as scale falls and is capped at fAlpha.
	/// </summary>
	private void Anim ()
	{
		fAngle -= fSpeed * Time.deltaTime;
		fScale -= fSpeed * Time.deltaTime;
		
		
		fActualAlpha += 2.0f * fSpeed * Time.deltaTime;
		
		// Once scale reaches 1, the animation stops and the hint rests unrotated.
		if (fScale <= 1.0f) {
			isAnim = false;
			fScale = 1.0f;
			fAngle = 0.0f;
		} else
			fAngle = 90.0f * (fScale - 1.0f);
		
		
		Vector3 vecScale = new Vector3 (fScale, fScale, fScale);
		gameObject.transform.localScale = vecScale;
		
		if (fActualAlpha >= fAlpha)
			fActualAlpha = fAlpha;
		Color color = gameObject.GetComponent<SpriteRenderer> ().color;
		color.a = fActualAlpha;
		gameObject.GetComponent<SpriteRenderer> ().color = color;
		
		Quaternion quat = this.transform.localRotation;
		quat.eulerAngles = new Vector3 (0.0f, 0.0f, fAngle);
		this.transform.localRotation = quat;
	}

	/// <summary>
	/// True from Use until the next Reset or Init.
	/// </summary>
	public bool GetUseFlag ()
	{
		return isShow;
	}

	public void Reset ()
	{
		isAnim = false;
		isShow = false;
		fAngle = 90.0f;
		fScale = 2.0f;
		fActualAlpha = 0.0f;
		gameObject.SetActive (false);
	}

	public void Use ()
	{
		isAnim = true;
		isShow = true;
		gameObject.SetActive (true);
	}

	public void Init (Vector3 pos,int spriteID)
	{
		isShow = false;
		isAnim = false;
		iSpriteID = spriteID;
		
		fAngle = 90.0f;
		fScale = 2.0f;
		fActualAlpha = 0.0f;

		Vector3 vecSize = pSprites [iSpriteID].bounds.size;
		pos.x += vecSize.x * 0.5f;
		pos.y += vecSize.y * 0.5f;
		
		Quaternion quat = this.transform.localRotation;
		quat.eulerAngles = new Vector3 (0.0f, 0.0f, fAngle);
		this.transform.localRotation = quat;
		this.transform.localPosition = pos;
		
		gameObject.GetComponent<SpriteRenderer> ().sprite = pSprites [iSpriteID];
		
		
		Color color = gameObject.GetComponent<SpriteRenderer> ().color;
		color.a = HINT_ALPHA;
		gameObject.GetComponent<SpriteRenderer> ().color = color;
		gameObject.SetActive (false);
	}
}
