/*
 * A help-mode popup describing one robot's boost slot, circuit slots, circuit value and health.
 * Show fills each box's title and text from localized keys chosen by the robot's side and by
 * whether it is AI-controlled, and upper-cases them. It then places and shows the popup, and Hide
 * only deactivates it.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// Holds the title and message text for one info box.
/// </summary>
public class HelpModeRobotUI_Info : MonoBehaviour {
	public TextMeshProUGUI title;
	public TextMeshProUGUI messageLabel;
}

public class RBHelpModeRobotInfo : MonoBehaviour {

	public HelpModeRobotUI_Info boostSlotInfoBox;
	public HelpModeRobotUI_Info attackSlotInfoBox;
	public HelpModeRobotUI_Info defenceSlotInfoBox;
	public HelpModeRobotUI_Info circuitValueInfoBox;
	public HelpModeRobotUI_Info healthValueInfoBox;

	#region Public methods

	/// <summary>
	/// screenPosition is used as the local position without conversion.
	/// </summary>
	public void Show(RBRobot robot, Vector3 screenPosition) {
		InitBoostSlotInfoBox(robot);
		InitAttackSlotInfoBox(robot);
		InitDefenceSlotInfoBox(robot);
		InitCircuitValueInfoBox(robot);
		InitHealthValueInfoBox(robot);
		this.transform.localPosition = screenPosition;
		this.gameObject.SetActive(true);
	}

	public void Hide() {
		this.gameObject.SetActive(false);
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Here an online-controlled robot also counts as an enemy, while the other boxes check IsAI
	/// only. A filled and visible boost slot switches to card keys: a card id of "shield" gives
	/// "rb_shield_card_popup_title".
	/// </summary>
	void InitBoostSlotInfoBox(RBRobot robot) {
		bool isAi = robot.Controller.IsAI || robot.Controller.IsOnline;
		string title = isAi ? "rb_enemy_attack_boost_slot_popup_title" : "rb_player_attack_boost_slot_popup_title";
		string message = isAi ? "rb_enemy_attack_boost_slot_popup_desc" : "rb_player_attack_boost_slot_popup_desc";
		if (robot.boostSlot.IsEmpty == false && robot.boostSlot.isVisible) {
			title = "rb_" + robot.boostSlot.BoostCard.cardId + "_card_popup_title";
			message = "rb_" + robot.boostSlot.BoostCard.cardId + "_card_popup_desc";
		}
		boostSlotInfoBox.title.text = LocalizedTextDatabase.Instance.Get(title).ToUpper();
		boostSlotInfoBox.messageLabel.text = LocalizedTextDatabase.Instance.Get(message).ToUpper();
	}

	/// <summary>
	/// Side decides the kind of circuit. A robot on the left gets defence-circuit text here and one
	/// on the right gets attack-circuit text, while AI control picks the enemy wording.
	/// </summary>
	void InitAttackSlotInfoBox(RBRobot robot) {
		string title;
		string message;
		if (robot.isOnLeft) {
			title = robot.Controller.IsAI ? "rb_enemy_defence_circuit_slot_popup_title" : "rb_player_defence_circuit_slot_popup_title";
			message = robot.Controller.IsAI ? "rb_enemy_defence_circuit_slot_popup_desc" : "rb_player_defence_circuit_slot_popup_desc";
		} else {
			title = robot.Controller.IsAI ? "rb_enemy_attack_circuit_slot_popup_title" : "rb_player_attack_circuit_slot_popup_title";
			message = robot.Controller.IsAI ? "rb_enemy_attack_circuit_slot_popup_desc" : "rb_player_attack_circuit_slot_popup_desc";
		}
		attackSlotInfoBox.title.text = LocalizedTextDatabase.Instance.Get(title).ToUpper();
		attackSlotInfoBox.messageLabel.text = LocalizedTextDatabase.Instance.Get(message).ToUpper();
	}

	/// <summary>
	/// Mirrors the attack slot box: left robots get attack-circuit text and right robots get
	/// defence-circuit text.
	/// </summary>
	void InitDefenceSlotInfoBox(RBRobot robot) {
		string title;
		string message;
		if (robot.isOnLeft) {
			title = robot.Controller.IsAI ? "rb_enemy_attack_circuit_slot_popup_title" : "rb_player_attack_circuit_slot_popup_title";
			message = robot.Controller.IsAI ? "rb_enemy_attack_circuit_slot_popup_desc" : "rb_player_attack_circuit_slot_popup_desc";
		} else {
			title = robot.Controller.IsAI ? "rb_enemy_defence_circuit_slot_popup_title" : "rb_player_defence_circuit_slot_popup_title";
			message = robot.Controller.IsAI ? "rb_enemy_defence_circuit_slot_popup_desc" : "rb_player_defence_circuit_slot_popup_desc";
		}
		defenceSlotInfoBox.title.text = LocalizedTextDatabase.Instance.Get(title).ToUpper();
		defenceSlotInfoBox.messageLabel.text = LocalizedTextDatabase.Instance.Get(message).ToUpper();
	}

	/// <summary>
	/// Uses the same side mapping as the defence slot box: left means attack circuit value and
	/// right means defence.
	/// </summary>
	void InitCircuitValueInfoBox(RBRobot robot) {
		string title;
		string message;
		if (robot.isOnLeft) {
			title = robot.Controller.IsAI ? "rb_enemy_attack_circuit_value_title" : "rb_player_attack_circuit_value_title";
			message = robot.Controller.IsAI ? "rb_enemy_attack_circuit_value_desc" : "rb_player_attack_circuit_value_desc";
		} else {
			title = robot.Controller.IsAI ? "rb_enemy_defence_circuit_value_title" : "rb_player_defence_circuit_value_title";
			message = robot.Controller.IsAI ? "rb_enemy_defence_circuit_value_desc" : "rb_player_defence_circuit_value_desc";
		}
		circuitValueInfoBox.title.text = LocalizedTextDatabase.Instance.Get(title).ToUpper();
		circuitValueInfoBox.messageLabel.text = LocalizedTextDatabase.Instance.Get(message).ToUpper();
	}

	/// <summary>
	/// Depends only on AI control, not on side or online control.
	/// </summary>
	void InitHealthValueInfoBox(RBRobot robot) {
		string title = robot.Controller.IsAI ? "rb_enemy_health_title" : "rb_player_health_title";
		string message = robot.Controller.IsAI ? "rb_enemy_health_desc" : "rb_player_health_desc";
		healthValueInfoBox.title.text = LocalizedTextDatabase.Instance.Get(title).ToUpper();
		healthValueInfoBox.messageLabel.text = LocalizedTextDatabase.Instance.Get(message).ToUpper();
	}

	#endregion
}
