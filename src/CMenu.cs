/*
 * Runs the main menu: slides its buttons and the level-icon strip in and out using sine easing,
 * and handles button taps. Show or StartAnim starts the opening animation (iDirect 0, fAngle
 * rising from 0). Tapping play starts the closing animation (iDirect 1, fAngle falling from 90)
 * with a pending command, and executeCMD runs that command once no button is still moving. Update
 * ignores taps while an animation runs. Start must record each button's resting x before any
 * animation uses pMenuItemStartX.
 */
using System;
using UnityEngine;

public class CMenu : MonoBehaviour {

	public GameObject mg;
	public GameObject[] pMenuItem;
	public GameObject pGame;
	public GameObject pMask;

	public 	Sprite[] 	pSoundSprite;
	
	public 	AudioClip 	click;
    
	public Camera 		cam;	 // Camera
	
	public Collider2D[] pMenuItemCollider;

	/// <summary>
	/// Indexes into pMenuItem and pMenuItemCollider; the collider array needs at least five
	/// entries.
	/// </summary>
	static int BUTTON_PLAY = 0;
	static int BUTTON_MSX = 1;
	static int BUTTON_MG = 2;
	static int BUTTON_ICO1 = 3;
	static int BUTTON_ICO2 = 4;
	 

	public float fMaskY = -0.1f;

	private float[] pMenuItemStartX;

	bool isAnim = false;
	float fAngle = 0f;
	
	float fSpeed = 120f;
	/// <summary>
	/// Controls how Update moves the items: 0 raises fAngle (opening) and 1 lowers it (closing).
	/// </summary>
	int iDirect = -1; // -1 = stop, 0 = open from right, 1 = hide to left
	
	/// <summary>
	/// Command that executeCMD runs when closing finishes; -1 means none.
	/// </summary>
	int iActualCMD = -1;
	
	
	/// <summary>
	/// Each button's animation is offset from its neighbour's by this many degrees, which gives the
	/// staggered slide.
	/// </summary>
	float fAngleSteep = 10f;
	public float fPosX = 26;
	
	/// <summary>
	/// Strip y when hidden. The animation moves it from here (angle 0) up to 0 (angle 90).
	/// </summary>
	float fLeveIconsEndY = -20;

	float DegToRad(float deg) {
		
		float fPI = 3.1415927f;
		return (fPI/180)*deg;
	}
	
	// Use this for initialization
	void Start () {
		
		pMenuItemStartX = new float[pMenuItem.Length];
		
		for(int i = 0; i < pMenuItem.Length; i++){
			
			Vector3 pPos = pMenuItem[i].transform.localPosition;

			pMenuItemStartX[i] = pPos.x;
			
		}
	}

	public void InitLevelsIcon(int levels){
		
		GameObject pLevelIcons = GameObject.FindGameObjectWithTag("LevelIcons");
		pLevelIcons.GetComponent<CLevelIcons>().Init(levels);
	}
	
	private void AnimLevelIcon(float angle) {

		GameObject pLevelIcons = GameObject.FindGameObjectWithTag("LevelIcons");

		if(angle >= 0 && angle <= 90) {



			float fSin =  (float)System.Math.Sin(DegToRad(angle));


				Vector3 pPos = pLevelIcons.transform.localPosition;
				// y = End*(1 - sin). For example, at 30 degrees this gives -20*0.5 = -10. The mask
				// follows, offset by fMaskY. Angles outside 0 to 90 leave both where they are.
				pPos.y = fLeveIconsEndY-fLeveIconsEndY*fSin;
				
				pLevelIcons.transform.localPosition = pPos;


				pPos = pMask.transform.localPosition;
				pPos.y = fMaskY+fLeveIconsEndY-fLeveIconsEndY*fSin;
				pMask.transform.localPosition = pPos;
				
				
		}
		
	}
	
	public void StartAnim() {
		
		isAnim = true;
		fAngle = 0;
		

		iDirect = 0;
		

	}
	
