using UnityEngine;

public class CPatternItem : MonoBehaviour { 

	public Sprite[] 	pPatternSprites;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// patternID must be a valid index into pPatternSprites. The z position is kept.
	/// </summary>
	public void Init(int patternID, Vector2 pos){
	
	 	gameObject.GetComponent<SpriteRenderer>().sprite = pPatternSprites[patternID];

		Vector3 vLPos = gameObject.transform.localPosition;
	
		vLPos.x = pos.x;
		vLPos.y = pos.y;
		
		gameObject.transform.localPosition = vLPos;
	}
}
