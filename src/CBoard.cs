/*
 * Runs a tile-placement puzzle board. LoadLevel reads a map from XML, builds a grid of CLogicItem
 * cells from the pattern objects, and spawns draggable tiles together with their shadows and
 * hints. Each frame, Update either advances a sine-eased slide animation or, when not paused, runs
 * Game. Game picks the nearest touched tile, drags it, and on release snaps it to the grid through
 * Drop and CheckBoard, which record the tile's ID in the cells it covers. When every square cell
 * is filled, the board slides out and NextLevel stores the stars and loads the next map; the shape
 * masks read in Start must exist before any drop.
 */
using UnityEngine;
using System.Collections.Generic;
public class CBoard : MonoBehaviour
{
    public AudioClip[] sample;
    static int SFX_WIN = 0;
    
	/// <summary>
	/// Maps a 1-based level number to a map file number, since LoadLevelDataFromXML reads entry
	/// levelID - 1: level 1 loads map 69 and level 6 loads map 43. The table holds 100 entries.
	/// </summary>
	int[] levelOrderTab = new int[]
	{
		69,75,56,38,16,43,
		2,3,4,5,6,7,8,9,
		10,11,12,13,14,15,17,18,
		19,20,21,22,23,24,25,26,
		27,28,29,30,31,32,33,34,
		35,36,37,39,40,41,42,44,
		45,46,47,48,49,50,51,52,
		53,54,55,57,58,59,60,61,
		62,63,64,65,66,67,68,70,
		71,72,73,74,76,77,78,79,
		80,81,82,83,84,85,86,87,
		88,89,90,91,92,93,94,95,
		96,97,98,99,100,1
	};

    /// <summary>
    /// LoadLogicTab reads this many mask files, numbered from 1, and each becomes the pTilesLogic
    /// entry at index number - 1.
    /// </summary>
    public  int TILES_COUNT = 22;
    /// <summary>
    /// SetPattern remaps tile gids with these: a gid at or above secondTilesID is lowered by
    /// (secondTilesID - iSecondTilesSet), so with the defaults gid 432 becomes tileset index 124,
    /// while lower gids subtract firstTileID.
    /// </summary>
    public int iSecondTilesSet = 124;
    public int secondTilesID = 432;
    public int firstTileID = 1;
    /// <summary>
    /// In object group 0, a gid at or above firstPatternID is a pattern cell with index gid -
    /// firstPatternID, and a gid from firstFrameID up to below firstPatternID is a frame.
    /// </summary>
    public int firstPatternID = 117;
    public int firstFrameID = 84;
    public XMLLevelReader xml;
    public GameObject pHintPrefab;
    public GameObject pTilePrefab;
    public GameObject pPatternPrefab;
    public GameObject pFramePrefab;
    public GameObject pShadowsParent;
    public GameObject pTilesParent;
    public GameObject pPatternParent;
    public GameObject pHintsParent;
    
    public GameObject pHud;
    public Camera cam;
    
    /// <summary>
    /// Grid cell size in map pixels after SetPattern doubles the coordinates; scaled by 0.01 to
    /// world units, so 88 gives cells 0.88 units wide.
    /// </summary>
    public int iTileW = 88;
    public int iTileH = 88;
    /// <summary>
    /// Grid size computed by SetPattern; pLogic holds iBoardW * iBoardH cells in row-major order,
    /// with index column + row * iBoardW.
    /// </summary>
    int iBoardW;
    int iBoardH;
    public float fBoardY = 4.3f;
    
    /// <summary>
    /// World-space corner from which Drop measures a tile's top-left corner to find its grid column
    /// and row; y grows downward from it.
    /// </summary>
    float fLogicBoardX;
    float fLogicBoardY;
    
    /// <summary>
    /// Center of the pattern in world units; map positions have it subtracted so the pattern sits
    /// around x 0, with y raised by fBoardY.
    /// </summary>
    float fBoardCenterX;
    float fBoardCenterY;
    
    /// <summary>
    /// Modes for SetAnim; each one sets the direction of fAngle in Anim and which parents slide.
    /// </summary>
    static int ANIM_SHOW_BOARD = 0;
    static int ANIM_NEXT_LEVEL = 1;
    static int ANIM_BOARD_TO_LEFT = 2;
    static int ANIM_SHOW_MAIN_MENU = 3;
    
    /// <summary>
    /// One cell per grid position. iState is HARD_ITEM for cells that must stay empty and SQUARE
    /// for cells to fill; CheckBoard writes the occupying mask value and tile ID into slot 0.
    /// </summary>
    List<CLogicItem> pLogic = new List<CLogicItem>();
    
