/*
 * Runs the app's top-level flow. Start sizes the orthographic camera to the screen's aspect ratio,
 * fills the level buffer with defaults, loads level progress and then settings from two small
 * binary files under the persistent data path, and starts the music. Update plays the splash fade
 * each frame until it ends; at that point the menu, board and ads are set up. On Android, Update
 * also maps Escape to quit or back-to-menu depending on iState. Most setters write their file
 * straight away, so progress lives both in the byte buffers and on disk.
 */
using System.IO;
using UnityEngine;

public class CGame : MonoBehaviour
{
	/// <summary>
	/// Selects the alternative store build: it changes the rating link opened by RateAndroid and
	/// enables ShowGameInShop.
	/// </summary>
	public bool isAmazon = false;
	/// <summary>
	/// Set by InitCB; ShowAds and ShowMoreGames do nothing until it is true.
	/// </summary>
	private bool isAdsInit;
	public Camera cam;
	private static int STATE_MAIN_MENU = 0;
	/// <summary>
	/// Current screen: 0 is the main menu and 2 is in game. Update's Escape handler switches on
	/// these raw numbers and has an empty case for 1.
	/// </summary>
	private int iState;
	public GameObject pRate;
	public AudioClip mainClip;
	/// <summary>
	/// Offsets 0, 1 and 6 of settingsData hold the sound, rated and tutorial-done flags, each
	/// stored as 0 or 1.
	/// </summary>
	private static int SETTINGS_SOUND_SWITCH = 0;
	public bool setCam;
	public bool isAds = true;
	public GameObject pMainMenu;
	public GameObject pInGame;
	public GameObject pSplash;
	public GameObject pGameSystem;
	public GameObject pFader;
	private float fFaderTime;
	private bool isRating;
	private bool isTutorial = true;
	private int iHScore;
	/// <summary>
	/// Progress buffer written to the level file. Bytes 0 and 1 hold the current level ID as low
	/// and high bytes, and bytes 2 and 3 are written as zero. Byte levelID + 3 holds that level's
	/// stars, where 0xff means not yet played.
	/// </summary>
	private byte[] pLevelData;
	private byte[] levelData;
	private byte[] settingsData;
	private string settingsName = "/amt1s.dat";
	private string levelName = "/amtd1l.dat";
	/// <summary>
	/// Start overwrites this with MAX_LEVELS + 4, so this value only stands until then.
	/// </summary>
	private int LEVEL_DATA_SIZE = 100;
	public int MAX_LEVELS = 100;
	private bool isKey;
	private float fSplashAlpha = 1.0f;
	private int iSplashState;
	private bool isSplash = true;
	/// <summary>
	/// Counts down on each Rate call; the rating prompt appears once it reaches zero.
	/// </summary>
	private int iRateCount = 3;
	private int iActualLevelID = 1;
	private bool isSound = true;
	private static int STATE_IN_GAME = 2;
	private static int SETTINGS_DATA_SIZE = 10;
	private static int SETTINGS_RATE = 1;
	private static int SETTINGS_SCORE = 2;
	private static int SETTINGS_TUTORIAL = 6;
	public string RateDiscription = "If you enjoy playing Big Black Dot, would you mind taking a moment to rate it? Thanks for your support!";

	public string RateTitle = "Rate Big Black Dot";

	public string RateIOSUrl = "https://itunes.apple.com/us/app/big-black-dot/id865163926?l=pl&ls=1&mt=8";

	public string RateAndroidUrl = "https://play.google.com/store/apps/details?id=com.elriren.bbd";

	public string RateAmazonUrl =
		"http://www.amazon.com/gp/mas/dl/android?p=com.elriren.pipiepuzzle";

	public bool GetSoundActive ()
	{
		return isSound;
	}

	public void SetState (int state)
	{
		iState = state;
	}

	public int GetHScore ()
	{
		return iHScore;
	}

	public bool GetTutorialFlag ()
	{
		return isTutorial;
	}

