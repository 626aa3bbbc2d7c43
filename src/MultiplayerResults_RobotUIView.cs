/*
 * Fills one player's panel on the multiplayer results screen with localized titles, the player's
 * name, cash and battle-win totals, a win or lose disc, and an animated robot preview chosen by
 * the outcome.
 */
using TMPro;
using UnityEngine;

public class MultiplayerResults_RobotUIView : MonoBehaviour
{
	public TextMeshProUGUI playerLabel;
	public TextMeshProUGUI winnerLabel;
	public TextMeshProUGUI cashTitle;
	public TextMeshProUGUI cashLabel;
	public TextMeshProUGUI battleTitle;
	public TextMeshProUGUI battleLabel;
	public GameObject winDisc;
	public GameObject loseDisc;

	public GameObject uiRobot;

	public void Init(RUser user, int numWins, int cash, bool hasWon)
	{
		// The localized text holds a #robotName placeholder, which is replaced by the robot
		// character's name before the text is uppercased.
		var label = MonoSingleton<LocalizedTextDatabase>.Instance.Get(hasWon ? "rb_robot_wins" : "rb_robot_loses");
		label = label.Replace("#robotName", user.Robot.Character.Name);
		winnerLabel.text = label.ToUpper();

		cashTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_total_cash_won").ToUpper();
		battleTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_total_battles_won").ToUpper();

		playerLabel.text = user.Name.ToUpper();

		cashLabel.text = cash.ToString();
		battleLabel.text = numWins.ToString();

		winDisc.SetActive(hasWon);
		loseDisc.SetActive(!hasWon);
		// uiRobot is overwritten with the object CreateUIRobot returns, which plays the Win or
		// Lose animation.
		uiRobot = RBUIUtil.CreateUIRobot(uiRobot, user.Robot.Character, hasWon ? RBUIAnimationName.Win : RBUIAnimationName.Lose);
	}
}
