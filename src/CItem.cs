/*
 * Controls one draggable puzzle piece with four views: small at its rest tile, big, selected (big
 * and drawn above other pieces) and shadow (drawn below). Init centres the piece off its
 * small-tile corner. Get picks it up under the pointer, Move makes it follow the pointer, Use
 * enlarges it in place, and Drop returns it to the small view at its rest point. CheckTouch
 * hit-tests against the current view's sprite bounds, and SetSprite keeps the sprite and sorting
 * order in step with iState.
 */
using UnityEngine;

public class CItem : MonoBehaviour
{
	public AudioClip click;

	/// <summary>
	/// All three arrays are indexed by the same sprite ID.
	/// </summary>
	public Sprite[] pSmallSprites;
	public Sprite[] pBigSprites;
	public Sprite[] pShadowSprite;
	private Vector2 smallTilePos = new Vector2 (0.0f, 0.0f);
	/// <summary>
	/// Set by Init to the big sprite's height, so a held piece sits one piece-height above the
	/// pointer.
	/// </summary>
	private float fTapOffset;
	private int iState;
	private int iTileID;
	private int iSpriteID;
	private Vector3 smallSize = new Vector3 (0.0f, 0.0f, 0.0f);
	private Vector3 bigSize = new Vector3 (0.0f, 0.0f, 0.0f);

	private static int SMALL_VIEW = 0;
	private static int BIG_VIEW = 1;
	private static int SELECTED_VIEW = 2;
	private static int SHADOW_VIEW = 3;
	/// <summary>
	/// A held piece draws over resting pieces, and resting pieces draw over shadows.
	/// </summary>
	private static int TAPPED_ORDER = 16;
	private static int BASIC_ORDER = 15;
	private static int SHADOW_ORDER = 14;
	private static float TAP_OFFSET = 0.5f;

	private void SfxPlay ()
	{
		GameObject game = GameObject.FindGameObjectWithTag ("Game");
		if (game.GetComponent<CGame> ().GetSoundActive () == true && GetComponent<AudioSource>().isPlaying == false) {
			GetComponent<AudioSource>().clip = click;
			GetComponent<AudioSource>().Play ();
		}
	}

	private void Start ()
	{
	}

	private void Update ()
	{
	}

	public int GetLogicID ()
	{
		return iSpriteID;
	}

	public int GetTileID ()
	{
		return iTileID;
	}

	public void Use ()
	{
		SfxPlay ();
		iState = BIG_VIEW;
		SetSprite ();
	}

	/// <summary>
	/// Keeps the piece raised by fTapOffset and caps y at 11.36, the same value CGame uses as its
	/// largest orthographic size.
	/// </summary>
	public void Move (Vector3 wp)
	{
		Vector3 vecItem = gameObject.transform.localPosition;
		vecItem.x = wp.x;
		vecItem.y = wp.y + fTapOffset;
		
		if (vecItem.y > 11.36f)
			vecItem.y = 11.36f;
		
		gameObject.transform.localPosition = vecItem;
	}

	public Vector3 GetSmallSize ()
	{
		return smallSize;
	}

	public Vector3 GetSize ()
	{
		return bigSize;
	}

	public Vector3 GetPosition ()
	{
		return gameObject.transform.localPosition;
	}

	/// <summary>
	/// Returns to the small view at smallTilePos, which is the point last given to Init, InitShadow
	/// or SetRestPos.
	/// </summary>
	public void Drop ()
	{
		iState = SMALL_VIEW;
		SetSprite ();
		Vector3 vecItem = gameObject.transform.localPosition;
		vecItem.x = smallTilePos.x;
		vecItem.y = smallTilePos.y;
		gameObject.transform.localPosition = vecItem;
	}

