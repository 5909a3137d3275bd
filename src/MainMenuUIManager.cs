/*
 * Singleton, set in Awake, that lets other scripts show or hide the login, main, custom and
 * loading panels and update the loading progress text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUIManager : MonoBehaviour
{
	public static MainMenuUIManager Instance;
	[SerializeField] private GameObject LoginMenu;
	[SerializeField] private GameObject RegisterMenu;
	[SerializeField] private GameObject MainMenu;
	[SerializeField] private GameObject Custom;
	[SerializeField] private GameObject WaitForResposePanel;
	[SerializeField] private TMP_Text progressValue;

	private void Awake()
	{
		Instance = this;
	}

	public void ControlLoginMenu(bool active)
	{
		LoginMenu.SetActive(active);
	}

	public void ControlMainMenu(bool active)
	{
		MainMenu.SetActive(active);
	}

	public void ControlCustomMenu(bool active)
	{
		Custom.SetActive(active);
	}

	public void ControlLoadingMenu(bool active)
	{
		WaitForResposePanel.SetActive(active);
	}

	public void SetProgressBarValue(string progress)
	{
		progressValue.text = progress;
	}

	public Slider GetProgressBar()
	{
		// Returns null when no loading panel is assigned; otherwise returns the first Slider found
		// under it, or null if it has none.
		if(WaitForResposePanel == null) return null;
		return WaitForResposePanel.GetComponentInChildren<Slider>();
	}
}