	void SfxPlay() {

			GameObject pGo = GameObject.FindGameObjectWithTag("Game");
			CGame pGame = pGo.GetComponent<CGame>();

			if(pGame.GetSoundActive()) {
				
				if(GetComponent<AudioSource>().isPlaying == false) {
					
		
					GetComponent<AudioSource>().clip = click;
		        	GetComponent<AudioSource>().Play();
					
				}

		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(isAnim == false){
			
			if(Input.GetMouseButtonUp(0))
				CheckMenu(Input.mousePosition);
			
		} else {
			
			switch(iDirect){
				
			case 0: // otw
				
				fAngle += fSpeed * Time.deltaTime;
				
			AnimLevelIcon(fAngle);
				
				isAnim = false;
					
					
				for(int i = 0; i < pMenuItem.Length; i++)	{
						
					
					// Button i starts i*fAngleSteep degrees after the first. Its x offset from
					// rest is fPosX*(1 - sin), so 26 at 0 degrees and 0 at 90.
					float fAnimAngle = fAngle-i*fAngleSteep;
					
					
					
					if(fAnimAngle >= 0 && fAnimAngle <= 90) {
						
						// The animation continues while any button's angle is still between 0 and
						// 90.
						isAnim = true;
						
						float fSin = (float)System.Math.Sin(DegToRad(fAnimAngle));
						
						Vector3 pos = pMenuItem[i].transform.localPosition;
						pos.x = pMenuItemStartX[i]+fPosX-fPosX*fSin; 
						
						pMenuItem[i].transform.localPosition = pos;	
						
						
					} else if(fAnimAngle < 0) {
						
						// Buttons whose start has not arrived are held fully off to the side.
						Vector3 pos = pMenuItem[i].transform.localPosition;
						
						pos.x = pMenuItemStartX[i]+fPosX; 
						
						pMenuItem[i].transform.localPosition = pos;	
						
					}
				}
				
				if(isAnim == false) {
					
					// When all buttons are past 90, they snap exactly to their resting x.
					fAngle = 90;
					
					
					isAnim = false;
						
						
					for(int i = 0; i < pMenuItem.Length; i++)	{
						
					Vector3 pos = pMenuItem[i].transform.localPosition;
					
					pos.x = pMenuItemStartX[i]; 
					
					pMenuItem[i].transform.localPosition = pos;				
					}
				
				}
				
				break;
				
				
			case 1: // do
				
				fAngle -= fSpeed * Time.deltaTime;
				
			AnimLevelIcon(fAngle);
				
				isAnim = false;

			for(int i = 0; i < pMenuItem.Length; i++)
				{
					
					// The stagger is reversed here, so the last button leaves first and the first
					// button, offset by (Length-1)*fAngleSteep, leaves last.
					float fAnimAngle = fAngle+(pMenuItem.Length-i-1)*fAngleSteep;

					
					
					if(fAnimAngle >= 0 && fAnimAngle <= 90) {
						
						isAnim = true;
						
						float fSin = (float)System.Math.Sin(DegToRad(fAnimAngle));
						
						Vector3 pos = pMenuItem[i].transform.localPosition;
						pos.x = pMenuItemStartX[i]+fPosX-fPosX*fSin; 
						
						pMenuItem[i].transform.localPosition = pos;
						
					}
				}
				
				if(isAnim == false) {
					
					fAngle = 0;
					
					
					isAnim = false;
					
				// When every button angle has dropped below 0, the pending command runs.
				executeCMD();	
				}
				
				break;
			}
			
			
		}

		
	}

	public void Show() {

		// A show request during an animation does not restart it, but the game state is still set
		// to 0 below.
		if (!isAnim) {

						isAnim = true;
						fAngle = 0;
						
						iDirect = 0;
						iActualCMD = -1;
						
						GameObject pLevelIcons = GameObject.FindGameObjectWithTag("LevelIcons");
						Vector3 pPos = pLevelIcons.transform.localPosition;
						// The strip starts hidden and is redrawn, so its states are current before
						// it slides in.
						pPos.y = fLeveIconsEndY;
						
						pLevelIcons.transform.localPosition = pPos;

						pLevelIcons.GetComponent<CLevelIcons>().Redraw();

						pGame.GetComponent<CGame>().ShowAds();

		}

		pGame.GetComponent<CGame>().SetState(0);
		
	}
	
	private void executeCMD() {
		
		switch(iActualCMD) {
			
		case 0:
			pGame.GetComponent<CGame>().Play();
			pGame.GetComponent<CGame>().ShowAds();

			break;
			
		case 1:
			pGame.GetComponent<CGame>().Play();
			pGame.GetComponent<CGame>().ShowAds();
			break;
		}
		
		iActualCMD = -1;
		
		isAnim = false;
		
		
	}
	
	public void SetMsxButton() {
		
		GameObject pGo = GameObject.FindGameObjectWithTag("Game");
		CGame pGame = pGo.GetComponent<CGame>();
		
		if(pGame.GetSoundActive()) {
			
			// Sprite 0 is shown when sound is on, sprite 1 when it is off.
			pMenuItem[BUTTON_MSX].GetComponent<SpriteRenderer>().sprite = pSoundSprite[0];
			
		} else {
			
			pMenuItem[BUTTON_MSX].GetComponent<SpriteRenderer>().sprite = pSoundSprite[1];
			
		}
	}
	

	private void CheckMenu(Vector3 touchPosition){
		
	
		Vector3 v3Pos = cam.ScreenToWorldPoint(touchPosition);
		Vector2 touchPos = new Vector2(v3Pos.x, v3Pos.y);
		for(int iIndex = 0; iIndex < pMenuItemCollider.Length; iIndex++){
			
			// Each branch compares the single collider found at the tap point with one button's
			// collider; a hit handles one button and leaves the loop.
			if(pMenuItemCollider[BUTTON_PLAY] == Physics2D.OverlapPoint(touchPos)) {
				
				SfxPlay();
				
				isAnim = true;
				fAngle = 90;
				
				// Closing starts at 90 degrees with command 1, which executeCMD runs after the
				// buttons have left.
				iDirect = 1;

				iActualCMD = 1;
				
				break;
				
			} else if(pMenuItemCollider[BUTTON_MSX] == Physics2D.OverlapPoint(touchPos)) {

				SfxPlay();

				GameObject pGo = GameObject.FindGameObjectWithTag("Game");
				// Music is toggled first, so SetMsxButton reads the new sound state.
				pGo.GetComponent<CGame>().StopMsx();
				SetMsxButton();

				
				break;
				
			} else if(pMenuItemCollider[BUTTON_MG] == Physics2D.OverlapPoint(touchPos)) {

				SfxPlay();
				
				pGame.GetComponent<CGame>().ShowGameInShop();
				pGame.GetComponent<CGame>().ShowMoreGames();
				
				break;
				
			} else if(pMenuItemCollider[BUTTON_ICO1] == Physics2D.OverlapPoint(touchPos))
			{
				
				SfxPlay();
				
				// The two icon buttons each open a fixed external page.
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.puzzle2");

				break;
			}
			if(pMenuItemCollider[BUTTON_ICO2] == Physics2D.OverlapPoint(touchPos))
			{

				SfxPlay();

				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.puzzle3");

				break;

			}
			
		}
		
	}
}