    /// <summary>
    /// pTiles and pShadow are parallel: AddTile appends to both at once, and SetPattern pairs them
    /// by index when it moves the tray.
    /// </summary>
    List<GameObject> pTiles = new List<GameObject>();
    List<GameObject> pHints = new List<GameObject>();
    List<GameObject> pShadow = new List<GameObject>();
    List<GameObject> pFrames = new List<GameObject>();
    List<GameObject> pPatterns = new List<GameObject>();
    /// <summary>
    /// Shape masks indexed by a tile's logic ID, each laid out as [width, height, then width *
    /// height cell values row by row].
    /// </summary>
    List<int[]> pTilesLogic = new List<int[]>();
    /// <summary>
    /// Update runs Anim while isAnim is set, and runs Game only when neither flag is set.
    /// </summary>
    bool isPause = false;
    bool isAnim = false;
    /// <summary>
    /// Animation progress in degrees from 0 to 90; Anim turns it into a 0..1 slide factor through
    /// sin.
    /// </summary>
    float fAngle = 0.0f;
    public float fShadowW = 7.0f;
    /// <summary>
    /// Animation mode last passed to SetAnim.
    /// </summary>
    int iDirect = 0;
    /// <summary>
    /// Index into pTiles of the tile being dragged, or -1 when none is held.
    /// </summary>
    int iSelectedTile = -1;
    public int iLevel = 1;
    /// <summary>
    /// Set while the pointer is held but no tile was hit, so Game keeps looking for a tile under
    /// the pointer on each later held frame.
    /// </summary>
    bool isMove = false;

    static int SFX_MOVE = 1;
    
    /// <summary>
    /// Cell states: FREE_ITEM marks an empty slot, HARD_ITEM a cell that CheckEndGame skips and
    /// that only accepts empty mask entries, and SQUARE a cell that must be covered.
    /// </summary>
    static int HARD_ITEM = -2;
    static int FREE_ITEM = -1;
    static int SQUARE = 1;
    
    /// <summary>
    /// Degrees per second, so a full 0-to-90 slide takes one second.
    /// </summary>
    float fSpeed = 90.0f;
    /// <summary>
    /// Vertical offset of the tile tray, chosen by SetOffsets from the screen aspect ratio.
    /// </summary>
    float fTileY = 1.0f;
    

    /// <summary>
    /// Off-screen offsets for the slides: at fAngle 0 each parent sits at its full offset, and at
    /// 90 it sits at zero.
    /// </summary>
    float fPatternStartX = 20.0f;
    float fTilesStartY = -20.0f;
    float fHudY = 15.0f;


    /// <summary>
    /// Countdown of completed levels. NextLevel calls Rate on the first three completions and
    /// ShowAds on the fourth and every one after it, because the counter stays clamped at 0.
    /// </summary>
    int iAdsTime = 4;


    void SetPause(bool state)
    {
        isPause = state;
    }
    
    /// <summary>
    /// Sets the start angle for the chosen mode: modes 0 and 2 rise from 0 to 90, and modes 1 and 3
    /// fall from 90 to 0. Only mode 3 leaves the board paused, and Anim still runs during a pause
    /// because Update checks isAnim first.
    /// </summary>
    void SetAnim(int direct)
	{
        bool pause = true; 
		iDirect = direct;
		switch(direct)
		{
            case 0: pause = false;  fAngle = 0; break; //show form funk
            case 1: pause = false; fAngle = 90; break; //form funk to new board
            case 2: pause = false;  fAngle = 0; break; //show form funk
            case 3: pause = true; fAngle = 90; break; //hide mabe; 

		}
		isAnim = true;
        SetPause(pause);
	}

    /// <summary>
    /// Loads the level but keeps it hidden and paused. Tiles and shadows are parked at fTilesStartY
    /// and the HUD at fHudY, so the mode-2 slide started by NewGame brings them into view.
    /// </summary>
    public void SetLevel(int levelID)
    {
        SetPause(true);
        iLevel = levelID;
        LoadLevel(iLevel);

        Vector3 pos = pShadowsParent.transform.localPosition;
        pos.y = fTilesStartY;
        pShadowsParent.transform.localPosition = pos;
        pTilesParent.transform.localPosition = pos;

        pos = pHud.transform.localPosition;
        pos.y = fHudY;
        pHud.transform.localPosition = pos;

        pShadowsParent.SetActive(false);
        pTilesParent.SetActive(false);

        pHud.SetActive(false);
        pHintsParent.SetActive(false);
    }

    /// <summary>
    /// Resets the HUD to 3 stars and starts the mode-2 slide; input only resumes once the slide
    /// ends, since Update prefers Anim over Game.
    /// </summary>
    public void NewGame()
    {
        pShadowsParent.SetActive(true);
        pTilesParent.SetActive(true);

        pHud.SetActive(true);
        pHintsParent.SetActive(true);        
        GameObject hudObj = GameObject.FindGameObjectWithTag("Hud");
        hudObj.GetComponent<CHud>().SetStars(3);        
        
        SetAnim(ANIM_BOARD_TO_LEFT);
        SetPause(false);
    }


    /// <summary>
    /// Plays a clip only when CGame reports sound on and the AudioSource is idle, so a sound
    /// requested during another one is dropped, not queued.
    /// </summary>
    void SfxPlay(int audioID)
    {
        GameObject game = GameObject.FindGameObjectWithTag("Game");
        if (game.GetComponent<CGame>().GetSoundActive())
        {
            if (GetComponent<AudioSource>().isPlaying == false)
            {
                GetComponent<AudioSource>().clip = sample[audioID];
                GetComponent<AudioSource>().Play();
            }
        }        
    }


