using UnityEngine;

/// <summary>
/// Base of GameUI: the passage from the menus into a level. The menu panel ("UIPanel") and the
/// gameplay camera slide over to the board on their TweenPositions (GameUI.BackToHome resets them);
/// the first slide ends in GameController.OnCameraTransitionFinished, which builds the HUD and
/// starts the game, and puts OnRefresh in its place for the later slides.
/// </summary>
public class UIHandler : MonoBehaviour
{
	TweenPosition panelTween, cameraTween;

	protected void Start()
	{
		GameController controller = GameObject.Find("UI Root").GetComponent<GameController>();
		panelTween = GameObject.Find("UIPanel").GetComponent<TweenPosition>();
		cameraTween = controller.GamePlayCamera.GetComponent<TweenPosition>();
		cameraTween.onFinished.Clear();
		cameraTween.AddOnFinished(new EventDelegate(controller.OnCameraTransitionFinished));
	}

	/// <summary>
	/// Starts GameData.CurrentPlayingLevel: its score from 0, the gameplay music, and the slide.
	/// </summary>
	public void OnStartPressed()
	{
		GameData.GAME_SCORE = 0;
		GameData.Instance.SaveData();
		AudioHandler.Instance.CrossFade(AudioHandler.SceneType.MAIN_MENU, AudioHandler.SceneType.GAMEPLAY);
		PlayTween(panelTween);
		PlayTween(cameraTween);
	}

	void PlayTween(UITweener tween)
	{
		tween.ResetToBeginning();
		tween.enabled = true;
	}
}