	public void Get (Vector3 wp)
	{
		// Ignored while the piece is already selected, so the click plays once per pick-up.
		if (iState != SELECTED_VIEW) {
		
			SfxPlay ();
			
			iState = SELECTED_VIEW;
			SetSprite ();
			Vector3 vecItem = gameObject.transform.localPosition;
			vecItem.x = wp.x;
			vecItem.y = wp.y + fTapOffset;
		
			if (vecItem.y > 11.36f)
				vecItem.y = 11.36f;
			gameObject.transform.localPosition = vecItem;
		
		}
	}

	/// <summary>
	/// An axis-aligned box test centred on the piece, with inclusive edges. It uses the small size
	/// in the small view and the big size in every other view; e.g. a 2x2 piece at (0,0) accepts
	/// (1,-1) but not (1.1,0).
	/// </summary>
	public bool CheckTouch (Vector3 wp)
	{
		Vector3 vecItem = gameObject.transform.localPosition;
		
		float posX = vecItem.x;
		float posY = vecItem.y;

		float size_x = 0.0f;
		float size_y = 0.0f;
		switch (iState) {
		case 0:
			
			size_x = smallSize.x;
			size_y = smallSize.y;
			break;
		default:
			
			size_x = bigSize.x;
			size_y = bigSize.y;
			break;
		}
		
		if ((wp.x >= posX - size_x * 0.5f) && (wp.x <= posX + size_x * 0.5f))
			if ((wp.y <= posY + size_y * 0.5f) && (wp.y >= posY - size_y * 0.5f))
				return true;
		
		return false;
	}

	private void SetSprite ()
	{
		Sprite sp = pSmallSprites [iSpriteID];
		int order = BASIC_ORDER;
		
		// A state outside 0–3 keeps the small sprite and basic order chosen above.
		switch (iState) {
		case 0:
			sp = pSmallSprites [iSpriteID];
			order = BASIC_ORDER;
			break;
		case 1:
			sp = pBigSprites [iSpriteID];
			order = BASIC_ORDER;
			break;
		case 2:
			sp = pBigSprites [iSpriteID];
			order = TAPPED_ORDER;
			break;
		case 3:
			sp = pShadowSprite [iSpriteID];
			order = SHADOW_ORDER;
			break;
		}

		gameObject.GetComponent<SpriteRenderer> ().sprite = sp;
		
		gameObject.GetComponent<SpriteRenderer> ().sortingOrder = order;
	}

	/// <summary>
	/// Like Init, but it places the shadow directly at smallPos with no half-size shift and leaves
	/// fTapOffset unchanged.
	/// </summary>
	public void InitShadow (int tileID, int spriteID, Vector2 smallPos, Vector2 bigPos)
	{
		
		iState = SHADOW_VIEW;
		smallTilePos = smallPos;
		iSpriteID = spriteID;
		iTileID = tileID;
		smallSize = pSmallSprites [iSpriteID].bounds.size;
		bigSize = pBigSprites [iSpriteID].bounds.size;
		
		Vector3 vecPos = gameObject.transform.localPosition;
		vecPos.x = smallPos.x;
		vecPos.y = smallPos.y;
		gameObject.transform.localPosition = vecPos;
		
		SetSprite ();
	}

	public void SetRestPos (Vector2 pos)
	{
		smallTilePos = pos;
	}

	public void Init (int tileID, int spriteID, Vector2 smallPos, Vector2 bigPos)
	{
		iState = SMALL_VIEW;
		smallTilePos = smallPos;
		iSpriteID = spriteID;
		iTileID = tileID;
		smallSize = pSmallSprites [iSpriteID].bounds.size;
		
		bigSize = pBigSprites [iSpriteID].bounds.size;
		fTapOffset = bigSize.y;

		// Shifts the position by half the small size; for a centred sprite this puts its
		// lower-left corner at smallPos.
		smallPos.x += smallSize.x * 0.5f;
		smallPos.y += smallSize.y * 0.5f;
		
		Vector3 vecPos = gameObject.transform.localPosition;
		vecPos.x = smallPos.x;
		vecPos.y = smallPos.y;
		gameObject.transform.localPosition = vecPos;
		
		SetSprite ();
	}
}