    /// <summary>
    /// Per-frame input. With no tile held, a press tests for a tile, and if it misses, isMove keeps
    /// the test running on each held frame. With a tile held, the tile follows the pointer and is
    /// dropped on release. The end-of-level check runs after input on every frame.
    /// </summary>
    void Game()
    {
        
        if(iSelectedTile == -1)
        {

            if (isMove) //MOBILE
            {
                // A piece reached only in the release frame is not lifted.
                if (!Input.GetMouseButtonUp(0))
                    CheckTouch();
                // Hunting stops as soon as a tile is picked, because the dragging branch takes
                // over from the next frame.
                if (iSelectedTile == -1)
                {
                    isMove = true;
                }
                else
                {
                    isMove = false;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    isMove = false;
                }
            }
            else if (Input.GetMouseButtonDown (0)) //EDITOR
            {
                CheckTouch();
                if(iSelectedTile == -1)
                {
                    isMove = true;
                }
                else
                {
                    isMove = false;
                }
               
            }
            

           




        }
            else
        {

            // Drop reads iSelectedTile, so the index is cleared only after the drop.
            GameObject ob = pTiles[iSelectedTile];
            Vector3 wp = cam.ScreenToWorldPoint(Input.mousePosition);
            if (Input.GetMouseButtonUp(0))
            {
                //DROP
                Drop(wp);
                iSelectedTile = -1;

            }else
            {
                ob.GetComponent<CItem>().Move(wp);
            }
        }


        // Once this starts mode 1, Update runs only Anim, so neither the check nor the sound
        // repeats before NextLevel runs at the end of the slide.
        if (CheckEndGame())
        {
            SetAnim(ANIM_NEXT_LEVEL);
            SfxPlay(SFX_WIN);
        }

     
    }

    /// <summary>
    /// Starts the paused mode-3 slide and puts every tile and hint back; when the slide ends, Anim
    /// hides the board and calls ShowMainMenu.
    /// </summary>
    public void BackToMain()
    {
        print("Back to main");

        SetAnim(ANIM_SHOW_MAIN_MENU);
        Restart();
        ResetHints();

    }

    void ResetHints()
    {
        for(int a = 0; a < pHints.Count; a++)
        {
            GameObject ob = pHints[a];
            ob.GetComponent<CHints>().Reset();
        }
    }

    void ShowMainMenu()
    {
        GameObject InGameObj = GameObject.FindGameObjectWithTag("InGame");
        InGameObj.GetComponent<CInGame>().BackToMain();
    }

    void HideGui()
    {
        pTilesParent.SetActive(false);
        pHud.SetActive(false);
        pHintsParent.SetActive(false);
    }

    /// <summary>
    /// Moves fAngle by fSpeed * deltaTime toward its target and clamps it, then eases the parents
    /// with p = sin(fAngle). For example, with fPatternStartX 20 and fAngle 30, p is 0.5 and the
    /// pattern sits at x 10.
    /// </summary>
    void Anim()
    {
        
        switch (iDirect)
        {
            case 0:
                {
                    fAngle += fSpeed * Time.deltaTime;
                    if (fAngle >= 90)
                    {
                        fAngle = 90;
                        isAnim = false;
                    }
                }
                break;

            case 1:
                {
                    fAngle -= fSpeed * Time.deltaTime;
                    if (fAngle <= 0)
                    {
                        fAngle = 0;
                        isAnim = false;
                        NextLevel();
                    }
                }
                break;


            case 2:
                {
                    fAngle += fSpeed * Time.deltaTime;
                    if (fAngle >= 90)
                    {
                        fAngle = 90;
                        isAnim = false;
                    }
                }
                break;

            case 3:
                {
                    fAngle -= fSpeed * Time.deltaTime;
                    if (fAngle <= 0)
                    {
                        fAngle = 0;
                        isAnim = false;
                        HideGui();
                        ShowMainMenu();
                    }
                }
                break;

        }
        float p = (float)System.Math.Sin(DegToRad(fAngle));
        //pPatternParent
        Vector3 pos = gameObject.transform.localPosition;

        // Modes 0 and 1 slide the pattern and hints sideways, using this object's own local y and
        // z with only x replaced; in mode 1 the tiles travel sideways with them.
        if (iDirect < 2)
        { 

            pos.x = fPatternStartX - (fPatternStartX * p);
            pPatternParent.transform.localPosition = pos;
            pHintsParent.transform.localPosition = pos;

            if (iDirect == 1)
            {
                pTilesParent.transform.localPosition = pos;
            }

        }

        // Shadows always slide vertically; tiles do too, except in mode 1, and the HUD moves only
        // in modes 2 and 3.
        pos = pShadowsParent.transform.localPosition;
        pos.y = fTilesStartY - (fTilesStartY * p);
        pShadowsParent.transform.localPosition = pos;

        if(iDirect != 1)
        {
            pTilesParent.transform.localPosition = pos;
        }

        if(iDirect >=2)
        {
            pos = pHud.transform.localPosition;
            pos.y = fHudY - (fHudY * p);
            pHud.transform.localPosition = pos;

        }



    }




