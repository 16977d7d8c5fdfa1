/*
 * Lays out a level-select map of cloud objects and moves the player's balloon between them. Awake
 * sorts the clouds by the number in each cloud's label, scatters each cloud's three parts at
 * random inside a set box, and centres that cloud's level balloon on them. It then unlocks the
 * clouds below GameData.LEVEL_CLEARED and places the player's balloon from the saved GameData
 * flags. OnEnable compares currentLevel with those flags to choose one of three paths: pan to the
 * newly unlocked cloud (UpdateLevel, then PlayCloudAnimation and its two chained coroutines), run
 * the first-level intro, or just re-enable the back button. OnLevelSelected opens the level popup,
 * and ClosePopup and PlayLevel give back the cloud colliders and camera control.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class CloudsUISettings : MonoBehaviour
{
		public float yDelta;
		public int NumberOfCloudsInRow = 4;
		public GameObject[] Clouds;
		public float InitY;
		public Camera mCamera;
		public MoveBallon refrence;
		public GameObject _refGameobject;
		public bool Refresh;
		public GameObject levelPopup;
		public UILabel targetValue;
		public UILabel targetTime;
		public AnimationCurve OpeningCurve;
		public AnimationCurve ClosingCurve;
		public GameObject _levelMapParent;
		public UILabel levelLabel;
		/// <summary>
		/// Box, in each cloud's local space, where the three cloud parts are scattered at random;
		/// PlayCloudAnimation also uses its x edges as fly-out targets.
		/// </summary>
		public Vector2 MinCloudLocalPos;
		public Vector2 MaxCloudLocalPos;
		public Vector3 TargetCloudScale;
		public Color CloudLockedStateColor;
		/// <summary>
		/// Player marker; it is reparented between this map and individual clouds so that it
		/// follows the cloud it sits on.
		/// </summary>
		public GameObject MyBalloon;
		private bool IsRightTurn = true;
		private int Direction = 1;
		private int LevelNo = 1;
		private int currIndex;
		private bool IsAutomaticPanning;
		/// <summary>
		/// One "Balloon" child per cloud, in the same order as the sorted Clouds array, filled by
		/// ArrangeClouds; ArrangeLevels and the animations index it with the cloud index.
		/// </summary>
		private List<GameObject> LevelBalloons = new List<GameObject> ();
		private bool FirstOccurance = true;
		private float _xMin, _xMax, _yMin, _yMax;
		/// <summary>
		/// "Balloon/Label" child of each cloud, in Clouds order; its world position, less half of
		/// BalloonLabelLocalPosition, is where the player's balloon is placed.
		/// </summary>
		private List<GameObject> _levelBalloonLabels = new List<GameObject> ();
		/// <summary>
		/// Index into Clouds of the cloud the player's balloon is at or heading to; OnEnable
		/// compares it with GameData.LEVEL_CLEARED to detect a newly cleared level.
		/// </summary>
		private int currentLevel;
		public Vector3 BalloonLabelLocalPosition;
		public AnimationCurve CloudOpeningCurve;
		public AnimationCurve CloudClosingCurve;
		/// <summary>
		/// Camera tween captured before StartFirstLevelMapAnimation destroys it; its to, from,
		/// curve, duration and onFinished are copied back once the first-level intro ends.
		/// </summary>
		private TweenPosition mTween;
		/// <summary>
		/// Makes only the layout run from Awake hide the map root; later calls from OnEnable leave
		/// it visible.
		/// </summary>
		private bool IsFirstLayout = true;

		void Awake ()
		{
				if (Clouds.Length == 0) {
						Clouds = GameObject.FindGameObjectsWithTag ("Clouds");                        
				}

				// Must run before ArrangeLevels, because ArrangeClouds fills LevelBalloons, which
				// ArrangeLevels indexes; the ref lets SortLevels reorder Clouds itself.
				ArrangeObjects (ref Clouds);
				ArrangeLevels (Clouds);
				// The CameraHandler bounds two levels up are kept here so UpdateCameraPosition can
				// clamp the camera to them.
				_xMin = transform.parent.parent.GetComponent<CameraHandler> ().XMin;
				_xMax = transform.parent.parent.GetComponent<CameraHandler> ().XMax;
				_yMin = transform.parent.parent.GetComponent<CameraHandler> ().YMin;
				_yMax = transform.parent.parent.GetComponent<CameraHandler> ().YMax;
				ReArrangeLevelMap ();
		}

		/// <summary>
		/// Rebuilds cloud lock states, then uses the saved flags to place the balloon and pick
		/// currentLevel; case one: a level was cleared and its unlock animation already played, so
		/// cloud LEVEL_CLEARED (the first locked one, e.g. index 3 when three levels are cleared)
		/// is lit, made current and holds the balloon.
		/// </summary>
		void ReArrangeLevelMap ()
		{
				ArrangeLevels (Clouds);
				if (GameData.LEVEL_CLEARED != 0 && GameData.ANIMATION_PLAYED == 1) {
						MyBalloon.transform.localPosition = Clouds [GameData.LEVEL_CLEARED].transform.parent.InverseTransformPoint (_levelBalloonLabels [GameData.LEVEL_CLEARED].transform.position) - BalloonLabelLocalPosition / 2;
						Clouds [GameData.LEVEL_CLEARED].transform.FindChild ("Cloud1").GetComponent<UISprite> ().color = new Color (1, 1, 1, 1);
						Clouds [GameData.LEVEL_CLEARED].transform.FindChild ("Cloud2").GetComponent<UISprite> ().color = new Color (1, 1, 1, 1);
						Clouds [GameData.LEVEL_CLEARED].transform.FindChild ("Cloud3").GetComponent<UISprite> ().color = new Color (1, 1, 1, 1);
						LevelBalloons [GameData.LEVEL_CLEARED].SetActive (true);
						Clouds [GameData.LEVEL_CLEARED].GetComponent<LevelMapSelectionAnimationHandler> ().IsCurrentCloud = true;
						Clouds [GameData.LEVEL_CLEARED].collider.enabled = true;
						currentLevel = GameData.LEVEL_CLEARED;
						MyBalloon.transform.parent = Clouds [currentLevel].transform;
						MyBalloon.transform.localPosition = LevelBalloons [currentLevel].transform.localPosition;
				} else if (GameData.LEVEL_CLEARED != 0 && GameData.ANIMATION_PLAYED == 0) {
						MyBalloon.transform.localPosition = Clouds [GameData.LEVEL_CLEARED - 1].transform.parent.InverseTransformPoint (_levelBalloonLabels [GameData.LEVEL_CLEARED - 1].transform.position) - BalloonLabelLocalPosition / 2;
						currentLevel = (GameData.LEVEL_CLEARED - 1);
				} else if (GameData.FirstAnimationPlayed == 1) {
						MyBalloon.transform.localPosition = Clouds [0].transform.parent.InverseTransformPoint (_levelBalloonLabels [0].transform.position) - BalloonLabelLocalPosition / 2;
						Clouds [0].transform.FindChild ("Cloud1").GetComponent<UISprite> ().color = new Color (1, 1, 1, 1);
						Clouds [0].transform.FindChild ("Cloud2").GetComponent<UISprite> ().color = new Color (1, 1, 1, 1);
						Clouds [0].transform.FindChild ("Cloud3").GetComponent<UISprite> ().color = new Color (1, 1, 1, 1);
						LevelBalloons [0].SetActive (true);
						Clouds [0].GetComponent<LevelMapSelectionAnimationHandler> ().IsCurrentCloud = true;
						Clouds [0].collider.enabled = true;
						currentLevel = 1;
				} else {
						currentLevel = 1;
						Clouds [0].GetComponent<LevelMapSelectionAnimationHandler> ().IsCurrentCloud = true;
						MyBalloon.transform.parent = transform;
						MyBalloon.transform.localPosition = new Vector3 (-175.4f, 261.2884f, 0);
				}
				if (IsFirstLayout) {
						transform.parent.parent.gameObject.SetActive (false);
				}
				IsFirstLayout = false;
		}

		/// <summary>
		/// Reparents the balloon onto the current cloud so it moves with that cloud, only once both
		/// animation flags are set.
		/// </summary>
		public void StartMyBalloonAnimation ()
		{
				if (GameData.FirstAnimationPlayed == 1 && GameData.ANIMATION_PLAYED == 1) {
						MyBalloon.transform.parent = Clouds [currentLevel].transform;
				}
		}

		void OnEnable ()
		{
				Debug.Log ("level:" + currentLevel);

				// A refresh from the server means GameData changed, so the layout is rebuilt once
				// and the flag is cleared.
				if (GameData.CALL_FROM_SERVER) {
						ReArrangeLevelMap ();
						GameData.CALL_FROM_SERVER = false;
				}

				UpdateCameraPosition ();
				// A new level was cleared and not yet animated: currentLevel moves to the newly
				// unlocked cloud (e.g. 2 to 3), the camera's own input is switched off, and
				// UpdateLevel starts after 1.3 s.
				if ((currentLevel != GameData.LEVEL_CLEARED && GameData.LEVEL_CLEARED != 0 && GameData.ANIMATION_PLAYED == 0)) {
						MyBalloon.transform.parent = transform;
						IsAutomaticPanning = true;
						currentLevel = GameData.LEVEL_CLEARED;
						_levelMapParent.GetComponent<CameraHandler> ().enabled = false;
						Invoke ("StartLevelMapAnimation", 1.3f);
				} else if ((currentLevel != GameData.LEVEL_CLEARED && GameData.LEVEL_CLEARED == 0)) {
						MyBalloon.transform.parent = transform;
						currentLevel = GameData.LEVEL_CLEARED;
						if (GameData.FirstAnimationPlayed == 0) {
								IsAutomaticPanning = true;
								StartCoroutine (StartFirstLevelMapAnimation ());
								_levelMapParent.GetComponent<CameraHandler> ().enabled = false;
						} else {
								IsAutomaticPanning = false;
								GameObject.Find ("UI").GetComponent<GameUI> ().Invoke ("ActivateBackButton", 1f);
								_levelMapParent.GetComponent<CameraHandler> ().enabled = true;
						}
				} else {
						GameObject.Find ("UI").GetComponent<GameUI> ().Invoke ("ActivateBackButton", 1f);
				}
		}

		/// <summary>
		/// Invoke can only call a method by name, so this wrapper starts the UpdateLevel coroutine.
		/// </summary>
		void StartLevelMapAnimation ()
		{
				StartCoroutine (UpdateLevel ());
		}

		/// <summary>
		/// First-level intro: the balloon's map position is turned into camera-parent space as the
		/// pan target. The camera's existing tween is kept in mTween and destroyed, and waiting
		/// until the end of the frame lets the Destroy finish, so TweenPosition.Begin adds a new
		/// tween instead of reusing the old one. UpdateLevel is invoked after 4 s, the length of
		/// the pan.
		/// </summary>
		IEnumerator StartFirstLevelMapAnimation ()
		{
				yield return new WaitForSeconds (1.3f);
				Vector3 _mPos = transform.TransformPoint (MyBalloon.transform.localPosition);
				Vector3 _target = mCamera.transform.parent.InverseTransformPoint (_mPos);
				mTween = mCamera.GetComponent<TweenPosition> ();
				Destroy (mCamera.GetComponent<TweenPosition> ());
				yield return new WaitForEndOfFrame ();
				TweenPosition.Begin (mCamera.gameObject, 4, _target);
				GameData.FirstAnimationPlayed = 1;
				GameData.Instance.SaveData ();
				Invoke ("StartLevelMapAnimation", 4);
		}

		/// <summary>
		/// Flies the balloon to cloud currentLevel over 2 s. Meanwhile IsAutomaticPanning makes
		/// Update keep the camera on it, and the cloud colliders are off. Indices of 50 or more
		/// only give back control.
		/// </summary>
		IEnumerator UpdateLevel ()
		{
				Debug.Log ("Current level:" + currentLevel);
				if ((currentLevel) < 50) {
						// Target is the cloud's balloon label position expressed in the cloud
						// parent's space, less half of BalloonLabelLocalPosition.
						Vector3 mPos = Clouds [currentLevel].transform.parent.InverseTransformPoint (_levelBalloonLabels [currentLevel].transform.position) - BalloonLabelLocalPosition / 2;
						TweenPosition.Begin (MyBalloon, 2, mPos); 
						Clouds [currentLevel].collider.enabled = true;
						SetCloudsCollider (false);
						IsAutomaticPanning = true;
						Clouds [currentLevel].GetComponent<LevelMapSelectionAnimationHandler> ().ResetCloud ();
						_levelMapParent.GetComponent<CameraHandler> ().enabled = false;
						yield return new WaitForSeconds (2);
						UpdateCameraPosition ();
						// Turned on again because SetCloudsCollider(false) above switched off
						// every cloud, this one included.
						Clouds [currentLevel].collider.enabled = true;
						// Every cloud except the one named "level49" plays the parting-cloud
						// animation; that one just shows its balloon and gives control back.
						if (Clouds [currentLevel].name != "level49") {
								PlayCloudAnimation (Clouds [currentLevel].transform.FindChild ("Cloud1").gameObject, Clouds [currentLevel].transform.FindChild ("Cloud2").gameObject, Clouds [currentLevel].transform.FindChild ("Cloud3").gameObject);
						} else {
								LevelBalloons [currentLevel].SetActive (true);
								GameObject.Find ("UI").SendMessage ("ActivateBackButton", SendMessageOptions.DontRequireReceiver);
								IsAutomaticPanning = false;
								_levelMapParent.GetComponent<CameraHandler> ().enabled = true;
						}
				} else {
						IsAutomaticPanning = false;
						GameObject.Find ("UI").GetComponent<GameUI> ().Invoke ("ActivateBackButton", 1f);
						_levelMapParent.GetComponent<CameraHandler> ().enabled = true;
				}
		}
	
		/// <summary>
		/// Sends parts 1 and 2 toward the left edge and part 3 toward the right edge over 1 s,
		/// keeping their original positions for the return. Example: Min.x -100, Max.x 100 gives
		/// XDelta 200, leftOffset (-100-20)/5 = -24, rightOffset 24, so the targets are x -124 and
		/// 124. The Vector2 targets become Vector3 with z 0.
		/// </summary>
		void PlayCloudAnimation (GameObject _cl1, GameObject _cl2, GameObject _cl3)
		{
				Vector3 OriginalCloud1Pos = _cl1.transform.localPosition;
				Vector3 OriginalCloud2Pos = _cl2.transform.localPosition;
				Vector3 OriginalCloud3Pos = _cl3.transform.localPosition;

				float XDelta = MaxCloudLocalPos.x - MinCloudLocalPos.x;

				float leftOffset = (MinCloudLocalPos.x - XDelta / 10) / 5;
				float rightOffset = (MaxCloudLocalPos.x + XDelta / 10) / 5;
				TweenPosition.Begin (_cl1, 1, new Vector2 (MinCloudLocalPos.x, _cl1.transform.localPosition.y) + new Vector2 (leftOffset, 0));
				TweenPosition.Begin (_cl2, 1, new Vector2 (MinCloudLocalPos.x, _cl2.transform.localPosition.y) + new Vector2 (leftOffset, 0));
				TweenPosition.Begin (_cl3, 1, new Vector2 (MaxCloudLocalPos.x, _cl3.transform.localPosition.y) + new Vector2 (rightOffset, 0));
				StartCoroutine (PlayCloudColorAnimationReverse (_cl1, _cl2, _cl3, OriginalCloud1Pos, OriginalCloud2Pos, OriginalCloud3Pos));
		}

		/// <summary>
		/// Fades the three parts to transparent white over 1 s with CloudOpeningCurve, alongside
		/// the move, then chains the return animation.
		/// </summary>
		IEnumerator PlayCloudColorAnimationReverse (GameObject _cl1, GameObject _cl2, GameObject _cl3, Vector3 originalPos1, Vector3 originalPos2, Vector3 originalPos3)
		{
				yield return new WaitForSeconds (0);
				TweenColor.Begin (_cl1, 1, new Color (1, 1, 1, 0));
				TweenColor.Begin (_cl2, 1, new Color (1, 1, 1, 0));
				TweenColor.Begin (_cl3, 1, new Color (1, 1, 1, 0));
				_cl1.GetComponent<TweenColor> ().animationCurve = CloudOpeningCurve;
				_cl2.GetComponent<TweenColor> ().animationCurve = CloudOpeningCurve;
				_cl3.GetComponent<TweenColor> ().animationCurve = CloudOpeningCurve;
				StartCoroutine (PlayCloudAnimationReverse (_cl1, _cl2, _cl3, originalPos1, originalPos2, originalPos3));
		}

		/// <summary>
		/// Runs after the 1 s fly-out. The parts tween back and fade in from 0.1 to 1 with
		/// CloudClosingCurve. The level balloon is revealed, and the player's balloon is parented
		/// to the cloud.
		/// </summary>
		IEnumerator PlayCloudAnimationReverse (GameObject _cl1, GameObject _cl2, GameObject _cl3, Vector3 originalPos1, Vector3 originalPos2, Vector3 originalPos3)
		{
				yield return new WaitForSeconds (1);
#region
				SetCloudsCollider (true);
				TweenPosition.Begin (_cl1, 1, originalPos1);
				TweenPosition.Begin (_cl2, 1, originalPos2);
				TweenPosition.Begin (_cl3, 1, originalPos3);
				if (_cl1.transform.parent.name != "level49") {
						_cl1.GetComponent<UISprite> ().alpha = 0.1f;
						_cl2.GetComponent<UISprite> ().alpha = 0.1f;
						_cl3.GetComponent<UISprite> ().alpha = 0.1f;
				}
				TweenAlpha.Begin (_cl1, 1, 1);
				TweenAlpha.Begin (_cl2, 1, 1);
				TweenAlpha.Begin (_cl3, 1, 1);
				_cl1.GetComponent<TweenAlpha> ().animationCurve = CloudClosingCurve;
				_cl2.GetComponent<TweenAlpha> ().animationCurve = CloudClosingCurve;
				_cl3.GetComponent<TweenAlpha> ().animationCurve = CloudClosingCurve;
				LevelBalloons [currentLevel].SetActive (true);
				int offset = Clouds [currentLevel].GetComponent<LevelMapSelectionAnimationHandler> ().MotionOffset;
				int timeOffset = Clouds [currentLevel].GetComponent<LevelMapSelectionAnimationHandler> ().TimeOffset;
				MyBalloon.transform.parent = Clouds [currentLevel].transform;
				Clouds [currentLevel].GetComponent<LevelMapSelectionAnimationHandler> ().Invoke ("RestartAnimation", 1);
				// The zero-length tween sets alpha to 0 at once, so the next tween fades the level
				// balloon in over 0.5 s.
				TweenAlpha.Begin (LevelBalloons [currentLevel], 0, 0);
				TweenAlpha.Begin (LevelBalloons [currentLevel], 0.5f, 1);

				_levelMapParent.GetComponent<CameraHandler> ().enabled = true;
				GameObject.Find ("UI").SendMessage ("ActivateBackButton", SendMessageOptions.DontRequireReceiver);
				// Saved so that the next ReArrangeLevelMap takes the already-animated case.
				GameData.ANIMATION_PLAYED = 1;
				GameData.Instance.SaveData ();
				IsAutomaticPanning = false;
				// Only the first-level intro path gets here with no level cleared; it gives the
				// camera's new tween the settings saved in mTween and rewinds it.
				if (GameData.LEVEL_CLEARED == 0) {
						Debug.LogError ("Reassigned Tween");

						mCamera.GetComponent<TweenPosition> ().to = mTween.to;
						mCamera.GetComponent<TweenPosition> ().from = mTween.from;
						mCamera.GetComponent<TweenPosition> ().animationCurve = mTween.animationCurve;
						mCamera.GetComponent<TweenPosition> ().duration = mTween.duration;
						mCamera.GetComponent<TweenPosition> ().onFinished = mTween.onFinished;
						mCamera.GetComponent<TweenPosition> ().ResetToBeginning ();
						UpdateCameraPosition ();
				}
#endregion
		}

		public void OnAutomaticPanningFinished ()
		{
				IsAutomaticPanning = false;
		}

		/// <summary>
		/// Follows the balloon: its world position is turned into the camera parent's space and x
		/// and y are clamped to the CameraHandler bounds, with z kept. Before the intro has played,
		/// the camera sits at a fixed start point instead.
		/// </summary>
		void UpdateCameraPosition ()
		{
				if (GameData.LEVEL_CLEARED != 0) {
						Vector3 camPos = mCamera.transform.parent.InverseTransformPoint (MyBalloon.transform.position);
						camPos = new Vector3 (Mathf.Clamp (camPos.x, _xMin, _xMax), Mathf.Clamp (camPos.y, _yMin, _yMax), camPos.z);
						mCamera.transform.localPosition = camPos;
				}
				//Added to handle first level
				else if (GameData.FirstAnimationPlayed != 1) {
						mCamera.transform.localPosition = new Vector3 (-453.1711f, 2386f, 0);     
				} else {
						Vector3 camPos = mCamera.transform.parent.InverseTransformPoint (MyBalloon.transform.position);
						camPos = new Vector3 (Mathf.Clamp (camPos.x, _xMin, _xMax), Mathf.Clamp (camPos.y, _yMin, _yMax), camPos.z);
						mCamera.transform.localPosition = camPos;
				}
		}

		/// <summary>
		/// Clouds with index below LEVEL_CLEARED are unlocked: balloon shown, collider on, parts
		/// white. The rest get the locked colour, no collider and a hidden balloon. For example,
		/// LEVEL_CLEARED 2 unlocks clouds 0 and 1. The loop runs over mObjects but indexes Clouds
		/// and LevelBalloons, so all three must line up.
		/// </summary>
		public void ArrangeLevels (GameObject[] mObjects)
		{
				Debug.Log (GameData.LEVEL_CLEARED + "LEVEL_CLEARED  ");
				for (int j = 0; j < mObjects.Length; j++) {
						if (j < GameData.LEVEL_CLEARED) {
								LevelBalloons [j].SetActive (true);
								Clouds [j].collider.enabled = true;
								for (int z = 1; z < 4; z++) {
										Transform cloudPart = mObjects [j].transform.FindChild ("Cloud" + z);
										try {
												SendLog.LogWarning ("Setting Dark Color for " + Clouds [j].name);
												cloudPart.GetComponent<UISprite> ().color = new Color (1, 1, 1, 1);
										} catch (Exception) {
												SendLog.LogError ("Error Occured : " + cloudPart.transform.parent.name);
										}
								}
						} else {
								Clouds [j].collider.enabled = false;
								LevelBalloons [j].SetActive (false);
								for (int z = 1; z < 4; z++) {
										Transform cloudPart = mObjects [j].transform.FindChild ("Cloud" + z);
										try {
												SendLog.LogWarning ("Setting Dark Color for " + Clouds [j].name);
												cloudPart.GetComponent<UISprite> ().color = CloudLockedStateColor;
										} catch (Exception) {
												SendLog.LogError ("Error Occured : " + cloudPart.transform.parent.name);
										}
								}
						}
				}
		}

		void Update ()
		{
				// Setting Refresh, for example from the Inspector, reruns OnEnable once.
				if (Refresh) {
						OnEnable ();
						Refresh = false;
				}
				if (IsAutomaticPanning) {
						UpdateCameraPosition ();
				}
		}

		private void ArrangeObjects (ref GameObject[] mObjects)
		{
				SortLevels (ref mObjects);
				ArrangeClouds (mObjects);
		}

		/// <summary>
		/// For each cloud, collects its Balloon and Balloon/Label children in order, hides the
		/// balloon and applies TargetCloudScale. Each of Cloud1 to Cloud3 gets a random integer
		/// position in the Min/Max box (Random.Range with ints excludes the max). The balloon goes
		/// to the average, e.g. parts at x 10, 20 and 60 put it at x 30.
		/// </summary>
		void ArrangeClouds (GameObject[] mObjects)
		{
				for (int i = 0; i < mObjects.Length; i++) {
						GameObject _balloon = mObjects [i].transform.FindChild ("Balloon").gameObject;
						GameObject _balloonLabel = mObjects [i].transform.FindChild ("Balloon/Label").gameObject;
						LevelBalloons.Add (_balloon);
						_levelBalloonLabels.Add (_balloonLabel);
						_balloon.SetActive (false);
						Vector2 cloudPosSum = Vector2.zero;
						mObjects [i].transform.localScale = TargetCloudScale;
						for (int j = 1; j < 4; j++) {
								int _newXPos = UnityEngine.Random.Range ((int)MinCloudLocalPos.x, (int)MaxCloudLocalPos.x);
								int _newYPos = UnityEngine.Random.Range ((int)MinCloudLocalPos.y, (int)MaxCloudLocalPos.y);
								cloudPosSum.x += _newXPos;
								cloudPosSum.y += _newYPos;
								Transform cloudPart = mObjects [i].transform.FindChild ("Cloud" + j);
								try {
										cloudPart.transform.localPosition = new Vector3 (_newXPos, _newYPos, cloudPart.transform.localPosition.z);
										cloudPart.GetComponent<UISprite> ().alpha = 1;
								} catch (Exception) {
								}
						}
						_balloon.transform.localPosition = new Vector3 (cloudPosSum.x / 3f, cloudPosSum.y / 3f, _balloon.transform.localPosition.z);
				}
		}

		void SortWithY (ref GameObject[] mObjects)
		{
				for (int i = 0; i < mObjects.Length; i++) {
						for (int j = 0; j < mObjects.Length; j++) {
								if (mObjects [i].transform.localPosition.y < mObjects [j].transform.localPosition.y) {
										SwapObjects (ref mObjects [i], ref mObjects [j]);
								}
						}
				}
		}

		/// <summary>
		/// All-pairs scan that swaps whenever element i's label number is below element j's, which
		/// leaves the array in ascending label order. The label is the first UILabel under the
		/// first UITexture child; a label that fails to parse leaves that pair unswapped.
		/// </summary>
		void SortLevels (ref GameObject[] mObjects)
		{
				for (int i = 0; i < mObjects.Length; i++) {
						for (int j = 0; j < mObjects.Length; j++) {
								try {
										if (float.Parse (mObjects [i].GetComponentInChildren<UITexture> ().GetComponentInChildren<UILabel> ().text) < float.Parse (mObjects [j].GetComponentInChildren<UITexture> ().GetComponentInChildren<UILabel> ().text)) {
												SwapObjects (ref mObjects [i], ref mObjects [j]);
										}
								} catch (Exception) {
								}
						}
				}
		}

		void SwapObjects (ref GameObject Object1, ref GameObject Object2)
		{
				GameObject obj = Object1;
				Object1 = Object2;
				Object2 = obj;
		}

		void ArrangeWithY (GameObject[] mObjects)
		{
				for (int j = 0; j < mObjects.Length; j++) {
						float _objPos = InitY + j * yDelta;
						mObjects [j].transform.localPosition = new Vector3 (mObjects [j].transform.localPosition.x, _objPos, mObjects [j].transform.localPosition.z);
						if (mObjects [j]) {
								mObjects [j].name = mObjects [j].GetComponentInChildren<UILabel> ().text;
						}
				}
		}

		void ArrangeWithX (GameObject[] mObjects)
		{
				Vector3 manchorLeft = mCamera.ViewportToWorldPoint (new Vector3 (0f, 0f, 0f));
				Vector3 mAnchorRight = mCamera.ViewportToWorldPoint (new Vector3 (1f, 0f, 0f));
				manchorLeft = gameObject.transform.InverseTransformPoint (manchorLeft);  
				mAnchorRight = gameObject.transform.InverseTransformPoint (mAnchorRight);
				float GeneralDistance = Mathf.Abs (_refGameobject.transform.FindChild ("LeftAnchor").localPosition.x);
				GeneralDistance = GeneralDistance * 3;
				float _newXPosLeft = manchorLeft.x - GeneralDistance;
				float _newXPosRight = mAnchorRight.x + GeneralDistance;

				float _delta = (Mathf.Abs (_newXPosLeft - _newXPosRight) / NumberOfCloudsInRow);

				int _count = 2;
				for (int i = 0; i < mObjects.Length; i++) {
						float rowStartX = (IsRightTurn) ? _newXPosLeft : _newXPosRight;
						mObjects [i].transform.localPosition = new Vector3 (rowStartX + (Direction * _count * _delta), mObjects [i].transform.localPosition.y, mObjects [i].transform.localPosition.z);

						_count++;

						if (_count > (NumberOfCloudsInRow - 1)) {
								IsRightTurn = !IsRightTurn;
								Direction = -Direction;
								_count = (Direction == -1) ? 2 : 0;
						}
				}
		}

		/// <summary>
		/// Ignored while the popup is showing or the camera is auto-panning. The level number is
		/// read from the sender's label (TryParse leaves 0 on failure). At zoom 1 the popup opens
		/// after 0.3 s; otherwise ancestors are asked to zoom out and the popup waits for it.
		/// </summary>
		void OnLevelSelected (GameObject sender)
		{
				if (!levelPopup.activeInHierarchy && !IsAutomaticPanning) {                    
						int.TryParse (sender.GetComponentInChildren<UILabel> ().text, out LevelNo);
						if (mCamera.orthographicSize == 1f) {
								Invoke ("OpenPopup", 0.3f);
						} else {
								SendMessageUpwards ("OnPinchZoomingOut", SendMessageOptions.DontRequireReceiver);
								StartCoroutine (openPopupExpicitly ());
						}
				}
		}

		IEnumerator openPopupExpicitly ()
		{
				// Polls every frame until the zoom-out has nearly reached 1.
				while (mCamera.orthographicSize < 0.98f) {
						yield return null;
				}
				OpenPopup ();
		}

		#region
		/// <summary>
		/// Starts the chosen level: closes the popup, stops all HOTween tweens, moves the wave
		/// off-screen, and removes the home instance and the camera's SpringPanel.
		/// </summary>
		void PlayLevel ()
		{
				ClosePopup ();
				GameUI gameUI = GameObject.Find ("UI").GetComponent<GameUI> ();
				Holoville.HOTween.HOTween.Kill ();
				gameUI.levelWave.transform.localPosition = new Vector3 (gameUI.levelWave.transform.localPosition.x, -1000.0f, gameUI.levelWave.transform.localPosition.z);
				Destroy (gameUI.homeInst);
				_levelMapParent.GetComponent<CameraHandler> ().enabled = true;
				Destroy (mCamera.GetComponent<SpringPanel> ());
				// Replaced rather than appended, so only the map panel's deactivation runs when
				// the 0.3 s close tween ends; DeactivatePopup clears it again at 1 s.
				levelPopup.GetComponent<TweenScale> ().onFinished.Clear ();
				levelPopup.GetComponent<TweenScale> ().onFinished.Add (new EventDelegate (new EventDelegate.Callback (gameUI.DeactivateLevelMapPanel)));
				GameObject.Find ("UI").SendMessage ("DeActivateBackButton", SendMessageOptions.DontRequireReceiver);
				SetCloudsCollider (true);
				FlurryAgent.Instance.logEvent ("Level" + GameData.CurrentPlayingLevel + "_play");
		}

		/// <summary>
		/// Loads the data for LevelNo, centres the popup on the camera's x and y, and fills in the
		/// target and the time or move limit. It then scales the popup up from zero in 0.3 s and
		/// locks camera input and the cloud colliders while the popup is open.
		/// </summary>
		void OpenPopup ()
		{
				GameData.CurrentPlayingLevel = LevelNo;
				CurrentLevelData levelData = LevelParsing.LevelParser (GameData.CurrentPlayingLevel);
				GameUI gameUI = GameObject.Find ("UI").GetComponent<GameUI> ();
				levelPopup.transform.position = new Vector3 (mCamera.transform.position.x, mCamera.transform.position.y, levelPopup.transform.position.z);
				levelPopup.SetActive (true);
				gameUI.currentPanel = levelPopup;
				gameUI.CoinsSepratedByComma (levelData.target.ToString (), targetValue);
				Debug.Log ("current gametype:" + GameData.CurrentGameType);
				if (levelData.levelType == GameType.TYPE.TIMER_LEVEL)
						targetTime.text = "in " + levelData.time.ToString () + " Seconds!";
				else
						targetTime.text = "in " + levelData.moves.ToString () + " Moves!";
				GameData.Instance.SaveData ();
				levelPopup.transform.localScale = Vector3.zero;
				levelLabel.text = "LEVEL " + LevelNo.ToString ();
				TweenScale.Begin (levelPopup, 0.3f, new Vector3 (0.6927865f, 0.6927865f, 0.6927865f));
				levelPopup.GetComponent<TweenScale> ().animationCurve = OpeningCurve;
				_levelMapParent.GetComponent<CameraHandler> ().enabled = false;
				gameUI.SendMessage ("DeActivateBackButtonCollider", SendMessageOptions.DontRequireReceiver);
				SetCloudsCollider (false);      
		}

		/// <summary>
		/// True enables clouds 0 to currentLevel inclusive (currentLevel 3 gives four clouds);
		/// false disables all of them. Both do nothing once currentLevel reaches 50.
		/// </summary>
		private void SetCloudsCollider (bool Value)
		{
				Debug.Log ("in SetCloudsCollider :" + currentLevel);
				if (Value) {	
						for (int i = 0; i < currentLevel + 1; i++) {
								if (currentLevel < 50)
										Clouds [i].collider.enabled = true;
						}
				} else {
						for (int i = 0; i < Clouds.Length; i++) {
								if (currentLevel < 50)
										Clouds [i].collider.enabled = false;
						}
				}
		}

		/// <summary>
		/// Reverses OpenPopup: scales the popup to zero, deactivates it after 1 s, and gives back
		/// camera control, the back button, the current panel and the unlocked colliders.
		/// </summary>
		public void ClosePopup ()
		{
				TweenScale.Begin (levelPopup, 0.3f, Vector3.zero);
				levelPopup.GetComponent<TweenScale> ().animationCurve = ClosingCurve;
				Invoke ("DeactivatePopup", 1);
				_levelMapParent.GetComponent<CameraHandler> ().enabled = true;
				GameUI gameUI = GameObject.Find ("UI").GetComponent<GameUI> ();
				gameUI.SendMessage ("ActivateBackButtonCollider", SendMessageOptions.DontRequireReceiver);
				gameUI.currentPanel = gameUI.levelMap;
				SetCloudsCollider (true);                       
		}

		void DeactivatePopup ()
		{
				levelPopup.SetActive (false);
				levelPopup.GetComponent<TweenScale> ().onFinished.Clear ();
		}
		#endregion
}
