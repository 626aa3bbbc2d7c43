/*
 * Fills the robot select detail panel for one character: names and bio, the 3D model, the augment
 * slots, the slot count, the new tag and the arch enemy line. Init must run before UpdateData or
 * Update, because it gathers the slot views, loads the new-robot list and creates the hover
 * cursor. UpdateData swaps the model into defaultRobot's place, orders the owned augments with the
 * heart augment first and fills the slots in that order. The cursor's hover and exit events show
 * and hide the augment help box.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RobotSelect_RobotUIView : MonoBehaviour
{
	public Text robotName;
	public Text robotTagline;
	public Text robotBio;
	public Text robotMaxHealthLabel;
	public Text robotMaxAugmentsLabel;
	public Text newLabel;
	public TextMeshProUGUI archEnemyLabel;
	public GameObject newTag;
	/// <summary>
	/// The current model's transform. Each new model copies its parent and local placement and then
	/// replaces it, so the next UpdateData destroys the previous model.
	/// </summary>
	public Transform defaultRobot;
	List<string> newRobotList;
	/// <summary>
	/// Child slot views in the order returned by GetComponentsInChildren; owned augments fill them
	/// by index.
	/// </summary>
	RobotSelect_AugmentUIView[] augmentList;
	public RobotSelect_AugmentHelpBox augmentHelpBox;
	UIMenuInteractableCursor interactableCursor;

	public void Init()
	{
		augmentList = GetComponentsInChildren<RobotSelect_AugmentUIView>();
		newRobotList = GameSaveManager.RetrieveListValue(GameSaveDataId.newRobotIdList);
		newLabel.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new").ToUpper();

		interactableCursor = new UIMenuInteractableCursor(UICamera.menuCamera);
		interactableCursor.OnHover += HandlerOnCursorHover;
		interactableCursor.OnExit += HandlerOnCursorExit;

		augmentHelpBox.Hide();
	}

	void OnDestroy()
	{
		interactableCursor.OnHover -= HandlerOnCursorHover;
		interactableCursor.OnExit -= HandlerOnCursorExit;
	}

	void Update()
	{
		interactableCursor.UpdateCursor();
	}

	public void UpdateData(CharacterProperties character)
	{
		RobotData robotData = RobotDataManager.RetrieveRobotData(character.robotId);
		string tagLine = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + character.robotId + "_tagline");
		string bio = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_" + character.robotId + "_oneline_bio");
		robotName.text = character.Name.ToUpper();
		robotTagline.text = tagLine.ToUpper();
		robotBio.text = bio.ToUpper();

		// Order matters: the new model copies the old transform's placement before the old one is
		// destroyed.
		Transform robotTransform = Instantiate(character.vsPrefab).transform;
		robotTransform.SetParent(defaultRobot.parent);
		robotTransform.localPosition = defaultRobot.localPosition;
		robotTransform.localRotation = defaultRobot.localRotation;
		robotTransform.localScale = defaultRobot.localScale;
		Destroy(defaultRobot.gameObject);
		defaultRobot = robotTransform;

		EmptyAugmentList();
		// Working copies, so the reordering and removals below leave robotData's lists unchanged.
		List<string> equippedAugmentIdList = new List<string>(robotData.equippedAugmentIdList);
		List<string> ownedAugmentIdList = new List<string>(robotData.ownedAugmentIdList);
		string heartAugmentId = AugmentDatabase.RetrieveHeartAugment(character.robotId);

		// Moves the heart augment to the front, so owned [A, H, B] becomes [H, A, B] and H fills
		// the first slot.
		for (int i = 0; i < ownedAugmentIdList.Count; i++)
		{
			if (ownedAugmentIdList[i] == heartAugmentId)
			{
				ownedAugmentIdList.RemoveAt(i);
				ownedAugmentIdList.Insert(0, heartAugmentId);
				break;
			}
		}

		for (int i = 0; i < ownedAugmentIdList.Count; i++)
		{
			string augmentId = ownedAugmentIdList[i];
			bool isEquipped = false;
			bool isHeartAugment = false;

			if (equippedAugmentIdList.Contains(augmentId))
			{
				if (augmentId == heartAugmentId)
				{
					isHeartAugment = true;
				}
				else
				{
					isEquipped = true;
				}

				// Removing the matched id means a duplicated owned id is marked only as often as
				// it is equipped: owned [A, A] with equipped [A] marks the first A only.
				equippedAugmentIdList.Remove(augmentId);
			}

			// augmentList needs at least as many views as there are owned augments; surplus views
			// stay empty from EmptyAugmentList.
			augmentList[i].UpdateAugment(augmentId, isEquipped, isHeartAugment);
		}

		// Heart augments take slots that are not offered to the player: maxEquippedAugments 4 with
		// 1 heart gives 3, which uses the plural text with "#numSlots" replaced by "3".
		int availableSlots = robotData.maxEquippedAugments - AugmentDatabase.RetrieveHeartAugmentCount(character.robotId);
		string slotText = availableSlots == 1 ? MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_numSlots_singular") : MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_numSlots");
		slotText = slotText.Replace("#numSlots", availableSlots.ToString());

		robotMaxHealthLabel.text = robotData.maxHealth.ToString();
		robotMaxAugmentsLabel.text = slotText.ToUpper();
        Debug.Log("tournamentLastKilledBy = " + robotData.tournamentLastKilledBy);

		newTag.SetActive(newRobotList.Contains(character.robotId));
        
		string archEnemy = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_no_archenemy");
		// An empty id means no recorded arch enemy; otherwise the title is followed by that
		// character's name.
		if (robotData.tournamentLastKilledBy != string.Empty)
		{
            archEnemy = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_archEnemy_title") + ": " + MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(robotData.tournamentLastKilledBy).Name;
		}
		archEnemyLabel.text = archEnemy.ToUpper();
	}

	void EmptyAugmentList()
	{
		for (int i = 0; i < augmentList.Length; i++)
		{
			augmentList[i].Empty();
		}
	}

	void HandlerOnCursorHover(IUIMenuInteractable interactable)
	{
		RobotSelect_AugmentUIView augmentView = interactable as RobotSelect_AugmentUIView;

		// Empty slots show no help box on hover.
		if (!augmentView.IsEmpty)
		{
			AugmentData augment = AugmentDatabase.RetrieveAugmentDataById(augmentView.augmentId);
			augmentHelpBox.Show(augment.name, augment.desc, augmentView.isEquipped, augmentView.isHeartAugment, augmentView.transform.position);
		}
	}

	void HandlerOnCursorExit()
	{
		augmentHelpBox.Hide();
	}
}