    /// <summary>
    /// Uses pi to five digits, so 90 degrees gives about 1.5708 radians and a sin of about 1.
    /// </summary>
    float DegToRad(float deg)
    {
        float pi = 3.14159f;
        return (pi / 180.0f) * deg;
    }


    
    /// <summary>
    /// Frees every cell slot that holds tileID, so a tile that is picked up or rejected leaves no
    /// occupancy behind.
    /// </summary>
    void RemoveTileFromBoard(int tileID)
    {
        for (int a = 0; a < iBoardW * iBoardH; a++)
        {
            CLogicItem item = pLogic[a];
            if (item.pTilesID[0] == tileID)
            {
                item.pSlots[0] = FREE_ITEM;
                item.pTilesID[0] = FREE_ITEM;
            }

            if (item.pTilesID[1] == tileID)
            {
                item.pSlots[1] = FREE_ITEM;
                item.pTilesID[1] = FREE_ITEM;
            }
        }
    }

    /// <summary>
    /// The level is complete when every SQUARE cell has SQUARE in slot 0. HARD_ITEM cells are
    /// skipped, the scan stops at the first uncovered cell, and an empty grid counts as complete.
    /// </summary>
    bool CheckEndGame()
    {
        bool isEnd = true;
        for (int a = 0; a < pLogic.Count; a++)
        {
            CLogicItem item = pLogic[a];
            switch(item.iState)
            {
                case -2: break; // to nie sie liczy

                case 1:
                    {
                        if(item.pSlots[0] != item.iState)
                        {
                            isEnd = false;
                        }
                    }
                    break;


            }
            if(!isEnd)
            {
                break;
            }
        }


        return isEnd;
    }
    /// <summary>
    /// Uses the first hint whose use flag is clear, at most one per call, and does nothing once all
    /// hints are used.
    /// </summary>
    public void UseHint()
    {
        for(int a = 0; a < pHints.Count; a++)
        {
            GameObject ob = pHints[a];
            if(!ob.GetComponent<CHints>().GetUseFlag())
            {
                ob.GetComponent<CHints>().Use();
                break;
            }
        }
    }

    /// <summary>
    /// Clears both slots of every grid cell, sends every tile back through CItem.Drop, and leaves
    /// nothing selected.
    /// </summary>
    public void Restart()
    {
        for (int a = 0; a < iBoardW * iBoardH; a++)
        {
            CLogicItem item = pLogic[a];
            item.pSlots[0] = FREE_ITEM;
            item.pSlots[1] = FREE_ITEM;
            item.pTilesID[0] = FREE_ITEM;
            item.pTilesID[1] = FREE_ITEM;
        }

        for (int a = 0; a < pTiles.Count; a++)
        {
            GameObject ob = pTiles[a];
            ob.GetComponent<CItem>().Drop();
        }

        iSelectedTile = -1;
    }


    /// <summary>
    /// Runs when the mode-1 slide ends. It shows an ad or the rate prompt, saves the HUD star count
    /// for the finished level, and moves to the next level. It then reloads the board with its
    /// parents disabled, parks the pattern and hints at x fPatternStartX and the tiles and shadows
    /// at y 20, and starts the mode-0 slide.
    /// </summary>
    void NextLevel()
    {
        GameObject gameObj = GameObject.FindGameObjectWithTag("Game");

        iAdsTime--;
        if (iAdsTime <= 0)
        {
            iAdsTime = 0;

            
            gameObj.GetComponent<CGame>().ShowAds();
        }
        else
        {
            gameObj.GetComponent<CGame>().Rate();
        }
        

        int stars = pHud.GetComponent<CHud>().GetStars();

        gameObj.GetComponent<CGame>().SetStars(iLevel, stars);
        gameObj.GetComponent<CGame>().GetAllStars();

        // Wraps around: if CGame's maximum is 100, finishing level 100 moves to level 1.
        iLevel++;
        if(iLevel > gameObj.GetComponent<CGame>().GetMaxLevel())
        {
            iLevel = 1;
        }

        
        gameObj.GetComponent<CGame>().SetActualLevelID(iLevel);

        Vector3 pos = new Vector3(0, 0, 0);
        pPatternParent.transform.localPosition = pos;
        pTilesParent.transform.localPosition = pos;
        pShadowsParent.transform.localPosition = pos;
        pHintsParent.transform.localPosition = pos;

        pTilesParent.SetActive(false);
        pShadowsParent.SetActive(false);
        pPatternParent.SetActive(false);
        pHintsParent.SetActive(false);
        

        LoadLevel(iLevel);
                
        pos = new Vector3(fPatternStartX, 0, 0);
        pPatternParent.transform.localPosition = pos;
        pHintsParent.transform.localPosition = pos;

        pos = new Vector3(0, 20, 0);
        pTilesParent.transform.localPosition = pos;
        pShadowsParent.transform.localPosition = pos;

        pTilesParent.SetActive(true);
        pShadowsParent.SetActive(true);
        pPatternParent.SetActive(true);
        pHintsParent.SetActive(true);

        GameObject hudObj = GameObject.FindGameObjectWithTag("Hud");
        hudObj.GetComponent<CHud>().SetStars(3);

        SetPause(false);
        SetAnim(ANIM_SHOW_BOARD);


        SfxPlay(SFX_MOVE);





    }





