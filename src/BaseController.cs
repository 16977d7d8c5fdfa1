/*
 * Base class for the 8x8 match board. Start lays out 64 Row cells between the board's corner
 * anchors, gives each a "row-col" name and stores them in GridObjects and GridPoints. It fills the
 * cells with random sprites and then loads the level settings into GameData. Update turns a single
 * touch into the virtual swipe hooks, and IsSwiping blocks further swipes until a delayed reset
 * clears it. Subclasses override those empty hooks and use the grid, pivot and particle helpers.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseController : MonoBehaviour {
    public bool EnableDebugs = true;
    /// <summary>
    /// Every Row in the scene; ArrangeRows uses the first 64 of them, so at least 64 must exist.
    /// </summary>
    private Row[] Rows;
    public GameObject BaseBoard;
    public bool IsSwiping;
    /// <summary>
    /// Screen points of the current touch, updated on each Moved phase, so swipes are measured
    /// frame to frame.
    /// </summary>
    Vector2 _previousPoint,_currentPoint;
    bool mTouchCheck;
    public UIAtlas ImageAtlas;
    public UIAtlas ImageAtlasUpgraded;
    public UIAtlas ImageAtlasUpgradedWrapper;
    public UIAtlas ImageAtlasBomb;
    public enum AnimationType{NONE, NORMAL, TL_TYPE, FOUR_COMBO_VERTICAL, FOUR_COMBO_HORIZONTAL, FIVE_COMBO_VERTICAL,FIVE_COMBO_HORIZONTAL, FOUR_COMBO_BLAST_VERTICAL,FOUR_COMBO_BLAST_HOR, FIVE_COMBO_BLAST, TL_COMBO_BLAST, FOUR_COMBO_WRAPPER_BLAST_HOR, FOUR_COMBO_WRAPPER_BLAST_VER,SPECIAL_BOMB_COMBO_BLAST}

    public AnimationType CurrentAnimationType;
    //Candy Transition Properties
    public AnimationCurve TransitionAnimationPath;
    public float CandyTransitionTime = 0.3f;
    public GameObject ParticleCamera;
    public AudioHandler AudioEffects;
    public Camera GamePlayCamera;
    public bool HasSpecialBlast;
    public bool HasBiggerBlastCandy;

    /// <summary>
    /// Row index to the localPosition of each of that row's 8 cells, in column order.
    /// </summary>
    public Dictionary<int, Vector3[]> GridPoints = new Dictionary<int, Vector3[]>();
    /// <summary>
    /// Row-major cell objects, so GridObjects[i][j] is the cell named "i-j".
    /// </summary>
    public List<GameObject[]> GridObjects = new List<GameObject[]>();
    
    public bool IsHorizontal;

    public bool RunOnce;
    [HideInInspector]
    public GameType.TYPE CurrentLevelType;
    [HideInInspector]
    public int CurrentGameMovesCount = 0;
    [HideInInspector]
    public int CurrentGameMovesCountUserValue = 10;
    [HideInInspector]
    public int TargetScore = 0;
    [HideInInspector]
    public int TargetTime = 0;
    public Vector3 grid_factor;
    [HideInInspector]
    public int CurrentLevelIndex = 1;
    [HideInInspector]
    public Dictionary<string, Object> ParticleEffects = new Dictionary<string, Object>();
    public bool HasTween;
    /// <summary>
    /// Scale of cell 0-0 after layout; ShowBurstEffect uses it to move particles by half a cell.
    /// </summary>
    public Vector3 mCandyScale = Vector3.zero;
    public void Start()
    {
        Application.targetFrameRate = 60;
        Application.runInBackground = false;

        IsSwiping = false;

        GameData.IS_DEBUGGING_BUILD = EnableDebugs;
        // The order FindObjectsOfType returns decides which Row becomes which cell in ArrangeRows.
        Rows = FindObjectsOfType(typeof(Row)) as Row[];
        SendLog.Log(Rows.Length.ToString());
        ArrangeRows(Rows);

        // After ArrangeRows, which fills GridObjects with the cells whose tweens are removed.
        if (HasTween)
            ResetCandyTween();

        // Needs GridObjects filled, so it must come after ArrangeRows.
        mCandyScale = GridObjects[0][0].transform.localScale;
        RunOnce = false;
       

        GameData.GAME_COINS = 0;

        // Both messages go to the same GameObject with DontRequireReceiver, so they are skipped
        // when no component there handles them.
        if (GameData.CURRENT_POWERUP == PowerUpType.TYPE.BIGGER_BLAST)
        {
            SendMessage("EnableUpgradedBlasts", SendMessageOptions.DontRequireReceiver);
        }
        SendMessage("DisableIllumination", SendMessageOptions.DontRequireReceiver);
        UpdateLevelData();
    }

    /// <summary>
    /// Copies the parsed level's target score, moves, time and type into this controller and into
    /// GameData, then saves. The remaining move count starts at the level's move value.
    /// </summary>
    public void UpdateLevelData()
    {
        CurrentLevelData mLevelData = new CurrentLevelData();
        SendLog.LogError("GameData.levelcleared " + GameData.CurrentPlayingLevel);
        mLevelData = LevelParsing.LevelParser(GameData.CurrentPlayingLevel);
        Debug.Log("CurrentPlayingLevel:" + GameData.CurrentPlayingLevel);
        TargetScore = mLevelData.target;
        SendLog.LogError("current index:" + mLevelData.levelNo);
        CurrentGameMovesCountUserValue = mLevelData.moves;
        TargetTime = mLevelData.time;
        CurrentLevelType = mLevelData.levelType;
        CurrentGameMovesCount = CurrentGameMovesCountUserValue;
        GameData.CurrentLevelMovesCount = CurrentGameMovesCount;
        Debug.Log("CurrentGameType:" + CurrentLevelType);
        GameData.CurrentGameType = CurrentLevelType;
        GameData.CurrentGameTimeLimit = TargetTime;
        GameData.CurrentLevelTargetScore = TargetScore;
        
        GameData.Instance.SaveData();
    }

    /// <summary>
    /// Removes any TweenPosition left on the cells, so laid-out positions are not moved by a tween.
    /// </summary>
    void ResetCandyTween()
    {
        for(int i=0;i<GridObjects.Count;i++)
        {
            for(int j=0;j<GridObjects[i].Length;j++)
            {
                if (GridObjects[i][j].GetComponent<TweenPosition>())
                    Destroy(GridObjects[i][j].GetComponent<TweenPosition>());
            }
        }
    }

    /// <summary>
    /// The particleName must be a key in ParticleEffects, or the dictionary lookup throws.
    /// </summary>
    public void ShowBurstEffect(Vector3 PARTICLE_POSITION, string particleName)
    {
        SendLog.Log("Showing Burst");
        GameObject particleSystem = Instantiate(ParticleEffects[particleName]) as GameObject;
        // Only "bothside" and "option3" are turned 90 degrees, and only when IsHorizontal is set.
        if (particleName == "bothside" || particleName=="option3")
            if (IsHorizontal)
            {
                particleSystem.transform.localEulerAngles = new Vector3(0, 0, 90);
            }
        GameObject board = GameObject.Find("Board");
        // Moves the point from the board's "Matrix" local space to world space, through the
        // gameplay camera to the screen, then back into the particle camera's world.
        PARTICLE_POSITION = board.transform.FindChild("Matrix").TransformPoint(PARTICLE_POSITION);
        PARTICLE_POSITION = GamePlayCamera.WorldToScreenPoint(PARTICLE_POSITION);
        PARTICLE_POSITION = ParticleCamera.camera.ScreenToWorldPoint(PARTICLE_POSITION);
        // Shifts right and down by half a cell, since the point is treated as a cell's top-left
        // corner.
        PARTICLE_POSITION.x += mCandyScale.x / 2;
        PARTICLE_POSITION.y -= mCandyScale.y / 2;
        PARTICLE_POSITION = new Vector3(PARTICLE_POSITION.x, PARTICLE_POSITION.y, -0.5f);
        particleSystem.transform.position = PARTICLE_POSITION;
        particleSystem.transform.localScale = Vector3.one;
        Object.Destroy(particleSystem, 1f);
        // OnBurstEffectEnd fires after 0.3 s, before the particle object is destroyed at 1 s.
        Invoke("OnBurstEffectEnd", 0.3f);

    }

    public void ShowLightningEffect(Vector3 PARTICLE_POSITION, GameObject[] _TARGET_POSITIONS)
    {
    }

    /// <summary>
    /// Returns the first matched candy that sits at the tapped cell or the target cell. When none
    /// does, it returns the default RC_Struct of (-1, -1).
    /// </summary>
    public RC_Struct GetPivotRC_Values(RC_Struct _tappedObjectIndeces,RC_Struct _targetObjectIndeces, List<GameObject> _matchedCandies)
    {
        RC_Struct mPivotValues = new RC_Struct();
        SendLog.Log(" match length " + _matchedCandies.Count + " " + _tappedObjectIndeces.RowNo + "-" + _tappedObjectIndeces.ColumnNo + " " + _targetObjectIndeces.RowNo + "-" + _targetObjectIndeces.ColumnNo);
        foreach (GameObject item in _matchedCandies)
        {
            // Relies on the "row-col" cell names set in ArrangeRows; a name without a dash or
            // number throws.
            string[] ObjectRC = item.name.Split(new string[] { "-" }, System.StringSplitOptions.None);
            int rowNo = int.Parse(ObjectRC[0]);
            int colNo = int.Parse(ObjectRC[1]);
            if ((rowNo == _tappedObjectIndeces.RowNo && colNo == _tappedObjectIndeces.ColumnNo) || (rowNo == _targetObjectIndeces.RowNo && colNo == _targetObjectIndeces.ColumnNo))
            {
                mPivotValues = new RC_Struct(rowNo, colNo);
                SendLog.Log("Found Pivot");
                break;
            }
        }

        return mPivotValues;
    }

    /// <summary>
    /// Places 64 cells on an 8x8 grid from the TopLeft anchor, stepping Width/8 to the right for
    /// each column and Height/8 down for each row.
    /// </summary>
    void ArrangeRows(Row[] mRows)
    {
       
        Transform TopLeftAnchor = BaseBoard.transform.FindChild("TopLeft");
        Transform TopRightAnchor = BaseBoard.transform.FindChild("TopRight");
        
        Transform BottomLeftAnchor = BaseBoard.transform.FindChild("BottomLeft");
        Transform BottomRightAnchor = BaseBoard.transform.FindChild("BottomRight");
        
        // Height and Width come from the world positions of the corner anchors, so the grid
        // follows the board's size on screen.
        float Height = TopLeftAnchor.position.y - BottomLeftAnchor.position.y;
        float Width = TopRightAnchor.position.x - TopLeftAnchor.position.x;
        int RowCount = mRows.Length;
        float RowHeight = Height / 8;
        float RowWidth = Width / 8;
        
        SendLog.Log("Height Of Board " + Height);
        SendLog.Log("Row Count " + RowCount);
        SendLog.Log("Row Width " + RowHeight);
        
        foreach (Row item in mRows)
        {
            item.transform.localScale = new Vector3(RowHeight, RowHeight, RowHeight) * 5;
        }
        
        SendLog.Log(TopLeftAnchor.transform.position.ToString());
        int count = 0;


        // Example: if Height and Width are both 4, each step is 0.5, so cell 2-3 sits 1.5 right of
        // and 1.0 below TopLeft.
        for (int i = 0; i < 8; i++)
        {
            List<GameObject> rowCells = new List<GameObject>();
            List<Vector3> rowPoints = new List<Vector3>();
            for (int j = 0; j < 8; j++)
            {
                // Cells keep TopLeft's z, so they all lie in one plane.
                mRows[count].transform.position = new Vector3(TopLeftAnchor.transform.position.x + (j * RowWidth), TopLeftAnchor.transform.position.y - (i * RowHeight), TopLeftAnchor.transform.position.z);
                // The "row-col" name is later parsed back by GetPivotRC_Values and RC_Struct.Parse.
                mRows[count].transform.name = i + "-" + j;
                // localPosition is read after the world position is set, so GridPoints holds the
                // same point in each cell's parent space.
                rowPoints.Add((mRows[count].transform.localPosition));
                rowCells.Add(mRows[count].gameObject);
                count++;
            }
            GridObjects.Add(rowCells.ToArray());
            GridPoints.Add(i, rowPoints.ToArray());
        }

        AssignImages();
    }

    /// <summary>
    /// Fills each cell with a random atlas sprite, redrawing until it differs from the cell to its
    /// left and the cell above, where those exist. A clash steps j back, so the same cell is drawn
    /// again.
    /// </summary>
    void AssignImages()
    {
        BetterList<string> spriteNameList = ImageAtlas.GetListOfSprites();

        int randomNumber = -1;
        for (int i = 0; i < 8; i++)
        {
            for (int j = 0; j < 8; j++)
            {
                GridObjects[i][j].GetComponent<UISprite>().atlas = ImageAtlas;
                // The first cell has no neighbours, so any sprite is accepted.
                if (i == 0 && j == 0)
                {
                    randomNumber = Random.Range(0, spriteNameList.size);
                    GridObjects[i][j].GetComponent<UISprite>().spriteName = spriteNameList[randomNumber];
                    GridObjects[i][j].GetComponent<UISprite>().alpha = 1;
                    continue;
                }
                else if (i == 0)
                {
                    randomNumber = Random.Range(0, spriteNameList.size);
                    // Top row: only the left neighbour is checked.
                    if (GridObjects[i][j - 1].GetComponent<UISprite>().spriteName == spriteNameList[randomNumber])
                    {
                        // Decrementing j and continuing makes the loop's j++ land on the same cell
                        // again for a new draw.
                        j--;
                        continue;
                    }
                    else
                    {
                        GridObjects[i][j].GetComponent<UISprite>().spriteName = spriteNameList[randomNumber];
                        GridObjects[i][j].GetComponent<UISprite>().alpha = 1;
                        continue;
                    }
                }
                else if (i == 7 && j == 0)
                {
                    randomNumber = Random.Range(0, spriteNameList.size);
                    if (GridObjects[i - 1][j].GetComponent<UISprite>().spriteName == spriteNameList[randomNumber])
                    {
                        j--;
                        continue;
                    }
                    else
                    {
                        GridObjects[i][j].GetComponent<UISprite>().spriteName = spriteNameList[randomNumber];
                        GridObjects[i][j].GetComponent<UISprite>().alpha = 1;
                        continue;
                    }
                }
                else if (j == 0)
                {
                    randomNumber = Random.Range(0, spriteNameList.size);
                    // First column (rows below 0): only the cell above is checked.
                    if (GridObjects[i - 1][j].GetComponent<UISprite>().spriteName == spriteNameList[randomNumber])
                    {
                        j--;
                        continue;
                    }
                    else
                    {
                        GridObjects[i][j].GetComponent<UISprite>().spriteName = spriteNameList[randomNumber];
                        GridObjects[i][j].GetComponent<UISprite>().alpha = 1;
                        continue;
                    }
                }

                randomNumber = Random.Range(0, spriteNameList.size);
                SendLog.Log("error on " + i + " " + j);

                // Inner cells check both the cell above and the cell to the left. With three or
                // more sprite names, some draw always differs from both.
                if (GridObjects[i - 1][j].GetComponent<UISprite>().spriteName == spriteNameList[randomNumber] || GridObjects[i][j - 1].GetComponent<UISprite>().spriteName == spriteNameList[randomNumber])
                {
                    j--;
                    continue;
                }
                else
                {
                    GridObjects[i][j].GetComponent<UISprite>().spriteName = spriteNameList[randomNumber];
                    GridObjects[i][j].GetComponent<UISprite>().alpha = 1;
                    continue;
                }
            }

        }

    }

    /// <summary>
    /// Consumes one boost bomb only when no bigger-blast candy is already pending, so repeated
    /// calls before use cost one bomb.
    /// </summary>
    public void EnableBiggerBlast()
    {
        if (!HasBiggerBlastCandy)
        {
            HasBiggerBlastCandy = true;
            GameData.BOOST_BOMB_COUNT--;
        }
    }
    
    /// <summary>
    /// Only one-finger touches are handled, and touches with two or more fingers are ignored.
    /// </summary>
    public virtual void Update()
    {
       
        if (Input.touchCount == 1)
        {
            Touch TouchData = Input.GetTouch(0);

            if (TouchData.phase == TouchPhase.Began)
            {
                _currentPoint = TouchData.position;
                _previousPoint = _currentPoint;

                Ray mRay = GamePlayCamera.ScreenPointToRay(TouchData.position);

                RaycastHit hit = new RaycastHit();

                // A new touch starts nothing while a swipe is still in progress.
                if (Physics.Raycast(mRay, out hit, float.PositiveInfinity) && !IsSwiping)
                {
                    // A normal swipe needs the game in progress and no pending bigger blast.
                    if (hit.transform.tag == "Candy" && !HasBiggerBlastCandy && GameUI.IsGameInProgress)
                    {
                        this.OnSwipeStart(hit.transform.gameObject, hit.point);

                    }
                        
                    else if(hit.transform.tag == "Candy" && HasBiggerBlastCandy)
                    {
                        // With a bigger blast pending, a tap sends OnBiggerBlast with the cell's
                        // "row-col" name instead of starting a swipe. It then clears the flag and
                        // re-enables swiping after 0.2 s.
                        SendMessage("OnBiggerBlast",hit.transform.name,SendMessageOptions.DontRequireReceiver);
                        AudioHandler.Instance.PlayAudio(AudioHandler.Instance.FourComboFormation);
                        HasBiggerBlastCandy = false;
                        ActivateSwipe();
                    }
                    else
                    {
                        // A hit on anything other than a candy marks the move as finished.
                        GameUI.IsMoveFinished = true;
                    }
                }
            }

            else if (TouchData.phase == TouchPhase.Moved)
            {
                _currentPoint = TouchData.position;

                // The threshold is more than 10 pixels since the previous Moved frame, not since
                // the touch began. Horizontal is tested before vertical, so a diagonal move counts
                // as left or right.
                if ((_currentPoint.x - _previousPoint.x) > 10 && IsSwiping == false)
                {
                    this.OnSwipeRight();
                    IsSwiping = true;
                    Invoke("OnTransitionEnd", CandyTransitionTime);
                }
                else if ((_currentPoint.x - _previousPoint.x) < -10 && IsSwiping == false)
                {
                    this.OnSwipeLeft();
                    IsSwiping = true;
                    Invoke("OnTransitionEnd", CandyTransitionTime);
                }
                else if ((_currentPoint.y - _previousPoint.y) > 10 && IsSwiping == false)
                {
                    this.OnSwipeUp();
                    IsSwiping = true;
                    Invoke("OnTransitionEnd", CandyTransitionTime);
                }
                else if ((_currentPoint.y - _previousPoint.y) < -10 && IsSwiping == false)
                {
                    this.OnSwipeDown();
					IsSwiping = true;
                    Invoke("OnTransitionEnd", CandyTransitionTime);
                }

                // Resetting the reference each frame means only the movement within one frame
                // counts toward the threshold.
                _previousPoint = _currentPoint;
            }

            else if (TouchData.phase == TouchPhase.Ended)
            {
                // OnSwipeEnded runs on every touch end, whether or not a swipe fired.
                this.OnSwipeEnded();
            }
        }
    }

    /// <summary>
    /// Clears IsSwiping and HasSpecialBlast and marks the move finished after 0.2 s, through
    /// ToggleSwipe.
    /// </summary>
    public void ActivateSwipe()
    {
        Invoke("ToggleSwipe", 0.2f);
    }

    void ToggleSwipe()
    {
        IsSwiping = false;
        HasSpecialBlast = false;
        GameUI.IsMoveFinished = true;
    }
    

    /// <summary>
    /// The swipe, transition, animation, idle and burst hooks below do nothing here; subclasses
    /// override them to run the game's moves.
    /// </summary>
    public virtual void OnSwipeStart(GameObject g, Vector3 HitPoint)
    {

    }

    public virtual void OnSwipeLeft()
    {

    }

    public virtual void OnSwipeRight()
    {

    }

    public virtual void OnSwipeUp()
    {

    }

    public virtual void OnSwipeDown()
    {

    }

    public virtual void OnSwipeEnded()
    {

    }

    /// <summary>
    /// Called by Invoke from Update, CandyTransitionTime after each detected swipe.
    /// </summary>
    public virtual void OnTransitionEnd()
    {
    }

    public virtual void OnAnimationEventStarted()
    {
    }

    public virtual void OnAnimationEventEnded()
    {
    }

    public virtual void OnIdleEvent()
    {
    }

    public virtual void OnBurstEffectEnd()
    {

    }
    /// <summary>
    /// Sums the lengths of all arrays in the list; for the full GridObjects of 8 rows of 8 this
    /// gives 64.
    /// </summary>
    public int GetDoubleArrayCount<T>(List<T[]> ARRAY)
    {
        int dataSize = 0;
        for (int i = 0; i < ARRAY.Count; i++)
        {

            dataSize += ARRAY[i].Length;
        }
        return dataSize;
    }

}