	/// <summary>
	/// Saves at once. The file stores the inverse, so 1 means the tutorial has been done.
	/// </summary>
	public void SetTutorialFlag (bool flag)
	{
		isTutorial = flag;
		SaveSettings ();
	}

	public void InitADMob()
	{
		Debug.Log("admob banner");
		// Creates a bottom banner of standard size and requests one ad. The banner reference is
		// local to this method.
		GoogleMobileAds.Api.BannerView banner = new GoogleMobileAds.Api.BannerView("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Bottom);
		GoogleMobileAds.Api.AdRequest request =	new GoogleMobileAds.Api.AdRequest.Builder().Build();
		
		banner.LoadAd(request);

	}

	/// <summary>
	/// Runs only when isAds is set: it initialises the ad component on the tagged object, marks ads
	/// ready and shows the first ad.
	/// </summary>
	public void InitCB()
	{
		if(isAds){
			Debug.Log("init cb");
			GameObject chartBoost = GameObject.FindGameObjectWithTag("Chartboost");
			chartBoost.GetComponent<CChartboost>().Init();
			isAdsInit = true;
			ShowAds();
		}
	}

	public void ShowAds()
	{
		Debug.Log("show ads");
		if(isAds && isAdsInit){
			Debug.Log("Show Ads");
			GameObject chartBoost = GameObject.FindGameObjectWithTag("Chartboost");
			chartBoost.GetComponent<CChartboost>().ShowAds();
		}
	}

	public void ShowMoreGames()
	{
		if(isAds && isAdsInit){
			GameObject chartBoost = GameObject.FindGameObjectWithTag("Chartboost");
			chartBoost.GetComponent<CChartboost>().ShowMoreGames();
		}
	}

	/// <summary>
	/// Opens the shop page only when isAmazon is set; otherwise it does nothing.
	/// </summary>
	public void ShowGameInShop()
	{
		if(isAmazon)
			Application.OpenURL("http://www.amazon.com/gp/product/B00J3AW23G");
		
	}

	/// <summary>
	/// Called once from Splash when the fader becomes opaque. It activates the in-game and menu
	/// objects, prepares the menu's music button and level icons, puts the board on the saved
	/// level, enters the main-menu state and starts both ad paths.
	/// </summary>
	private void InitGameSystem ()
	{
		pInGame.SetActive (true);
		pMainMenu.SetActive (true);
		pMainMenu.GetComponent<CMenu> ().StartAnim ();

		GameObject gMainMenu = GameObject.FindGameObjectWithTag ("MainMenu");
		gMainMenu.GetComponent<CMenu> ().SetMsxButton ();
		gMainMenu.GetComponent<CMenu> ().InitLevelsIcon (MAX_LEVELS);
		GameObject gBoard = GameObject.FindGameObjectWithTag ("Board");
		gBoard.GetComponent<CBoard> ().SetLevel (iActualLevelID);
		SetState (STATE_MAIN_MENU);
		
		
		InitCB();
		InitADMob();
	}

	public void SetHScore (int hscore)
	{
		iHScore = hscore;
		SaveSettings ();
	}

	private void Start ()
	{
		Application.targetFrameRate = 60;
		
		SetCamera ();
		// One star byte per level plus the 4-byte header, so 100 levels give 104 bytes.
		LEVEL_DATA_SIZE = MAX_LEVELS + 4;
		pLevelData = new byte[LEVEL_DATA_SIZE];
		
		// make default data
		for (int i = 0; i < 4; i++)
			pLevelData [i] = 0;
		// Marks every level as unplayed until a saved file replaces the buffer.
		for (int i = 4; i < LEVEL_DATA_SIZE; i++)
			pLevelData [i] = 0xff;
		
		iActualLevelID = 1;
		LoadLevelData ();
		// Settings load after level data, and when no settings file exists yet, LoadSettings
		// resets iActualLevelID to 1.
		LoadSettings ();
		
		// Comes after LoadSettings because PlayMsx checks the loaded sound flag.
		PlayMsx ();
	}

	private void OnApplicationPause (bool pauseStatus)
	{
	}

	/// <summary>
	/// Chooses the orthographic size from width / height. Below 0.58 (e.g. 1080x1920 gives 0.5625)
	/// the size is 11.36. Below 0.68 (e.g. 640x960 gives 0.667) it is 10.9, with the camera at y
	/// 0.5. Wider screens use 10.24 with y 0.9.
	/// </summary>
	private void SetCamera ()
	{	
		float camScale = 9.6f;
		float height = Screen.height;
		float width = Screen.width;
		float ratio = width / height;
		Vector3 posNew = cam.transform.localPosition;
		
		if (ratio < 0.58f) {
			camScale = 11.36f;
		} else if (ratio < 0.68f) {
			camScale = 9.6f + 1.0f + 0.3f;
			posNew.y = 0.5f;
		} else {
			camScale = 9.6f + 0.64f;
			posNew.y = 0.9f;
		}
		
		
		
		cam.orthographic = true;
		cam.orthographicSize = camScale;
		cam.transform.localPosition = posNew;
		
		// The splash takes the camera's y but is centred horizontally at depth 0.
		posNew.z = 0.0f;
		posNew.x = 0.0f;
		pSplash.transform.localPosition = posNew;
	}

	public void PlayMsx ()
	{
		if (isSound == true) {
			GetComponent<AudioSource>().clip = mainClip;
			GetComponent<AudioSource>().Play ();
		}
	}

	/// <summary>
	/// Works as a toggle. When sound is on it pauses the music and turns sound off; otherwise it
	/// turns sound on and calls PlayMsx. Either way the flag is then saved.
	/// </summary>
	public void StopMsx ()
	{
		if (isSound == true) {
			GetComponent<AudioSource>().clip = mainClip;
			GetComponent<AudioSource>().Pause ();
			
			isSound = false;
		} else {
			isSound = true;
			PlayMsx ();
		}
		
		SaveSettings ();
	}

	/// <summary>
	/// Handles the rating prompt's answer. 0 restarts the countdown at three. 1 records that the
	/// app was rated, saves, and opens the store page for the current build. Any other value does
	/// nothing.
	/// </summary>
	public void RateAndroid (int state)
	{	
		switch (state) {
			case 0:
				iRateCount = 3;
				break;
			
			case 1:
				isRating = true;
			
				SaveSettings ();
				if(isAmazon == false)
					Application.OpenURL(RateAndroidUrl);
				else
					Application.OpenURL (RateAmazonUrl);
	       
				break;
		}
	}

	/// <summary>
	/// Restarts the countdown only while the app has not been rated.
	/// </summary>
	public void ResetRating ()
	{
		if (isRating == false)
			iRateCount = 3;
	}

	/// <summary>
	/// Starting from three, the third call shows the prompt. Later calls keep showing it, because
	/// the count stays at or below zero until it is reset.
	/// </summary>
	public void Rate ()
	{
		if (isRating == false) {
			Debug.Log ("iRateCount = " + iRateCount);
		
			--iRateCount;
			if (iRateCount <= 0) {
				pRate.SetActive (true);
				pRate.GetComponent<CRate> ().Show ();
			}
		}
	}

	/// <summary>
	/// A four-step fade driven by Update. Step 0 lowers the fader alpha from 1 to 0 over about a
	/// second. Step 1 waits until two seconds have passed since the splash began. Step 2 fades back
	/// to opaque, then builds the game and hides the splash. Step 3 fades out again, turns the
	/// fader off and ends the splash.
	/// </summary>
	private void Splash ()
	{	
		
		Color color = pFader.gameObject.GetComponent<SpriteRenderer> ().color;
		fFaderTime += Time.deltaTime;
		
		switch (iSplashState) {
			
			case 0x0:
				fSplashAlpha -= Time.deltaTime;
				if (fSplashAlpha <= 0.0f) {
					fSplashAlpha = 0.0f;
					iSplashState = 0x1;
				}
				
				color.a = fSplashAlpha;
				pFader.gameObject.GetComponent<SpriteRenderer> ().color = color;
				break;
			
			// wait
			case 0x1:
				if (fFaderTime >= 2.0f)
					iSplashState = 0x2;
				break;
			
			case 0x2:
				fSplashAlpha += Time.deltaTime;
				
				if (fSplashAlpha >= 1.0f) {
					pGameSystem.SetActive (true);
					InitGameSystem ();
					
					fFaderTime = 1.0f;		
					
					fSplashAlpha = 1.0f;
					iSplashState = 0x3;
					pSplash.SetActive (false);
				}
				
				
				color.a = fSplashAlpha;
				pFader.gameObject.GetComponent<SpriteRenderer> ().color = color;
				break;
			
			case 0x3:
				fSplashAlpha -= Time.deltaTime;
				if (fSplashAlpha <= 0.0f) {
					fSplashAlpha = 0.0f;
					iSplashState = 4;
					pFader.SetActive (false);
					isSplash = false;
				} else {
					color.a = fSplashAlpha;
					pFader.gameObject.GetComponent<SpriteRenderer> ().color = color;
					
				}
				break;
		}
	}

	private void Update ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			// isKey makes each Escape press act once: it is set on the first frame the key is held
			// and cleared only after the key is released.
			if (Input.GetKey (KeyCode.Escape)) {
				if(isKey == false)
				{
					isKey = true;
					switch (iState) {
						case 0:
							Application.Quit ();
							break;
						
						case 1:
							break;

						// In game, Escape returns the board to the menu and sets the menu state,
						// so a second press quits.
						case 2:
							GameObject gBoard = GameObject.FindGameObjectWithTag ("Board");
							gBoard.GetComponent<CBoard> ().BackToMain ();
							SetState (STATE_MAIN_MENU);
							break;
					}

				}
			} else {
				isKey = false;
			}
		}
		
		
		if (isSplash == true) {
			
			Splash ();
		}
	}

	/// <summary>
	/// Saves at once; SaveLevelData writes the ID into the file header.
	/// </summary>
	public void SetActualLevelID (int levelID)
	{
		iActualLevelID = levelID;
		SaveLevelData ();
	}

	public int GetActualLevelID ()
	{
		return iActualLevelID;
	}

	public int GetMaxLevel ()
	{
		return MAX_LEVELS;
	}

	/// <summary>
	/// Sums the star bytes of all levels, counting only values 1 to 3, so 0 and the 0xff marker add
	/// nothing. The sum is saved as the high score; e.g. levels with 3, 2 and unplayed give 5.
	/// </summary>
	public void GetAllStars ()
	{
		int hscore = 0;
		
		for (int i = 0; i < MAX_LEVELS; i++) {
			if (pLevelData [i + 4] > 0 && pLevelData [i + 4] <= 3) {
				hscore += pLevelData [i + 4];
			}
		}
		
		SetHScore (hscore);
	}

	public int GetStars (int levelID)
	{
		// Level IDs start at 1, so level 1 reads byte 4; the 0xff marker is returned as -1.
		int stars = pLevelData [levelID + 3];
		if (stars == 0xff)
			stars = -1;
		return stars;
	}

	public void SetStars (int levelID, int stars)
	{
		// The -1 "unplayed" value is 0xff in the file and never replaces saved stars; the saved
		// value is only raised, so a worse result never replaces a better one.
		if (stars == -1)
			stars = 0xff;
		
		int starsOfLevel = pLevelData [levelID + 3];
		if (starsOfLevel == 0xff)
			starsOfLevel = -1;
		
		// For example, a saved 2 and a new 3 stores 3, and an unplayed level with a new 0 stores
		// 0.
		if (stars != 0xff && stars > starsOfLevel)
			pLevelData [levelID + 3] = (byte)stars;
		
		SaveLevelData ();
	}

	/// <summary>
	/// Unlike Play, this neither saves settings nor starts a new board game; it only swaps the
	/// screens back.
	/// </summary>
	public void Resume ()
	{
		pMainMenu.SetActive (false);
		pInGame.SetActive (true);
		pInGame.GetComponent<CInGame> ().Resume ();
		
		SetState (STATE_IN_GAME);
	}

	public void Play ()
	{
		SaveSettings ();
		SetState (STATE_IN_GAME);
		pMainMenu.SetActive (false);
		pInGame.SetActive (true);
		pInGame.GetComponent<CInGame> ().Play ();
	}

	private string GetSettingsPath ()
	{
		string path = Application.persistentDataPath;
		path += settingsName;
		return path;
	}

	private string GetLevelPath ()
	{
		string path = Application.persistentDataPath;
		path += levelName;
		return path;
	}

	/// <summary>
	/// With no file, it creates one and writes the default buffer. Otherwise it copies the file
	/// over the buffer, growing the buffer if the file is longer; a shorter file leaves the
	/// remaining defaults in place. It then rebuilds the level ID from bytes 0 and 1 (e.g. 0x2C,
	/// 0x01 gives 300) and writes the buffer back.
	/// </summary>
	public void LoadLevelData ()
	{
		if (File.Exists (GetLevelPath ()) == false) {
			using (FileStream fs = File.Create(GetLevelPath ())) {
			}
			
			SaveLevelData ();
		} else {
			levelData = File.ReadAllBytes (GetLevelPath ());
			if (levelData.Length > pLevelData.Length)
				pLevelData = new byte[levelData.Length];
			
			for (int i = 0; i < levelData.Length; i++) {
				pLevelData [i] = levelData [i];
			}
			int low = pLevelData [0];
			int hight = pLevelData [1];
			iActualLevelID = low + hight * 256;
			
			SaveLevelData ();
		}
	}

	public void SaveLevelData ()
	{
		// get low
		int low = 0;
		
		// get hight
		int hight = 0;
		// Splits the ID into base-256 bytes: 300 gives high 1 and low 44.
		hight = iActualLevelID / 256;
		low = iActualLevelID - hight * 256;
		
		// set new data
		pLevelData [0] = (byte)low;
		pLevelData [1] = (byte)hight;
		pLevelData [2] = 0x00;
		pLevelData [3] = 0x00;
		
		File.WriteAllBytes (GetLevelPath (), pLevelData);
	}

	/// <summary>
	/// Starts from a zeroed buffer. With no file, it sets the defaults and writes them. Otherwise
	/// it reads the flags, treating any value other than 1 as off, or for the tutorial byte, as not
	/// done.
	/// </summary>
	public void LoadSettings ()
	{
		settingsData = new byte[SETTINGS_DATA_SIZE];
		
		for (int i = 0; i < settingsData.Length; i++)
			settingsData [i] = 0;
		if (File.Exists (GetSettingsPath ()) == false) {
			using (FileStream fs = File.Create(GetSettingsPath ())) {
			}
			
			iActualLevelID = 1;
			isSound = true;
			isRating = false;
			iHScore = 0;
			SaveSettings ();
		} else {
			settingsData = File.ReadAllBytes (GetSettingsPath ());
			
			if (settingsData [SETTINGS_SOUND_SWITCH] == 1)
				isSound = true;
			else
				isSound = false;
			
			if (settingsData [SETTINGS_RATE] == 1)
				isRating = true;
			else
				isRating = false;
			
			if(settingsData [SETTINGS_TUTORIAL] == 1)
				isTutorial = false;
			else
				isTutorial = true;
		}
	}

	/// <summary>
	/// Needs settingsData to exist, which LoadSettings provides. Only the three flag bytes are
	/// rewritten, so the other bytes keep what was loaded.
	/// </summary>
	public void SaveSettings ()
	{
		if (isSound == true)
			settingsData [SETTINGS_SOUND_SWITCH] = 1;
		else
			settingsData [SETTINGS_SOUND_SWITCH] = 0;
		
		if (isRating == true)
			settingsData [SETTINGS_RATE] = 1;
		else
			settingsData [SETTINGS_RATE] = 0;
		
		if (isTutorial == false)
			settingsData [SETTINGS_TUTORIAL] = 1;
		else
			settingsData [SETTINGS_TUTORIAL] = 0;
		
		File.WriteAllBytes (GetSettingsPath (), settingsData);
	}
}