    /// <summary>
    /// Lays the mask of logicID with its top-left corner on cell (bx, by) and claims each cell
    /// where the mask is 1 by writing SQUARE and tileID into slot 0. Placement fails when a nonzero
    /// mask entry lies on a HARD_ITEM cell, a 1 lies on a taken slot, or any other mask value lies
    /// on a SQUARE cell. The caller must keep the mask inside the grid, as Drop does.
    /// </summary>
    bool CheckBoard(int logicID, int tileID, int bx, int by)
    {
        bool isValid = true;

        int[] pTab = pTilesLogic[logicID];

        int w = pTab[0];
        int h = pTab[1];


        for(int a = 0; a < h; a++)
        {
            for(int b = 0; b < w; b++)
            {
                // Row-major index: with iBoardW 5, bx 1 and by 2, the cell at a = 0, b = 1 is 2 +
                // 10 = 12.
                CLogicItem item = pLogic[((bx + b) + ((by + a) * iBoardW))];
                int biState = item.iState;
                int piState = pTab[2 + b + (a * w)];

                switch (biState)
                {
                    case -2:
                        {
                            //ignore
                            if (piState != 0)
                            {
                                isValid = false;
                            }
                        }
                        break;

                    case 1:
                        {
                            switch (piState)
                            {
                                case 0://nic nie ma
                                    {
                                        
                                    }
                                    break;

                                case 1: //kwadrat
                                    {
                                        if (item.pSlots[0] == FREE_ITEM)
                                        {
                                            item.pSlots[0] = piState;
                                            item.pTilesID[0] = tileID;
                                        }
                                        else
                                        {
                                            isValid = false;
                                        }
                                    }
                                    break;

                                default:
                                    {
                                        isValid = false;
                                    }
                                    break;
                            }
                        }
                        break;
                }

                // This break only leaves the column loop, so later rows still process their first
                // cell; any cells claimed by then are released by RemoveTileFromBoard below.
                if(!isValid)
                {
                    break;
                }


            }
        }

        if (!isValid)
        {
            RemoveTileFromBoard(tileID);
        }


        return isValid;
    }

    /// <summary>
    /// Turns the held tile's top-left corner into a grid column and row, then, if the whole mask
    /// fits inside the grid, snaps the tile to that cell and tries CheckBoard. A tile that does not
    /// fit, or whose placement fails, goes back through CItem.Drop.
    /// </summary>
    public void Drop(Vector3 wp)
    {
        GameObject ob = pTiles[iSelectedTile];
        int logicID = ob.GetComponent<CItem>().GetLogicID();
        int[] pTab = pTilesLogic[logicID];

        Vector3 tp = ob.GetComponent<CItem>().GetPosition();
        Vector3 ts = ob.GetComponent<CItem>().GetSize();


        // Distances are divided by the cell size in world units: with iTileW 88, a corner 1.32
        // units right of fLogicBoardX gives x 1.5 and column 1. The int cast truncates toward
        // zero, so a value of -0.5 also gives column 0.
        float x = ((tp.x - (ts.x * 0.5f)) - fLogicBoardX) / (iTileW * 0.01f);
        float y = (fLogicBoardY - tp.y - (ts.y * 0.5f)) / (iTileH * 0.01f);

 

        int bx = (int)(x);
        int by = (int)(y);



        int ex = bx + pTab[0] - 1;
        int ey = by + pTab[1] - 1;

        // ex and ey are the last column and row the mask would cover; the mask fits only if both
        // stay below the grid size.
        if ((bx >= 0 && ex < iBoardW) && (by >= 0 && ey < iBoardH))
        {

            // Inverse of the mapping above: places the tile's center at the cell's corner plus
            // half the tile size plus half a cell.
            tp.x = (bx * (iTileW * 0.01f)) + fLogicBoardX + (ts.x * 0.5f)
                + (iTileW * 0.01f) * 0.5f;

            tp.y = (fLogicBoardY
                     - (by * (iTileH * 0.01f)) - (ts.y * 0.5f)
                     - ((iTileH * 0.01f) * 0.5f));


            ob.transform.localPosition = tp;
            if (CheckBoard(logicID, ob.GetComponent<CItem>().GetTileID(), bx, by) == true)
            {
                //ok
                ob.GetComponent<CItem>().Use();
     
            }
            else
            {
                //USUN Z BOARD 
                ob.GetComponent<CItem>().Drop();
               
            }

        }
        else
        {
            ob.GetComponent<CItem>().Drop();
        }

    }

    /// <summary>
    /// Rebuilds the board from the map, then shows the level number and its saved star count on the
    /// HUD.
    /// </summary>
    public void LoadLevel(int levelID)
    {
        LoadLevelDataFromXML(levelID);

        GameObject gameObj = GameObject.FindGameObjectWithTag("Game");
        int stars = gameObj.GetComponent<CGame>().GetStars(levelID);
        pHud.GetComponent<CHud>().SetLevelID(levelID);
        pHud.GetComponent<CHud>().SetStars(stars);
    }
    
    // Use this for initialization
    void Start()
    {

        // SetPattern reads fTileY from this when it places the tile tray.
        SetOffsets();


        LoadLogicTab();
    }

    

