/*
 * Runs an 8x8 match-three board, GridObjects[row][column] with row 0 at the top, where each candy
 * is named "row-column" after its cell. A swipe tweens two neighbours past each other, and
 * OnTransitionEnd swaps them in the grid and calls SCAN_GRID, swapping them back if nothing
 * matched. SCAN_GRID collects candies from runs and special-candy swap combos, records each
 * column's voids in mEmptyGridData, scores, destroys the candies and calls RecreateCandies.
 * RecreateCandies drops new candies in through ReshuffleCandies and schedules another scan after
 * 0.9 s, so cascades repeat until a scan finds nothing. ReshuffleCandies resets the swipe cells to
 * -1, which marks later scans as cascades.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// GridObjects, GridPoints, the atlases, CurrentAnimationType, IsSwiping and similar members are
/// not declared in this class and come from BaseController. Every lookup here assumes that
/// GridObjects[r][c] is the candy whose name is "r-c". Any code that moves a candy must keep that
/// name in step with its cell, because cells are recovered by parsing names.
/// </summary>
public class GameController : BaseController
{
	
	/// <summary>
	/// The candy the player started to swipe. It is cleared once a swap either stands or has been
	/// rolled back.
	/// </summary>
	private GameObject CurrentCandy;
	/// <summary>
	/// The neighbour that trades places with CurrentCandy. It is null when the swipe pointed off
	/// the board.
	/// </summary>
	private GameObject TargetCandy;
	
	/// <summary>
	/// World position of the swiped candy, taken at swipe start.
	/// </summary>
	private Vector3 CurrentCandyPosition;
	/// <summary>
	/// Grid point of the neighbour cell, set by whichever swipe direction fired.
	/// </summary>
	private Vector3 TargetCandyPosition;
	
	/// <summary>
	/// Seconds counted by Update toward showing a hint. It is reset when a swipe starts and after
	/// every hint attempt.
	/// </summary>
	private float IdleTime;
	/// <summary>
	/// True while hint candies are pulsing. Update stops counting idle time while it is set. Scans,
	/// refills and DisableIllumination clear it.
	/// </summary>
	private bool IsMatchShown;
	
	/// <summary>
	/// Prefab instantiated for every new candy, both in refills and in grid repair.
	/// </summary>
	public GameObject CandyPrefab;
	
	/// <summary>
	/// Game UI used to refresh labels, finish the game and start play.
	/// </summary>
	public GameUI uiRefrence;
	
	/// <summary>
	/// Full sprite name of the candy most recently matched or destroyed. getCorrespondingSpriteName
	/// uses its first seven characters to colour a special candy created by a refill.
	/// </summary>
	private string CurrentMatchedKey = string.Empty;
	
	/// <summary>
	/// Board panel that is slid into view and clipped by the alpha-panel helpers.
	/// </summary>
	public GameObject BoardPanel;
	
	public UISprite Sprite;
	
	/// <summary>
	/// Swipe source cell parsed from the candy name; -1 means no swipe is active. Scan code reads
	/// these to tell a direct swipe (not -1) from a cascade (-1).
	/// </summary>
	private int _rowIndex = -1;
	private int _columnIndex = -1;
	
	/// <summary>
	/// Cell the swipe points at. It can fall outside 0..7 when the swipe leaves the board, and
	/// OnTransitionEnd's range check then skips the swap.
	/// </summary>
	private int _targetRow = -1;
	private int _targetColumn = -1;
	
	/// <summary>
	/// When true, striped and wrapper blasts cover wider areas: 5x5 instead of 3x3, or three-wide
	/// bands instead of a single row and column.
	/// </summary>
	public bool HasUpgradedBlasts;
	
	/// <summary>
	/// Per-column void descriptions for the next refill. An entry is either a contiguous span
	/// (LowestRowID is the topmost cleared row and EmptyRowLength the count) or a scattered
	/// EmptyLocations list of rows. RecreateCandies reads the entries and then clears the list.
	/// </summary>
	private List<EmptyGridData> mEmptyGridData = new List<EmptyGridData>();
	/// <summary>
	/// Candies currently pulsing as a hint. They are restored to full alpha by SCAN_GRID or
	/// DisableIllumination.
	/// </summary>
	private List<GameObject> IlluminatedObject = new List<GameObject>();
	
	/// <summary>
	/// Cell of a candy that belongs to both a vertical and a horizontal run in the same scan. The
	/// TL_TYPE refill turns the candy that settles directly above that column's void into a wrapper
	/// candy.
	/// </summary>
	RC_Struct TLPivot = new RC_Struct();

#region Initialization

	/// <summary>
	/// Registers the four particle prefabs under the keys that ShowBurstEffect calls use later. The
	/// keys must match those strings exactly.
	/// </summary>
	void Awake()
	{
		ParticleEffects.Add("big_burst", Resources.Load("big_burst"));
		ParticleEffects.Add("option3", Resources.Load("option3"));
		ParticleEffects.Add("Burst", Resources.Load("Burst"));
		ParticleEffects.Add("bothside", Resources.Load("bothside"));
		// Removes any Rigidbody on the controller's own object.
		Destroy(GetComponent<Rigidbody>());	
	}

#endregion

#region Transition
	
	/// <summary>
	/// Tweens a candy to a grid point over the standard CandyTransitionTime. The swipe handlers use
	/// it for the visible swap.
	/// </summary>
	public void ApplyTransition (GameObject go, Vector3 TargetPosition)
	{
		TweenPosition.Begin(go, CandyTransitionTime, TargetPosition);
	}
	
	/// <summary>
	/// Same tween at 70% of the standard time, used when a swap without a match is rolled back. For
	/// example, 0.5 s becomes 0.35 s.
	/// </summary>
	public void ApplyTransitionFast (GameObject go, Vector3 TargetPosition)
	{
		TweenPosition.Begin(go, CandyTransitionTime*0.7f, TargetPosition);
	}
	
	/// <summary>
	/// Tween with an explicit duration that also applies TransitionAnimationPath as the easing
	/// curve. ReshuffleCandies uses it with 0.7 s for falling candies.
	/// </summary>
	public void ApplyTransition (GameObject go, Vector3 TargetPosition, float mTime)
	{
		TweenPosition.Begin(go, mTime, TargetPosition);
		// TweenPosition.Begin attaches the tween component when it is missing, so this
		// GetComponent call finds the tween just started.
		go.GetComponent<TweenPosition>().animationCurve = TransitionAnimationPath;
	}
	
	/// <summary>
	/// Starts a swipe by recording which candy was touched and where it sits. The direction
	/// handlers then pick the neighbour from _rowIndex and _columnIndex.
	/// </summary>
	public override void OnSwipeStart (GameObject g, Vector3 HitPoint)
	{
		// All four indices are reset first so that a target left over from the previous swipe
		// cannot be taken up by OnTransitionEnd.
		_rowIndex = -1;
		_columnIndex = -1;
		_targetRow = -1;
		_targetColumn = -1;
		// The move stays marked unfinished until a scan finds no match. Other code reads
		// IsMoveFinished to know that the board has settled.
		if(GameUI.IsGameInProgress)
			GameUI.IsMoveFinished = false;
		SendLog.Log("Swiping Start");
		base.OnSwipeStart (g, HitPoint);
		AudioEffects.PlayAudio(AudioEffects.CandySwipe);
		// A touch counts as activity, so the hint timer restarts.
		IdleTime = 0;
		CurrentCandy = g;
		// The cell comes from the name "row-column". For example, a candy named "3-5" gives row 3,
		// column 5. Names that do not follow this form make int.Parse throw.
		string[] split = g.name.Split(new string[] { "-" },System.StringSplitOptions.None);
		SendLog.Log(g.name);
		_rowIndex = int.Parse(split[0]);
		_columnIndex = int.Parse(split[1]);
		
		// Kept before any tween moves the candy.
		CurrentCandyPosition = g.transform.position;
	}
	
	public void EnableUpgradedBlasts ()
	{
		HasUpgradedBlasts = true;
	}
	
	public void EnablePowerUpMultiplier ()
	{
		PowerupFactor = 2;
	}

#endregion
	
#region ControlSchemes

	/// <summary>
	/// Up means a smaller row index, because row 0 is the top row. Swiping up from row 0 gives a
	/// target of -1, which is rejected below.
	/// </summary>
	public override void OnSwipeUp ()
	{
		base.OnSwipeUp ();
		// Set before the bounds check so that the flag is raised even for a swipe off the board.
		// ActivateSwipe is then called in that case.
		IsSwiping = true;
		_targetRow = _rowIndex-1;
		_targetColumn = _columnIndex;
		// The board is 8x8, so valid indices are 0..7. An off-board target only re-enables swiping
		// and leaves the grid untouched.
		if(_targetRow < 0 || _targetColumn < 0 || _targetRow > 7 || _targetColumn > 7)
		{
			ActivateSwipe();
			return;
		}
		
		TargetCandyPosition = GridPoints[_rowIndex-1][_columnIndex];
		TargetCandy = GridObjects[_rowIndex-1][_columnIndex];
		// Both candies are tweened toward each other's cell, but GridObjects is left unchanged
		// until OnTransitionEnd commits the swap. A null cell skips the animation.
		if(CurrentCandy != null && TargetCandy != null)
		{
			ApplyTransition(CurrentCandy, GridPoints[_rowIndex-1][_columnIndex]);
			ApplyTransition(TargetCandy, GridPoints[_rowIndex][_columnIndex]);
		}
	}

	/// <summary>
	/// Mirror of OnSwipeUp toward the next row down. From row 7 the target would be 8 and is
	/// rejected.
	/// </summary>
	public override void OnSwipeDown ()
	{
		base.OnSwipeDown ();
		IsSwiping = true;
		_targetRow = _rowIndex+1;
		_targetColumn = _columnIndex;
		
		// Same 0..7 guard as the other directions.
		if(_targetRow < 0 || _targetColumn < 0 || _targetRow > 7 || _targetColumn > 7)
		{
			ActivateSwipe();
			return;
		}
		
		TargetCandyPosition = GridPoints[_rowIndex+1][_columnIndex];
		TargetCandy = GridObjects[_rowIndex+1][_columnIndex];
		// The swap is only animated here. OnTransitionEnd updates the grid.
		if(CurrentCandy != null && TargetCandy != null)
		{
			ApplyTransition(CurrentCandy, GridPoints[_rowIndex+1][_columnIndex]);
			ApplyTransition(TargetCandy, GridPoints[_rowIndex][_columnIndex]);
		}
	}

	/// <summary>
	/// Horizontal swap with the column to the left. Column 0 gives a target of -1.
	/// </summary>
	public override void OnSwipeLeft ()
	{
		base.OnSwipeLeft ();
		
		IsSwiping = true;
		
		_targetRow = _rowIndex;
		_targetColumn = _columnIndex-1;
		// Same 0..7 guard as the other directions.
		if(_targetRow < 0 || _targetColumn < 0 || _targetRow > 7 || _targetColumn > 7)
		{
			ActivateSwipe();
			return;
		}
		TargetCandyPosition = GridPoints[_rowIndex][_columnIndex-1];
		TargetCandy = GridObjects[_rowIndex][_columnIndex-1];
		
		// Both candies tween at once, so they cross over each other.
		if(CurrentCandy != null && TargetCandy != null)
		{
			ApplyTransition(CurrentCandy, GridPoints[_rowIndex][_columnIndex-1]);
			ApplyTransition(TargetCandy, GridPoints[_rowIndex][_columnIndex]);
		}	
	}

	/// <summary>
	/// Horizontal swap with the column to the right. Column 7 gives a target of 8, which is
	/// rejected.
	/// </summary>
	public override void OnSwipeRight ()
	{
		base.OnSwipeRight ();
		
		IsSwiping = true;
		
		_targetRow = _rowIndex;
		_targetColumn = _columnIndex+1;
		if(_targetRow < 0 || _targetColumn < 0 || _targetRow > 7 || _targetColumn > 7)
		{
			ActivateSwipe();
			return;
		}
		
		// Logs the source cell, not the target.
		SendLog.LogWarning("Target " + _rowIndex + "-" + _columnIndex);
		TargetCandyPosition = GridPoints[_rowIndex][_columnIndex+1];
		TargetCandy = GridObjects[_rowIndex][_columnIndex+1];
		
		// Animated only. The grid update happens in OnTransitionEnd.
		if(CurrentCandy != null && TargetCandy != null)
		{
			ApplyTransition(CurrentCandy, GridPoints[_rowIndex][_columnIndex+1]);
			ApplyTransition(TargetCandy, GridPoints[_rowIndex][_columnIndex]);
		}

	}
	
	/// <summary>
	/// Commits a finished swap tween to the grid and scans it. It keeps the swap if something
	/// matched or the illegal-swipe boost is armed; otherwise it tweens both candies back and
	/// restores the grid.
	/// </summary>
	public override void OnTransitionEnd ()
	{
		base.OnTransitionEnd ();
		SendLog.Log("Transition Ended");
		// Every index must be on the board and both candies must exist. After an off-board swipe
		// the target is out of range, and this branch only clears the candy references.
		if(_targetRow >= 0 && _targetRow <= 7 &&
			_targetColumn >= 0 && _targetColumn <= 7 &&
			_rowIndex >= 0 && _rowIndex <= 7 &&
			_columnIndex >= 0 && _columnIndex <= 7 &&
			CurrentCandy != null && TargetCandy != null)
		{
			// Three-step exchange through a temporary variable. Each moved candy is renamed to its
			// new cell at once, because the scan and the refill locate candies by parsing names.
			// For example, after a right swipe from 3-5 the candy that was "3-5" becomes "3-6".
			GameObject candyAtTarget = GridObjects[_targetRow][_targetColumn];
			GridObjects[_targetRow][_targetColumn] = GridObjects[_rowIndex][_columnIndex];
			GridObjects[_targetRow][_targetColumn].transform.name = _targetRow + "-" + _targetColumn;
			
			GridObjects[_rowIndex][_columnIndex] = candyAtTarget;
			GridObjects[_rowIndex][_columnIndex].transform.name = _rowIndex + "-" + _columnIndex;
			
			// Zero marks this as the first scan after a player move. SCAN_GRID then charges a move
			// on moves levels, and CheckForDuplicateCandy is skipped.
			_scanCount = 0;
			// On a match SCAN_GRID has already destroyed candies and started the refill. On no
			// match it has re-enabled swiping and marked the move finished, without touching the
			// swipe indices used below.
			bool match = didMatchFound();
			
			// A failed swap is undone unless the illegal-swipe boost is armed; in that case the
			// swap stays even with no match.
			if(!match && !IsIllegalSwipe)
			{
				//Rollback
				_scanCount = 0;
				// After the commit TargetCandy sits in the source cell, so sending it to the
				// target point returns it home. CurrentCandy goes back the other way at the faster
				// speed.
				ApplyTransitionFast(TargetCandy, GridPoints[_targetRow][_targetColumn]);
				ApplyTransitionFast(CurrentCandy, GridPoints[_rowIndex][_columnIndex]);
				// Reverses the exchange in the grid and restores both names, so the grid again
				// matches the candies' positions.
				GameObject swappedCandy = GridObjects[_targetRow][_targetColumn];
				GridObjects[_targetRow][_targetColumn] = GridObjects[_rowIndex][_columnIndex];
				GridObjects[_targetRow][_targetColumn].transform.name = _targetRow + "-" + _targetColumn;
				GridObjects[_rowIndex][_columnIndex] = swappedCandy;
				GridObjects[_rowIndex][_columnIndex].transform.name = _rowIndex + "-" + _columnIndex;
				SendLog.LogWarning("IsSwiping " + IsSwiping);
				// Lets the player swipe again after the rollback.
				ActivateSwipe();
			}
			else 
			{
				// The boost is used up by this swap. The UI method named by the string is called
				// by Unity's Invoke after CandyTransitionTime seconds, so the method name must
				// stay in sync.
				if(IsIllegalSwipe)
				{
					uiRefrence.transform.GetComponentInChildren<GamePlayUI>().Invoke("boostMagicHandAction", CandyTransitionTime);
				}
				
				// The swap stands, so both references are dropped and the boost flag is disarmed.
				CurrentCandy = null;
				TargetCandy = null;
				IsIllegalSwipe = false;
			}
		}
		else 
		{
			// Off-board or incomplete swipe: nothing to commit.
			CurrentCandy = null;
			TargetCandy = null;
		}
	}
	
	
	/// <summary>
	/// Marks the move as settled.
	/// </summary>
	void DisableMove ()
	{
		GameUI.IsMoveFinished = true;
	}
#endregion

#region SCAN
	/// <summary>
	/// Entry point for the refill after candies were destroyed. It runs RecreateCandies, which
	/// reads mEmptyGridData and CurrentAnimationType as the caller left them.
	/// </summary>
	void UpdateGrid ()
	{
		SendLog.Log("Updating Grid");
		RecreateCandies();
	}
	
	/// <summary>
	/// Returns SCAN_GRID's result: true when candies were cleared or a refill or repair was
	/// started, false when the board had no match.
	/// </summary>
	public bool didMatchFound ()
	{
		SendLog.Log("Starting Scan");
		bool match = SCAN_GRID();
		if(match)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Counts ReshuffleCandies calls since the last reset. Zero means the scan follows a player
	/// swap directly rather than a cascade refill.
	/// </summary>
	int _scanCount = 0;
	
	/// <summary>
	/// Handles idle hints and the end of the game each frame, after the base class update.
	/// </summary>
	public override void Update ()
	{
		base.Update ();
		// Idle time builds up only while no hint is shown and predictions are enabled.
		if(!IsMatchShown && GameUI.PredictionsOn)
		{
			IdleTime += Time.deltaTime;
			// After more than three seconds idle, a hint is searched for. The timer restarts
			// whether or not one is found.
			if(IdleTime > 3 && GameUI.PredictionsOn)
			{
				bool mFoundMatch = PredictMatches();
				IdleTime = 0f;
				if(mFoundMatch)
				{
					// The hint stays on screen until a scan or DisableIllumination clears this
					// flag.
					IsMatchShown = true;
				}
				else 
				{
					if(GameUI.PredictionsOn)
					{
						SendLog.Log("No Match Left");
						// No possible move is left: RefreshGrid sets _fiveVFiveCombo and scans,
						// which clears and refills the whole board.
						RefreshGrid();
					}
				}
			}	
		}
		
		// On a moves level, running out of moves stops the game. The block below then starts the
		// finish sequence.
		if(CurrentGameMovesCount == 0 && CurrentLevelType == GameType.TYPE.MOVES_LEVEL && !RunOnce)
		{
			GameUI.IsGameInProgress = false;
			RunOnce = false;
		}
		
		// Runs the finish coroutine on the UI once. RunOnce stays true afterwards, so later frames
		// do not start it again while it remains set.
		if (!GameUI.IsGameInProgress && !RunOnce)
		{
			uiRefrence.StartCoroutine(uiRefrence.FinishGame());
			
			// Clearing the source cell stops later scans from treating the board as freshly
			// swiped.
			_rowIndex = -1;
			_columnIndex = -1;
			RunOnce = true;
		}
	}
	
	/// <summary>
	/// Receives the old cell name of each candy destroyed by SCAN_GRID, recorded before the candy
	/// is renamed.
	/// </summary>
	List<string> DestroyedObjectsName = new List<string>() ;
	
	/// <summary>
	/// Multiplier in the coin formula. EnablePowerUpMultiplier raises it from 1 to 2. For example,
	/// score 1000 with CURR_MULTIPLIER 1.5 and factor 2 gives 3000 coins.
	/// </summary>
	public int PowerupFactor = 1;

	/// <summary>
	/// Stops the hint pulse: it removes each candy's alpha tween, restores full opacity and empties
	/// the list. Clearing IsMatchShown lets Update count idle time again.
	/// </summary>
	public void DisableIllumination ()
	{
		if(IlluminatedObject.Count != 0)
		{
			foreach(GameObject g in IlluminatedObject)
			{
				Destroy(g.GetComponent<TweenAlpha>());
				g.GetComponent<UISprite>().alpha = 1f;
			}
		}
		
		IsMatchShown = false;
		IlluminatedObject.Clear();
	}
	
	/// <summary>
	/// Armed by EnableIllegalSwipe and read by OnTransitionEnd, which then keeps a swap that
	/// matched nothing.
	/// </summary>
	bool IsIllegalSwipe = false;
	/// <summary>
	/// Arms the boost once. The stock count drops only when arming, so a second call while armed
	/// changes nothing but a log line.
	/// </summary>
	public void EnableIllegalSwipe ()
	{
		if(!IsIllegalSwipe)
		{
			IsIllegalSwipe = true;
			GameData.BOOST_ILLEGALSWIPE_COUNT--;
		}
		else 
		{
			SendLog.Log("Already have illegal swipe boost");
		}
	}
	
	/// <summary>
	/// Spare candies that SCAN_GRID places into empty grid cells before it scans again.
	/// </summary>
	List<GameObject> _extraObjects = new List<GameObject>();
	
	/// <summary>
	/// Replaces mEmptyGridData with a band around _rowIndex that spans up to five columns from one
	/// left of the first entry's column, and adds every covered candy to _matchedCandies once.
	/// Interior rows give three rows, rows 0 and 7 give two. Columns 1..4 give five columns, column
	/// 0 gives columns 0..3 and column 5 gives columns 4..7. For other columns no branch fires, so
	/// mEmptyGridData is left empty. mEmptyGridData must hold at least one entry on entry.
	/// </summary>
	List<GameObject> UpdateCandiesForUpgradedBlastsHorizontal (List<GameObject> _matchedCandies)
	{
		// Column and row are read before the list is cleared, because the first entry is the only
		// input taken from it.
		int mColumn = mEmptyGridData[0].ColumnID;
		int mLowestRow = mEmptyGridData[0].LowestRowID;
		mEmptyGridData.Clear();
		
		// Example: column 2 with _rowIndex 4 gives columns 1..5 and rows 3..5, five entries with
		// LowestRowID 3 and length 3, and up to 15 candies.
		if(mColumn > 0 && mColumn < 5 && _rowIndex > 0 && _rowIndex < 7)
		{
			for(int i = 0 ; i < 5 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = mColumn-1+i;
				Data.LowestRowID = _rowIndex-1;
				Data.EmptyRowLength = 3;
				for(int j = 0 ; j < 3 ; j++)
				{
					// Contains avoids adding a candy twice when it already belongs to the run
					// being widened.
					if(!_matchedCandies.Contains(GridObjects[_rowIndex-1+j][mColumn-1+i]))
					{
						_matchedCandies.Add(GridObjects[_rowIndex-1+j][mColumn-1+i]);
					}
				}
				mEmptyGridData.Add(Data);
			}
		}
		else if(mColumn == 0 && _rowIndex > 0 && _rowIndex < 7)
		{
			// Left-edge case: columns 0..3, still three rows.
			for(int i = 0 ; i < 4 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = mColumn+i;
				Data.LowestRowID = _rowIndex-1;
				Data.EmptyRowLength = 3;
				for(int j = 0 ; j < 3 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_rowIndex-1+j][mColumn+i]))
					{
						_matchedCandies.Add(GridObjects[_rowIndex-1+j][mColumn+i]);
					}
				}
				mEmptyGridData.Add(Data);
			}
		}
		else if(mColumn == 5 && _rowIndex > 0 && _rowIndex < 7)
		{
			// Column 5 case: mColumn-1+i covers columns 4..7, ending at the right edge.
			for(int i = 0 ; i < 4 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = mColumn-1+i;
				Data.LowestRowID = _rowIndex-1;
				Data.EmptyRowLength = 3;
				for(int j = 0 ; j < 3 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_rowIndex-1+j][mColumn-1+i]))
					{
						_matchedCandies.Add(GridObjects[_rowIndex-1+j][mColumn-1+i]);
					}
				}
				mEmptyGridData.Add(Data);
			}
		}
		else if(mColumn > 0 && mColumn < 5 && _rowIndex == 0)
		{
			// Top-row case: rows 0 and 1 only, so each entry starts at row 0 with length 2.
			for(int i = 0 ; i < 5 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = mColumn-1+i;
				Data.LowestRowID = _rowIndex;
				Data.EmptyRowLength = 2;
				for(int j = 0 ; j < 2 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_rowIndex+j][mColumn-1+i]))
					{
						_matchedCandies.Add(GridObjects[_rowIndex+j][mColumn-1+i]);
					}
				}
				mEmptyGridData.Add(Data);
			}
		}
		else if(mColumn > 0 && mColumn < 5 && _rowIndex == 7)
		{
			// Bottom-row case: rows 6 and 7, so LowestRowID is 6.
			for(int i = 0 ; i < 5 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = mColumn-1+i;
				Data.LowestRowID = _rowIndex-1;
				Data.EmptyRowLength = 2;
				for(int j = 0 ; j < 2 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_rowIndex-1+j][mColumn-1+i]))
					{
						_matchedCandies.Add(GridObjects[_rowIndex-1+j][mColumn-1+i]);
					}
				}
				mEmptyGridData.Add(Data);
			}
		}
		else if(_rowIndex == 0 && mColumn == 0)
		{
			// Corner cases combine the two-row band with the four-column span.
			for(int i = 0 ; i < 4 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = mColumn+i;
				Data.LowestRowID = _rowIndex;
				Data.EmptyRowLength = 2;
				for(int j = 0 ; j < 2 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_rowIndex+j][mColumn+i]))
					{
						_matchedCandies.Add(GridObjects[_rowIndex+j][mColumn+i]);
					}
				}
				mEmptyGridData.Add(Data);
			}
		}
		else if(_rowIndex == 7 && mColumn == 0)
		{
			for(int i = 0 ; i < 4 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = mColumn+i;
				Data.LowestRowID = _rowIndex-1;
				Data.EmptyRowLength = 2;
				for(int j = 0 ; j < 2 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_rowIndex-1+j][mColumn+i]))
					{
						_matchedCandies.Add(GridObjects[_rowIndex-1+j][mColumn+i]);
					}
				}
				mEmptyGridData.Add(Data);
			}
		}
		else if(_rowIndex == 0 && mColumn == 5)
		{
			for(int i = 0 ; i < 4 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = mColumn-1+i;
				Data.LowestRowID = _rowIndex;
				Data.EmptyRowLength = 2;
				for(int j = 0 ; j < 2 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_rowIndex+j][mColumn-1+i]))
					{
						_matchedCandies.Add(GridObjects[_rowIndex+j][mColumn-1+i]);
					}
				}
				mEmptyGridData.Add(Data);
			}
		}
		else if(_rowIndex == 7 && mColumn == 5)
		{
			for(int i = 0 ; i < 4 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = mColumn-1+i;
				Data.LowestRowID = _rowIndex-1;
				Data.EmptyRowLength = 2;
				for(int j = 0 ; j < 2 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_rowIndex-1+j][mColumn-1+i]))
					{
						_matchedCandies.Add(GridObjects[_rowIndex-1+j][mColumn-1+i]);
					}
				}
				mEmptyGridData.Add(Data);
			}
		}
		// The same list object is returned after being added to in place.
		return _matchedCandies;
	}
	
	/// <summary>
	/// Vertical variant: the centre column is changed in place through _data, and side columns are
	/// added as new entries. Candies of the widened area are added once each.
	/// </summary>
	List<GameObject> UpdateCandiesForUpgradedBlastsVertical (List<GameObject> _matchedCandies, ref EmptyGridData _data)
	{
		// Interior case: three columns, five rows starting one above the run's top. The centre
		// column is changed through _data, and only the side columns are added as new entries.
		if(_data.LowestRowID > 0 && _data.ColumnID > 0 && _data.ColumnID < 7)
		{
			for(int i = 0 ; i < 3 ; i++)
			{
				// Each side entry spans five rows from LowestRowID-1. For example, a run with
				// LowestRowID 3 in column 4 gives entries for columns 3 and 5 covering rows 2..6.
				EmptyGridData newData = new EmptyGridData();
				newData.ColumnID = _data.ColumnID-1+i;
				newData.EmptyRowLength = 5;
				newData.LowestRowID = _data.LowestRowID-1;
				// The centre step runs at i == 1, before that column's candies are read. The candy
				// loop therefore reads the decremented _data.LowestRowID for the centre and right
				// columns.
				if(newData.ColumnID == _data.ColumnID)
				{
					_data.EmptyRowLength = 4;
					_data.LowestRowID--;
				}
				else
				{
					mEmptyGridData.Add(newData);
				}
				// Candies are taken from _data's current top row downward, five per column, each
				// only once.
				for(int j = 0 ; j < 5 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_data.LowestRowID-1+j][_data.ColumnID-1+i]))
					{
						_matchedCandies.Add(GridObjects[_data.LowestRowID-1+j][_data.ColumnID-1+i]);
					}
				}
			}
		}
		else if(_data.LowestRowID == 0 && _data.ColumnID > 0 && _data.ColumnID < 7)
		{
			// Run starting at row 0: the band cannot reach upward, so three columns of rows 0..3
			// are used.
			for(int i = 0 ; i < 3 ; i++)
			{
				EmptyGridData newData = new EmptyGridData();
				newData.ColumnID = _data.ColumnID-1+i;
				newData.EmptyRowLength = 4;
				newData.LowestRowID = _data.LowestRowID;
				if(newData.ColumnID == _data.ColumnID)
				{
					_data.EmptyRowLength = 4;
				}
				else
				{
					mEmptyGridData.Add(newData);
				}
				for(int j = 0 ; j < 4 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_data.LowestRowID+j][_data.ColumnID-1+i]))
					{
						_matchedCandies.Add(GridObjects[_data.LowestRowID+j][_data.ColumnID-1+i]);
					}
				}
			}
		}
		else if(_data.LowestRowID == 0 && _data.ColumnID == 0)
		{
			// Left top corner: columns 0 and 1, rows 0..3.
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData newData = new EmptyGridData();
				newData.ColumnID = _data.ColumnID+i;
				newData.EmptyRowLength = 4;
				newData.LowestRowID = _data.LowestRowID;
				if(newData.ColumnID == _data.ColumnID)
				{
					_data.EmptyRowLength = 4;
				}
				else
				{
					mEmptyGridData.Add(newData);
				}
				for(int j = 0 ; j < 4 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_data.LowestRowID+j][_data.ColumnID+i]))
					{
						_matchedCandies.Add(GridObjects[_data.LowestRowID+j][_data.ColumnID+i]);
					}
				}
			}
		}
		else if(_data.LowestRowID == 0 && _data.ColumnID == 7)
		{
			// LowestRowID 0 in column 7: columns 6 and 7, rows 0..3.
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData newData = new EmptyGridData();
				newData.ColumnID = _data.ColumnID+i-1;
				newData.EmptyRowLength = 4;
				newData.LowestRowID = _data.LowestRowID;
				if(newData.ColumnID == _data.ColumnID)
				{
					_data.EmptyRowLength = 4;
				}
				else
				{
					mEmptyGridData.Add(newData);
				}
				for(int j = 0 ; j < 4 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_data.LowestRowID+j][_data.ColumnID-1+i]))
					{
						_matchedCandies.Add(GridObjects[_data.LowestRowID+j][_data.ColumnID-1+i]);
					}
				}
			}
		}
		else if(_data.LowestRowID == 5 && _data.ColumnID == 0)
		{
			// LowestRowID 5 in column 0: the candy loop reads rows 4..7 of columns 0 and 1, while
			// the new side entry keeps LowestRowID 5.
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData newData = new EmptyGridData();
				newData.ColumnID = _data.ColumnID+i;
				newData.EmptyRowLength = 4;
				newData.LowestRowID = _data.LowestRowID;
				if(newData.ColumnID == _data.ColumnID)
				{
					_data.EmptyRowLength = 4;
				}
				else
				{
					mEmptyGridData.Add(newData);
				}
				for(int j = 0 ; j < 4 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_data.LowestRowID+j-1][_data.ColumnID+i]))
					{
						_matchedCandies.Add(GridObjects[_data.LowestRowID+j-1][_data.ColumnID+i]);
					}
				}
			}
		}
		else if(_data.LowestRowID == 5 && _data.ColumnID == 7)
		{
			// LowestRowID 5 in column 7: same as the case above, mirrored to columns 6 and 7.
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData newData = new EmptyGridData();
				newData.ColumnID = _data.ColumnID+i-1;
				newData.EmptyRowLength = 4;
				newData.LowestRowID = _data.LowestRowID;
				if(newData.ColumnID == _data.ColumnID)
				{
					_data.EmptyRowLength = 4;
				}
				else
				{
					mEmptyGridData.Add(newData);
				}
				for(int j = 0 ; j < 4 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_data.LowestRowID+j-1][_data.ColumnID+i-1]))
					{
						_matchedCandies.Add(GridObjects[_data.LowestRowID+j-1][_data.ColumnID+i-1]);
					}
				}
			}
		}
		else
		{
			// Every other case, including edge columns with other row positions, uses three
			// columns of rows LowestRowID-1 to LowestRowID+2.
			for(int i = 0 ; i < 3 ; i++)
			{
				EmptyGridData newData = new EmptyGridData();
				newData.ColumnID = _data.ColumnID+i-1;
				newData.EmptyRowLength = 4;
				newData.LowestRowID = _data.LowestRowID;
				if(newData.ColumnID == _data.ColumnID)
				{
					_data.EmptyRowLength = 4;
				}
				else
				{
					mEmptyGridData.Add(newData);
				}
				for(int j = 0 ; j < 4 ; j++)
				{
					if(!_matchedCandies.Contains(GridObjects[_data.LowestRowID+j-1][_data.ColumnID+i-1]))
					{
						_matchedCandies.Add(GridObjects[_data.LowestRowID+j-1][_data.ColumnID+i-1]);
					}
				}
			}
		}
		// The caller's list is returned after being added to in place. _data has been changed
		// through ref.
		return _matchedCandies;
	}
	
	/// <summary>
	/// Finds two Row components in the scene whose GameObjects share a name, meaning two candies
	/// claim the same cell. The first repeated name is parsed into a cell. If there is no repeat,
	/// the argument is returned unchanged.
	/// </summary>
	private RC_Struct GetErrorStates (RC_Struct _DUPLICATE_POINT)
	{
		List<string> candyNames = new List<string>();
		// FindObjectsOfType returns the loaded active objects of that type, so inactive candies
		// are not checked.
		Row[] rows = FindObjectsOfType(typeof(Row)) as Row[];
		SendLog.LogWarning(rows.Length.ToString());
		for(int i = 0 ; i < rows.Length ; i++)
		{
			// The list of names seen so far turns the search into a first-repeat check. For
			// example, a second "4-2" stops the loop.
			if(candyNames.Contains(rows[i].gameObject.name))
			{
				RC_Struct duplicatePoint = new RC_Struct();
				SendLog.LogError("Duplicate Object found " + rows[i].gameObject.name);
				duplicatePoint = duplicatePoint.Parse(rows[i].gameObject.name);
				_DUPLICATE_POINT = duplicatePoint;
				break;
			}
			candyNames.Add(rows[i].gameObject.name);
		}
		SendLog.LogWarning("loop complete");
		// The caller's starting value comes back when there is no duplicate.
		return _DUPLICATE_POINT;
	}
	
	/// <summary>
	/// Returns a cell whose grid entry cannot be read, meaning it is null, destroyed or out of
	/// range. Otherwise it returns a fresh RC_Struct, which callers compare against -1.
	/// </summary>
	private RC_Struct GetEmptyPointInGrid ()
	{
		RC_Struct emptyPoint = new RC_Struct();
		for(int i = 0 ; i < 8 ; i++)
		{
			for(int j = 0 ; j < 8 ; j++)
			{
				// Reading a member of a null or destroyed Unity object throws, so the exception is
				// what marks the cell as empty.
				try
				{
					bool active = GridObjects[i][j].activeInHierarchy;
				}
				catch(System.Exception)
				{
					emptyPoint.RowNo = i;
					emptyPoint.ColumnNo = j;
					SendLog.LogWarning("Found empty point " + i + "-" + j);
					// The break leaves only the column loop, so the result is the first empty cell
					// of the last row that has one. For example, empties at 1-3 and 5-0 give 5-0.
					break;
				}
			}
		}
		return emptyPoint;
	}
	
	/// <summary>
	/// Repairs a board where a cell was found empty during a scan. It gives the empty cell a candy,
	/// then re-places every candy in the scene by its name and scans again after 0.9 s.
	/// </summary>
	private void CorrectGrid (RC_Struct _DUPLICATE_POINT, RC_Struct _EMPTY_POINT)
	{
		// The name the chosen candy will take, so that ReshuffleCandies puts it in the empty cell.
		string emptyName = _EMPTY_POINT.RowNo + "-" + _EMPTY_POINT.ColumnNo;
		SendLog.LogWarning(_DUPLICATE_POINT.RowNo + " " + _DUPLICATE_POINT.ColumnNo);
		GameObject candy = null;
		// If a duplicate-named candy was found, the candy at that cell in the grid is renamed into
		// the empty cell. Otherwise a new candy is made for it.
		if(_DUPLICATE_POINT.RowNo != -1)
		{
			candy = GridObjects[_DUPLICATE_POINT.RowNo][_DUPLICATE_POINT.ColumnNo];
		}
		else if(_EMPTY_POINT.RowNo != -1)
		{
			// New candy with a random colour, placed one cell above row 0 of the empty column so
			// that it falls in.
			candy = (GameObject)Instantiate(CandyPrefab);
			candy.transform.parent = GameObject.Find("Board/Matrix").transform;
			candy.transform.localScale = mCandyScale;
			candy.GetComponent<UISprite>().spriteName = ImageAtlas.GetListOfSprites()[UnityEngine.Random.Range(0, ImageAtlas.GetListOfSprites().size)];
			// Height of one cell: row 0 sits higher than row 1, so this difference is positive.
			float mCandySize = GridPoints[0][0].y - GridPoints[1][0].y;
			SendLog.LogError("Empty Candy ref " + candy.name);
			try
			{
				candy.transform.localPosition = GridPoints[0][_EMPTY_POINT.ColumnNo] - new Vector3(0, mCandySize, 0);
			}
			catch(System.Exception e)
			{
				// The new candy is destroyed only when the caught exception's message contains
				// that text.
				if(e.Message.Contains("IndexOutOfRangeException"))
				{
					Destroy(candy);
				}
			}
		}
		
		// Naming happens last, so it applies to whichever candy was chosen above.
		if(candy != null)
		{
			candy.name = emptyName;
		}
		
		// Every Row object in the scene, including the renamed or new one, is written back into
		// GridObjects by its name and tweened.
		List<GameObject> candies = new List<GameObject>();
		Row[] rows = FindObjectsOfType(typeof(Row)) as Row[];
		for(int i = 0 ; i < rows.Length ; i++)
		{
			candies.Add(rows[i].gameObject);
		}
		ReshuffleCandies(candies);
		// Unity calls SCAN_GRID by name after 0.9 s, giving the tweens time to settle before the
		// next scan.
		Invoke("SCAN_GRID", 0.9f);
	}
	
	/// <summary>
	/// True when some entry already describes the same column.
	/// </summary>
	private bool AlreadyHasEmptyGridKey (EmptyGridData _e, List<EmptyGridData> _gridData)
	{
		for(int i = 0 ; i < _gridData.Count ; i++)
		{
			if(_e.ColumnID == _gridData[i].ColumnID)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Joins e's contiguous span with the first entry of the same column into a scattered
	/// EmptyLocations list on that entry. For example, e at rows 2..4 and an entry at row 5 give
	/// {2,3,4,5}. Overlapping spans list a row twice.
	/// </summary>
	private void JoinEmptyGridList (EmptyGridData e, ref List<EmptyGridData> _gridData)
	{
		List<int> emptyLocations = new List<int>();
		for(int i = 0 ; i < _gridData.Count ; i++)
		{
			if(e.ColumnID == _gridData[i].ColumnID)
			{
				for(int j = 0 ; j < e.EmptyRowLength ; j++)
				{
					emptyLocations.Add(e.LowestRowID+j);
				}
				for(int j = 0 ; j < _gridData[i].EmptyRowLength ; j++)
				{
					emptyLocations.Add(_gridData[i].LowestRowID+j);
				}
				// The entry becomes scattered, so a refill path that reads EmptyLocations sees the
				// combined rows.
				_gridData[i].EmptyLocations = emptyLocations;
				break;
			}
		}
	}
	
	/// <summary>
	/// During cascades, removes surplus candies when the scene holds more than the 64 a full 8x8
	/// board should.
	/// </summary>
	private void CheckForDuplicateCandy ()
	{
		// Skipped on the first scan after a swipe; only scans after a refill check.
		if(_scanCount != 0)
		{
			Row[] rows = FindObjectsOfType(typeof(Row)) as Row[];
			// A full board is exactly 64 candies, so only a count above that triggers the cleanup.
			if(rows.Length > 64)
			{
				List<string> candyNames = new List<string>();
				List<GameObject> candies = new List<GameObject>();
				for(int i = 0 ; i < rows.Length ; i++)
				{
					// The first object seen for each name is kept.
					if(!candyNames.Contains(rows[i].name))
					{
						candyNames.Add(rows[i].name);
						candies.Add(rows[i].gameObject);
					}
					else if(HasCandy(rows[i].gameObject))
					{
						// Same name seen before, and this object is also referenced in
						// GridObjects. The earlier object with that name is always in candies, so
						// the loop finds it and this later object is destroyed.
						for(int j = 0 ; j < candyNames.Count ; j++)
						{
							if(rows[i].name == candies[j].name)
							{
								Destroy(rows[i].gameObject);
								break;
							}
						}
					}
					else
					{
						// A repeat that is not referenced in the grid is destroyed outright.
						Destroy(rows[i].gameObject);
					}
				}
				SendLog.Log("Duplicate Candy Found");
			}
		}
	}
	
	/// <summary>
	/// Linear search by reference through every grid row. It is used to tell a grid-held duplicate
	/// from a stray one.
	/// </summary>
	private bool HasCandy (GameObject mCandy)
	{
		for(int i = 0 ; i < GridObjects.Count ; i++)
		{
			for(int j = 0 ; j < GridObjects[i].Length ; j++)
			{
				if(mCandy == GridObjects[i][j])
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Scans the board once and acts on what it finds. First it fills empty cells from
	/// _extraObjects if there are any. Otherwise it collects vertical runs, then horizontal runs,
	/// then swap combos that replace or extend them. Matches are scored, destroyed and refilled and
	/// the method returns true; with no match it re-enables swiping and returns false. An exception
	/// while reading the grid sends it to CorrectGrid instead.
	/// </summary>
	private bool SCAN_GRID ()
	{
		// A scan starts afresh, so any shown hint no longer counts.
		IsMatchShown= false;
		CheckForDuplicateCandy();
		
		// Hinted candies are returned to full opacity. A zero-time alpha tween to 1 is started and
		// then destroyed. The errors are swallowed, since a hinted candy may already have been
		// destroyed.
		if(IlluminatedObject.Count != 0)
		{
			foreach(GameObject g in IlluminatedObject)
			{
				try
				{
					Destroy(g.GetComponent<TweenAlpha>());
					TweenAlpha.Begin(g, 0f, 1f);
					Destroy(g.GetComponent<TweenAlpha>(), 0f);
					g.GetComponent<UISprite>().alpha = 1f;
				}
				catch(System.Exception)
				{
				}
			}
			// The hint list is emptied so that later hints start clean.
			IlluminatedObject.Clear();
		}
		
		//Deques empty locations
		if(_extraObjects.Count > 0)
		{
			// Each unreadable cell takes the last spare candy, named for that cell. The board is
			// then re-placed and scanned again after 0.9 s, and the method returns true without
			// looking for matches.
			List<GameObject> candiesToReshuffle = new List<GameObject>();
			for(int i = 0 ; i < 8 ; i++)
			{
				for(int j = 0 ; j < 8 ; j++)
				{
					try
					{
						bool active = GridObjects[i][j].activeInHierarchy;
					}catch(System.Exception)
					{
						_extraObjects[_extraObjects.Count-1].transform.name = i+"-"+j;
						candiesToReshuffle.Add(_extraObjects[_extraObjects.Count-1]);
						_extraObjects.Remove(_extraObjects[_extraObjects.Count-1]);
					}
				}
			}
			ReshuffleCandies(candiesToReshuffle);
			Invoke("SCAN_GRID", 0.9f);
			_extraObjects.Clear();
			return true;
		}
		_extraObjects.Clear();
		
		// Set as during a swipe for the duration of the scan. The no-match path calls
		// ActivateSwipe at the end.
		IsSwiping = true;
		// Voids from any earlier scan are dropped. This scan's runs and combos build the list
		// anew.
		mEmptyGridData.Clear();
		
		// matchCount counts equal neighbouring pairs, so a run of three gives 2, four gives 3 and
		// five gives 4.
		bool isClear = true;
		int matchCount = 0;
		int scoreToAdd = 0;
		List<GameObject> matchedCandies = new List<GameObject>();
		
		// Vertical pass: i is the column and j the row, comparing each candy with the one below.
		for(int i = 0 ; i < 8 ; i++)
		{
			for(int j = 0 ; j < 8 ; j++)
			{
				try
				{
					// Colour equality uses only the first seven characters of the sprite names, so
					// two candies whose names share those characters match whatever their atlas.
					// The "j < 7" test keeps row 7 from comparing with a row that does not exist.
					if ((j < 7 && GridObjects[j][i].GetComponent<UISprite>().spriteName.Substring(0, 7) == GridObjects[j+1][i].GetComponent<UISprite>().spriteName.Substring(0, 7)))
					{
						matchCount++;
						SendLog.Log("Match Found " + GridObjects[j][i].name + " with match count " + matchCount);
						isClear = false;
					}
					else
					{
						// The run is closed on the first row that differs, so it covers rows
						// j-matchCount to j. For example, equal colours in rows 2, 3 and 4 give
						// matchCount 2 when j reaches 4, so LowestRowID is 2 and EmptyRowLength is
						// 3. Because "j < 7" fails at row 7, the else branch always runs at the
						// bottom of a column, which closes a run that touches the edge and resets
						// matchCount before the next column. A run whose bottom candy an earlier
						// run's blast already took is left to that blast; of one whose upper
						// candies it took, the entry counts only the candies below them.
						if(matchCount >= 2 && !matchedCandies.Contains(GridObjects[j][i]))
						{
							// Used by ShowBurstEffect and the combo helpers as the orientation of
							// the latest run.
							IsHorizontal = false;
							SendLog.Log("Current Column " + i);
							EmptyGridData Data = new EmptyGridData();
							// The candies are added from the bottom of the run (row j) upward,
							// skipping any that an earlier run already took. EmptyRowLength counts
							// only those added.
							for(int k = 0 ; k <= matchCount ; k++)
							{
								SendLog.Log("Adding Matches in List  " + GridObjects[j-k][i].transform.name);
								if(!matchedCandies.Contains(GridObjects[j-k][i]))
								{
									matchedCandies.Add(GridObjects[j-k][i]);
									Data.EmptyRowLength++;
								}
							}
							Data.ColumnID = i;
							Data.LowestRowID = j-Data.EmptyRowLength+1;
							
							// During cascades the swipe cells are -1, so the pivot is computed
							// from -1 cells.
							RC_Struct startPoint = new RC_Struct(_rowIndex,_columnIndex);
							RC_Struct endPoint = new RC_Struct(_targetRow, _targetColumn);
							RC_Struct _pivot = GetPivotRC_Values(startPoint, endPoint, matchedCandies);
							SendLog.Log("pivot " + _pivot.RowNo + " " + _pivot.ColumnNo);
							// The refill for horizontal types uses this cell to decide where to
							// place the new special candy.
							Data.PivotIndeces = _pivot;
							
							UIAtlas mUpgradedAtlas = null;
							// For vertical runs the score and animation type are set per run, so
							// when several runs are found the last one sets scoreToAdd. The
							// upgraded-blast branches replace it with the number of cleared
							// candies times the single-candy blast score. Only this run's candies,
							// the last ones added, are asked for a special one.
							if(matchCount == 2)
							{
								// Run of three. A striped or wrapper candy inside it turns it into
								// a blast that widens the cleared area.
								scoreToAdd = GameSettings.NORMAL_SCORE;
								CurrentAnimationType = AnimationType.NORMAL;
								bool hasUpgraded = hasUpgradedCandy(CurrentAnimationType, matchedCandies.GetRange(matchedCandies.Count-matchCount-1, matchCount+1), ref mUpgradedAtlas);
								SendLog.Log("Has upgraded candy " + hasUpgraded);
								if(hasUpgraded)
								{
									// Striped candy: the Data overload clears a 3x3 (or 5x5)
									// square around it, lengthens this run's entry through ref,
									// and adds side-column entries.
									if(mUpgradedAtlas == ImageAtlasUpgraded)
									{
										CurrentAnimationType = AnimationType.FOUR_COMBO_BLAST_VERTICAL;
										// Score becomes a per-candy count, so a nine-candy square
										// scores 9 × ONE_CANDY_BLAST_SCORE.
										matchedCandies = UpdateMatchedCandies(matchedCandies, ref Data, ref mEmptyGridData);
										scoreToAdd = matchedCandies.Count * GameSettings.ONE_CANDY_BLAST_SCORE;
									}
									else if(mUpgradedAtlas == ImageAtlasUpgradedWrapper)
									{
										// Wrapper in a run of three: this calls the two-argument
										// overload, which rebuilds mEmptyGridData for all eight
										// columns. The type is FOUR_COMBO_BLAST_VERTICAL on entry,
										// so the overload sets it to FOUR_COMBO_WRAPPER_BLAST_VER,
										// and Data is not added below.
										CurrentAnimationType = AnimationType.FOUR_COMBO_BLAST_VERTICAL;
										matchedCandies = UpdateMatchedCandiesForWrapperBlast(matchedCandies, ref mEmptyGridData);
										scoreToAdd = matchedCandies.Count * GameSettings.ONE_CANDY_BLAST_SCORE;
									}
								}
							}
							else if(matchCount == 3)
							{
								// Run of four: the refill makes its last new candy a striped one.
								scoreToAdd = GameSettings.FOUR_COMBO_FORMATION;
								CurrentAnimationType = AnimationType.FOUR_COMBO_VERTICAL;
								bool hasUpgraded = hasUpgradedCandy(CurrentAnimationType, matchedCandies.GetRange(matchedCandies.Count-matchCount-1, matchCount+1), ref mUpgradedAtlas);
								SendLog.Log("Has upgraded candy " + hasUpgraded);
								if(hasUpgraded)
								{
									// Striped candy in a run of four: same 3x3 widening as for
									// three.
									if(mUpgradedAtlas == ImageAtlasUpgraded)
									{
										CurrentAnimationType = AnimationType.FOUR_COMBO_BLAST_VERTICAL;
										matchedCandies = UpdateMatchedCandies(matchedCandies, ref Data, ref mEmptyGridData);
										scoreToAdd = matchedCandies.Count * GameSettings.ONE_CANDY_BLAST_SCORE;
									}
									else if(mUpgradedAtlas == ImageAtlasUpgradedWrapper)
									{
										// Wrapper in a run of four: this uses the overload that
										// writes the pivot column into Data. The type again
										// becomes FOUR_COMBO_WRAPPER_BLAST_VER, so Data is not
										// added a second time below.
										CurrentAnimationType = AnimationType.FOUR_COMBO_BLAST_VERTICAL;
										matchedCandies = UpdateMatchedCandiesForWrapperBlast(matchedCandies, ref Data, ref mEmptyGridData);
										scoreToAdd = matchedCandies.Count * GameSettings.ONE_CANDY_BLAST_SCORE;
									}
								}
							}
							else if(matchCount == 4)
							{
								// Run of five: the refill makes its last new candy a bomb.
								scoreToAdd = GameSettings.FIVE_COMBO_FORMATION;
								CurrentAnimationType = AnimationType.FIVE_COMBO_VERTICAL;
								hasUpgradedCandy(CurrentAnimationType, matchedCandies, ref mUpgradedAtlas);
							}
							// Wrapper blasts have already written every column they clear, so this
							// run's own entry is added only for the other types.
							if(CurrentAnimationType != AnimationType.FOUR_COMBO_WRAPPER_BLAST_VER)
								mEmptyGridData.Add(Data);
						}
						// Reset after any unequal pair, and always at row 7, so each column starts
						// counting from zero.
						matchCount = 0;
						isClear = true;
					}
				}
				catch(Exception)
				{
					// Any exception here, such as reading a null or destroyed cell, stops the
					// scan. A duplicate-named candy and an empty cell are looked for, and
					// CorrectGrid only runs when an empty cell was found.
					int row = GridObjects.Count;
					RC_Struct duplicatePOint = new RC_Struct();
					duplicatePOint = GetErrorStates(duplicatePOint);
					SendLog.Log("_duplicatePos = " + duplicatePOint);
					RC_Struct emptyPoint = new RC_Struct();
					emptyPoint = GetEmptyPointInGrid();
					if(emptyPoint.RowNo != -1)
					{
						CorrectGrid(duplicatePOint, emptyPoint);
					}
					// False tells callers that nothing was matched on this attempt. The repair has
					// scheduled its own scan.
					return false;
				}
			}
		}
		
		// Horizontal pass: i is the row and j the column, comparing each candy with its right
		// neighbour. matchCount is already 0 here, because the vertical pass resets it at every
		// row 7.
		for(int i = 0 ; i < 8 ; i++)
		{
			for(int j = 0 ; j < 8 ; j++)
			{
				try
				{
					if ((j < 7 && GridObjects[i][j].GetComponent<UISprite>().spriteName.Substring(0, 7) == GridObjects[i][j+1].GetComponent<UISprite>().spriteName.Substring(0, 7)))
					{
						matchCount++;
						SendLog.Log("Match Found " + GridObjects[i][j].name + " with match count " + matchCount);
						isClear = false;
					}
					else
					{
						// Unlike the vertical pass, runs are not skipped when candies were already
						// taken; shared candies go to the T/L branch below.
						if(matchCount >= 2)
						{
							IsHorizontal = true;
							// The last horizontal run found sets scoreToAdd, replacing any value
							// from the vertical pass.
							if(matchCount == 2)
							{
								scoreToAdd = GameSettings.NORMAL_SCORE;
								CurrentAnimationType = AnimationType.NORMAL;
							}
							else if(matchCount == 3)
							{
								scoreToAdd = GameSettings.FOUR_COMBO_FORMATION;
								CurrentAnimationType = AnimationType.FOUR_COMBO_HORIZONTAL;
							}
							else if(matchCount == 4)
							{
								scoreToAdd = GameSettings.FIVE_COMBO_FORMATION;
								CurrentAnimationType = AnimationType.FIVE_COMBO_HORIZONTAL;
							}
							SendLog.Log("Current Column " + j);
							RC_Struct mPivot = new RC_Struct();
							bool hasUpgraded = false;
							UIAtlas mUpgradedAtlas = null;
							// The run is walked from its right end leftward. Each newly taken
							// candy gets a one-cell entry at row i in its own column.
							for(int k = 0 ; k <= matchCount ; k++)
							{
								SendLog.Log("Adding Matches in List  " + GridObjects[i][j-k].transform.name);
								
								if(!matchedCandies.Contains(GridObjects[i][j-k]))
								{
									matchedCandies.Add(GridObjects[i][j-k]);
									
									EmptyGridData Data = new EmptyGridData();
									Data.ColumnID = j-k;
									
									// A striped or wrapper candy anywhere in the run is
									// remembered, so that the run can be widened after the walk.
									if(GridObjects[i][j-k].GetComponent<UISprite>().atlas == ImageAtlasUpgraded || GridObjects[i][j-k].GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper)
									{
										hasUpgraded = true;
										mUpgradedAtlas = GridObjects[i][j-k].GetComponent<UISprite>().atlas;
									}
									
									Data.EmptyRowLength = 1;
									Data.LowestRowID = i;
									
									// The pivot is recomputed as candies are added. mPivot keeps
									// the value from the last newly added candy.
									RC_Struct startPoint = new RC_Struct(_rowIndex,_columnIndex);
									RC_Struct endPoint = new RC_Struct(_targetRow, _targetColumn);
									RC_Struct _pivot = GetPivotRC_Values(startPoint, endPoint, matchedCandies);
									
									SendLog.Log("currRow: " + _rowIndex + " currCol: " + _columnIndex + " targetRow: " +
												_targetRow + " _targetcol: "+ _targetColumn);
									SendLog.Log("pivot " + _pivot.RowNo + " " + _pivot.ColumnNo);
									Data.PivotIndeces = _pivot;
									mPivot = _pivot;
									mEmptyGridData.Add(Data);
									// Keeps the colour of the run for the special candy the refill
									// creates.
									CurrentMatchedKey = GridObjects[i][j-k].GetComponent<UISprite>().spriteName;
								}
								else 
								{
									// This candy was already taken by a vertical run, so the two
									// runs form a T or L shape. Its cell becomes TLPivot. For
									// example, column 3 rows 2..4 with row 4 columns 1..3 share
									// 4-3.
									CurrentAnimationType = AnimationType.TL_TYPE;
									if(GridObjects[i][j-k].GetComponent<UISprite>().atlas == ImageAtlasUpgraded || GridObjects[i][j-k].GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper)
									{
										hasUpgraded = true;
										mUpgradedAtlas = GridObjects[i][j-k].GetComponent<UISprite>().atlas;
									}
									string[] nameParts = GridObjects[i][j-k].transform.name.Split(new string[] { "-" },System.StringSplitOptions.None);
									TLPivot.RowNo = int.Parse(nameParts[0]);
									TLPivot.ColumnNo = int.Parse(nameParts[1]);
								}
							}
							//lastly check for any upgraded candy here.
							if(hasUpgraded && mUpgradedAtlas == ImageAtlasUpgraded)
							{
								// Striped candy in a horizontal run: this type replaces TL_TYPE,
								// three blast scores are added on top, and the striped candy also
								// clears the cells above and below it.
								CurrentAnimationType = AnimationType.FOUR_COMBO_BLAST_HOR;
								scoreToAdd += 3*GameSettings.ONE_CANDY_BLAST_SCORE;
								matchedCandies = UpdateMatchedCandies(matchedCandies, ref mEmptyGridData);
								
							}
							else if(hasUpgraded && mUpgradedAtlas == ImageAtlasUpgradedWrapper)
							{
								// Wrapper in a horizontal run: twelve extra blast scores. The
								// helper then finds the type is neither FOUR_COMBO_BLAST_HOR nor
								// TL_TYPE and changes it to FOUR_COMBO_WRAPPER_BLAST_VER.
								scoreToAdd += 12*GameSettings.ONE_CANDY_BLAST_SCORE;
								
								CurrentAnimationType = AnimationType.FOUR_COMBO_WRAPPER_BLAST_HOR;
								matchedCandies = UpdateMatchedCandiesForWrapperBlast(matchedCandies, ref mEmptyGridData);
							}
							
							
							// Every entry in the list gets this run's pivot, including entries
							// from earlier runs and from the vertical pass. When several
							// horizontal runs exist, the last run's pivot wins.
							for(int p = 0 ; p < mEmptyGridData.Count ; p++)
							{
								SendLog.Log("Storing Pivot " + mPivot.RowNo + " " + mPivot.ColumnNo);
								mEmptyGridData[p].PivotIndeces = mPivot;
							}
						}
						// Reset at any unequal pair and at column 7, so runs never continue across
						// rows.
						matchCount = 0;
						isClear = true;
					}
				}
				catch(Exception)
				{
					int row = GridObjects.Count;
					RC_Struct duplicatePOint = new RC_Struct();
					duplicatePOint = GetErrorStates(duplicatePOint);
					RC_Struct emptyPoint = new RC_Struct();
					emptyPoint = GetEmptyPointInGrid();
					// Unlike the vertical pass, CorrectGrid runs here even when no empty cell was
					// found.
					CorrectGrid(duplicatePOint, emptyPoint);					
					return false;
				}
			}
		}
		
		// Two striped candies swapped with each other directly after a swipe. Cascades skip this
		// because ReshuffleCandies sets _rowIndex to -1. Everything found so far is discarded and
		// replaced by a band around the pair.
		if(_rowIndex != -1 && !HasBiggerBlastCandy && GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasUpgraded
			&& GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasUpgraded)
		{
			mEmptyGridData.Clear();
			matchedCandies.Clear();
			matchedCandies.Add(GridObjects[_rowIndex][_columnIndex]);
			matchedCandies.Add(GridObjects[_targetRow][_targetColumn]);
			
			// Horizontal pair: mStart is the left column of the two. The band spans columns
			// mStart-1..mStart+2 (clipped at the edges) and three rows centred on the swap row, or
			// two at rows 0 and 7.
			if(_rowIndex == _targetRow)
			{
				IsHorizontal = true;
				int mStart = -1;
				int mEnd = -1;
				if(_columnIndex < _targetColumn)
				{
					mStart = _columnIndex;
					mEnd = _targetColumn;
				}
				else 
				{
					mStart = _targetColumn;
					mEnd = _columnIndex;
				}
				
				//DefaultMatch
				if(mStart > 0 && mStart < 6 && _rowIndex > 0 && _rowIndex < 7)
				{
					
					// Example: swapping 3-4 with 3-5 gives mStart 4, so columns 3..6 and rows 2..4
					// give twelve candies in four entries.
					for(int i = 0 ; i < 4 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = mStart-1+i;
						Data.LowestRowID = _rowIndex-1;
						Data.EmptyRowLength = 3;
						
						for(int j = 0 ; j < 3 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[_rowIndex-1+j][mStart-1+i]))
							{
								matchedCandies.Add(GridObjects[_rowIndex-1+j][mStart-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_rowIndex == 0 && mStart > 0 && mStart < 6)
				{
					// Top row: rows 0..1 only.
					for(int i = 0 ; i < 4 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = mStart-1+i;
						Data.LowestRowID = _rowIndex;
						Data.EmptyRowLength = 2;
						
						for(int j = 0 ; j < 2 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[_rowIndex+j][mStart-1+i]))
							{
								matchedCandies.Add(GridObjects[_rowIndex+j][mStart-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_rowIndex == 7 && mStart > 0 && mStart < 6)
				{
					// Bottom row: rows 6..7.
					for(int i = 0 ; i < 4 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = mStart-1+i;
						Data.LowestRowID = _rowIndex-1;
						Data.EmptyRowLength = 2;
						
						for(int j = 0 ; j < 2 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[_rowIndex-1+j][mStart-1+i]))
							{
								matchedCandies.Add(GridObjects[_rowIndex-1+j][mStart-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_rowIndex > 0 && _rowIndex < 7 && mStart == 6)
				{
					// mStart 6: the pair is at columns 6..7, so columns 5..7 are used.
					for(int i = 0 ; i < 3 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = mStart-1+i;
						Data.LowestRowID = _rowIndex-1;
						Data.EmptyRowLength = 3;
						
						for(int j = 0 ; j < 3 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[_rowIndex-1+j][mStart-1+i]))
							{
								matchedCandies.Add(GridObjects[_rowIndex-1+j][mStart-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_rowIndex > 0 && _rowIndex < 7 && mStart == 0)
				{
					// mStart 0: the pair is at columns 0..1, so columns 0..2 are used.
					for(int i = 0 ; i < 3 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = mStart+i;
						Data.LowestRowID = _rowIndex-1;
						Data.EmptyRowLength = 3;
						
						for(int j = 0 ; j < 3 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[_rowIndex-1+j][mStart+i]))
							{
								matchedCandies.Add(GridObjects[_rowIndex-1+j][mStart+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_rowIndex == 0 && mStart == 0)
				{
					// Top-left corner: columns 0..2, rows 0..1.
					for(int i = 0 ; i < 3 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = mStart+i;
						Data.LowestRowID = _rowIndex;
						Data.EmptyRowLength = 2;
						for(int j = 0 ; j < 2 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[_rowIndex+j][mStart+i]))
							{
								matchedCandies.Add(GridObjects[_rowIndex+j][mStart+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_rowIndex == 7 && mStart == 0)
				{
					for(int i = 0 ; i < 3 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = mStart+i;
						Data.LowestRowID = _rowIndex-1;
						Data.EmptyRowLength = 2;
						
						for(int j = 0 ; j < 2 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[_rowIndex-1+j][mStart+i]))
							{
								matchedCandies.Add(GridObjects[_rowIndex-1+j][mStart+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_rowIndex == 0 && mStart == 6)
				{
					for(int i = 0 ; i < 3 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = mStart-1+i;
						Data.LowestRowID = _rowIndex;
						Data.EmptyRowLength = 2;
						
						for(int j = 0 ; j < 2 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[_rowIndex+j][mStart-1+i]))
							{
								matchedCandies.Add(GridObjects[_rowIndex+j][mStart-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_rowIndex == 7 && mStart == 6)
				{
					for(int i = 0 ; i < 3 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = mStart-1+i;
						Data.LowestRowID = _rowIndex-1;
						Data.EmptyRowLength = 2;
						
						for(int j = 0 ; j < 2 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[_rowIndex-1+j][mStart-1+i]))
							{
								matchedCandies.Add(GridObjects[_rowIndex-1+j][mStart-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
			}
			else if(_columnIndex == _targetColumn)
			{
				// Vertical pair: mStart is the upper row. The band spans columns around the swap
				// column and rows mStart-1..mStart+2, clipped at the edges.
				IsHorizontal = false;
				int mStart = -1;
				int mEnd = -1;
				if(_rowIndex < _targetRow)
				{
					mStart = _rowIndex;
					mEnd = _targetRow;
				}
				else 
				{
					mStart = _targetRow;
					mEnd = _rowIndex;
				}
				
				if(_columnIndex > 0 && _columnIndex < 7 &&  mStart > 0 && mStart < 6)
				{
					
					// Example: swapping 2-3 with 3-3 gives mStart 2, so columns 2..4 and rows 1..4
					// give twelve candies.
					for(int i = 0 ; i < 3 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = _columnIndex-1+i;
						Data.LowestRowID = mStart-1;
						Data.EmptyRowLength = 4;
						
						for(int j = 0 ; j < 4 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[mStart-1+j][_columnIndex-1+i]))
							{
								matchedCandies.Add(GridObjects[mStart-1+j][_columnIndex-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_columnIndex == 0 && mStart > 0 && mStart < 6)
				{
					// Left edge: columns 0..1.
					for(int i = 0 ; i < 2 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = _columnIndex+i;
						Data.LowestRowID = mStart-1;
						Data.EmptyRowLength = 4;
						
						for(int j = 0 ; j < 4 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[mStart-1+j][_columnIndex+i]))
							{
								matchedCandies.Add(GridObjects[mStart-1+j][_columnIndex+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_columnIndex == 7 && mStart > 0 && mStart < 6)
				{
					for(int i = 0 ; i < 2 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = _columnIndex-1+i;
						Data.LowestRowID = mStart-1;
						Data.EmptyRowLength = 4;
						
						for(int j = 0 ; j < 4 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[mStart-1+j][_columnIndex-1+i]))
							{
								matchedCandies.Add(GridObjects[mStart-1+j][_columnIndex-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_columnIndex > 0 && _columnIndex < 7 && mStart == 6)
				{
					// mStart 6: the pair is at rows 6..7, so rows 5..7 are used.
					for(int i = 0 ; i < 3 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = _columnIndex-1+i;
						Data.LowestRowID = mStart-1;
						Data.EmptyRowLength = 3;
						
						for(int j = 0 ; j < 3 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[mStart-1+j][_columnIndex-1+i]))
							{
								matchedCandies.Add(GridObjects[mStart-1+j][_columnIndex-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_columnIndex > 0 && _columnIndex < 7 && mStart == 0)
				{
					// mStart 0: rows 0..2.
					for(int i = 0 ; i < 3 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = _columnIndex-1+i;
						Data.LowestRowID = mStart;
						Data.EmptyRowLength = 3;
						
						for(int j = 0 ; j < 3 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[mStart+j][_columnIndex-1+i]))
							{
								matchedCandies.Add(GridObjects[mStart+j][_columnIndex-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_columnIndex == 0 && mStart == 0)
				{
					for(int i = 0 ; i < 2 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = _columnIndex+i;
						Data.LowestRowID = mStart;
						Data.EmptyRowLength = 3;
						for(int j = 0 ; j < 3 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[mStart+j][_columnIndex+i]))
							{
								matchedCandies.Add(GridObjects[mStart+j][_columnIndex+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_columnIndex == 7 && mStart == 0)
				{
					for(int i = 0 ; i < 2 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = _columnIndex-1+i;
						Data.LowestRowID = mStart;
						Data.EmptyRowLength = 3;
						
						for(int j = 0 ; j < 3 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[mStart+j][_columnIndex-1+i]))
							{
								matchedCandies.Add(GridObjects[mStart+j][_columnIndex-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_columnIndex == 0 && mStart == 6)
				{
					for(int i = 0 ; i < 2 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = _columnIndex+i;
						Data.LowestRowID = mStart-1;
						Data.EmptyRowLength = 3;
						
						for(int j = 0 ; j < 3 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[mStart-1+j][_columnIndex+i]))
							{
								matchedCandies.Add(GridObjects[mStart-1+j][_columnIndex+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
				else if(_columnIndex == 7 && mStart == 6)
				{
					for(int i = 0 ; i < 2 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = _columnIndex-1+i;
						Data.LowestRowID = mStart-1;
						Data.EmptyRowLength = 3;
						
						for(int j = 0 ; j < 3 ; j++)
						{
							if(!matchedCandies.Contains(GridObjects[mStart-1+j][_columnIndex-1+i]))
							{
								matchedCandies.Add(GridObjects[mStart-1+j][_columnIndex-1+i]);
							}
						}
						mEmptyGridData.Add(Data);
					}
				}
			}
			// NORMAL makes the refill use the contiguous spans just built. Score is a combo bonus
			// plus one blast score per candy.
			CurrentAnimationType = AnimationType.NORMAL;
			scoreToAdd = GameSettings.DUAL_COMBO_SCORE+matchedCandies.Count*GameSettings.ONE_CANDY_BLAST_SCORE;
			SendLog.Log("score " );
		}
		else
		{
			// Other swap combos, also only directly after a swipe.
			if(_rowIndex != -1)
			{
				// Any two different specials among striped, wrapper and bomb, excluding striped
				// with striped. Every candy of the striped or wrapper candy's colour turns into
				// that special and goes off.
				if((GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasUpgraded && GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasBomb) ||
					(GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasBomb && GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasUpgraded) ||
					(GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper && GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasUpgraded) ||
					(GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasUpgraded && GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper) ||
					(GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper && GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasBomb) ||
					(GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasBomb && GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper))
				{
					mEmptyGridData.Clear();
					matchedCandies.Clear();
					matchedCandies.Add(GridObjects[_rowIndex][_columnIndex]);
					matchedCandies.Add(GridObjects[_targetRow][_targetColumn]);
					// The colour key and the full special sprite come from the non-bomb special,
					// checking the source cell first.
					string _targetSprite = string.Empty;
					string _targetSpriteOriginal = string.Empty;
					UIAtlas _targetAtlas = null;
					if(GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasUpgraded)
					{
						_targetSprite = GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().spriteName.Substring(0, 7);
						_targetSpriteOriginal = GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().spriteName;
						_targetAtlas = ImageAtlasUpgraded;
					}
					else if(GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper)
					{
						_targetSprite = GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().spriteName.Substring(0, 7);
						_targetSpriteOriginal = GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().spriteName;
						_targetAtlas = ImageAtlasUpgradedWrapper;
					}
					else if(GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasUpgraded)
					{
						_targetSprite = GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().spriteName.Substring(0, 7);
						_targetSpriteOriginal = GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().spriteName;
						_targetAtlas = ImageAtlasUpgraded;
					}
					else if(GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper)
					{
						_targetSprite = GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().spriteName.Substring(0, 7);
						_targetSpriteOriginal = GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().spriteName;
						_targetAtlas = ImageAtlasUpgradedWrapper;
					}
					
					// Every same-coloured candy not yet taken is converted and taken together with
					// its four orthogonal neighbours. Bounds checks keep row and column 0 and 7
					// from reaching past the board.
					for(int i = 0; i < 8 ; i++)
					{
						for(int j = 0 ; j < 8 ; j++)
						{
							if(GridObjects[i][j].GetComponent<UISprite>().spriteName.Substring(0,7) == _targetSprite 
								&& !matchedCandies.Contains(GridObjects[i][j]))
							{
								ShowBurstEffect(GridPoints[i][j], "big_burst");
								// Atlas and sprite are both switched so that the candy shows as
								// the special variant while its burst plays.
								GridObjects[i][j].GetComponent<UISprite>().atlas = _targetAtlas;
								GridObjects[i][j].GetComponent<UISprite>().spriteName = _targetSpriteOriginal;
								matchedCandies.Add(GridObjects[i][j]);
								
								if(i > 0 && !matchedCandies.Contains(GridObjects[i-1][j]))
								{
									matchedCandies.Add(GridObjects[i-1][j]);
								}
								if(i < 7 && !matchedCandies.Contains(GridObjects[i+1][j]))
								{
									matchedCandies.Add(GridObjects[i+1][j]);
								}
								if(j < 7 && !matchedCandies.Contains(GridObjects[i][j+1]))
								{
									matchedCandies.Add(GridObjects[i][j+1]);
								}
								if(j > 0 && !matchedCandies.Contains(GridObjects[i][j-1]))
								{
									matchedCandies.Add(GridObjects[i][j-1]);
								}
							}
						}
					}
					// The cleared cells are scattered, so each of the eight columns gets an
					// EmptyLocations list, possibly empty.
					for(int i = 0 ; i < 8 ; i++)
					{
						EmptyGridData Data = new EmptyGridData();
						Data.ColumnID = i;
						Data.EmptyLocations = new List<int>();
						for(int j = 0 ; j < 8 ; j++)
						{
							if(matchedCandies.Contains(GridObjects[j][i]))
							{
								Data.EmptyLocations.Add(j);
							}
						}
						
						mEmptyGridData.Add(Data);
					}
					
					CurrentAnimationType = AnimationType.NORMAL;
					AudioEffects.PlayAudio(AudioEffects.FourFiveFormation);
					scoreToAdd = GameSettings.DUAL_COMBO_SCORE+matchedCandies.Count*GameSettings.ONE_CANDY_BLAST_SCORE;
					// Destruction, scoring and refill wait one second in UpdateGridExplicitly.
					// That coroutine sets SPECIAL_BOMB_COMBO_BLAST, so the refill reads these
					// EmptyLocations lists. Returning true keeps the swap.
					StartCoroutine(UpdateGridExplicitly(matchedCandies, 1f, scoreToAdd));
					return true;
				}
			}
			
			// Two bombs swapped: all 64 candies go. Each column gets a full span from row 0 with
			// length 8.
			if(_rowIndex != -1 && (GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasBomb && GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasBomb))
			{
				for(int i = 0 ; i < 8 ; i++)
				{
					EmptyGridData Data = new EmptyGridData();
					Data.ColumnID = i;
					Data.EmptyRowLength = 8;
					Data.LowestRowID = 0;
					for(int j = 0 ; j < 8 ; j++)
					{
						matchedCandies.Add(GridObjects[i][j]);
					}
					mEmptyGridData.Add(Data);
				}
				// Cleared here as well, so a pending whole-board refresh does not run a second
				// time.
				_fiveVFiveCombo = false;
				CurrentAnimationType = AnimationType.NORMAL;
				scoreToAdd = GameSettings.DUAL_COMBO_SCORE+matchedCandies.Count*GameSettings.ONE_CANDY_BLAST_SCORE;
			}
			else if(_fiveVFiveCombo)
			{
				// Set by RefreshGrid when no move was left: the whole board is replaced the same
				// way. scoreToAdd keeps whatever the runs set.
				for(int i = 0 ; i < 8 ; i++)
				{
					EmptyGridData Data = new EmptyGridData();
					Data.ColumnID = i;
					Data.EmptyRowLength = 8;
					Data.LowestRowID = 0;
					for(int j = 0 ; j < 8; j++)
					{
						matchedCandies.Add(GridObjects[i][j]);
					}
					mEmptyGridData.Add(Data);
				}
				_fiveVFiveCombo = false;
				CurrentAnimationType = AnimationType.NORMAL;
			}
			else
			{
				//DualBlast
				if(_rowIndex != -1 && (GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasBomb || GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasBomb))
				{
					// A bomb swapped with an ordinary candy, since the bomb pairs with specials
					// are handled above. Previous matches are discarded.
					mEmptyGridData.Clear();
					matchedCandies.Clear();
					
					GameObject mTarget = null;
					List<GameObject> mLocations = new List<GameObject>();
					
					string _target = string.Empty;
					// _target is the full sprite name of the bomb's partner, so only candies with
					// exactly that sprite are taken.
					bool HasBombCandy = hasBombCandy(ref _target);
					
					if(HasBombCandy)
					{
						// The swapped pair is taken first.
						matchedCandies.Add(GridObjects[_rowIndex][_columnIndex]);
						matchedCandies.Add(GridObjects[_targetRow][_targetColumn]);
						
						bool isBombCandyUpgraded = false; 
						for(int i = 0 ; i < 8 ; i++)
						{
							EmptyGridData Data = new EmptyGridData();
							Data.EmptyLocations = new List<int>();
							
							for(int j = 0 ; j < 8 ; j++)
							{
								// Every candy of the target sprite is taken once. Its row is
								// recorded as a void in the column being built.
								if(GridObjects[j][i].GetComponent<UISprite>().spriteName == _target)
								{
									if(!matchedCandies.Contains(GridObjects[j][i]))
									{
										matchedCandies.Add(GridObjects[j][i]);
										if(!Data.EmptyLocations.Contains(j))
										{
											Data.EmptyLocations.Add(j);
										}
									}
									// The partner is already in the list, so the branch above
									// skips it. This check still records its row as a void,
									// because it lies in a swap row.
									if(j == _rowIndex || j == _targetRow)
									{
										if(!Data.EmptyLocations.Contains(j))
										{
											Data.EmptyLocations.Add(j);							
										}
									}
									mLocations.Add(GridObjects[j][i]);
								}
								Data.ColumnID = i;
								
								// A bomb lying in one of the two swap rows is recorded as a void
								// and becomes the source of the lightning effect.
								if(GridObjects[j][i].GetComponent<UISprite>().atlas == ImageAtlasBomb)
								{
									if(j == _rowIndex || j == _targetRow)
									{
										if(!Data.EmptyLocations.Contains(j))
										{
											Data.EmptyLocations.Add(j);		
										}
										mTarget = GridObjects[j][i];
									}	
								}
							}
							SendLog.Log("Adding Empty void " + Data.EmptyLocations.Count + " with column ID " + Data.ColumnID);
							mEmptyGridData.Add(Data);
						}
						// Lightning runs from the bomb to every taken candy of the target sprite.
						GetComponent<trail_random>().ShowLightningEffect(mTarget, mLocations.ToArray());
						// FIVE_COMBO_BLAST makes the refill use the scattered EmptyLocations
						// lists.
						CurrentAnimationType = AnimationType.FIVE_COMBO_BLAST;
						scoreToAdd = matchedCandies.Count*GameSettings.ONE_CANDY_BLAST_SCORE;
					}
				}
				
				//MegaBlast
				if(_rowIndex != -1 && (GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper && GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper))
				{
					// Two wrappers swapped: this replaces what was found so far.
					mEmptyGridData.Clear();
					matchedCandies.Clear();
					
					// Horizontal pair: both swap columns are cleared completely, and the swap row
					// is cleared in the other six columns.
					if(_rowIndex == _targetRow)
					{
						for(int i = 0 ; i < 8 ; i++)
						{
							EmptyGridData Data = new EmptyGridData();
							
							Data.ColumnID = i;
							
							if(i == _columnIndex || i == _targetColumn)
							{
								Data.EmptyRowLength = 8;
								Data.LowestRowID = 0;
								
								for(int j = 0 ; j < 8 ; j++)
								{
									if(!matchedCandies.Contains(GridObjects[j][i]))
										matchedCandies.Add(GridObjects[j][i]);
								}
							}
							else 
							{
								Data.EmptyRowLength = 1;
								Data.LowestRowID = _rowIndex;
								if(!matchedCandies.Contains(GridObjects[_rowIndex][i]))
									matchedCandies.Add(GridObjects[_rowIndex][i]);
							}
							mEmptyGridData.Add(Data);
						}
					}
					else if(_columnIndex == _targetColumn)
					{
						// Vertical pair: the shared column is cleared completely, and the two swap
						// rows are cleared in every other column. For example, 2-3 with 3-3 clears
						// column 3 and rows 2..3 elsewhere.
						int mLowestIndex = _rowIndex < _targetRow ? _rowIndex : _targetRow;
						for(int i = 0 ; i < 8 ; i++)
						{
							EmptyGridData Data = new EmptyGridData();
							Data.ColumnID = i;
							if(i == _columnIndex)
							{
								Data.EmptyRowLength = 8;
								Data.LowestRowID = 0;
								for(int j = 0 ; j < 8 ; j++)
								{
									if(!matchedCandies.Contains(GridObjects[j][i]))
									{
										matchedCandies.Add(GridObjects[j][i]);
									}
								}
							}
							else 
							{
								Data.EmptyRowLength = 2;
								Data.LowestRowID = mLowestIndex;
								
								if(!matchedCandies.Contains(GridObjects[mLowestIndex][i]))
								{
									matchedCandies.Add(GridObjects[mLowestIndex][i]);
								}
								if(!matchedCandies.Contains(GridObjects[mLowestIndex+1][i]))
								{
									matchedCandies.Add(GridObjects[mLowestIndex+1][i]);
								}
							}
							mEmptyGridData.Add(Data);
						}
					}
					// Combo bonus plus one blast score per candy. For the vertical pair that is 8
					// + 7×2 = 22 candies.
					scoreToAdd = GameSettings.DUAL_COMBO_SCORE+matchedCandies.Count*GameSettings.ONE_CANDY_BLAST_SCORE;
					CurrentAnimationType = AnimationType.NORMAL;
				}
			}
		}
		
		// Timer levels refresh their labels on every scan.
		if(GameData.CurrentGameType == GameType.TYPE.TIMER_LEVEL)
		{
			uiRefrence.UpdateLabels();
		}
		
		// Sound and effects are played before destruction, while the grid still holds the matched
		// candies.
		HandleAudioAndParticles(matchedCandies);
		
		// Check if any match is found
		if(matchedCandies.Count != 0)
		{	
			// Coins are recomputed from the running total rather than added to. For example, score
			// 1234 × multiplier 1.5 × factor 1 floors to 1851.
			GameData.GAME_SCORE += scoreToAdd;
			
			GameData.GAME_COINS = Mathf.FloorToInt(GameData.GAME_SCORE*GameData.CURR_MULTIPLIER * PowerupFactor);
			
			if(GameData.CurrentGameType == GameType.TYPE.MOVES_LEVEL)
			{
				// Only the first scan after a swipe costs a move; cascade scans have _scanCount
				// above zero.
				if(_scanCount == 0)
					CurrentGameMovesCount--;
				uiRefrence.UpdateLabels(CurrentGameMovesCount);
			}
			
			for(int j = 0 ; j < matchedCandies.Count ; j++)
			{
				//destroying other objects
				DestroyedObjectsName.Add(matchedCandies[j].name);
				// The rename takes effect at once, while Destroy only removes the object at the
				// end of the frame. Name-based lookups stop finding the candy under its old cell
				// name.
				matchedCandies[j].name = "destoyed";
				
			}	
			//ANIMATION 1// DESTRUCTION ANIMATION 
			for(int j = 0 ; j < matchedCandies.Count ; j++)
			{
				
				// A burst is shown at each destroyed candy's position.
				ShowBurstEffect(matchedCandies[j].transform.localPosition, "Burst");
				
				// Ends as the sprite of the last destroyed candy, which colours any special candy
				// the refill creates.
				CurrentMatchedKey = matchedCandies[j].GetComponent<UISprite>().spriteName;
				Destroy(matchedCandies[j]);
			}	
			
			//ANIMATION : SHUFFLE EMPTY GRID
			UpdateGrid();
			// The refill will schedule the next scan.
			IsMatchShown = false;
			return true;
		}
		else 
		{
			// No match: the cascade ends here.
			SendLog.Log("No Match Foundddd");
			IsMatchShown = false;
			// The next scan that follows a swipe will again count as the first.
			_scanCount = 0;
			ActivateSwipe();
			
			
			// The board has settled.
			GameUI.IsMoveFinished = true;
			return false;
		}
	}
#endregion
	/// <summary>
	/// Adds moves to the moves-level counter.
	/// </summary>
	public void EnableExtraMoves (int Count)
	{
		CurrentGameMovesCount += Count;
	}
	
	/// <summary>
	/// Moves left on a moves level.
	/// </summary>
	public int GetCurrentMovesCount ()
	{
		return CurrentGameMovesCount;
	}

	/// <summary>
	/// Plays one sound per animation type. The effect for a formed special appears on the swap cell
	/// that took part in the match (the source cell, else the target). During cascades the swap
	/// cell is -1, so the second matched candy's position is used; that needs at least two candies
	/// in the list.
	/// </summary>
	private void HandleAudioAndParticles (List<GameObject> _matchedCandies)
	{
		// NORMAL gets the sound only, no extra effect.
		if(CurrentAnimationType == AnimationType.NORMAL)
		{
			AudioEffects.PlayAudio(AudioEffects.NormalFormation);
		}
		else if(CurrentAnimationType == AnimationType.FIVE_COMBO_BLAST)
		{
			AudioEffects.PlayAudio(AudioEffects.CandyBombBlast);
		}
		else if(CurrentAnimationType == AnimationType.FIVE_COMBO_HORIZONTAL
				|| CurrentAnimationType == AnimationType.FIVE_COMBO_VERTICAL)
		{
			AudioEffects.PlayAudio(AudioEffects.FiveComboFormation);
			
			// A swap cell exists only directly after a swipe.
			if(_rowIndex != -1)
			{
				if(_matchedCandies.Contains(GridObjects[_rowIndex][_columnIndex]))
				{
					ShowBurstEffect(GridPoints[_rowIndex][_columnIndex], "bothside");
				}
				else 
				{
					ShowBurstEffect(GridPoints[_targetRow][_targetColumn], "bothside");
				}
			}
			else 
			{
				ShowBurstEffect(_matchedCandies[1].transform.localPosition, "bothside");
			}
		}
		else if(CurrentAnimationType == AnimationType.FOUR_COMBO_BLAST_HOR ||
				CurrentAnimationType == AnimationType.FOUR_COMBO_BLAST_VERTICAL)
		{
			AudioEffects.PlayAudio(AudioEffects.FourComboBlast);
			if(_rowIndex != -1)
			{
				if(_matchedCandies.Contains(GridObjects[_rowIndex][_columnIndex]))
				{
					ShowBurstEffect(GridPoints[_rowIndex][_columnIndex], "big_burst");
				}
				else 
				{
					ShowBurstEffect(GridPoints[_targetRow][_targetColumn], "big_burst");
				}
			}
			else 
			{
				ShowBurstEffect(_matchedCandies[1].transform.localPosition, "big_burst");
			}
		}
		else if(CurrentAnimationType == AnimationType.FOUR_COMBO_HORIZONTAL || CurrentAnimationType == AnimationType.FOUR_COMBO_VERTICAL)
		{
			AudioEffects.PlayAudio(AudioEffects.FourComboFormation);
			if(_rowIndex != -1)
			{
				if(_matchedCandies.Contains(GridObjects[_rowIndex][_columnIndex]))
				{
					ShowBurstEffect(GridPoints[_rowIndex][_columnIndex], "bothside");
				}
				else 
				{
					ShowBurstEffect(GridPoints[_targetRow][_targetColumn], "bothside");
				}
			}
			else 
			{
				ShowBurstEffect(_matchedCandies[1].transform.localPosition, "bothside");
			}
		}
		else if(CurrentAnimationType == AnimationType.TL_TYPE)
		{
			AudioEffects.PlayAudio(AudioEffects.TLFormation);
			if(_rowIndex != -1)
			{
				if(_matchedCandies.Contains(GridObjects[_rowIndex][_columnIndex]))
				{
					ShowBurstEffect(GridPoints[_rowIndex][_columnIndex], "big_burst");
				}
				else 
				{
					ShowBurstEffect(GridPoints[_targetRow][_targetColumn], "big_burst");
				}
			}
			else 
			{
				ShowBurstEffect(_matchedCandies[1].transform.localPosition, "big_burst");
			}
		}
		else if(CurrentAnimationType == AnimationType.TL_COMBO_BLAST)
		{
			AudioEffects.PlayAudio(AudioEffects.TLComboBlast);
			// The effect is centred on the first wrapper candy found among the matches, parsed
			// from its name. If none is found, the default RC_Struct is used and the try block
			// catches the lookup error.
			RC_Struct pivotPOint = new RC_Struct();
			
			foreach(GameObject candy in _matchedCandies)
			{
				if(candy.GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper)
				{
					
					pivotPOint = pivotPOint.Parse(candy.name);
					break;
				}
			}
			try
			{
				ShowBurstEffect(GridPoints[pivotPOint.RowNo][pivotPOint.ColumnNo], "option3");
				// IsHorizontal is inverted between the two bursts, so the second one is made with
				// the opposite orientation flag. The flag is left inverted afterwards.
				IsHorizontal = IsHorizontal ? false : true;
				ShowBurstEffect(GridPoints[pivotPOint.RowNo][pivotPOint.ColumnNo], "option3");
			}
			catch(Exception)
			{
				SendLog.Log("Some Error Occured in Particle Generation");
			}
			
		}
		else if(CurrentAnimationType == AnimationType.FOUR_COMBO_WRAPPER_BLAST_HOR || 
				CurrentAnimationType == AnimationType.FOUR_COMBO_WRAPPER_BLAST_VER)
		{
			AudioEffects.PlayAudio(AudioEffects.WrapperBlast);
			// Same pivot search as above, without a try block.
			RC_Struct pivotPOint = new RC_Struct();
			foreach(GameObject candy in _matchedCandies)
			{
				
				if(candy.GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper)
				{
					
					pivotPOint = pivotPOint.Parse(candy.name);
					break;
				}
			}
			ShowBurstEffect(GridPoints[pivotPOint.RowNo][pivotPOint.ColumnNo], "option3");
			// Same inversion between two bursts as in the TL branch.
			IsHorizontal = IsHorizontal ? false : true;
			ShowBurstEffect(GridPoints[pivotPOint.RowNo][pivotPOint.ColumnNo], "option3");
		}
	}
	
	/// <summary>
	/// Sets off one special candy from the boost. It scans the board for any candy whose atlas is
	/// not the plain one.
	/// </summary>
	public void SCAN_FOR_SPL_CANDIES ()
	{
		//ON SPECIAL CANDY BOOST
		GameUI.IsMoveFinished = false;
		GameObject mSplCandy = null;
		// The break leaves only the column loop, so the candy chosen is the first special in the
		// last row that has one.
		for(int i = 0 ; i < 8 ; i++)
		{
			for(int j = 0 ; j < 8 ; j++)
			{
				if(GridObjects[i][j].GetComponent<UISprite>().atlas != ImageAtlas)
				{
					mSplCandy = GridObjects[i][j];
					break;
				}
			}
		}
		// Nothing to set off, so the move is marked finished straight away.
		if(mSplCandy == null)
		{
			GameUI.IsMoveFinished = true;
			return;
		}
		
		ProcessSpecialCandy(mSplCandy);
	}
	
	/// <summary>
	/// Sets off one special candy by its atlas: a striped candy clears a 3x3 square, a wrapper its
	/// row and column, and a bomb every candy of a random colour. It scores, destroys the candies
	/// and starts the refill.
	/// </summary>
	private void ProcessSpecialCandy (GameObject CANDY)
	{
		// The atlas selects the blast kind. A candy with any other atlas takes no branch, but
		// UpdateGrid still runs with an empty void list.
		UIAtlas mAtlas = CANDY.GetComponent<UISprite>().atlas;
		List<GameObject> _matchedCandies = new List<GameObject>();
		// Voids from any earlier scan are dropped, because the blast helpers add their own
		// entries.
		mEmptyGridData.Clear();
		_matchedCandies.Clear();
		if(mAtlas == ImageAtlasUpgraded)
		{
			
			CurrentAnimationType = AnimationType.FOUR_COMBO_BLAST_HOR;
			ProcessUpgradedBlast(ref _matchedCandies, CANDY);
			// Formation bonus plus one blast score per cleared candy, with coins recomputed from
			// the total.
			GameData.GAME_SCORE += GameSettings.FOUR_COMBO_FORMATION+ _matchedCandies.Count*GameSettings.ONE_CANDY_BLAST_SCORE;
			GameData.GAME_COINS = Mathf.FloorToInt(GameData.GAME_SCORE*GameData.CURR_MULTIPLIER * PowerupFactor);
		}
		else if(mAtlas == ImageAtlasUpgradedWrapper)
		{
			CurrentAnimationType = AnimationType.FOUR_COMBO_WRAPPER_BLAST_HOR;
			ProcessWrapperBlast(ref _matchedCandies, CANDY);
			GameData.GAME_SCORE += GameSettings.T_COMBO+ _matchedCandies.Count*GameSettings.ONE_CANDY_BLAST_SCORE;
			GameData.GAME_COINS = Mathf.FloorToInt(GameData.GAME_SCORE*GameData.CURR_MULTIPLIER * PowerupFactor);
		}
		else if(mAtlas == ImageAtlasBomb)
		{
			CurrentAnimationType = AnimationType.FIVE_COMBO_BLAST;
			ProcessBombBlast(ref _matchedCandies, CANDY);
			// The bomb helper sets FIVE_COMBO_BLAST again, so the refill takes the scattered
			// branch.
			GameData.GAME_SCORE += GameSettings.FIVE_COMBO_FORMATION+ _matchedCandies.Count*GameSettings.ONE_CANDY_BLAST_SCORE;
			GameData.GAME_COINS = Mathf.FloorToInt(GameData.GAME_SCORE*GameData.CURR_MULTIPLIER * PowerupFactor);
		}
		
		// Burst and destroy come after scoring, while the candy count is known.
		foreach(GameObject g in _matchedCandies)
		{
			ShowBurstEffect(g.transform.localPosition, "Burst");
			Destroy(g);
		}
		
		UpdateGrid();
	}
	
	/// <summary>
	/// Clears the 3x3 square around the candy named by mCandy and adds one contiguous entry per
	/// covered column, clipped at the board edges.
	/// </summary>
	private void ProcessUpgradedBlast (ref List<GameObject> _MATCHES, GameObject mCandy)
	{
		RC_Struct startPoint = new RC_Struct();
		startPoint = startPoint.Parse(mCandy.name);
		
		for(int i = 0 ; i < 3 ; i++)
		{
			for(int j = 0 ; j < 3 ; j++)
			{
				// Cells past the edge throw on indexing and are skipped.
				try
				{
					if(!_MATCHES.Contains(GridObjects[startPoint.RowNo-1+i][startPoint.ColumnNo-1+j]))
					{
						_MATCHES.Add(GridObjects[startPoint.RowNo-1+i][startPoint.ColumnNo-1+j]);
					}
				}
				catch(System.Exception)
				{
					SendLog.Log("Match excluded");	
				}
			}
		}
		
		
		// Interior: three columns of rows pivot-1..pivot+1. For example, 4-3 gives columns 2..4
		// with LowestRowID 3 and length 3.
		if(startPoint.RowNo > 0 && startPoint.RowNo < 7 && startPoint.ColumnNo > 0 && startPoint.ColumnNo < 7)
		{
			for(int i = 0 ; i < 3 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = startPoint.ColumnNo-1+i;
				Data.EmptyRowLength = 3;
				Data.LowestRowID = startPoint.RowNo-1;
				mEmptyGridData.Add(Data);
			}
		}
		else if(startPoint.RowNo > 0 && startPoint.RowNo < 7 && startPoint.ColumnNo == 0)
		{
			// Column 0: columns 0..1, three rows.
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = startPoint.ColumnNo+i;
				Data.EmptyRowLength = 3;
				Data.LowestRowID = startPoint.RowNo-1;
				mEmptyGridData.Add(Data);
			}
		}
		else if(startPoint.RowNo > 0 && startPoint.RowNo < 7 && startPoint.ColumnNo == 7)
		{
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = startPoint.ColumnNo-1+i;
				Data.EmptyRowLength = 3;
				Data.LowestRowID = startPoint.RowNo-1;
				mEmptyGridData.Add(Data);
			}
		}
		else if(startPoint.ColumnNo > 0 && startPoint.ColumnNo < 7 && startPoint.RowNo == 0)
		{
			// Row 0: rows 0..1, so LowestRowID 0 and length 2.
			for(int i = 0 ; i < 3 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = startPoint.ColumnNo-1+i;
				Data.EmptyRowLength = 2;
				Data.LowestRowID = startPoint.RowNo;
				mEmptyGridData.Add(Data);
			}
		}
		else if(startPoint.ColumnNo > 0 && startPoint.ColumnNo < 7 && startPoint.RowNo == 7)
		{
			for(int i = 0 ; i < 3 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = startPoint.ColumnNo-1+i;
				Data.EmptyRowLength = 2;
				Data.LowestRowID = startPoint.RowNo-1;
				mEmptyGridData.Add(Data);
			}
		}
		else if(startPoint.RowNo == 0 && startPoint.ColumnNo == 0)
		{
			// Corners: two columns and two rows.
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = startPoint.ColumnNo+i;
				Data.EmptyRowLength = 2;
				Data.LowestRowID = startPoint.RowNo;
				mEmptyGridData.Add(Data);
			}
		}
		else if(startPoint.RowNo == 7 && startPoint.ColumnNo == 0)
		{
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = startPoint.ColumnNo+i;
				Data.EmptyRowLength = 2;
				Data.LowestRowID = startPoint.RowNo-1;
				mEmptyGridData.Add(Data);
			}
		}
		else if(startPoint.RowNo == 0 && startPoint.ColumnNo == 7)
		{
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = startPoint.ColumnNo-1+i;
				Data.EmptyRowLength = 2;
				Data.LowestRowID = startPoint.RowNo;
				mEmptyGridData.Add(Data);
			}
		}
		else if(startPoint.RowNo == 7 && startPoint.ColumnNo == 7)
		{
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();
				Data.ColumnID = startPoint.ColumnNo-1+i;
				Data.EmptyRowLength = 2;
				Data.LowestRowID = startPoint.RowNo-1;
				mEmptyGridData.Add(Data);
			}
		}
	}
	
	/// <summary>
	/// Clears the wrapper's whole column and its row: the column gets a full eight-row span, and
	/// each other column a one-cell span at the wrapper's row. That is 15 candies in eight entries.
	/// </summary>
	private void ProcessWrapperBlast (ref List<GameObject> _MATCHES, GameObject mCandy)
	{
		RC_Struct startPoint = new RC_Struct();
		startPoint = startPoint.Parse(mCandy.name);
		
		for(int i = 0 ; i < 8 ; i++)
		{
			EmptyGridData Data = new EmptyGridData();
			Data.ColumnID = i;
			// For example, a wrapper at 5-2 clears column 2 entirely and row 5 in columns
			// 0,1,3..7.
			if(i == startPoint.ColumnNo)
			{
				
				Data.EmptyRowLength = 8;
				Data.LowestRowID = 0;
				for(int j = 0 ; j < 8 ; j++)
				{
					if(!_MATCHES.Contains(GridObjects[j][i]))
					{
						_MATCHES.Add(GridObjects[j][i]);
					}
				}
			}
			else 
			{
				Data.EmptyRowLength = 1;
				Data.LowestRowID = startPoint.RowNo;
				if(!_MATCHES.Contains(GridObjects[startPoint.RowNo][i]))
				{
					_MATCHES.Add(GridObjects[startPoint.RowNo][i]);
				}
			}
			mEmptyGridData.Add(Data);
		}
	}
	
	/// <summary>
	/// Clears the bomb and every candy whose sprite name equals one picked at random from the plain
	/// atlas. The cleared cells go into scattered per-column lists.
	/// </summary>
	private void ProcessBombBlast (ref List<GameObject> _MATCHES, GameObject mCandy)
	{
		RC_Struct startPoint = new RC_Struct();
		startPoint = startPoint.Parse(mCandy.name);
		
		List<GameObject> mLocations = new List<GameObject>();
		
		// The bomb is taken first. The loop then meets it again, and Contains stops a second copy.
		_MATCHES.Add(mCandy);
		
		// Random index in [0, size): Random.Range with integers excludes the upper bound.
		string _mSprite = ImageAtlas.GetListOfSprites()[UnityEngine.Random.Range(0, ImageAtlas.GetListOfSprites().size)];
		
		for(int i = 0 ; i < 8 ; i++)
		{
			EmptyGridData Data = new EmptyGridData();
			Data.ColumnID = i;
			Data.EmptyLocations = new List<int>();
			for(int j = 0 ; j < 8 ; j++)
			{
				// The bomb's own cell is recorded as a void even though its sprite differs.
				if(GridObjects[j][i].GetComponent<UISprite>().spriteName == _mSprite || GridObjects[j][i] == mCandy)
				{
					Data.EmptyLocations.Add(j);
					if(!_MATCHES.Contains(GridObjects[j][i]))
					{
						_MATCHES.Add(GridObjects[j][i]);
					}
					mLocations.Add(GridObjects[j][i]);
				}
			}
			mEmptyGridData.Add(Data);
		}
		
		// Lightning runs from the bomb to every cleared cell.
		GetComponent<trail_random>().ShowLightningEffect(mCandy, mLocations.ToArray());
		CurrentAnimationType = AnimationType.FIVE_COMBO_BLAST;
	}
	
	/// <summary>
	/// Delayed end of the special-pair colour spread. After delay seconds it bursts and destroys
	/// the candies, scores them, and refills using the scattered void lists.
	/// </summary>
	IEnumerator UpdateGridExplicitly (List<GameObject> _matchedCandies, float delay, int _scoreToAdd)
	{
		yield return new WaitForSeconds(delay);	
		// An empty list leaves everything, including the refill, undone.
		if(_matchedCandies.Count != 0)
		{
			if(CurrentAnimationType == AnimationType.FIVE_COMBO_BLAST)
			{
				ShowLightningEffect(GridPoints[_targetRow][_targetColumn], _matchedCandies.ToArray());
			}
			// The burst style depends on the type set by SCAN_GRID: Burst for NORMAL or
			// FIVE_COMBO_BLAST, option3 otherwise.
			for(int i = 0 ; i < _matchedCandies.Count ; i++)
			{
				if(CurrentAnimationType == AnimationType.NORMAL || CurrentAnimationType == AnimationType.FIVE_COMBO_BLAST)
					ShowBurstEffect(_matchedCandies[i].transform.localPosition, "Burst");
				else 
					ShowBurstEffect(_matchedCandies[i].transform.localPosition, "option3");
				CurrentMatchedKey = _matchedCandies[i].GetComponent<UISprite>().spriteName;
				_matchedCandies[i].name = "destoyed";
				Destroy(_matchedCandies[i]);
			}
			
			
			// The precomputed score is added only now, when the candies actually go.
			GameData.GAME_SCORE += _scoreToAdd;
			GameData.GAME_COINS = Mathf.FloorToInt(GameData.GAME_SCORE*GameData.CURR_MULTIPLIER * PowerupFactor);
			
			// This type routes RecreateCandies to the EmptyLocations branch that matches the lists
			// built for this combo.
			CurrentAnimationType = AnimationType.SPECIAL_BOMB_COMBO_BLAST;
			UpdateGrid();
			IsMatchShown = false;
		}	
	}

	/// <summary>
	/// When one swap cell holds a bomb, writes the other cell's full sprite name to _target and
	/// returns true. The source cell is checked first, so two bombs take the target's name. Both
	/// swap cells must be valid.
	/// </summary>
	bool hasBombCandy (ref string _target)
	{
		if(GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().atlas == ImageAtlasBomb)
		{
			_target = GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().spriteName;
			return true;
		}
		else if(GridObjects[_targetRow][_targetColumn].GetComponent<UISprite>().atlas == ImageAtlasBomb)
		{
			_target = GridObjects[_rowIndex][_columnIndex].GetComponent<UISprite>().spriteName;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Places spare candies into column myCol. Every row with no active object named "row-column"
	/// takes the last spare, renamed for that cell and moved to the reshuffle list, until the
	/// spares run out.
	/// </summary>
	void AddExtraObject (ref List<GameObject> candiesToReshuffle, List<GameObject> _EXTRA_CANDIES, int myCol)
	{
		if(_EXTRA_CANDIES.Count > 0)
		{
			for(int i = 0 ; i < 8 ; i++)
			{
				
				SendLog.Log(i+"-"+myCol);
				// GameObject.Find only sees active objects, so a missing or inactive candy both
				// count as a gap. For example, gaps at 2-4 and 6-4 take the last two spares in
				// that order.
				if(GameObject.Find(i+"-"+myCol) == null)
				{
					_EXTRA_CANDIES[_EXTRA_CANDIES.Count-1].transform.name = i+"-"+myCol;
					candiesToReshuffle.Add(_EXTRA_CANDIES[_EXTRA_CANDIES.Count-1]);
					_EXTRA_CANDIES.Remove(_EXTRA_CANDIES[_EXTRA_CANDIES.Count-1]);
				}
				if(_EXTRA_CANDIES.Count == 0)
					break;
			}
		}
	}
	
#region RecreateCandy
	
	/// <summary>
	/// Fills the cleared cells of each column in mEmptyGridData. New candies are spawned above row
	/// 0 and named for the top rows, survivors above each void are renamed down by the void size,
	/// and ReshuffleCandies writes everything into GridObjects and tweens it. The branch is chosen
	/// by CurrentAnimationType, which also decides whether one new or shifted candy becomes a
	/// striped, bomb or wrapper candy. The list is cleared, the type reset and a new scan
	/// scheduled.
	/// </summary>
	private void RecreateCandies ()
	{
		
		// Parent for new candies, looked up by its scene path.
		GameObject mMatrix = GameObject.Find("Board/Matrix"); 
		
		SendLog.Log("Creating Candies " + CurrentAnimationType);
		
		// Plain refills without a new special candy. These include the striped and wrapper blasts,
		// whose candies are already gone.
		if( CurrentAnimationType == AnimationType.NORMAL ||
			CurrentAnimationType == AnimationType.FOUR_COMBO_BLAST_VERTICAL ||
			CurrentAnimationType == AnimationType.FOUR_COMBO_BLAST_HOR ||
			CurrentAnimationType == AnimationType.FOUR_COMBO_WRAPPER_BLAST_HOR ||
			CurrentAnimationType == AnimationType.FOUR_COMBO_WRAPPER_BLAST_VER)
		{
			List<string> ExistingSpriteName = new List<string>();
			
			
			// Pool of plain sprite names. Each pick is removed, so candies made in a row in one
			// call differ in sprite until the pool runs out and is fetched again.
			BetterList<string> btlist = ImageAtlas.GetListOfSprites();
			
			// Contiguous spans unless a caller has asked for the EmptyLocations form.
			if(!_recreateWithEmptyLocations)
			{
				string extraObjects = string.Empty;
				
				SendLog.Log(" mem " + mEmptyGridData.Count);
				
				for(int i = 0 ; i < mEmptyGridData.Count ; i++)
				{
					List<GameObject> updatedCandies = new List<GameObject>();
					// Spawns EmptyRowLength new candies for the column.
					for(int j = 0 ; j < mEmptyGridData[i].EmptyRowLength; j++)
					{
						// A new candy is parented under the board matrix and scaled like the
						// others.
						GameObject prefab = (GameObject)Instantiate(CandyPrefab);
						prefab.transform.parent = mMatrix.transform;
						prefab.transform.localScale = mCandyScale;
						
						// Height of one cell; positive because row 0 is higher than row 1.
						float mCandySize = GridPoints[0][0].y - GridPoints[1][0].y;
						// New candies take the top rows 0..length-1, because every survivor above
						// the void moves down by length.
						prefab.name = j+"-"+mEmptyGridData[i].ColumnID ;
						
						ExistingSpriteName.Add(prefab.name);
						SendLog.Log("Creating " + prefab.name);
						SendLog.LogWarning("Name Added " + prefab.name);
						updatedCandies.Add(prefab);
						
						if(mEmptyGridData[i].EmptyRowLength > 1)
						{
							extraObjects = j+"-"+mEmptyGridData[i].ColumnID ;
						}
						if(btlist.size ==0)
						{
							btlist = ImageAtlas.GetListOfSprites();
						}
						// Random.Range excludes the upper bound, so the index stays inside the
						// pool.
						prefab.GetComponent<UISprite>().spriteName = btlist[UnityEngine.Random.Range(0, btlist.size)];
						// Removing the picked name keeps the next new candy from repeating it
						// while the pool lasts.
						btlist.Remove(prefab.GetComponent<UISprite>().spriteName);
						
						//Candy Size
						prefab.transform.localPosition = new Vector3(GridPoints[0][mEmptyGridData[i].ColumnID].x, 
						                                             GridPoints[0][mEmptyGridData[i].ColumnID].y + (mCandySize*(mEmptyGridData[i].EmptyRowLength-j)), 
						                                             GridPoints[0][mEmptyGridData[i].ColumnID].z);
					}
					
					// Survivors above the void move down by the void size. For example, rows 2..4
					// cleared (LowestRowID 2, length 3) rename rows 0 and 1 to 3 and 4, and new
					// candies fill rows 0..2. Rows below the void keep their names.
					for(int k = 0 ; k < mEmptyGridData[i].LowestRowID; k++)
					{
						SendLog.Log("Changing name from " + GridObjects[k][mEmptyGridData[i].ColumnID].name +
						            " to " + (k+mEmptyGridData[i].EmptyRowLength).ToString() + "-" + mEmptyGridData[i].ColumnID);
						// Only the name changes here. ReshuffleCandies moves the candy into the
						// cell it now names.
						GridObjects[k][mEmptyGridData[i].ColumnID].name = 
							(k+mEmptyGridData[i].EmptyRowLength).ToString() + "-" + mEmptyGridData[i].ColumnID;
						
						updatedCandies.Add(GridObjects[k][mEmptyGridData[i].ColumnID]);
					}
					// Writes the new and shifted candies into the grid and tweens them. Each call
					// also resets the swipe cells and raises _scanCount.
					ReshuffleCandies(updatedCandies);
					IsMatchShown = false;
				}
			}
			
			
			//now triggers from the empty locaions
			else 
			{
				// Scattered voids: one new candy per void in the column, named for the top rows.
				for(int i = 0 ; i < mEmptyGridData.Count ; i++)
				{
					List<GameObject> updatedCandies = new List<GameObject>();
					
					SendLog.Log("Empty voids found " + mEmptyGridData[i].EmptyLocations.Count);
					
					// New candies stack above row 0 like in the contiguous branch, the first one
					// highest.
					for(int j = 0 ; j < mEmptyGridData[i].EmptyLocations.Count ; j++)
					{
						GameObject prefab = (GameObject)Instantiate(CandyPrefab);
						prefab.transform.parent = mMatrix.transform;
						prefab.transform.localScale = mCandyScale ;
						
						float mCandySize = GridPoints[0][0].y - GridPoints[1][0].y;
						
						if(btlist.size ==0)
						{
							btlist = ImageAtlas.GetListOfSprites();
						}
						
						prefab.GetComponent<UISprite>().spriteName = btlist[UnityEngine.Random.Range(0, btlist.size)];
						
						btlist.Remove(prefab.GetComponent<UISprite>().spriteName);
						
						prefab.name = j+"-"+mEmptyGridData[i].ColumnID ;
						
						//Candy Size
						prefab.transform.localPosition = new Vector3(GridPoints[0][mEmptyGridData[i].ColumnID].x,
						                                             GridPoints[0][mEmptyGridData[i].ColumnID].y + (mCandySize*(mEmptyGridData[i].EmptyLocations.Count-j)), 
						                                             GridPoints[0][mEmptyGridData[i].ColumnID].z);
						
						updatedCandies.Add(prefab);
					}
					
					// Scattered refill. voidsBelow starts at the number of voids in the column and
					// drops by one at each void met from the top, so each survivor moves down by
					// the number of voids below it. Voids {2,5} give 0→2, 1→3, 3→4, 4→5, and rows
					// 6 and 7 stay put.
					int voidsBelow = mEmptyGridData[i].EmptyLocations.Count;
					// The survivors are renamed below. Voids are skipped and, as the existing
					// comment traces, lower the shift for the rows under them.
					for(int r = 0 ; r < 8 ; r++)
					{
						if(mEmptyGridData[i].EmptyLocations.Count != 0)
						{
							if(!mEmptyGridData[i].EmptyLocations.Contains(r))
							{
								// Only renamed survivors are reshuffled. Candies below the lowest
								// void keep the same cell with a shift of 0.
								GridObjects[r][mEmptyGridData[i].ColumnID].name = (r+voidsBelow).ToString()+"-"+ mEmptyGridData[i].ColumnID;
								updatedCandies.Add(GridObjects[r][mEmptyGridData[i].ColumnID]);
							}
							else 
							{
								SendLog.Log("found void");
								voidsBelow--;
							}
						}
					}
					
					ReshuffleCandies(updatedCandies);
				}
				// Switched back to contiguous spans once the scattered refill has run.
				_recreateWithEmptyLocations = false;
			}
		}
		else if(CurrentAnimationType == AnimationType.FIVE_COMBO_VERTICAL ||
			CurrentAnimationType == AnimationType.FOUR_COMBO_VERTICAL) 
		{

			// Vertical run of four or five: the lowest new candy in each column entry becomes the
			// special one.
			List<string> ExistingSpriteName = new List<string>();
			
			
			BetterList<string> btlist = ImageAtlas.GetListOfSprites();
			
			string extraObjects = string.Empty;
			
			
			// Entries are handled column by column. For a vertical run there is usually a single
			// entry.
			for(int i = 0 ; i < mEmptyGridData.Count ; i++)
			{
				List<GameObject> updatedCandies = new List<GameObject>();
				
				SendLog.Log("Recreating " + mEmptyGridData[i].EmptyRowLength + " with column " + mEmptyGridData[i].ColumnID);
				bool FiveVFive = false;
				// New candies are named for rows 0..length-1, as in the plain refill.
				for(int j = 0 ; j < mEmptyGridData[i].EmptyRowLength; j++)
				{
					GameObject prefab = (GameObject)Instantiate(CandyPrefab);
					
					prefab.transform.parent = mMatrix.transform;
					prefab.transform.localScale = mCandyScale ;
					
					float mCandySize = GridPoints[0][0].y - GridPoints[1][0].y;
					
					if(btlist.size ==0)
					{
						btlist = ImageAtlas.GetListOfSprites();
					}
					
					prefab.GetComponent<UISprite>().spriteName = btlist[UnityEngine.Random.Range(0, btlist.size)];
					
					btlist.Remove(prefab.GetComponent<UISprite>().spriteName);
					// FiveVFive starts false and nothing here sets it, so every candy takes the
					// first branch.
					if(!FiveVFive)
					{
						prefab.name = j+"-"+mEmptyGridData[i].ColumnID ;
						SendLog.Log("Naming newly created candy with name " + j + "-" + mEmptyGridData[i].ColumnID);
						
						// The last new candy, row length-1, becomes the special. It lands lowest
						// among the new candies.
						if(j == mEmptyGridData[i].EmptyRowLength-1)
						{
							//Swap Sprite here;
							UIAtlas mAtlasToSet = null;
							// Five in a column gives a bomb, four gives a striped candy.
							if(CurrentAnimationType == AnimationType.FIVE_COMBO_VERTICAL)
							{
								mAtlasToSet = ImageAtlasBomb;
							}
							else 
							{
								mAtlasToSet = ImageAtlasUpgraded;
							}
							
							prefab.GetComponent<UISprite>().atlas = mAtlasToSet;
							
							// Picks the special atlas's sprite of the same colour as the matched
							// run.
							string spriteName = getCorrespondingSpriteName(mAtlasToSet, CurrentMatchedKey);
							
							// A bomb has no colour variants, so the first sprite of its atlas is
							// used.
							if(mAtlasToSet == ImageAtlasBomb)
							{
								prefab.GetComponent<UISprite>().spriteName = ImageAtlasBomb.GetListOfSprites()[0];
							}
							else 
							{
								prefab.GetComponent<UISprite>().spriteName = spriteName;
							}
						}
					}
					else 
					{
						prefab.name = (j-1).ToString()+"-"+mEmptyGridData[i].ColumnID;
						SendLog.Log("Naming newly created candy with name " + (j-1) + "-" + mEmptyGridData[i].ColumnID);
					}
					//Candy Size
					
					
					prefab.transform.localPosition = new Vector3(GridPoints[0][mEmptyGridData[i].ColumnID].x,
					                                             GridPoints[0][mEmptyGridData[i].ColumnID].y + (mCandySize*(mEmptyGridData[i].EmptyRowLength-j)), 
					                                             GridPoints[0][mEmptyGridData[i].ColumnID].z);
					updatedCandies.Add(prefab);
				}
				
				// Survivors above the void shift down by its length, as in the plain refill.
				for(int k = 0 ; k < mEmptyGridData[i].LowestRowID; k++)
				{
					{
						SendLog.Log("Naming newly created candy with name " + (k+mEmptyGridData[i].EmptyRowLength).ToString() + "-" + mEmptyGridData[i].ColumnID);
						GridObjects[k][mEmptyGridData[i].ColumnID].name = (k+mEmptyGridData[i].EmptyRowLength).ToString() + "-" + mEmptyGridData[i].ColumnID;
						updatedCandies.Add(GridObjects[k][mEmptyGridData[i].ColumnID]);
					}
				}
				
				// Each column is reshuffled after it is built.
				ReshuffleCandies(updatedCandies);
				IsMatchShown = false;
			}
#region COMPLETE RECREATE FOR 5x5
		}
		else if(CurrentAnimationType == AnimationType.FIVE_COMBO_VERTICAL ||
			CurrentAnimationType == AnimationType.FOUR_COMBO_HORIZONTAL ||
			CurrentAnimationType == AnimationType.FIVE_COMBO_HORIZONTAL) 
		{

			// Horizontal runs of four or five. FIVE_COMBO_VERTICAL also appears in this condition,
			// but the branch above already takes it, so only the two horizontal types reach here.
			// The special candy goes into the pivot column.
			List<string> ExistingSpriteName = new List<string>();
			
			
			BetterList<string> btlist = ImageAtlas.GetListOfSprites();
			
			string extraObjects = string.Empty;
			
			
			// Becomes true once a special has been placed in the pivot column. Otherwise a
			// fallback places it after the loop.
			bool newFiveVFive = false;
			// All new candies from every entry, kept for the fallback.
			List<GameObject> spawnedCandies = new List<GameObject>();
			
			for(int i = 0 ; i < mEmptyGridData.Count ; i++)
			{
				List<GameObject> updatedCandies = new List<GameObject>();
				
				// Computed from the last entry and only logged.
				int _lowestColID = mEmptyGridData[mEmptyGridData.Count-1].ColumnID+1;
				SendLog.Log("Lowest Column ID " + _lowestColID);
				for(int j = 0 ; j < mEmptyGridData[i].EmptyRowLength; j++)
				{
					GameObject prefab = (GameObject)Instantiate(CandyPrefab);
					spawnedCandies.Add(prefab);
					prefab.transform.parent = mMatrix.transform;
					prefab.transform.localScale = mCandyScale ;
					
					float mCandySize = GridPoints[0][0].y - GridPoints[1][0].y;
					
					SendLog.Log("Found Column ID " + mEmptyGridData[i].ColumnID);
					if(btlist.size == 0)
					{
						btlist = ImageAtlas.GetListOfSprites();
					}
					
					prefab.GetComponent<UISprite>().spriteName = btlist[UnityEngine.Random.Range(0, btlist.size)];
					
					btlist.Remove(prefab.GetComponent<UISprite>().spriteName);
					
					SendLog.Log("Lowest Column ID" + mEmptyGridData[mEmptyGridData.Count-1].ColumnID.ToString());
					// If the pivot column's void starts at row 0, no survivor moves into it, so
					// the new candy in that column becomes the special. A horizontal entry has
					// length 1, so only one candy is made there.
					if(mEmptyGridData[i].LowestRowID == 0 
						&& mEmptyGridData[i].ColumnID == mEmptyGridData[i].PivotIndeces.ColumnNo)
					{
						UIAtlas mAtlasToSet = null;
						//Swap Sprite here;
						if(CurrentAnimationType == AnimationType.FIVE_COMBO_HORIZONTAL)
						{
							mAtlasToSet = ImageAtlasBomb;
						}
						else 
						{
							mAtlasToSet = ImageAtlasUpgraded;
						}
						
						// The special is placed, so the fallback is not needed.
						newFiveVFive = true;
						
						prefab.GetComponent<UISprite>().atlas = mAtlasToSet;
						
						string spriteName = getCorrespondingSpriteName(mAtlasToSet, CurrentMatchedKey);
						
						if(mAtlasToSet != ImageAtlasBomb)
						{
							prefab.GetComponent<UISprite>().spriteName = spriteName;	
						}
						else 
						{
							prefab.GetComponent<UISprite>().spriteName = ImageAtlasBomb.GetListOfSprites()[0];
						}
					}
					
					// As in the plain refill, the new candy is named for a top row.
					prefab.name = j+"-"+mEmptyGridData[i].ColumnID ;
					ExistingSpriteName.Add(prefab.name);
					if(mEmptyGridData[i].ColumnID > 1)
					{
						extraObjects = prefab.name;
					}
					
					//Candy Size
					prefab.transform.localPosition = new Vector3(GridPoints[0][mEmptyGridData[i].ColumnID].x, 
					                                             GridPoints[0][mEmptyGridData[i].ColumnID].y + (mCandySize*(mEmptyGridData[i].EmptyRowLength-j)), 
					                                             GridPoints[0][mEmptyGridData[i].ColumnID].z);
					updatedCandies.Add(prefab);
				}
				
				// Entries that start below row 0 have survivors that shift down.
				if(mEmptyGridData[i].LowestRowID != 0)
				{
					for(int k = 0 ; k < mEmptyGridData[i].LowestRowID; k++)
					{
						
						GridObjects[k][mEmptyGridData[i].ColumnID].name = (k+mEmptyGridData[i].EmptyRowLength).ToString() + "-" + mEmptyGridData[i].ColumnID;
						updatedCandies.Add(GridObjects[k][mEmptyGridData[i].ColumnID]);
						
						// The survivor directly above the void (k = LowestRowID-1) in the pivot
						// column falls into the matched row and becomes the special.
						if(k == mEmptyGridData[i].LowestRowID-1 
							&& mEmptyGridData[i].ColumnID == mEmptyGridData[i].PivotIndeces.ColumnNo)
						{
							UIAtlas mAtlasToSet = null;
							SendLog.LogError("J: " + k
								+ " comp val: " + (mEmptyGridData[i].LowestRowID-1)
								+ " i: " + i
								+ " mEmptyGridData[i].ColumnID " + mEmptyGridData[i].ColumnID
								+ " Pivot: " + mEmptyGridData[i].PivotIndeces.ColumnNo);
							if(CurrentAnimationType == AnimationType.FIVE_COMBO_HORIZONTAL)
							{
								mAtlasToSet = ImageAtlasBomb;
							}
							else 
							{
								mAtlasToSet = ImageAtlasUpgraded;
							}
							newFiveVFive =true;
							GridObjects[k][mEmptyGridData[i].ColumnID].GetComponent<UISprite>().atlas = mAtlasToSet;
							
							string spriteName = getCorrespondingSpriteName(mAtlasToSet, CurrentMatchedKey);
							
							if(mAtlasToSet != ImageAtlasBomb)
							{
								GridObjects[k][mEmptyGridData[i].ColumnID].GetComponent<UISprite>().spriteName = spriteName;
							}
							else 
							{
								GridObjects[k][mEmptyGridData[i].ColumnID].GetComponent<UISprite>().spriteName = ImageAtlasBomb.GetListOfSprites()[0];
							}
						}
					}
				}
				
				ReshuffleCandies(updatedCandies);
				IsMatchShown = false;
			}
			
			// No entry matched the pivot column, for example during cascades where the pivot comes
			// from -1 cells. The second new candy overall becomes the special instead, which needs
			// at least two new candies.
			if(!newFiveVFive)
			{
				UIAtlas mAtlasToSet = null;
				
				//Swap Sprite here;
				if(CurrentAnimationType == AnimationType.FIVE_COMBO_HORIZONTAL)
				{
					mAtlasToSet = ImageAtlasBomb;
				}
				else 
				{
					mAtlasToSet = ImageAtlasUpgraded;
				}
				
				spawnedCandies[1].GetComponent<UISprite>().atlas = mAtlasToSet;
				
				string spriteName = getCorrespondingSpriteName(mAtlasToSet, CurrentMatchedKey);
								
				if(mAtlasToSet != ImageAtlasBomb)
				{
					spawnedCandies[1].GetComponent<UISprite>().spriteName = spriteName;
				}
				else 
				{
					spawnedCandies[1].GetComponent<UISprite>().spriteName = ImageAtlasBomb.GetListOfSprites()[0];
				}
			}
#endregion
		}
		else if(CurrentAnimationType == AnimationType.TL_TYPE)
		{
			// T or L shape: one candy becomes a wrapper.
			BetterList<string> btlist = ImageAtlas.GetListOfSprites();
			
			// Shared across all entries, so at most one candy is turned into a wrapper.
			bool hasTLConverted =false;
			for(int i = 0 ; i < mEmptyGridData.Count ; i++)
			{
				List<GameObject> updatedCandies = new List<GameObject>();
				
				SendLog.Log("Recreating " + mEmptyGridData[i].EmptyRowLength + " with column " + mEmptyGridData[i].ColumnID);
				
				// Only logged.
				int _lowestColID = mEmptyGridData[mEmptyGridData.Count-1].ColumnID+1;
				
				
				for(int j = 0 ; j < mEmptyGridData[i].EmptyRowLength; j++)
				{
					GameObject prefab = (GameObject)Instantiate(CandyPrefab);
					
					prefab.transform.parent = mMatrix.transform;
					prefab.transform.localScale = mCandyScale ;
					
					float mCandySize = GridPoints[0][0].y - GridPoints[1][0].y;
					
					if(btlist.size ==0)
					{
						btlist = ImageAtlas.GetListOfSprites();
					}
					
					prefab.GetComponent<UISprite>().spriteName = btlist[UnityEngine.Random.Range(0, btlist.size)];
					
					btlist.Remove(prefab.GetComponent<UISprite>().spriteName);
					
					prefab.name = j+"-"+mEmptyGridData[i].ColumnID ;
					
					//Candy Size
					prefab.transform.localPosition = new Vector3(GridPoints[0][mEmptyGridData[i].ColumnID].x, 
					                                             GridPoints[0][mEmptyGridData[i].ColumnID].y + (mCandySize*(mEmptyGridData[i].EmptyRowLength-j)), 
					                                             GridPoints[0][mEmptyGridData[i].ColumnID].z);
					updatedCandies.Add(prefab);
				}
				
				// Survivors shift down by the void size, as in the plain refill.
				for(int k = 0 ; k < mEmptyGridData[i].LowestRowID; k++)
				{	
					
					GridObjects[k][mEmptyGridData[i].ColumnID].name = 
						(k+mEmptyGridData[i].EmptyRowLength).ToString() + "-" + mEmptyGridData[i].ColumnID;
					
					updatedCandies.Add(GridObjects[k][mEmptyGridData[i].ColumnID]);
					
					SendLog.Log("Tracking Lowest Row ID " + (mEmptyGridData[i].LowestRowID-1).ToString() + " Current Col No " + (i+_lowestColID).ToString());
					// In TLPivot's column, the survivor just above the void falls into the match
					// and becomes the wrapper. Its rename is repeated and it is added a second
					// time; reshuffling the same candy twice puts it in the same cell.
					if(k == mEmptyGridData[i].LowestRowID-1 
					   && mEmptyGridData[i].ColumnID == TLPivot.ColumnNo)
					{
						SendLog.Log("Upgrading");
						GridObjects[k][mEmptyGridData[i].ColumnID].name = 
							(k+mEmptyGridData[i].EmptyRowLength).ToString() + "-" + mEmptyGridData[i].ColumnID;
						updatedCandies.Add(GridObjects[k][mEmptyGridData[i].ColumnID]);
						GridObjects[k][mEmptyGridData[i].ColumnID].GetComponent<UISprite>().atlas = ImageAtlasUpgradedWrapper;
						string spriteName = getCorrespondingSpriteName(ImageAtlasUpgradedWrapper, CurrentMatchedKey);
						
						GridObjects[k][mEmptyGridData[i].ColumnID].GetComponent<UISprite>().spriteName = spriteName;
						
						hasTLConverted =true;
					}
				}
				
				// If the first entry handled is not in TLPivot's column, or that column has no
				// survivor above its void, the last candy in the entry's list becomes the wrapper.
				// That candy is the top survivor, or when there is none the lowest new candy.
				// Because the flag then stays set, later entries make no wrapper.
				if(!hasTLConverted)
				{
					updatedCandies[updatedCandies.Count-1].GetComponent<UISprite>().atlas = ImageAtlasUpgradedWrapper;
					string spriteName = getCorrespondingSpriteName(ImageAtlasUpgradedWrapper, CurrentMatchedKey);
					
					updatedCandies[updatedCandies.Count-1].GetComponent<UISprite>().spriteName = spriteName;
					
					hasTLConverted = true;
				}
				
				// Reshuffled entry by entry.
				ReshuffleCandies(updatedCandies);
				IsMatchShown = false;
			}
			
		}
		else if(CurrentAnimationType == AnimationType.FIVE_COMBO_BLAST || CurrentAnimationType == AnimationType.SPECIAL_BOMB_COMBO_BLAST)
		{
			//now triggers from the empty locaions
			
				BetterList<string> btlist = ImageAtlas.GetListOfSprites();
				
				// Bomb blasts and special-pair colour spreads use scattered voids, with the same
				// spawn, rename and reshuffle steps as the scattered plain refill.
				for(int i = 0 ; i < mEmptyGridData.Count ; i++)
				{
					List<GameObject> updatedCandies = new List<GameObject>();
					
					SendLog.Log("Empty voids found " + mEmptyGridData[i].EmptyLocations.Count);
					
					for(int j = 0 ; j < mEmptyGridData[i].EmptyLocations.Count ; j++)
					{
						GameObject prefab = (GameObject)Instantiate(CandyPrefab);
						prefab.transform.parent = mMatrix.transform;
						prefab.transform.localScale = mCandyScale ;
						
						float mCandySize = GridPoints[0][0].y - GridPoints[1][0].y;
						
						if(btlist.size ==0)
						{
							btlist = ImageAtlas.GetListOfSprites();
						}
						
						prefab.GetComponent<UISprite>().spriteName = btlist[UnityEngine.Random.Range(0, btlist.size)];
						
						btlist.Remove(prefab.GetComponent<UISprite>().spriteName);
						
						prefab.name = j+"-"+mEmptyGridData[i].ColumnID ;
						
						//Candy Size
						prefab.transform.localPosition = new Vector3(GridPoints[0][mEmptyGridData[i].ColumnID].x, GridPoints[0][mEmptyGridData[i].ColumnID].y + (mCandySize*(mEmptyGridData[i].EmptyLocations.Count-j)), GridPoints[0][mEmptyGridData[i].ColumnID].z);
						
						updatedCandies.Add(prefab);
					}
					
					
					// Survivors shift down by the number of voids below them, counted down from
					// the total as voids are met from the top.
					int voidsBelow = mEmptyGridData[i].EmptyLocations.Count;
					for(int r = 0 ; r < 8 ; r++)
					{
						if(mEmptyGridData[i].EmptyLocations.Count != 0)
						{
							if(!mEmptyGridData[i].EmptyLocations.Contains(r))
							{
								// For example, voids {1,6} give 0→2 and rows 2..5 move down by 1
								// (2→3 … 5→6), while row 7 stays.
								GridObjects[r][mEmptyGridData[i].ColumnID].name = (r+voidsBelow).ToString()+"-"+ mEmptyGridData[i].ColumnID;
								updatedCandies.Add(GridObjects[r][mEmptyGridData[i].ColumnID]);
							}
							else 
							{
								SendLog.Log("found void");
								voidsBelow--;
							}
						}
					}
					ReshuffleCandies(updatedCandies);
				}
			
		}
		// The voids have been consumed. Clearing them here keeps the next scan from reusing them.
		mEmptyGridData.Clear();
		// NONE takes no refill branch, so a refill without a new scan-set type changes nothing.
		CurrentAnimationType = AnimationType.NONE;
		// Scheduled after 0.9 s, which is longer than the 0.7 s fall tween, so the scan sees
		// settled candies and can start the next cascade.
		Invoke("SCAN_GRID", 0.9f);
	}
	
	/// <summary>
	/// Returns the first sprite in the atlas whose first seven characters equal those of mSprite,
	/// or an empty string if there is none. Both names must have at least seven characters or
	/// Substring throws.
	/// </summary>
	private string getCorrespondingSpriteName (UIAtlas mAtlas, string mSprite)
	{
		BetterList<string> mAtlasSpriteList = mAtlas.GetListOfSprites();
		string spriteName = string.Empty;
		
		for(int i = 0 ; i < mAtlasSpriteList.size ; i++)
		{
			string wantedColour = mSprite.Substring(0,7);
			string atlasColour = mAtlasSpriteList[i].Substring(0,7);  
			if(wantedColour == atlasColour)
			{
				spriteName = mAtlasSpriteList[i];
				break;
			}
		}
		return spriteName;
	}
	
	/// <summary>
	/// Places each candy in the cell its name gives, writes it into GridObjects, and tweens it
	/// there over 0.7 s. Callers rename candies first and rely on this to make names and grid
	/// agree.
	/// </summary>
	void ReshuffleCandies (List<GameObject> Candies)
	{
		for(int i = 0 ; i < Candies.Count ; i++)
		{
				string[] idList = Candies[i].name.Split(new string[]{"-"}, StringSplitOptions.None);
				// The grid entry is overwritten by name. A cell named by two candies ends up
				// holding the last one in the list.
				GridObjects[int.Parse(idList[0])][int.Parse(idList[1])] = Candies[i];
				ApplyTransition(Candies[i], GridPoints[int.Parse(idList[0])][int.Parse(idList[1])], 0.7f);
		}	
		
		// Clearing the swipe cells marks later scans as cascades, so swap combos and swipe-cell
		// effects are skipped there.
		_rowIndex = -1;
		_columnIndex = -1;
		_targetRow = -1;
		_targetColumn = -1;
		
		// Empties the caller's list.
		Candies.Clear();
		IsMatchShown = false;
		// Each reshuffle raises the count, so the next scan knows it is part of a cascade.
		_scanCount ++;
	}
	
	/// <summary>
	/// Set by RefreshGrid. SCAN_GRID reads it to clear the whole board and then resets it.
	/// </summary>
	bool _fiveVFiveCombo = false;	
	/// <summary>
	/// Selects the scattered EmptyLocations form for the plain refill types. The refill resets it
	/// after use.
	/// </summary>
	bool _recreateWithEmptyLocations =false;
	
#endregion
	
	/// <summary>
	/// Looks for a cell whose candy could complete a three after one swap, checking sixteen
	/// patterns of two same-coloured candies around it. The first pattern found, scanning rows from
	/// the top and columns left to right, is lit up and the method returns true.
	/// </summary>
	bool PredictMatches ()
	{
		for(int i = 0 ; i < 8 ; i ++)
		{
			for(int j = 0 ; j < 8 ; j++)
			{
				int newi = i;
				int newj = j;
				List<GameObject> hintCandies = new List<GameObject>();
				// Pattern: both diagonal cells in the row below share this candy's colour. For
				// example, 2-3 with 3-2 and 3-4 completes row 3 when 2-3 moves down. Each pattern
				// is guarded by bounds checks before the colour comparison, and colours are
				// compared on the first seven characters.
				if(newi+1 < 8 && newj -1 >= 0 &&  newj+1 < 8 
					&& GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi+1][newj-1].GetComponent<UISprite>().spriteName.Substring(0,7) 
					&& GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi+1][newj+1].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi+1][newj-1].gameObject);
					hintCandies.Add(GridObjects[newi+1][newj+1].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi-1 >= 0 && newj-1 >= 0 && newj+1 < 8 && 
					GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi-1][newj-1].GetComponent<UISprite>().spriteName.Substring(0,7) 
					&& GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi-1][newj+1].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi-1][newj-1].gameObject);
					hintCandies.Add(GridObjects[newi-1][newj+1].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if( newi+1 < 8 && newj+2 < 8 &&
					GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi+1][newj+1].GetComponent<UISprite>().spriteName.Substring(0,7) 
					&& GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi+1][newj+2].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					// The following patterns cover two candies in a neighbouring row or column on
					// one side, the straight-line gaps (two in a row with one missing, reached by
					// moving the end candy), and the vertical versions of the same shapes.
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi+1][newj+1].gameObject);
					hintCandies.Add(GridObjects[newi+1][newj+2].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi-1 >= 0 && newj+2 < 8 && GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi-1][newj+1].GetComponent<UISprite>().spriteName.Substring(0,7) 
					&& GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi-1][newj+2].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi-1][newj+1].gameObject);
					hintCandies.Add(GridObjects[newi-1][newj+2].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi+1 < 8 && newi-1 >= 0 && newj-1 >=0
					&& GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi+1][newj-1].GetComponent<UISprite>().spriteName.Substring(0,7)
					&& GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi-1][newj-1].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi+1][newj-1].gameObject);
					hintCandies.Add(GridObjects[newi-1][newj-1].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi+1 < 8 && newi-1 >=0 && newj+1 < 8 && 
					GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi+1][newj+1].GetComponent<UISprite>().spriteName.Substring(0,7) && 
					GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi-1][newj+1].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi+1][newj+1].gameObject);
					hintCandies.Add(GridObjects[newi-1][newj+1].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi-1 >= 0 && newj-2 >= 0 && GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi-1][newj-1].GetComponent<UISprite>().spriteName.Substring(0,7) && 
					GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) ==
					GridObjects[newi-1][newj-2].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi-1][newj-1].gameObject);
					hintCandies.Add(GridObjects[newi-1][newj-2].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi+1 < 8 && newj-2 >= 0 &&
					GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi+1][newj-1].GetComponent<UISprite>().spriteName.Substring(0,7) &&
					GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi+1][newj-2].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi+1][newj-1].gameObject);
					hintCandies.Add(GridObjects[newi+1][newj-2].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi+2 < 8 && newj-1 >= 0 &&  GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi+1][newj-1].GetComponent<UISprite>().spriteName.Substring(0,7) &&  GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi+2][newj-1].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi+1][newj-1].gameObject);
					hintCandies.Add(GridObjects[newi+2][newj-1].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi+2 < 8 && newj+1 < 8 &&  GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi+1][newj+1].GetComponent<UISprite>().spriteName.Substring(0,7) &&  GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi+2][newj+1].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi+1][newj+1].gameObject);
					hintCandies.Add(GridObjects[newi+2][newj+1].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi-2 >= 0 && newj+1 < 8 &&  GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi-1][newj+1].GetComponent<UISprite>().spriteName.Substring(0,7) && GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi-2][newj+1].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi-1][newj+1].gameObject);
					hintCandies.Add(GridObjects[newi-2][newj+1].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi-2 >= 0 && newj-1 >= 0 &&  GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi-1][newj-1].GetComponent<UISprite>().spriteName.Substring(0,7) &&  GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi-2][newj-1].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi-1][newj-1].gameObject);
					hintCandies.Add(GridObjects[newi-2][newj-1].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				
				else if(newj+3 < 8 && GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi][newj+2].GetComponent<UISprite>().spriteName.Substring(0,7) && GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi][newj+3].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi][newj+2].gameObject);
					hintCandies.Add(GridObjects[newi][newj+3].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newj-3 >= 0 && GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi][newj-2].GetComponent<UISprite>().spriteName.Substring(0,7) && GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi][newj-3].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi][newj-2].gameObject);
					hintCandies.Add(GridObjects[newi][newj-3].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi+3 < 8 && GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi+2][newj].GetComponent<UISprite>().spriteName.Substring(0,7) && GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi+3][newj].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi+2][newj].gameObject);
					hintCandies.Add(GridObjects[newi+3][newj].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
				else if(newi-3 >= 0 && GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi-2][newj].GetComponent<UISprite>().spriteName.Substring(0,7) && GridObjects[newi][newj].GetComponent<UISprite>().spriteName.Substring(0,7) == 
					GridObjects[newi-3][newj].GetComponent<UISprite>().spriteName.Substring(0,7))
				{
					hintCandies.Add(GridObjects[newi][newj].gameObject);
					hintCandies.Add(GridObjects[newi-2][newj].gameObject);
					hintCandies.Add(GridObjects[newi-3][newj].gameObject);
					IlluminateObject(hintCandies);
					return true;
				}
			}
		}
		
		// No pattern anywhere: Update then refreshes the whole board.
		return false;
	}
	/// <summary>
	/// Makes the hint candies pulse.
	/// </summary>
	void IlluminateObject (List<GameObject> candies)
	{
		// The list passed in becomes the hint list itself. SCAN_GRID and DisableIllumination clear
		// it later.
		IlluminatedObject = candies;
		foreach(GameObject candy in candies)
		{
			// Fades to half opacity over 0.5 s, and the ping-pong style repeats the fade back and
			// forth until the tween is removed.
			TweenAlpha.Begin(candy, 0.5f, 0.5f);
			candy.GetComponent<TweenAlpha>().style = UITweener.Style.PingPong;
		}
	}
	
	/// <summary>
	/// Returns true with the atlas of the first candy not drawn from the plain atlas, so a bomb
	/// counts as well as striped and wrapper candies. The Type argument is not read.
	/// </summary>
	public bool hasUpgradedCandy(AnimationType Type, List<GameObject> _MATCHES, ref UIAtlas _upgradedAtlas)
	{
		foreach(GameObject Candy in _MATCHES)
		{
			if(Candy.GetComponent<UISprite>().atlas != ImageAtlas)
			{
				_upgradedAtlas = Candy.GetComponent<UISprite>().atlas;
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Horizontal-run wrapper blast. The run's candies are discarded and replaced by the wrapper's
	/// row and column, or with the upgrade by three-wide bands. Callers pass mEmptyGridData itself
	/// as _gridData, so both names refer to one list.
	/// </summary>
	List<GameObject> UpdateMatchedCandiesForWrapperBlast (List<GameObject> _MATCHES, ref List<EmptyGridData> _gridData)
	{
		int index = -1;
		
		RC_Struct pivot = new RC_Struct();
		// The pivot is the first wrapper candy in the list, parsed from its name.
		foreach(GameObject candy in _MATCHES)
		{
			if(candy.GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper)
			{
				pivot = pivot.Parse(candy.name);
				break;
			}
		}
		_gridData.Clear();
		// The caller's run candies are dropped and only the blast area is kept.
		_MATCHES.Clear();
		if(!HasUpgradedBlasts)
		{
			// Plain wrapper: column pivot.ColumnNo gets a full span, the others a one-cell span at
			// the pivot row.
			for(int i = 0 ; i < 8 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();	
				Data.ColumnID = i;
				Data.EmptyRowLength = i==pivot.ColumnNo ? 8 : 1;
				Data.LowestRowID = i==pivot.ColumnNo ? 0 : pivot.RowNo;
				_gridData.Add(Data);
				if(i != pivot.ColumnNo) 
				{
					if(!_MATCHES.Contains(GridObjects[pivot.RowNo][i]))
					{
						_MATCHES.Add(GridObjects[pivot.RowNo][i]);
					}
				}
				else 
				{
					for(int j = 0 ; j < 8 ; j++)
					{
						if(!_MATCHES.Contains(GridObjects[j][i]))
						{
							_MATCHES.Add(GridObjects[j][i]);
						}
					}
				}
			}
		}
		else 
		{
			// Upgraded: columns within one of the pivot column are cleared entirely, and the
			// others lose up to three rows centred on the pivot row.
			for(int i = 0 ; i < 8 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();	
				Data.ColumnID = i;
				if(i>pivot.ColumnNo+1 || i<pivot.ColumnNo-1)
				{
					// Counts the in-board rows among pivot-1..pivot+1 and records the first as the
					// span's top. For example, pivot row 0 gives rows 0..1, so LowestRowID 0 and
					// length 2.
					int voids = 0;
					int mInit = -1;
					bool HasInit = false;
					for(int j = 0 ; j < 3 ; j++)
					{
						if((pivot.RowNo-1+j) >= 0 && (pivot.RowNo-1+j) < 8)
						{
							voids++;
							if(!HasInit)
							{
								mInit = pivot.RowNo-1+j;
								HasInit = true;
							}
							if(!_MATCHES.Contains(GridObjects[pivot.RowNo-1+j][i]))
							{
								_MATCHES.Add(GridObjects[pivot.RowNo-1+j][i]);
							}
						}
					}
					Data.EmptyRowLength = voids;
					Data.LowestRowID = mInit;
					mEmptyGridData.Add(Data);
				}
				else 
				{
					
					// A full column from row 0.
					Data.LowestRowID = 0;
					Data.EmptyRowLength = 8;
					mEmptyGridData.Add(Data);
					for(int j = 0 ; j < 8 ; j++)
					{
						if(!_MATCHES.Contains(GridObjects[j][i]))
						{
							_MATCHES.Add(GridObjects[j][i]);
						}
					}
				}
			}
		}
		// A wrapper combined with a striped blast or T/L shape becomes TL_COMBO_BLAST. Any other
		// entry type becomes FOUR_COMBO_WRAPPER_BLAST_VER, which also tells SCAN_GRID's vertical
		// pass not to add its own entry.
		CurrentAnimationType = CurrentAnimationType == AnimationType.FOUR_COMBO_BLAST_HOR ||
							   CurrentAnimationType == AnimationType.TL_TYPE ? AnimationType.TL_COMBO_BLAST : AnimationType.FOUR_COMBO_WRAPPER_BLAST_VER;
		return _MATCHES;
	}
	
	/// <summary>
	/// Vertical-run variant: the pivot column is written into the caller's Data and added here,
	/// since SCAN_GRID adds no entry for a wrapped vertical blast.
	/// </summary>
	List<GameObject> UpdateMatchedCandiesForWrapperBlast (List<GameObject> _MATCHES, ref EmptyGridData mData,ref List<EmptyGridData> _gridData)
	{
		int index = -1;
		RC_Struct pivot = new RC_Struct();
		foreach(GameObject candy in _MATCHES)
		{
			if(candy.GetComponent<UISprite>().atlas == ImageAtlasUpgradedWrapper)
			{
				string[] nameParts = candy.name.Split(new string[]{"-"}, StringSplitOptions.None);
				pivot.RowNo = int.Parse(nameParts[0]);
				pivot.ColumnNo = int.Parse(nameParts[1]);
				break;
			}
		}
		// Same replacement as the two-argument overload, except that the pivot column is written
		// into the caller's Data.
		_gridData.Clear();
		_MATCHES.Clear();
		if(!HasUpgradedBlasts)
		{
			for(int i = 0 ; i < 8 ; i++)
			{
				// The pivot-column test inside the ternaries is always false in this branch, so
				// every other column gets one cell at the pivot row.
				if(i != pivot.ColumnNo)
				{
					EmptyGridData Data = new EmptyGridData();	
					Data.ColumnID = i;
					Data.EmptyRowLength = i==pivot.ColumnNo ? 8 : 1;
					Data.LowestRowID = i==pivot.ColumnNo ? 0 : pivot.RowNo;
					_gridData.Add(Data);
					if(!_MATCHES.Contains(GridObjects[pivot.RowNo][i]))
					{
						_MATCHES.Add(GridObjects[pivot.RowNo][i]);
					}
				}
				else 
				{
					// The caller's Data becomes the full pivot column and is added here, so
					// SCAN_GRID must not add it again.
					mData.ColumnID = i;
					mData.EmptyRowLength = 8;
					mData.LowestRowID = 0;
					_gridData.Add(mData);
					for(int j = 0 ; j < 8 ; j++)
					{
						if(!_MATCHES.Contains(GridObjects[j][i]))
						{
							_MATCHES.Add(GridObjects[j][i]);
						}
					}
				}
			}
		}
		else 
		{
			// Upgraded: same bands as the other overload. mData is left unchanged.
			for(int i = 0 ; i < 8 ; i++)
			{
				EmptyGridData Data = new EmptyGridData();	
				Data.ColumnID = i;
				if(i>pivot.ColumnNo+1 || i<pivot.ColumnNo-1)
				{
					int voids = 0;
					int mInit = -1;
					bool HasInit = false;
					for(int j = 0 ; j < 3 ; j++)
					{
						if((pivot.RowNo-1+j) >= 0 && (pivot.RowNo-1+j) < 8)
						{
							
							voids++;
							if(!HasInit)
							{
								mInit = pivot.RowNo-1+j;
								HasInit = true;
							}
							if(!_MATCHES.Contains(GridObjects[pivot.RowNo-1+j][i]))
							{
								_MATCHES.Add(GridObjects[pivot.RowNo-1+j][i]);
							}
						}
					}
					Data.EmptyRowLength = voids;
					Data.LowestRowID = mInit;
					mEmptyGridData.Add(Data);
					
				}
				else 
				{
					
					Data.LowestRowID = 0;
					Data.EmptyRowLength = 8;
					mEmptyGridData.Add(Data);
					
					for(int j = 0 ; j < 8 ; j++)
					{
						if(!_MATCHES.Contains(GridObjects[j][i]))
						{
							_MATCHES.Add(GridObjects[j][i]);
						}
					}
				}
			}
		}
		
		// Only FOUR_COMBO_BLAST_HOR becomes TL_COMBO_BLAST here; every other type becomes
		// FOUR_COMBO_WRAPPER_BLAST_VER.
		CurrentAnimationType = CurrentAnimationType == AnimationType.FOUR_COMBO_BLAST_HOR ?  AnimationType.TL_COMBO_BLAST : AnimationType.FOUR_COMBO_WRAPPER_BLAST_VER ;
		return _MATCHES;
	}
	
	/// <summary>
	/// Striped blast for a horizontal run. Without the upgrade, each striped candy in the run also
	/// clears the cells above and below it, and at the run ends the next cell outward. Its
	/// EmptyGridData entry grows by the cells above and below that no other run took, and is found
	/// by the same index as the candy. This relies on the first candies of the list lining up with
	/// the first entries of _gridData.
	/// </summary>
	List<GameObject> UpdateMatchedCandies(List<GameObject> _MATCHES, ref List<EmptyGridData> _gridData)
	{
		// The try covers edge cells: an index past the board throws and is handled by the catch.
		int index = -1;
		try
		{
			if(!HasUpgradedBlasts)
			{
				for(int i = 0 ; i < _MATCHES.Count ; i++)
				{
					// Acts only when the caller has just set FOUR_COMBO_BLAST_HOR.
					if(_MATCHES[i].GetComponent<UISprite>().atlas == ImageAtlasUpgraded && CurrentAnimationType == AnimationType.FOUR_COMBO_BLAST_HOR)
					{
						index = i;
						// The last candy in the list also takes the cell to its right. In column 7
						// that index throws, and the catch rebuilds the blast as a 3x3 square.
						if(i == _MATCHES.Count-1)
						{
							string[] nameParts = _MATCHES[i].name.Split(new string[]{"-"},  StringSplitOptions.None);
							int row = int.Parse(nameParts[0]);
							int col = int.Parse(nameParts[1]);
							int totModifiedSize = 0;
							if(!_MATCHES.Contains(GridObjects[row][col+1]))
							{
								_MATCHES.Add(GridObjects[row][col+1]);
							}
							// Counted whether or not the side cell was newly added.
							totModifiedSize++;
							
							// The cell below is taken when it is on the board and not already
							// taken.
							if(row < 7)
							{
								if(!_MATCHES.Contains(GridObjects[row+1][col]))
								{
									_MATCHES.Add(GridObjects[row+1][col]);
									totModifiedSize++;
								}
							}
							// The cell above is taken the same way, and the entry's top moves up
							// one row to include it.
							if(row > 0)
							{
								if(!_MATCHES.Contains(GridObjects[row-1][col]))
								{
									_MATCHES.Add(GridObjects[row-1][col]);	
									totModifiedSize++;
									_gridData[i].LowestRowID -=1;
								}
							}
							// For example, a striped candy at 4-3 taking 3-3 and 5-3 gives an
							// entry with LowestRowID 3 and length 3, plus 1 for the side cell on
							// an end candy.
							_gridData[i].EmptyRowLength = totModifiedSize;
						}
						else if(i == 0)
						{
							string[] nameParts = _MATCHES[i].name.Split(new string[]{"-"},  StringSplitOptions.None);
							int row = int.Parse(nameParts[0]);
							int col = int.Parse(nameParts[1]);
							int totModifiedSize = 0;
							if(!_MATCHES.Contains(GridObjects[row][col-1]))
							{
								_MATCHES.Add(GridObjects[row][col-1]);
							}
							totModifiedSize++;
							
							if(row < 7)
							{
								if(!_MATCHES.Contains(GridObjects[row+1][col]))
								{
									_MATCHES.Add(GridObjects[row+1][col]);
									totModifiedSize++;
								}
							}
							if(row > 0)
							{
								if(!_MATCHES.Contains(GridObjects[row-1][col]))
								{
									_MATCHES.Add(GridObjects[row-1][col]);	
									totModifiedSize++;
									_gridData[i].LowestRowID -=1;
								}
							}
							_gridData[i].EmptyRowLength = totModifiedSize;
						}
						else 
						{
							
							string[] nameParts = _MATCHES[i].name.Split(new string[]{"-"},  StringSplitOptions.None);
							int row = int.Parse(nameParts[0]);
							int col = int.Parse(nameParts[1]);
							// A candy inside the run starts at 1 for its own cell.
							int totModifiedSize = 1;
							if(row < 7)
							{
								if(!_MATCHES.Contains(GridObjects[row+1][col]))
								{
									_MATCHES.Add(GridObjects[row+1][col]);
									totModifiedSize++;
								}
							}
							if(row > 0)
							{
								if(!_MATCHES.Contains(GridObjects[row-1][col]))
								{
									_MATCHES.Add(GridObjects[row-1][col]);	
									totModifiedSize++;
									_gridData[i].LowestRowID -=1;
								}
							}
							_gridData[i].EmptyRowLength = totModifiedSize;
						}
					}
				}
			}
			else 
			{
				// Upgraded striped: the run is replaced by the 5x5 square around the first striped
				// candy, clipped at the edges.
				RC_Struct pivotPoint = new RC_Struct();
				foreach(GameObject match in _MATCHES)
				{
					if(match.GetComponent<UISprite>().atlas == ImageAtlasUpgraded)
					{
						string[] nameParts = match.name.Split(new string[]{"-"},  StringSplitOptions.None);
						pivotPoint.RowNo = int.Parse(nameParts[0]);
						pivotPoint.ColumnNo = int.Parse(nameParts[1]);
						break;
					}
				}
				_MATCHES.Clear();
				mEmptyGridData.Clear();
				// Cells past the edge throw and are skipped.
				for(int i = 0 ; i < 5 ; i ++)
				{
					for(int j = 0 ; j < 5 ; j ++)
					{
						try
						{
							if(!_MATCHES.Contains(GridObjects[pivotPoint.RowNo+j-2][pivotPoint.ColumnNo+i-2]))
							{
								_MATCHES.Add(GridObjects[pivotPoint.RowNo+j-2][pivotPoint.ColumnNo+i-2]);
							}
						}
						catch(System.Exception)
						{
							SendLog.Log("BoundryVal Encountered");
						}
					}
				}
				
				// One entry per in-board column, spanning the in-board rows of pivot-2..pivot+2.
				// For example, pivot 1-6 gives columns 4..7 with rows 0..3.
				for(int i = 0 ; i < 5 ; i ++)
				{
					EmptyGridData Data = new EmptyGridData();
					if(pivotPoint.ColumnNo+i-2 >= 0 && pivotPoint.ColumnNo+i-2 < 8)
					{
						Data.ColumnID = pivotPoint.ColumnNo+i-2;
						int _voids = 0;
						bool _hasLowestRowID = false;
						int _lowestRowID = -1;
						for(int j = 0 ; j < 5 ; j ++)
						{
							if(pivotPoint.RowNo+j-2 >= 0 && pivotPoint.RowNo+j-2 < 8)
							{
								_voids++;
								if(!_hasLowestRowID)
								{
									_lowestRowID = pivotPoint.RowNo+j-2;
									_hasLowestRowID = true;
								}
							}
						}
						Data.EmptyRowLength = _voids;
						Data.LowestRowID = _lowestRowID;
						mEmptyGridData.Add(Data);
					}
				}
			}
		}
		catch(System.Exception)             
		{
			// Reached after an edge cell threw above. The blast is rebuilt from the first striped
			// candy.
			if(!HasUpgradedBlasts)
			{
				RC_Struct pivotPoint = new RC_Struct();
				foreach(GameObject match in _MATCHES)
				{
					if(match.GetComponent<UISprite>().atlas == ImageAtlasUpgraded)
					{
						string[] nameParts = match.name.Split(new string[]{"-"},  StringSplitOptions.None);
						pivotPoint.RowNo = int.Parse(nameParts[0]);
						pivotPoint.ColumnNo = int.Parse(nameParts[1]);
						break;
					}
				}
				_MATCHES.Clear();
				// A 3x3 square with out-of-board cells skipped.
				for(int i = 0 ; i < 3 ; i ++)
				{
					for(int j = 0 ; j < 3 ; j ++)
					{
						try
						{
							if(!_MATCHES.Contains(GridObjects[pivotPoint.RowNo+j-1][pivotPoint.ColumnNo+i-1]))
							{
								_MATCHES.Add(GridObjects[pivotPoint.RowNo+j-1][pivotPoint.ColumnNo+i-1]);
							}
						}
						catch(System.Exception)
						{
							SendLog.Log("BoundryVal Encountered");
						}
					}
				}
					
				// The per-candy entries are dropped and rebuilt per column.
				_gridData.Clear();
				for(int i = 0 ; i < 3 ; i ++)
				{
					EmptyGridData Data = new EmptyGridData();
					bool _hasLowestRowID = false;
					int _voids = 0;
					int _lowestRowID = -1;
					for(int j = 0 ; j < 3 ; j ++)
					{
						try
						{
							// The index is what throws off the board. The bool conversion itself
							// does not throw.
							bool ok = (bool)GridObjects[pivotPoint.RowNo-1+j][pivotPoint.ColumnNo-1+i];
							_voids++;
							
							if(!_hasLowestRowID)
							{
								_lowestRowID = pivotPoint.RowNo-1+j;
								_hasLowestRowID = true;
							}
						}
						catch(System.Exception)             
						{
							SendLog.Log("BoundryEncountered");
						}
					}
					// A column with no in-board cells adds no entry.
					if(_voids != 0)
					{
						Data.ColumnID = pivotPoint.ColumnNo-1+i;
						Data.EmptyRowLength = _voids;
						Data.LowestRowID = _lowestRowID;
						_gridData.Add(Data);
					}
				}
			}
			else 
			{
				// Same 5x5 rebuild as in the try block.
				RC_Struct pivotPoint = new RC_Struct();
				foreach(GameObject match in _MATCHES)
				{
					if(match.GetComponent<UISprite>().atlas == ImageAtlasUpgraded)
					{
						string[] nameParts = match.name.Split(new string[]{"-"},  StringSplitOptions.None);
						pivotPoint.RowNo = int.Parse(nameParts[0]);
						pivotPoint.ColumnNo = int.Parse(nameParts[1]);
						break;
					}
				}
				_MATCHES.Clear();
				mEmptyGridData.Clear();
				for(int i = 0 ; i < 5 ; i ++)
				{
					for(int j = 0 ; j < 5 ; j ++)
					{
						try
						{
							if(!_MATCHES.Contains(GridObjects[pivotPoint.RowNo+j-2][pivotPoint.ColumnNo+i-2]))
							{
								_MATCHES.Add(GridObjects[pivotPoint.RowNo+j-2][pivotPoint.ColumnNo+i-2]);
							}
						}
						catch(System.Exception)
						{
							SendLog.Log("BoundryVal Encountered");
						}
					}
				}
				
				for(int i = 0 ; i < 5 ; i ++)
				{
					EmptyGridData Data = new EmptyGridData();
					if(pivotPoint.ColumnNo+i-2 >= 0 && pivotPoint.ColumnNo+i-2 < 8)
					{
						Data.ColumnID = pivotPoint.ColumnNo+i-2;
						int _voids = 0;
						bool _hasLowestRowID = false;
						int _lowestRowID = -1;
						for(int j = 0 ; j < 5 ; j ++)
						{
							if(pivotPoint.RowNo+j-2 >= 0 && pivotPoint.RowNo+j-2 < 8)
							{
								_voids++;
								if(!_hasLowestRowID)
								{
									_lowestRowID = pivotPoint.RowNo+j-2;
									_hasLowestRowID = true;
								}
							}
						}
						Data.EmptyRowLength = _voids;
						Data.LowestRowID = _lowestRowID;
						mEmptyGridData.Add(Data);
					}
				}
			}
		}
		
		return _MATCHES;
	}
	
	/// <summary>
	/// Vertical-run striped blast: a 3x3 square around the striped candy, or 5x5 when upgraded.
	/// Side columns become new entries of the cells that no other run took, and the run's own
	/// column is lengthened through Data so it is not added twice.
	/// </summary>
	List<GameObject> UpdateMatchedCandies (List<GameObject> _MATCHES, ref EmptyGridData Data, ref List<EmptyGridData> _gridData)
	{
		// The pivot is the first striped candy in the list, parsed from its name.
		RC_Struct pivotPoint = new RC_Struct();
		for(int i = 0 ; i < _MATCHES.Count ; i++)
		{
			if(_MATCHES[i].GetComponent<UISprite>().atlas == ImageAtlasUpgraded)
			{
				string[] nameParts = _MATCHES[i].name.Split(new string[]{"-"},  StringSplitOptions.None);
				int row1 = int.Parse(nameParts[0]);
				int col1 = int.Parse(nameParts[1]);
				pivotPoint = new RC_Struct(row1,col1);
				break;
			}
		}
		if(!HasUpgradedBlasts)
		{
			// Per-column counters of the newly taken cells, and the topmost row of each, filled as
			// the 3x3 square is taken.
			int[] _voids = new int[8];
			int[] _lowestRowID = new int[8];
			for(int i = 0 ; i < 3 ; i ++)
			{
				for(int j = 0 ; j < 3 ; j ++)
				{
					try
					{
						if(!_MATCHES.Contains(GridObjects[pivotPoint.RowNo+j-1][pivotPoint.ColumnNo+i-1]))
						{
							_MATCHES.Add(GridObjects[pivotPoint.RowNo+j-1][pivotPoint.ColumnNo+i-1]);
							// The post-increment is 0 only for the first new cell of a column.
							// Rows run top down, so that cell is the topmost.
							if(_voids[pivotPoint.ColumnNo+i-1]++ == 0)
								_lowestRowID[pivotPoint.ColumnNo+i-1] = pivotPoint.RowNo+j-1;
						}
					}
					catch(System.Exception)
					{
						SendLog.Log("BoundryVal Encountered");
					}
				}
			}
			// Interior striped candy: side columns get entries built from the counters, and the
			// run's own column grows by one row.
			if(pivotPoint.ColumnNo > 0 && pivotPoint.ColumnNo < 7 && pivotPoint.RowNo > 0 && pivotPoint.RowNo < 7)
			{
				
				for(int i = 0 ; i < 3 ; i ++)
				{
					// Example: a run in column 2, rows 3..5, with the striped candy at 3-2.
					// Columns 1 and 3 get rows 2..4, and Data becomes LowestRowID 2 and length 4.
					if(Data.ColumnID+i-1 != pivotPoint.ColumnNo)
					{
						EmptyGridData newData = new EmptyGridData();
						newData.ColumnID = Data.ColumnID+i-1;
						newData.EmptyRowLength = _voids[newData.ColumnID];
						newData.LowestRowID = _lowestRowID[newData.ColumnID];
						mEmptyGridData.Add(newData);
					}
					else if(pivotPoint.RowNo == Data.LowestRowID)
					{
						// Striped candy at the top of the run: the square reaches one row above,
						// so the span starts one row higher.
						Data.LowestRowID-=1 ;
						Data.EmptyRowLength +=1 ;
					}
					else if(pivotPoint.RowNo == Data.LowestRowID+(Data.EmptyRowLength-1))
					{
						// Striped candy at the bottom: the span grows one row down.
						Data.EmptyRowLength +=1 ;
					}
				}
			}
			else if(pivotPoint.ColumnNo == 0 && pivotPoint.RowNo > 0 && pivotPoint.RowNo < 7)
			{
				// Left edge: only columns 0 and 1 exist in the square.
				for(int i = 0 ; i < 2 ; i ++)
				{
					if(Data.ColumnID+i != pivotPoint.ColumnNo)
					{
						EmptyGridData newData = new EmptyGridData();
						newData.ColumnID = Data.ColumnID+i;
						newData.EmptyRowLength = _voids[newData.ColumnID];
						newData.LowestRowID = _lowestRowID[newData.ColumnID];
						mEmptyGridData.Add(newData);
					}
					else if(pivotPoint.RowNo == Data.LowestRowID)
					{
						Data.LowestRowID-=1 ;
						Data.EmptyRowLength +=1 ;
					}
					else if(pivotPoint.RowNo == Data.LowestRowID+(Data.EmptyRowLength-1))
					{
						Data.EmptyRowLength +=1 ;
					}
				}
			}
			else if(pivotPoint.ColumnNo == 7 && pivotPoint.RowNo > 0 && pivotPoint.RowNo < 7)
			{
				for(int i = 0 ; i < 2 ; i ++)
				{
					if(Data.ColumnID+i-1 != pivotPoint.ColumnNo)
					{
						EmptyGridData newData = new EmptyGridData();
						newData.ColumnID = Data.ColumnID+i-1;
						newData.EmptyRowLength = _voids[newData.ColumnID];
						newData.LowestRowID = _lowestRowID[newData.ColumnID];
						mEmptyGridData.Add(newData);
					}
					else if(pivotPoint.RowNo == Data.LowestRowID)
					{
						Data.LowestRowID-=1 ;
						Data.EmptyRowLength +=1 ;
					}
					else if(pivotPoint.RowNo == Data.LowestRowID+(Data.EmptyRowLength-1))
					{
						Data.EmptyRowLength +=1 ;
					}
				}
			}
			else if(pivotPoint.RowNo == 0 && pivotPoint.ColumnNo > 0 && pivotPoint.ColumnNo < 7)
			{
				// Rows 0 and 7 add only the side columns; the run's own entry keeps its span.
				for(int i = 0 ; i < 3 ; i ++)
				{
					if(Data.ColumnID+i-1 != pivotPoint.ColumnNo)
					{
						EmptyGridData newData = new EmptyGridData();
						newData.ColumnID = Data.ColumnID+i-1;
						newData.EmptyRowLength = _voids[newData.ColumnID];
						newData.LowestRowID = _lowestRowID[newData.ColumnID];
						mEmptyGridData.Add(newData);
					}
				}
			}
			else if(pivotPoint.RowNo == 7 && pivotPoint.ColumnNo > 0 && pivotPoint.ColumnNo < 7)
			{
				for(int i = 0 ; i < 3 ; i ++)
				{
					if(Data.ColumnID+i-1 != pivotPoint.ColumnNo)
					{
						EmptyGridData newData = new EmptyGridData();
						newData.ColumnID = Data.ColumnID+i-1;
						newData.EmptyRowLength = _voids[newData.ColumnID];
						newData.LowestRowID = _lowestRowID[newData.ColumnID];
						mEmptyGridData.Add(newData);
					}
				}
			}
			else if(pivotPoint.RowNo == 0 && pivotPoint.ColumnNo == 0)
			{
				for(int i = 0 ; i < 2 ; i ++)
				{
					if(Data.ColumnID+i != pivotPoint.ColumnNo)
					{
						EmptyGridData newData = new EmptyGridData();
						newData.ColumnID = Data.ColumnID+i;
						newData.EmptyRowLength = _voids[newData.ColumnID];
						newData.LowestRowID = _lowestRowID[newData.ColumnID];
						mEmptyGridData.Add(newData);
					}
				}
			}
			else if(pivotPoint.RowNo == 7 && pivotPoint.ColumnNo == 0)
			{
				for(int i = 0 ; i < 2 ; i ++)
				{
					if(Data.ColumnID+i != pivotPoint.ColumnNo)
					{
						EmptyGridData newData = new EmptyGridData();
						newData.ColumnID = Data.ColumnID+i;
						newData.EmptyRowLength = _voids[newData.ColumnID];
						newData.LowestRowID = _lowestRowID[newData.ColumnID];
						mEmptyGridData.Add(newData);
					}
				}
			}
			else if(pivotPoint.RowNo == 0 && pivotPoint.ColumnNo == 7)
			{
				for(int i = 0 ; i < 2 ; i ++)
				{
					if(Data.ColumnID+i-1 != pivotPoint.ColumnNo)
					{
						EmptyGridData newData = new EmptyGridData();
						newData.ColumnID = Data.ColumnID+i-1;
						newData.EmptyRowLength = _voids[newData.ColumnID];
						newData.LowestRowID = _lowestRowID[newData.ColumnID];
						mEmptyGridData.Add(newData);
					}
				}
			}
			else if(pivotPoint.RowNo == 7 && pivotPoint.ColumnNo == 7)
			{
				for(int i = 0 ; i < 2 ; i ++)
				{
					if(Data.ColumnID+i-1 != pivotPoint.ColumnNo)
					{
						EmptyGridData newData = new EmptyGridData();
						newData.ColumnID = Data.ColumnID+i-1;
						newData.EmptyRowLength = _voids[newData.ColumnID];
						newData.LowestRowID = _lowestRowID[newData.ColumnID];
						mEmptyGridData.Add(newData);
					}
				}
			}
		}
		else
		{
			// Upgraded: a 5x5 square around the striped candy replaces the run's candies and any
			// earlier voids.
			_MATCHES.Clear();
			mEmptyGridData.Clear();
			for(int i = 0 ; i < 5 ; i ++)
			{
				for(int j = 0 ; j < 5 ; j ++)
				{
					try
					{
						if(!_MATCHES.Contains(GridObjects[pivotPoint.RowNo+j-2][pivotPoint.ColumnNo+i-2]))
						{
							_MATCHES.Add(GridObjects[pivotPoint.RowNo+j-2][pivotPoint.ColumnNo+i-2]);
						}
					}
					catch(System.Exception)
					{
						SendLog.Log("BoundryVal Encountered");
					}
				}
			}
			
			// Side columns pivot±1 and pivot±2 get in-board spans. i == 2, the pivot column, is
			// left to the branches below, which change Data instead.
			for(int i = 0 ; i < 5 ; i ++)
			{
				EmptyGridData newData = new EmptyGridData();
				if(pivotPoint.ColumnNo+i-2 >= 0 && i != 2 && pivotPoint.ColumnNo+i-2 < 8)
				{
					newData.ColumnID = pivotPoint.ColumnNo+i-2;
					int _voids = 0;
					bool _hasLowestRowID = false;
					int _lowestRowID = -1;
					for(int j = 0 ; j < 5 ; j ++)
					{
						if(pivotPoint.RowNo+j-2 >= 0 && pivotPoint.RowNo+j-2 < 8)
						{
							_voids++;
							if(!_hasLowestRowID)
							{
								_lowestRowID = pivotPoint.RowNo+j-2;
								_hasLowestRowID = true;
							}
						}
					}
					newData.EmptyRowLength = _voids;
					newData.LowestRowID = _lowestRowID;
					
						mEmptyGridData.Add(newData);
				}
				else if(pivotPoint.RowNo == Data.LowestRowID)
				{
					// Striped candy at the top of the run: the span starts at the first in-board
					// row of the two above it and grows by one for each of those rows. For
					// example, pivot row 3 with span 3..5 gives 1..5.
					bool _hasLowestrow = false;
					for(int j = 0 ; j < 2 ; j ++)
					{
						if(pivotPoint.RowNo-2+j >= 0)
						{
							if(!_hasLowestrow)
							{
								Data.LowestRowID = pivotPoint.RowNo-2+j;
								
								_hasLowestrow = true;
							}
							Data.EmptyRowLength +=1 ;
						}
					}
				}
				else if(pivotPoint.RowNo == Data.LowestRowID+(Data.EmptyRowLength-1))
				{
					// Striped candy at the bottom: grows by one for each in-board row of the two
					// below it.
					for(int j = 0 ; j < 2 ; j ++)
					{
						if(pivotPoint.RowNo+j+1 < 8)
						{
							Data.EmptyRowLength +=1 ;
						}
					}
				}
				else 
				{
					// Striped candy inside the run: the top moves to the first in-board row two
					// above the candy when that row is higher. The length grows by one for each
					// row below the candy that lies past the saved span, counted only while the
					// paired row above is on the board.
					bool _hasLowestrow = false;
					
					int savedLowestRow = Data.LowestRowID;
					int savedEmptyRow = Data.EmptyRowLength;
					
					for(int j = 0 ; j < 2 ; j ++)
					{
						if(pivotPoint.RowNo-2+j >= 0)
						{
							if(!_hasLowestrow)
							{
								if(pivotPoint.RowNo-2+j < Data.LowestRowID)
								{
									Data.LowestRowID = pivotPoint.RowNo-2+j;
									
									_hasLowestrow = true;
								}
							}
							if(pivotPoint.RowNo+1+j < 8)
							{
								if((pivotPoint.RowNo+1+j) > (savedLowestRow+savedEmptyRow))
								{
									Data.EmptyRowLength +=1 ;
								}
							}
						}
					}
				}
			}
		}
		
		// The caller keeps using the returned list; Data has been changed through ref.
		return _MATCHES;
	}
	
#region SPECIAL BOOSTS
	
	/// <summary>
	/// One-time boost: sets off every special candy on the board, one by one.
	/// </summary>
	public void OnSpecialBlastPressed ()
	{
		// HasSpecialBlast keeps the boost from running twice. The stock count drops even when no
		// special exists.
		if(!HasSpecialBlast)
		{
			HasSpecialBlast = true;
			GameData.BOOST_BIGGER_BLAST_COUNT--;
			List<GameObject> specialCandies = new List<GameObject>();
			// Collected top row first, left to right.
			for(int i = 0 ; i < 8 ; i ++)
			{
				for(int j = 0 ; j < 8 ; j++)
				{
					if(GridObjects[i][j].GetComponent<UISprite>().atlas != ImageAtlas)
					{
						specialCandies.Add(GridObjects[i][j]) ;
					}
				}
			}
			
			if(specialCandies.Count != 0)
			{
				// Candies are set off 0.9 s apart by the coroutine.
				StartCoroutine(ProcessSpecialBoost(specialCandies));
			}
		}
		
	}
	
	/// <summary>
	/// Same as OnSpecialBlastPressed, but with no one-time flag and no boost count.
	/// </summary>
	public void OnupdatePressed ()
	{	
		List<GameObject> specialCandies = new List<GameObject>();
		for(int i = 0 ; i < 8 ; i ++)
		{
			for(int j = 0 ; j < 8 ; j++)
			{
				if(GridObjects[i][j].GetComponent<UISprite>().atlas != ImageAtlas)
				{
					specialCandies.Add(GridObjects[i][j]) ;
				}
			}
		}
		
		if(specialCandies.Count != 0)
		{
			StartCoroutine(ProcessSpecialBoost(specialCandies));
		}
	}	
	
	IEnumerator ProcessSpecialBoost (List<GameObject> mCandies)
	{
		for(int i = 0 ; i < mCandies.Count ; i ++)
		{
			// A special candy that an earlier blast took is gone: there is nothing left to set off.
			if(mCandies[i] == null)
				continue;
			ProcessSpecialCandy(mCandies[i]);
			// The 0.9 s gap lets the previous blast's refill settle before the next candy goes
			// off.
			yield return new WaitForSeconds(0.9f);
		}
	}
#endregion
	
	/// <summary>
	/// Debug overlay: shows the current animation type and a button that fires the special-blast
	/// boost.
	/// </summary>
	void OnGUI1()
	{
		GUI.skin.label.fontSize = 20;
		GUI.Label(new Rect(0,0,100,100), CurrentAnimationType.ToString());
		if (GUI.Button (new Rect (0,0,100,100), "update")) 
		{
			OnSpecialBlastPressed();
		}
	}
	
	/// <summary>
	/// Sets the whole-board flag and scans, so every candy is cleared and replaced.
	/// </summary>
	private void RefreshGrid ()
	{
		_fiveVFiveCombo = true;
		SCAN_GRID();
	}

	/// <summary>
	/// Turns on alpha clipping for the board panel. clipSoftness is set twice, and the second value
	/// is the one that stays.
	/// </summary>
	void EnableAlphaPanel ()
	{
		UIPanel panel = BoardPanel.GetComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.AlphaClip;
		panel.clipSoftness = new Vector2(0.00f, -40.48f);
		panel.clipSoftness = new Vector2(588.40f, 578.6f);
	}
	
	/// <summary>
	/// Turns clipping off.
	/// </summary>
	void DisableAlphaPanel ()
	{
		UIPanel panel = BoardPanel.GetComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.None;
	}
	
	
#region Transition
	
	public void OnExtendedTimer ()
	{
		
	}
	
	/// <summary>
	/// Bigger-blast boost on the candy named by name: clears the 3x3 square around it, adds one
	/// contiguous entry per covered column with the same edge rules as ProcessUpgradedBlast,
	/// scores, and refills.
	/// </summary>
	public void OnBiggerBlast (string name)
	{
		string[] id = name.Split(new string[]{"-"},  StringSplitOptions.None);
		int row = int.Parse(id[0]);
		int col = int.Parse(id[1]);
		List<GameObject> matches = new List<GameObject>();
		// Cells past the edge throw and are skipped.
		for(int i = 0 ; i < 3 ; i++)
		{
			for(int j = 0 ; j < 3 ; j++)
			{
				try
				{
					if(!matches.Contains(GridObjects[row-1+i][col-1+j]))
					{
						matches.Add(GridObjects[row-1+i][col-1+j]);
					}
				}
				catch(Exception)
				{
					
				}
			}
		}
		// Interior: three columns of three rows. The branches below cover the four corners, the
		// four edges and the interior, each clipped to the board.
		if(row > 0 && row < 7 && col > 0 && col < 7)
		{
			for(int i = 0 ; i < 3 ; i++)
			{
				EmptyGridData data = new EmptyGridData();
				data.ColumnID = col-1+i;
				data.EmptyRowLength = 3;
				data.LowestRowID = row-1;
				mEmptyGridData.Add(data) ;
			}
		}
		else if(row == 0 && col == 0)
		{
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData data = new EmptyGridData();
				data.ColumnID = col+i;
				data.EmptyRowLength = 2;
				data.LowestRowID = row;
				mEmptyGridData.Add(data) ;
			}
		}
		else if(row == 7 && col == 7)
		{
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData data = new EmptyGridData();
				data.ColumnID = col-1+i;
				data.EmptyRowLength = 2;
				data.LowestRowID = row-1;
				mEmptyGridData.Add(data) ;
			}
		}
		else if(row == 0 && col > 0 && col < 7)
		{
			for(int i = 0 ; i <3 ; i++)
			{
				EmptyGridData data = new EmptyGridData();
				data.ColumnID = col-1+i;
				data.EmptyRowLength = 2;
				data.LowestRowID = row;
				mEmptyGridData.Add(data) ;
			}
		}
		else if(row == 7 && col > 0 && col < 7)
		{
			for(int i = 0 ; i <3 ; i++)
			{
				EmptyGridData data = new EmptyGridData();
				data.ColumnID = col-1+i;
				data.EmptyRowLength = 2;
				data.LowestRowID = row-1;
				mEmptyGridData.Add(data) ;
			}
		}
		else if(row > 0 && row < 7 && col == 0)
		{
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData data = new EmptyGridData();
				data.ColumnID = col+i;
				data.EmptyRowLength = 3;
				data.LowestRowID = row-1;
				mEmptyGridData.Add(data) ;
			}
		}
		else if(row > 0 && row < 7 && col == 7)
		{
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData data = new EmptyGridData();
				data.ColumnID = col-1+i;
				data.EmptyRowLength = 3;
				data.LowestRowID = row-1;
				mEmptyGridData.Add(data) ;
			}
		}
		else if(col == 0 && row == 7)
		{
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData data = new EmptyGridData();
				data.ColumnID = col+i;
				data.EmptyRowLength = 2;
				data.LowestRowID = row-1;
				mEmptyGridData.Add(data) ;
			}
		}
		else if(row == 0 && col == 7)
		{
			for(int i = 0 ; i < 2 ; i++)
			{
				EmptyGridData data = new EmptyGridData();
				data.ColumnID = col-1+i;
				data.EmptyRowLength = 2;
				data.LowestRowID = row;
				mEmptyGridData.Add(data) ;
			}
		}
		
		foreach(GameObject mg in matches)
		{
			// Destroy takes effect at the end of the frame, so the transform is still readable for
			// the burst on the next line.
			Destroy(mg);
			ShowBurstEffect(mg.transform.localPosition, "Burst");
		}
		
		// The boost is consumed. NORMAL makes the refill use the spans just built.
		HasBiggerBlastCandy = false;
		CurrentAnimationType = AnimationType.NORMAL;
		
		// One blast score per cleared candy, with coins recomputed from the total.
		GameData.GAME_SCORE += matches.Count*GameSettings.ONE_CANDY_BLAST_SCORE;
		
		GameData.GAME_COINS = Mathf.FloorToInt(GameData.GAME_SCORE*GameData.CURR_MULTIPLIER * PowerupFactor);
		uiRefrence.UpdateLabels();
		
		UpdateGrid();
	}
	
	/// <summary>
	/// Makes the next scan count as the first after a move.
	/// </summary>
	public void ResetScanCount ()
	{
		_scanCount = 0;
	}
	
	
	/// <summary>
	/// Shows the board after the camera move. It loads level data, aims the panel tween from the
	/// camera's x to the camera position, starts the UI game, and makes OnRefresh the camera
	/// tween's only finish callback.
	/// </summary>
	public void OnCameraTransitionFinished ()
	{
		SendLog.Log("Transitionign");
		BoardPanel.SetActive(true);
		UpdateLevelData();
		BoardPanel.transform.localPosition = new Vector3(GamePlayCamera.transform.localPosition.x,
			BoardPanel.transform.localPosition.y,BoardPanel.transform.localPosition.z);
		BoardPanel.GetComponent<TweenPosition>().enabled = true;
		BoardPanel.GetComponent<TweenPosition>().from = BoardPanel.transform.localPosition;
		BoardPanel.GetComponent<TweenPosition>().to = GamePlayCamera.transform.localPosition;
		uiRefrence.OnTweenComplete();
		uiRefrence.StartGame();
		uiRefrence.OnTweenComplete();
		
		// Any earlier finish callbacks are cleared, so only OnRefresh runs when the camera tween
		// ends.
		GamePlayCamera.GetComponent<TweenPosition>().onFinished.Clear();
		GamePlayCamera.GetComponent<TweenPosition>().AddOnFinished(new EventDelegate(OnRefresh));
		AudioEffects.PlayAudio(AudioEffects.CandyLand);
	}
	
	/// <summary>
	/// Rebuilds the board by clearing the grid lists and calling Start again, then snaps every
	/// candy to its cell before the panel slides in.
	/// </summary>
	public void OnRefresh ()
	{
		// The board must be active before Start rebuilds it.
		BoardPanel.SetActive(true);
		// Both lists are emptied so that Start fills them from scratch.
		GridPoints.Clear();
		GridObjects.Clear();
		Start();
		// Snaps every candy to its grid point with no tween, so the panel slides in with a settled
		// board.
		for(int i = 0 ; i < 8 ; i++)
		{
			for(int j = 0 ; j < 8 ; j++)
			{
				GridObjects[i][j].transform.localPosition = GridPoints[i][j];
				SendLog.Log("repositioning");
			}
		}
		
		
		BoardPanel.transform.localPosition = new Vector3(GamePlayCamera.transform.localPosition.x,
			BoardPanel.transform.localPosition.y,BoardPanel.transform.localPosition.z);
		// Asks the panel to resize. DontRequireReceiver avoids an error when no component handles
		// Resize.
		BoardPanel.SendMessage("Resize", SendMessageOptions.DontRequireReceiver);
		BoardPanel.GetComponent<TweenPosition>().ResetToBeginning();
		BoardPanel.GetComponent<TweenPosition>().enabled = true;
		BoardPanel.GetComponent<TweenPosition>().from = BoardPanel.transform.localPosition;
		BoardPanel.GetComponent<TweenPosition>().to = GamePlayCamera.transform.localPosition;
		// Marks play as running again, so Update does not finish the game.
		GameUI.IsGameInProgress=true;
		// Clears any hint left from before, through SendMessage on this object.
		SendMessage("DisableIllumination",SendMessageOptions.DontRequireReceiver);
		uiRefrence.OnTweenComplete();
		uiRefrence.StartGame();
	}
#endregion
}
