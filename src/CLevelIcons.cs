/*
 * Shows the level icons as a strip that scrolls sideways, with two rows and one column per pair of
 * levels. Init creates the icons. Redraw updates their states from the game's star scores, and
 * SetScroll moves the strip so the current level's column is in view. Each frame Update runs
 * Control, which tracks a drag and handles taps through GetLevel, or Anim, which lets the strip
 * glide after release; the isAnim flag picks between them. The strip's local x always stays
 * between fEndScrollX and 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CLevelIcons : MonoBehaviour {

	public Camera	 cam;

    /// <summary>
    /// Size of one grid cell in world units; placement, hit testing and the scroll limit all use
    /// it.
    /// </summary>
    public float fIconW = 4;
	public float fIconH = 3;
	/// <summary>
	/// Position of the first icon, which is the top row of the first column.
	/// </summary>
	public float fIconX = -3;
	public float fIconY = -4;

	public GameObject 	pIconPrefab;

	/// <summary>
	/// Holds one entry per icon slot; Init passes entry i to that icon's CIcon.Init, so levels must
	/// not exceed the number of entries.
	/// </summary>
	private int[] levelOrderTab = new int[] 
	{
		 69,  75,  56,  38,  16,
		
		 43,   2,   3,   4,   5,   6,   7,   8,   9,  10,
		 11,  12,  13,  14,  15,  17,  18,  19,  20,  21,
		 22,  23,  24,  25,  26,  27,  28,  29,  30,  31,
		 32,  33,  34,  35,  36,  37,  39,  40,  41,  42,
		 44,  45,  46,  47,  48,  49,  50,  51,  52,  53,
		 54,  55,  57,  58,  59,  60,  61,  62,  63,  64,
		 65,  66,  67,  68,  70,  71,  72,  73,  74,  76,
		 77,  78,  79,  80,  81,  82,  83,  84,  85,  86,
		 87,  88,  89,  90,  91,  92,  93,  94,  95,  96,
		 97,  98,  99, 100, 
			
		  1 	
	};




	/// <summary>
	/// True while the strip glides after a drag (Anim runs); false while Control handles input.
	/// </summary>
	private bool isAnim 		= false;
	private bool isSlide 		= false;
	public 	float MAX_SPEED		= 50;
	public 	float SCROL_SPEED 	= 50;
	/// <summary>
	/// Leftmost allowed strip x, set in Init; 0 is the rightmost.
	/// </summary>
	private float fEndScrollX 	= 0;
	/// <summary>
	/// A press starts a drag only if its world y is at or below this value.
	/// </summary>
	public 	float LEVELS_ICON_Y = -3;

	private float fMaxSpeedLeft 	= 0;
	private float fMaxSpeedRight 	= 0;
	private int	iFrames 			= 0;
	/// <summary>
	/// Set once a frame's movement reaches 0.2 units; after that, releasing the press no longer
	/// counts as a tap.
	/// </summary>
	private bool isNoClick	 		= false;
	
	/// <summary>
	/// Press position from the previous frame, in screen coordinates; Control converts it through
	/// the camera each frame.
	/// </summary>
	Vector3 vLastPos 				= new Vector3(0,0,0);
	int iLevels 					= 0;

	float fSpeedX					= 0;
	float fMaxSpeed					= 0;
	int iSpeedDirect				= 0;
	
	public AudioClip sample;
	
	/// <summary>
	/// Index i holds the icon for level id i+1.
	/// </summary>
	List<GameObject> pIcons = new List<GameObject>();
	
	void Start () {
	
	}
	
	
	// Update is called once per frame
	void Update () {
		
		
		if (isAnim == false) {
			
				Control();

		} else {

			Anim();

		}

	}

	/// <summary>
	/// The clip plays only when sound is on and the source is idle, so quick taps do not restart
	/// it.
	/// </summary>
	void SfxPlay() {
		
		GameObject pGo = GameObject.FindGameObjectWithTag("Game");
		CGame pGame = pGo.GetComponent<CGame>();
		
		if(pGame.GetSoundActive()) {
			
			if(GetComponent<AudioSource>().isPlaying == false) {
				
				
				GetComponent<AudioSource>().clip = sample;
				GetComponent<AudioSource>().Play();
				
			}
			
		}
	}

	
	public void SetScroll(){
		
		GameObject pGameObject = GameObject.FindGameObjectWithTag("Game");
		CGame pGame = pGameObject.GetComponent<CGame>();
		int iActID = pGame.GetActualLevelID();

		// Level id n sits in column (n-1)/2. For id 11 with fIconX -3 and fIconW 4, the column is
		// 5 and x = -3-4*4 = -19, which keeps the column before it in view.
		int iCols = (iActID-1)/2;
		
		float fX = fIconX-(iCols-1)*fIconW;

		// Early levels give a positive x (id 1 gives 1), so x is capped at 0.
		if(fX > 0) fX = 0;

		Vector3 v3Pos = gameObject.transform.localPosition;
		v3Pos.x = fX;
		
		if(v3Pos.x < fEndScrollX) v3Pos.x = fEndScrollX;
		
		gameObject.transform.localPosition = v3Pos;
	}
	
	public void Redraw(){
		int iNewState = 0;
		int iScore = -1;

		GameObject pGameObject = GameObject.FindGameObjectWithTag("Game");
		CGame pGame = pGameObject.GetComponent<CGame>();
		
		int iActID = pGame.GetActualLevelID();
		int iLen = iLevels;
		
		for(int i = 0; i < iLen; i++){

			GameObject pGO = pIcons[i]; 
		
			iScore = pGame.GetStars(i+1);
			// A score from 0 to 3 counts as played (state 1); any other value gives state 0. The
			// current level then overrides this with state 2.
			if(iScore >= 0 && iScore <= 3){
				iNewState = 1;
			} else {
				iNewState = 0;
				
			}
			
			if(i+1 == iActID){
				iNewState = 2;
			}
			
			pGO.GetComponent<CIcon>().SetState(iNewState);
			pGO.GetComponent<CIcon>().SetStars(iScore);
		}
		
		SetScroll();
	}

	void GetLevel() {

		GameObject pGameObject = GameObject.FindGameObjectWithTag("Game");
		CGame pGame = pGameObject.GetComponent<CGame>();
		int iActID = pGame.GetActualLevelID();
		
		GameObject pGO = pIcons[iActID-1]; 
		int iScore = pGame.GetStars(iActID);
		int iNewState = 0;
		
		
		// The state the previously current icon is reset to once the tap picks a level.
		if(iScore == -1){
			iNewState = 0;
		} else {
			iNewState = 1;
		}
		
		Vector3 v3Pos = Input.mousePosition;
		Vector3 v3Position = cam.ScreenToWorldPoint(v3Pos);
		Vector2 touchPos = new Vector2(v3Position.x, v3Position.y);

		Vector3 v3PosProof = gameObject.transform.localPosition;
		
		// Adding half a cell moves the cell edges onto the icon edges. For example, with fIconX
		// -3, fIconW 4, strip x 0 and tap x 2: fX = 2+3+2 = 7, so iX = 1.
		float fX = touchPos.x-fIconX+fIconW*0.5f-v3PosProof.x;
		// Rows count downward. With fIconY -4 and fIconH 3, tap y -7 gives fY = 4.5, so iY = 1
		// (bottom row). With iX 1 this selects level 1*2+1+1 = 4.
		float fY = fIconY-touchPos.y+fIconH*0.5f;
		
		int iX = (int)(fX/fIconW);
		int iY = (int)(fY/fIconH);
		
		if(iX >= 0 && iX < iLevels/2+1 && iY >= 0 && iY <= 1){
			
			SfxPlay();
			
			int iSelectLevelID = iX*2+iY+1;
		
			if(iSelectLevelID > 0 && iSelectLevelID <= iLevels){

				pGame.SetActualLevelID(iSelectLevelID);

				// The previously current icon goes back to its score-based state before the new
				// one is marked current.
				pGO.GetComponent<CIcon>().SetState(iNewState);
				pGO = pIcons[iSelectLevelID-1]; 
				pGO.GetComponent<CIcon>().SetState(2);
				
				GameObject pBoardGameObject = GameObject.FindGameObjectWithTag("Board");
				pBoardGameObject.GetComponent<CBoard>().SetLevel(iSelectLevelID);
				
			}
			
		}
	}

	private void Control(){
		
		Vector3 v3Pos = Input.mousePosition;
		Vector3 v3Position = cam.ScreenToWorldPoint(v3Pos);
		Vector2 touchPos = new Vector2(v3Position.x, v3Position.y);

		// isSlide is true while a press that began in the icon area is held.
		if(isSlide == true) {
			
			
			Vector2 fTPos = new Vector2(v3Position.x, v3Position.y); // current touch
			Vector3 tmpv3Position = cam.ScreenToWorldPoint(vLastPos);
			Vector2 fTLPos = new Vector2(tmpv3Position.x, tmpv3Position.y); // last touch
			
			iFrames++;
			// fSpeedX is the world x distance moved since the last frame; it is positive when the
			// pointer moves toward +x.
			fSpeedX = fTPos.x - fTLPos.x;
			vLastPos = v3Pos;

			if(fSpeedX > 0) {
	
				iSpeedDirect = 0;
	
			} else if(fSpeedX < 0) {

				iSpeedDirect = 1;
			
			} else {

				iSpeedDirect = -1;
			}
	
			if(isNoClick == false) {
			
				// Movement under 0.2 units per frame counts as no direction, so small jitter still
				// ends as a tap.
				if(Math.Abs(fSpeedX) < 0.2f) {
				
					iSpeedDirect = -1;
						
				} else {
			
				isNoClick = true;
			}
			}
			
			fMaxSpeed = fSpeedX;
			
			switch(iSpeedDirect) {
				case 0:
					// fMaxSpeedLeft sums positive deltas and fMaxSpeedRight sums negative ones.
					// Both are divided by every frame of the drag.
					fMaxSpeedLeft+=fSpeedX;
				break;
				case 1:
					fMaxSpeedRight+=fSpeedX;
				break;
			}
				
				if(Input.GetMouseButtonUp(0)){
				
				isSlide = false;
					
					// Only the last frame's direction counts. For example, deltas +1, +1, +0.5
					// over 3 frames give a glide speed of 2.5/3 ≈ 0.83 per frame.
					if(iSpeedDirect != -1) {
						switch(iSpeedDirect) {
						case 0:
							fMaxSpeed = fMaxSpeedLeft / iFrames;
							break;
						case 1:
							fMaxSpeed = fMaxSpeedRight / iFrames;
							break;
			
						}
									
				
					if(fMaxSpeed > MAX_SPEED) fMaxSpeed = MAX_SPEED;
					if(fMaxSpeed < -MAX_SPEED) fMaxSpeed = -MAX_SPEED;
				
				
					isAnim = true;
		
		} else {
		
			// click event
			if (isNoClick == false) {
				GetLevel();
			}					
		
		}
				
			} else {
			
			
				
				// While the press is held, the strip follows the pointer one to one, kept within
				// its limits.
				Vector3 v3SPos = gameObject.transform.localPosition;
			
				v3SPos.x = v3SPos.x + fSpeedX;
			
				if(v3SPos.x > 0) v3SPos.x = 0;
			
				if(v3SPos.x < fEndScrollX) v3SPos.x = fEndScrollX;
			
				gameObject.transform.localPosition = v3SPos;
			}
			
		} else {

			if(touchPos.y <= LEVELS_ICON_Y && Input.GetMouseButtonDown(0)){

				iFrames = 0;
				isNoClick = false;
				fMaxSpeed = 0; 		// left movement speed
				fMaxSpeedLeft = 0; 			// left movement speed
				fMaxSpeedRight = 0; 	// right movement speed
				iSpeedDirect = -1;
				
				isSlide = true;
					vLastPos = Input.mousePosition;
				}
			
		}
	
	
	}
	
	private void Anim(){

		// A new press stops the glide and starts a drag at once. Control runs in the same frame
		// with a zero delta, because vLastPos was just set.
		if(Input.GetMouseButtonDown(0)){

			iFrames = 0;
			fMaxSpeed = 0; 		// left movement speed
			fMaxSpeedLeft = 0; 			// left movement speed
			fMaxSpeedRight = 0; 	// right movement speed
			iSpeedDirect = -1;
			
			isSlide = true;
			vLastPos = Input.mousePosition;
					
			Control();
					
			isAnim = false;
			
		} else {
				
			// The speed falls toward 0 by SCROL_SPEED per second. With 50 and a 0.02 s frame, a
			// speed of 3 becomes 2, then 1, then 0, and the glide stops.
			float fAddSpeed = SCROL_SPEED*Time.deltaTime;
			
			switch(iSpeedDirect) {
			case 0:
				
				fMaxSpeed -= fAddSpeed; 
				if(fMaxSpeed <= 0){
					
					fMaxSpeed = 0;
				
					isAnim = false;
				}					
				break;
			case 1:
				
				fMaxSpeed += fAddSpeed; 
				if(fMaxSpeed >= 0){
					
					fMaxSpeed = 0;
				
					isAnim = false;
				}					
				break;
			}
				
			Vector3 v3Pos = gameObject.transform.localPosition;
			
			// The speed is applied per frame, not scaled by frame time. Reaching either limit also
			// ends the glide.
			v3Pos.x = v3Pos.x + fMaxSpeed;
				
			if(v3Pos.x > 0) {
				
				v3Pos.x = 0;
				
				isAnim = false;
			}
			if(v3Pos.x < fEndScrollX) {
				
				v3Pos.x = fEndScrollX;
				
				isAnim = false;
			}
			gameObject.transform.localPosition = v3Pos;
		}
	}
	
	
    public void Init(int levels){
		

			float fY = Screen.height; 
			float fX = Screen.width;
			// The aspect ratio (width/height) shifts fIconY in place. Ratios below 0.68 lower it
			// slightly and wider screens raise it. GetLevel's hit test uses the adjusted value.
			float fR = fX / fY;
	
			 if (fR < 0.58f)
		{ 
			fIconY -= 0.01f;
		}
			 else if (fR < 0.68f)
		{
			fIconY -= 0.01f;
		} 
			else
		{
			fIconY += 0.25f;
			}
		
		Vector3 pos = new Vector3(fIconX, fIconY, 0);
		
		int iState = 2;
		int iComplete = 2;
		int iRow = 0;

			GameObject pGameObject = GameObject.FindGameObjectWithTag("Game");
			CGame pGame = pGameObject.GetComponent<CGame>();
			int iActID = pGame.GetActualLevelID();
		
			// The strip can move left by (levels/2 - 3) columns. For 100 levels and fIconW 4, this
			// gives -188, which leaves the last columns visible.
			fEndScrollX = -(levels*0.5f-3)*fIconW;
			iLevels = levels;
			
			for(int i = 0; i < levels; i++) {
			
				GameObject pObj  = (GameObject) Instantiate(pIconPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			
				iComplete = pGame.GetStars(i+1);

				if(iComplete >= 0 && iComplete <= 3){
					
					iState = 1;
					
				} else {
					
					iState = 0;
					 
				}
				
				if(i+1 == iActID) {
					iState = 2;
				}
				
				pObj.GetComponent<CIcon>().Init(pos, levelOrderTab[i], i+1, iState, iComplete);
				
				
				pObj.transform.parent = gameObject.transform;
	
				pIcons.Add(pObj);
				
				// After a top-row icon the next one goes directly below it. After a bottom-row
				// icon the next one returns to the top row of the next column, so level n sits at
				// column (n-1)/2, row (n-1)%2.
				if(iRow == 0){
					iState = 1;
					iRow = 1;
					pos.y = fIconY-fIconH;
				} else {
					iState = 0;
					iRow = 0;
					pos.y = fIconY;
					pos.x += fIconW;
				}
			}
			
			SetScroll();

	}
}