    /// <summary>
    /// Picks the tray offset from the width-to-height ratio: below 0.58 gives 2.5, below 0.68 gives
    /// 1.0, otherwise 1.5. A 1080 x 1920 screen gives 0.5625 and so 2.5.
    /// </summary>
    void SetOffsets()
    {

        float h = (Screen.height);
        float w = (Screen.width);

        float p = (w / h);

        if (p < 0.58f)
        {
            fTileY = 2.5f;
        }
        else
            if (p < 0.68f)
            {
                fTileY = 1.0f;
            }
            else
            {
                fTileY = 1.5f;
            }
    }

    // Update is called once per frame
    void Update()
    {

        if (isAnim)
       {
            Anim();
        }else
        {
            if (!isPause)
            {
                Game();
            }
        }
    }

    void AddHint(int sid, Vector3 pos)
    {
        GameObject ob = Instantiate(pHintPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        ob.GetComponent<CHints>().Init(pos, sid);
        ob.transform.parent = pHintsParent.transform;
        pHints.Add(ob);
    }

    /// <summary>
    /// Creates a tile and its shadow from the same prefab with the same IDs; the shadow copies the
    /// tile's local position before it is parented under pShadowsParent.
    /// </summary>
    void AddTile(int tid, int sid, Vector2 sPos, Vector2 bPos)
    {
        GameObject ob = Instantiate(pTilePrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        ob.GetComponent<CItem>().Init(tid, sid, sPos, bPos);
        ob.transform.parent = pTilesParent.transform;
        pTiles.Add(ob);


        GameObject obs = Instantiate(pTilePrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        obs.GetComponent<CItem>().InitShadow(tid, sid, sPos, bPos);
        obs.transform.localPosition = ob.transform.localPosition;
        obs.transform.parent = pShadowsParent.transform;
        pShadow.Add(obs);
    }
  


    /// <summary>
    /// Looks up the map number for the level, clears the board, loads the text asset "maps/mapa" +
    /// number, and builds it with SetPattern; level 2 loads "maps/mapa75".
    /// </summary>
    public void LoadLevelDataFromXML(int mapID)
    {
        int levelID = levelOrderTab[mapID - 1];


            ClearBoard();

            string mapname = "maps/mapa" + levelID;
            xml = Serializer.DeserializeTextAsset<XMLLevelReader>(mapname);
            SetPattern();
  

    }

    /// <summary>
    /// Destroys every spawned object and empties the grid; the shape masks in pTilesLogic are kept.
    /// </summary>
    void ClearBoard()
    {
        //Usuwanie obrazkow
        for (int a = 0; a < pTiles.Count; a++)
        {
            GameObject ob = pTiles[a];
            Destroy(ob);
        }

        pTiles.Clear();


        for (int a = 0; a < pHints.Count; a++)
        {
            GameObject ob = pHints[a];
            Destroy(ob);
        }

        pHints.Clear();



        for (int a = 0; a < pShadow.Count; a++)
        {
            GameObject ob = pShadow[a];
            Destroy(ob);
        }

        pShadow.Clear();




        //Czyszczenie poasterunkow
        for (int a = 0; a < pPatterns.Count; a++)
        {
            GameObject ob = pPatterns[a];
            Destroy(ob);
        }
        pPatterns.Clear();


        for (int a = 0; a < pFrames.Count; a++)
        {
            GameObject ob = pFrames[a];
            Destroy(ob);
        }
        pFrames.Clear();

        pLogic.Clear();
    }


    /// <summary>
    /// A HARD_ITEM cell takes any new value, but any other cell only changes to HARD_ITEM, so a
    /// hard mark wins over a square and an existing state is never replaced by SQUARE.
    /// </summary>
    void InitLogicItem(int value, int itemID)
    {
        CLogicItem item = pLogic[itemID];
        if (item.iState == HARD_ITEM)
        {
            item.iState = value;
        }else
            if(value == HARD_ITEM)
            {
                item.iState = value;
            }
    }

    /// <summary>
    /// Doubles the coordinates of group 0 and sizes the grid from the bounding box of the pattern
    /// gids, then derives the center and the logic origin. The first pass spawns pattern cells and
    /// marks them SQUARE, and the second spawns frames and hard cells. Group 1 then yields tiles
    /// and hints, and the last pass centers the tile tray.
    /// </summary>
    void SetPattern()
    {
        float minX = 2048;
        float maxX = 0;
        float minY = 2048;
        float maxY = 0;
        XMLObjectGroup og = xml.xmlObjectGroup[0];
        for (int a = 0; a < og.xmlObject.Count; a++)
        {
            XMLObject xObj = og.xmlObject[a];
            // Doubling changes the XML objects in place, and the later passes reuse these doubled
            // values, so this must happen exactly once per load.
            xObj.x *= 2; xObj.y *= 2;
            if (xObj.gid >= firstPatternID)
            {
                if (xObj.x < minX)
                {
                    minX = xObj.x;
                }
                if (xObj.x > maxX)
                {
                    maxX = xObj.x;
                }

                if (xObj.y < minY)
                {
                    minY = xObj.y;
                }
                if (xObj.y > maxY)
                {
                    maxY = xObj.y;
                }
            }
        }
        // Adds one cell so the box end is exclusive: pattern x from 0 to 352 gives (352 + 88 - 0)
        // / 88 = 5 columns.
        maxX += iTileW;
        maxY += iTileH;

        iBoardW = (int)((maxX - minX) / iTileW);
        iBoardH = (int)((maxY - minY) / iTileH);
        for (int a = 0; a < (iBoardH * iBoardW); a++)
        {
            CLogicItem item = new CLogicItem();
            item.Clear();
            pLogic.Add(item);
        }

        //Center
        float patternWidth = (maxX - minX) * 0.01f;
        float patternHeight = (maxY - minY) * 0.01f;

        fBoardCenterX = ((minX - (0.5f * iTileW)) * 0.01f) + (patternWidth * 0.5f);
        fBoardCenterY = ((minY - (0.5f * iTileH)) * 0.01f) + (patternHeight * 0.5f);
        fBoardCenterY += fBoardY;

        fLogicBoardX = (minX * 0.01f) - fBoardCenterX - (iTileW * 0.01f);

        fLogicBoardY = fBoardCenterY - (minY * 0.01f) + (iTileH * 0.01f);

        

        float x = 0;
        float y = 0;
        for (int a = 0; a < og.xmlObject.Count; a++)
        {
            XMLObject xObj = og.xmlObject[a];
            int tid = xObj.gid - firstPatternID;
            if (tid >= 0)
            {
                x = xObj.x * 0.01f - fBoardCenterX;
                y = fBoardCenterY - xObj.y * 0.01f;

                // Grid column and row of this object, counted in cells from the box's top-left
                // corner.
                int bx = (int)((xObj.x - minX) / iTileW);
                int by = (int)((xObj.y - minY) / iTileH);
                InitLogicItem(SQUARE, bx + (by * iBoardW));

                Vector2 pos = new Vector2(x, y);

                GameObject newTile = Instantiate(pPatternPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                newTile.GetComponent<CPatternItem>().Init(tid, pos);
                newTile.transform.parent = pPatternParent.transform;
                pPatterns.Add(newTile);

            }
        }


        og = xml.xmlObjectGroup[0];
        for (int a = 0; a < og.xmlObject.Count; a++)
        {
            XMLObject xObj = og.xmlObject[a];
            int tid = xObj.gid - firstFrameID;
            if ((xObj.gid < firstPatternID ) && (tid >= 0))
            {
                x = xObj.x * 0.01f - fBoardCenterX;
                y = fBoardCenterY - xObj.y * 0.01f;

                Vector2 pos = new Vector2(x, y);

                GameObject newTile = Instantiate(pFramePrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                newTile.GetComponent<CFrameItem>().Init(xObj.gid - firstFrameID, pos);
                newTile.transform.parent = pPatternParent.transform;
                pFrames.Add(newTile);

            }else
            {
                // Objects with this gid mark their cell HARD_ITEM and draw frame sprite 12.
                if(xObj.gid == 4604)
                {
                    x = xObj.x * 0.01f - fBoardCenterX;
                    y = fBoardCenterY - xObj.y * 0.01f;

                    int bx = (int)((xObj.x - minX)  / iTileW);
                    int by = (int)((xObj.y - minY)  / iTileH);

                    InitLogicItem(HARD_ITEM, bx + (by * iBoardW));

                    Vector2 pos = new Vector2(x, y);

                    GameObject newTile = Instantiate(pFramePrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                    newTile.GetComponent<CFrameItem>().Init(12, pos);
                    newTile.transform.parent = pPatternParent.transform;
                    pFrames.Add(newTile);
                }
            }
        }




        //Pobieranie tilesow

        og = xml.xmlObjectGroup[1];
        int tidx = 0;
        for (int a = 0; a < og.xmlObject.Count; a++)
        {
            XMLObject xObj = og.xmlObject[a];

            xObj.x *= 2;
            xObj.y *= 2;
            int gid = xObj.gid;


            // For example, gid 432 becomes index 124 and gid 5 becomes index 4.
            if( gid >= secondTilesID)
            {
                gid -= (secondTilesID - iSecondTilesSet);
            }else
            { 
                gid -= firstTileID;
            }



            XMLTileset ts = xml.tileset[gid];

            // Tilesets whose names end in "_m" (any case) are draggable tiles and all others are
            // hints; the sprite ID comes from the digits after the sixth character, less one, so a
            // name whose number is 12 gives sprite 11.
            string endStr = ts.name.Substring(ts.name.Length - 2, 2);
            if (string.Compare(endStr, "_m", true) == 0)
            {

                //pozycja domo wy

                string numStr = ts.name.Substring(0, ts.name.Length - 2);
                string numStr2 = numStr.Substring(6, numStr.Length - (6)); // 6

                int spriteID = System.Convert.ToInt32(numStr2) - 1;
                Vector2 pos = new Vector2(0, 0);
                pos.x = (xObj.x * 0.01f);
                pos.y = -(xObj.y * 0.01f);
                // tidx counts only tiles, so tile IDs run 0, 1, 2 in map order and both start
                // positions are the raw map position.
                AddTile(tidx, spriteID, pos, pos);
                tidx++;
            }
            else
            {
                //pozycja domowa itemka
                string numStr = ts.name.Substring(6, ts.name.Length - (6));

                int spriteID = System.Convert.ToInt32(numStr) - 1;
                Vector3 pos = new Vector3(0, 0, 0);
                // Hints are shifted half a cell left and up from their map position, measured from
                // the board center.
                x = xObj.x * 0.01f - fBoardCenterX - 0.5f*iTileW*0.01f;
                y = fBoardCenterY - xObj.y*0.01f - 0.5f * iTileH * 0.01f;
                pos.x = x;
                pos.y = y;
                AddHint(spriteID, pos);
            }


        }

        // Bounding box of all tiles, using each tile's small size.
        minX = 2048;
        maxX = 0;
        minY = 2048;
        maxY  = -2048;
        for (int a = 0; a < pTiles.Count; a++)
        {
            GameObject ob = pTiles[a];
            Vector3 pos = ob.transform.localPosition;
            Vector3 itemSize = ob.GetComponent<CItem>().GetSmallSize();

            if ((pos.x - (itemSize.x * 0.5f)) < minX)
            {
                minX = (pos.x - (itemSize.x * 0.5f));
            }

            if ((pos.x + (itemSize.x * 0.5f)) > maxX)
            {
                maxX = (pos.x + (itemSize.x * 0.5f));
            }

            if ((pos.y - (itemSize.y * 0.5f)) < minY)
            {
                minY = (pos.y - (itemSize.y * 0.5f));
            }

            if ((pos.y + (itemSize.y * 0.5f)) > maxY)
            {
                maxY = (pos.y + (itemSize.y * 0.5f));
            }


        }

        patternWidth = (maxX - minX);
        patternHeight = (maxY - minY);

        // fx1 moves the box's center to x 0. fy1 puts the box's top at -fTileY minus half of what
        // fShadowW leaves over: with fShadowW 7, height 3 and fTileY 1, the top lands at -3.
        float fx1 = (-minX) - (patternWidth * 0.5f);
        float fy1 = (-maxY) - fTileY - (fShadowW - patternHeight)*0.5f;

        for (int a = 0; a < pTiles.Count; a++)
        {
            GameObject ob = pTiles[a];
            GameObject obs = pShadow[a];

            Vector3 pos = ob.transform.localPosition;
            pos.x += fx1;
            pos.y += fy1;
            ob.transform.localPosition = pos;
            obs.transform.localPosition = pos;

            Vector2 restPos = new Vector2(pos.x, pos.y);
            // The shifted position becomes the tile's rest position.
            ob.GetComponent<CItem>().SetRestPos(restPos);

        }



    }



    /// <summary>
    /// Each mask file holds space-separated integers: width, height, then width * height cell
    /// values. Mask d becomes logic ID d - 1, and each call appends further entries.
    /// </summary>
    void LoadLogicTab()
    {
        for (int a = 0; a < TILES_COUNT; a++)
        {
            int d = a + 1;
            string pname = "Masks/klocek" + d + "_m_mask";
            TextAsset bindata = (TextAsset)Resources.Load(pname, typeof(TextAsset));
            string[] data = bindata.text.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int w = int.Parse(data[0]);
            int h = int.Parse(data[1]);
            int[] tab = new int[2 + (w * h)];
            tab[0] = w;
            tab[1] = h;
            for (int b = 0; b < (w * h); b++)
            {
                tab[2 + b] = int.Parse(data[b + 2]);
            }

            pTilesLogic.Add(tab);
        }


    }

    /// <summary>
    /// Gathers the tiles whose CItem.CheckTouch hits the pointer and picks the one whose center is
    /// nearest, with the earliest index winning a tie because the test uses a strict &lt;. It then
    /// lifts that tile and frees its grid cells; with no hit, iSelectedTile stays -1.
    /// </summary>
    public void CheckTouch()
    {
        int[] pTab = new int[pTiles.Count];
       
        int pTabCount = 0;
        Vector3 wp = cam.ScreenToWorldPoint(Input.mousePosition);
        iSelectedTile = -1;

        for (int a = 0; a < pTiles.Count; a++)
        {
            GameObject tile = pTiles[a];
            if (tile.GetComponent<CItem>().CheckTouch(wp) == true)
            {
                pTab[pTabCount] = a;
                pTabCount++;
            }

        }

        int close = -1;
        if (pTabCount > 0)
        {
            close = pTab[0];

            GameObject ob;
            double l = 2048;
            double cl = 0;

            for (int id = 0; id < pTabCount; id++)
            {
                ob = pTiles[pTab[id]];
                Vector3 ballPos = ob.transform.localPosition;
                float dx = wp.x - ballPos.x;
                float dy = wp.y - ballPos.y;
                cl = System.Math.Sqrt((dx * dx) + (dy * dy));
                if (cl < l)
                {
                    l = cl;
                    close = (pTab[id]);
                }

            }

            iSelectedTile = close;
            ob = pTiles[close];
            ob.GetComponent<CItem>().Get(wp);

            int tileID = ob.GetComponent<CItem>().GetTileID();
            RemoveTileFromBoard(tileID);
        }
    
}
}
