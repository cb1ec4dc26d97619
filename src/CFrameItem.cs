/*
 * Shows a frame sprite at a board position, shifting it by 0.4 units along any axis where the
 * sprite is less than two 0.4-unit steps long.
 */
using UnityEngine;

public class CFrameItem : MonoBehaviour {

    public Sprite[] pFrameSprites;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void Init(int frameID, Vector2 pos)
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = pFrameSprites[frameID];

        Vector3 p = gameObject.transform.localPosition;
        p.x = pos.x;
        p.y = pos.y;

        Vector3 ps = pFrameSprites[frameID].bounds.size;
        // For example, a sprite 0.6 units wide gives (int)1.5 - 1 = 0, so the frame moves 0.4
        // units left.
        int w = (int)(ps.x / 0.4f) - 1;
        int h = (int)(ps.y / 0.4f) - 1;

        if(w == 0)
        {
            p.x -= 0.4f;
        }

        if(h == 0)
        {
            p.y -= 0.4f;
        }

        gameObject.transform.localPosition = p;


    }
}
