/*
 * Shows the match settings summary: Init sets the localized titles once, then UpdateModeOption
 * fills the win rule, life and battle count from an MPModeOption.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerSelectRobotUI_SettingsUIView : MonoBehaviour
{
	public Text winRuleTitle;
	public Text lifeTitle;
	public Text battleTitle;
	public Text winRuleLabel;
	public Text lifeLabel;
	public Text battleLabel;

	public void Init()
	{
		winRuleTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_winRule").ToUpper();
		lifeTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_life").ToUpper();
		battleTitle.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_numBattles").ToUpper();
	}

	public void UpdateModeOption(MPModeOption modeOption)
	{
		// Under the battles rule, one battle uses a singular string and any other count fills
		// #value; for example, 3 inserts "3" into the rb_battles text. Any other rule shows the
		// money text.
		if (modeOption.winRule == MultiplayerWinRule.Battles)
		{
			if (modeOption.numBattles == 1)
			{
				winRuleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_battles_only_one").ToUpper();
			}
			else
			{
				var numBattlesString = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_battles");
				numBattlesString = numBattlesString.Replace("#value", modeOption.numBattles.ToString());
				winRuleLabel.text = numBattlesString.ToUpper();
			}
		}
		else
		{
			winRuleLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_money").ToUpper();
		}

		lifeLabel.text = modeOption.life.ToString();
		// The battle count is shown even when the win rule is money.
		battleLabel.text = modeOption.numBattles.ToString();
	}
}
