/*
 * Renders one leaderboard row from LeaderboardItemData, coloring the local player's row yellow and
 * other rows white, with a selection highlight.
 */
using TMPro;
using UnityEngine;

public class RTLeaderboardUI_Item : MonoBehaviour
{
	public TextMeshProUGUI rankLabel;
	public TextMeshProUGUI usernameLabel;
	public TextMeshProUGUI starsLabel;
	public GameObject selectedHighlight;

	private Color MyRowColor = ColorX.HexToColor("FFFB27");
	private Color TheirRowColor = ColorX.HexToColor("FFFFFF");

	/// <summary>
	/// Holds the data last passed to Init.
	/// </summary>
	public LeaderboardItemData itemData { get; private set; }

	public void Init(LeaderboardItemData itemData)
	{
		this.itemData = itemData;

		rankLabel.text = itemData.rank.ToString();
		usernameLabel.text = itemData.username;
		starsLabel.text = itemData.score.ToString();

		if (itemData.isMine)
		{
			SetColor(MyRowColor);
		}
		else
		{
			SetColor(TheirRowColor);
		}

		SetSelected(false);
	}

	public void SetSelected(bool selected)
	{
		// The highlight appears only in gamepad input mode; otherwise it stays hidden even when
		// the row is selected.
		selectedHighlight.SetActive(selected && PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode);
	}

	private void SetColor(Color color)
	{
		rankLabel.color = color;
		usernameLabel.color = color;
		starsLabel.color = color;
	}
}
