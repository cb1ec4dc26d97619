using UnityEngine;

public class CFlare : MonoBehaviour {


    public float angle;
    public GameObject flare;
	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
    void Update()
    {
        // Rotates by angle degrees every frame, so the turn speed depends on frame rate.
        flare.transform.Rotate(new Vector3(0, 0, angle));
	}
}
