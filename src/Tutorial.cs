using UnityEngine;

/// <summary>
/// The tutorial on the scene object "Tutorial": its pages show one at a time, its buttons send
/// OnNext (the next page; on the last one, the end) or OnSkip (the end). A first-run tutorial
/// ends on the splash; one opened from the settings gives the settings panel back.
/// </summary>
public class Tutorial : MonoBehaviour
{
	public GameObject[] Pages = new GameObject[0];
	int page;

	void Start()
	{
		foreach (UIButtonMessage b in GetComponentsInChildren<UIButtonMessage>(true))
		{
			b.target = gameObject;
		}
	}

	void OnEnable()
	{
		ShowPage(0);
	}

	void ShowPage(int index)
	{
		page = index;
		for (int i = 0; i < Pages.Length; i++)
		{
			Pages[i].SetActive(i == page);
		}
	}

	void OnNext()
	{
		if (page + 1 < Pages.Length)
		{
			ShowPage(page + 1);
		}
		else
		{
			OnSkip();
		}
	}

	void OnSkip()
	{
		GameUI ui = GameObject.Find("UI").GetComponent<GameUI>();
		if (ui.settingInst != null)
		{
			DestroyTutorial();
			return;
		}
		GameData.TUTORIAL_DONE = 1;
		GameData.Instance.SaveData();
		gameObject.SetActive(false);
		ui.Splash.SetActive(true);
		ui.backgrounds.SetActive(true);
		ui.previousPanel = ui.currentPanel;
		ui.currentPanel = ui.Splash;
	}

	/// <summary>
	/// Closes the tutorial opened from the settings (GameUI.TutorialPanel) and gives the settings
	/// panel back, with the splash hidden again as the settings have it.
	/// </summary>
	public void DestroyTutorial()
	{
		GameUI ui = GameObject.Find("UI").GetComponent<GameUI>();
		gameObject.SetActive(false);
		ui.Splash.SetActive(false);
		ui.settingInst.SetActive(true);
		ui.previousPanel = ui.currentPanel;
		ui.currentPanel = ui.settingInst;
	}
}
