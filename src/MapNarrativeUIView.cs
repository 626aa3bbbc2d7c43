/*
 * Runs one narrative event on the map as a chain of steps. Show displays the intro text. When that
 * message ends, the choice buttons appear after 0.25 s. A click adjusts the chosen option's health
 * and money outcomes and plays the outcome text. When that ends, the results panel appears after
 * 0.25 s and any unlocked narrative is placed. The Done button starts the outro, whose end calls
 * the close callback and then applies the outcome to the robot. Each step is started by the event
 * handler of the step before it. currentOptionData and unlockedNarrativeCoord carry the choice
 * from one step to the next.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;

public class MapNarrativeUIView : SlideUIMenu {

	/// <summary>
	/// Local Y positions for the top and bottom rows, used only when there are more than two
	/// options.
	/// </summary>
	const int topButtonPosY = 40;
	const int bottomButtonPosY = -45;

	public Text titleLabel;

	public NarratedMessage message;

	public Text healthLabel;
	public Text maxHealthLabel;

	public TextMeshProUGUI moneyLabel;
	public Image image; 

	public GameObject OptionBackground_2; 
	public GameObject OptionBackground_4; 
	public MapNarrativeChoiceButton[] optionButtonList;
	public GameObject choices;
	public MapNarrativeUI_Results results;

	RMRobotController robotController;
	AxCoord narrativeHexCoord; 
	NarrativeData narrativeData;
	System.Action<NarrativeOptionData, AxCoord> onCloseAction;

	NarrativeOptionData currentOptionData;

	AxCoord unlockedNarrativeCoord; 

	Color robotStoryColor = Color.yellow;

	/// <summary>
	/// The prefab X position of each button, read on the first ShowChoices call, so later layouts
	/// start from the original positions and not from centred ones.
	/// </summary>
	float[] optionButtonStartX;

	public void Init() {
		gameObject.SetActive(false);
	}

	public void Show(HexMapId mapId, AxCoord narrativeHexCoord, NarrativeData narrativeData, RMRobotController robotController, System.Action<NarrativeOptionData, AxCoord> onCloseAction) {

		this.robotController = robotController; 
		this.narrativeHexCoord = narrativeHexCoord; 
		this.narrativeData = narrativeData;
		this.onCloseAction = onCloseAction;

		Intro();

		//set image
		Sprite countryImage = Resources.Load<Sprite>("Images/" + narrativeData.imageId);

		if(countryImage == null) {
			countryImage = Resources.Load<Sprite>("Images/narrative_questionMark_" + mapId.ToString().ToLower());
		}

		image.sprite = countryImage;

		titleLabel.text = narrativeData.title.ToUpper();

		healthLabel.text = robotController.model.user.Robot.Health.ToString();
		maxHealthLabel.text = robotController.model.user.Robot.maxHealth.ToString();
		string dollarSign = MonoSingleton<LocalizedTextDatabase>.Instance.RetrieveCustomSpriteTag("_money_");
        string moneyText = "<color=#FFC50A>" + dollarSign + "<color=#FFFFFF> " + robotController.model.user.Robot.Money ;         
		moneyLabel.text = moneyText;

		message.Init(narrativeData.introduction, false);
		// OnIntroMessageEnd removes itself from OnEnd, so this subscription fires only once per
		// Show.
		message.OnEnd += OnIntroMessageEnd;

		results.gameObject.SetActive(false);
		choices.gameObject.SetActive(false);
	}

	void OnOptionButtonClick(NarrativeOptionData optionData) {

		choices.gameObject.SetActive(false);

		currentOptionData = optionData;

		int robotHealth = robotController.model.user.Robot.Health;

		// For a robot with less than 10 health, the outcome is softened. Damage is capped at half
		// the current health, but at least 1. For example, health 7 and damage 6: cap max(3,1)=3,
		// so outcomeHealth becomes -3. A gain is raised to at least 10-health, clamped to 1..5.
		// For example, health 7 and gain 1: max(3,1)=3.
		if(robotHealth < 10) {
			//don't let death happen
			//lower damage

			if(currentOptionData.outcomeHealth < 0) {
				int damage = -currentOptionData.outcomeHealth;
				int clippedDamage = Mathf.Max(Mathf.FloorToInt( (float) robotHealth) / 2, 1); //won't lose more than half health

				//won't make you lose more health that you have
				int finalDamage = Mathf.Min(clippedDamage, damage);

				Debug.Log("Reducing damage from " + damage + " to " + finalDamage);

				currentOptionData.outcomeHealth = -finalDamage;
			} else if(currentOptionData.outcomeHealth > 0) {

				int healthGain = currentOptionData.outcomeHealth;

				int experimentalMax = 10 - robotHealth; //to 10
				experimentalMax = Mathf.Clamp(experimentalMax, 1, 5);
					
				int finalGain =   Mathf.Max(experimentalMax, healthGain);

				Debug.Log("Increasing health from " +  healthGain + " to " + finalGain);

				currentOptionData.outcomeHealth = finalGain;

			}
		}

		// The number of whole health points the robot's money could buy. Together with the current
		// health and the adjusted outcome, this gives the projected health.
		int buyHealth = Mathf.FloorToInt( robotController.model.user.Robot.Money / RBGameProperties.HealthPointCost);
		int finalHealth = robotHealth + currentOptionData.outcomeHealth + buyHealth; 

		//don't let the robot die if it has at least (rb_healthSmall cash)
		if(finalHealth < 10) {
			
			// Cash needed to bring the projected health back up to 10, clamped to between one and
			// five health points' cost. With a cost of 10 and a projected health of 7 this is 30.
			int healthToMax = (10 - finalHealth) * RBGameProperties.HealthPointCost; 
			healthToMax = Mathf.Clamp(healthToMax, RBGameProperties.HealthPointCost, RBGameProperties.HealthPointCost * 5);

			//adjust
			int adjustedMoneyOutcome = currentOptionData.outcomeMoney;
			// If the projection is below 10, a money loss is limited to one health point's cost,
			// and a money gain is raised to at least healthToMax. A zero outcome is left as it is.
			if(currentOptionData.outcomeMoney < 0) {
				//reduce damage by a point if have at least a health point
				adjustedMoneyOutcome = Mathf.Max(currentOptionData.outcomeMoney, -RBGameProperties.HealthPointCost);
			} else if(currentOptionData.outcomeMoney > 0) {
				adjustedMoneyOutcome = Mathf.Max(currentOptionData.outcomeMoney, healthToMax);
			}

			Debug.Log("Changing cash from " +  currentOptionData.outcomeMoney + " cash to " + (adjustedMoneyOutcome) );
			currentOptionData.outcomeMoney = adjustedMoneyOutcome;
		}

		// Robot-type narratives show their outcome text in robotStoryColor.
		if(narrativeData.type == NarrativeType.Robot) {	
			message.Init(optionData.outcomeText, robotStoryColor, TMPro.FontStyles.Normal);
		} else {
			message.Init(optionData.outcomeText, false);
		}

		message.OnEnd += OnOutcomeMessageEnd;
	}

	void ShowOutcome() {

		RMGridModel gridModel = Main.Instance.game.gridModel;

		// The results panel gets the adjusted currentOptionData. The robot has not been changed
		// yet; that happens in OnOutroEnd.
		results.Show(robotController.model.user.Robot, currentOptionData);
		results.doneButton.OnClick += OnDoneButtonClick;

		// Reset first, so that without an unlock the close callback gets the default coordinate
		// and not one left over from an earlier event.
		unlockedNarrativeCoord = default(AxCoord);

		//new narrative
		if(currentOptionData.outcomeUnlockId.Trim() != string.Empty) {
			string narrativeUnlockId = currentOptionData.outcomeUnlockId;

			NarrativeData unlockedNarrative = NarrativeDatabase.RetrieveNarrativeData(narrativeUnlockId);

			if(unlockedNarrative != null) {
				// The grid chooses a random hex in relation to this narrative's hex and returns
				// its coordinate, which is later passed to onCloseAction.
				unlockedNarrativeCoord = gridModel.AddNarrativeToRandomHex(narrativeHexCoord, unlockedNarrative);
			}
		}
	}

	IEnumerator ShowOutcomeOnDelay() {
		yield return(new WaitForSeconds(0.25f));
		ShowOutcome();
	}

	/// <summary>
	/// The option's price is taken off first, then the outcome money is added. Both the option's
	/// own health and the outcome health go through AddHealth.
	/// </summary>
	void UpdateRobotMoneyAndHealth(NarrativeOptionData optionData) {

		//to buy option
		robotController.model.user.Robot.Money -= optionData.money;

		//from outcome
		robotController.model.user.Robot.Money += optionData.outcomeMoney;

		robotController.AddHealth(optionData.health, true, false);
		robotController.AddHealth(optionData.outcomeHealth, true, false);

		if(!string.IsNullOrEmpty(optionData.outcomeAugmentIdGain)) {
			int numOwnedAugments = robotController.model.user.Robot.augmentManager.NumOwnedAugments;
			// An augment gain is skipped without notice once the robot owns 12 or more augments.
			// The analytics event for the gain is still sent.
			if(numOwnedAugments < 12) {
				AugmentData augmentData = AugmentDatabase.RetrieveAugmentDataById(optionData.outcomeAugmentIdGain);
				AugmentModel augmentModel = new AugmentModel (augmentData);
				robotController.model.user.Robot.augmentManager.AddAugmentToOwned(augmentModel, true);
			}
		}

		SendEventList(optionData);

	}

	/// <summary>
	/// One StoryOutcome event is sent for each non-zero effect. Losses are sent as negative values,
	/// because outcomeMoney and outcomeHealth are passed unchanged. SelectOption is always sent
	/// last.
	/// </summary>
	void SendEventList(NarrativeOptionData optionData) {
		if(optionData.outcomeMoney > 0) {
			int moneyGain = optionData.outcomeMoney; 
			AnalyticsEventManager.SendEvent(EventId.StoryOutcome, EventParameterId.Type, EventParameterValue.TypeGainCash, EventParameterId.Value, moneyGain);
			AnalyticsEventManager.SendEvent(EventId.GainGold, EventParameterId.Value, optionData.outcomeMoney, EventParameterId.Source, EventParameterValue.SourceNarrativeGainGold);
		}

		if(optionData.outcomeMoney < 0) {
			int moneyLost = optionData.outcomeMoney; 
			AnalyticsEventManager.SendEvent(EventId.StoryOutcome, EventParameterId.Type, EventParameterValue.TypeLoseCash, EventParameterId.Value, moneyLost);
			AnalyticsEventManager.SendEvent(EventId.SpendGold, EventParameterId.Value, optionData.outcomeMoney, EventParameterId.Source, EventParameterValue.SourceNarrativeLoseGold);
		}

		if(optionData.outcomeHealth > 0) {
			int healthGain = optionData.outcomeHealth;
			AnalyticsEventManager.SendEvent(EventId.StoryOutcome, EventParameterId.Type, EventParameterValue.TypeGainHealth, EventParameterId.Value, healthGain);
		}

		if(optionData.outcomeHealth < 0) {
			int healthLost = optionData.outcomeHealth;
			AnalyticsEventManager.SendEvent(EventId.StoryOutcome, EventParameterId.Type, EventParameterValue.TypeLoseHealth, EventParameterId.Value, healthLost);
		}

		if(!string.IsNullOrEmpty(optionData.outcomeAugmentIdGain)) {
			string augmentIdGain = optionData.outcomeAugmentIdGain;
			AnalyticsEventManager.SendEvent(EventId.StoryOutcome, EventParameterId.Type, EventParameterValue.TypeGainAugment, EventParameterId.Value, augmentIdGain);
			AnalyticsEventManager.SendEvent(EventId.WinFromStoryAugment, EventParameterId.AugmentID, optionData.outcomeAugmentIdGain);
		}

		if(optionData.outcomeNumAugmentLoss > 0) {
			int numAugmentLoss = optionData.outcomeNumAugmentLoss;
			AnalyticsEventManager.SendEvent(EventId.StoryOutcome, EventParameterId.Type, EventParameterValue.TypeLoseAugment, EventParameterId.Value, numAugmentLoss);
		}

		if(optionData.extraTurn) {
			AnalyticsEventManager.SendEvent(EventId.StoryOutcome, EventParameterId.Type, EventParameterValue.TypeExtraTurn);
		}

		AnalyticsEventManager.SendEvent(EventId.SelectOption, EventParameterId.StoryID, narrativeData.id, EventParameterId.OptionID, optionData.id);
	}


	void ShowChoices() {
		choices.gameObject.SetActive(true);

		// The two-option background is used for up to two options, and the four-option one for
		// three or more.
		OptionBackground_2.SetActive(narrativeData.optionDataList.Count <= 2);
		OptionBackground_4.SetActive(narrativeData.optionDataList.Count > 2);

		if(optionButtonStartX == null) {
			optionButtonStartX = new float[optionButtonList.Length];
			for (int j = 0; j < optionButtonList.Length; j++) {
				optionButtonStartX[j] = optionButtonList[j].transform.localPosition.x;
			}
		}

		// The loop runs over the buttons, so any options beyond optionButtonList.Length are not
		// shown.
		for (int i = 0; i < optionButtonList.Length; i++) {
			if(i < narrativeData.optionDataList.Count) {
				optionButtonList[i].gameObject.SetActive(true);
				optionButtonList[i].Init(narrativeData.optionDataList[i]);

				float x = optionButtonStartX[i];
				float y = 0;
				// With up to two options, every button sits at Y 0. With more, indices 0 and 1 go
				// on the top row and the rest on the bottom row.
				if(narrativeData.optionDataList.Count > 2) {
					if (i < 2) {
						y = topButtonPosY;
					} else {
						y = bottomButtonPosY;
					}
				}

				optionButtonList[i].transform.localPosition = 
					Vector3X.SetY(Vector3X.SetX(optionButtonList[i].transform.localPosition, x), y);

				// set interactive to false
				bool isActive = true; 
				// An option is disabled if it costs more than the robot's money, if it takes more
				// augments than the robot owns excluding the heart augment, or if it needs an
				// augment category the robot doesn't own.
				if(narrativeData.optionDataList[i].money > robotController.model.user.Robot.Money) {
					isActive = false;
				}
						
				if (narrativeData.optionDataList [i].outcomeNumAugmentLoss > robotController.model.user.Robot.augmentManager.NumOwnedAugmentsExcludingHeartAugment) {
					isActive = false;
				}
						
				if (!string.IsNullOrEmpty (narrativeData .optionDataList [i].augment)) {
					string categoryInNarrative = narrativeData.optionDataList [i].augment;
					if (!robotController.model.user.Robot.augmentManager.IsAugmentOwnedInCategory (categoryInNarrative)) {
						isActive = false;
					}
				}

				optionButtonList[i].SetEnabled(isActive);  
				// Only enabled buttons subscribe. Init has already cleared OnChoiceClick, so each
				// Show leaves at most one handler on each button.
				if(isActive) {
					optionButtonList[i].OnChoiceClick += OnOptionButtonClick;
				}
			} else {
				optionButtonList[i].gameObject.SetActive(false);
			}

		}

		//align buttons
		if (narrativeData.optionDataList.Count == 1) {
			optionButtonList [0].transform.localPosition = Vector3X.SetX (optionButtonList [0].transform.localPosition, 0);
		}

		if (narrativeData.optionDataList.Count == 3) {
			optionButtonList [2].transform.localPosition = Vector3X.SetX (optionButtonList [2].transform.localPosition, 0);
		}


		// Initial focus goes to the first button whose isActive flag is set.
		for (int i = 0; i < optionButtonList .Length; i ++) {
			MapNarrativeChoiceButton button = optionButtonList[i];
			if(button.isActive) {
				SetInitialSelectedUIElement (button.gameObject);
				break;
			}
		}
	}

	IEnumerator ShowChoicesOnDelay() {
		yield return(new WaitForSeconds(0.25f));
		ShowChoices();
	}

	void OnIntroMessageEnd() {
		// Unsubscribing here lets the same message component raise OnEnd for the outcome text
		// without calling this handler again.
		message.OnEnd -= OnIntroMessageEnd;
		StartCoroutine(ShowChoicesOnDelay());
	}

	void OnOutcomeMessageEnd() {
		message.OnEnd -= OnOutcomeMessageEnd;
		StartCoroutine(ShowOutcomeOnDelay());
	}

	void OnDoneButtonClick() {
		// The handler removes itself so the next Show can subscribe again without a duplicate.
		results.doneButton.OnClick -= OnDoneButtonClick;

		Outro(OnOutroEnd);
	}

	void OnOutroEnd() {
		// The close callback runs before the robot's money, health and augments are updated, so
		// anything it reads from the robot still shows the state before the outcome.
		onCloseAction(currentOptionData, unlockedNarrativeCoord);
		UpdateRobotMoneyAndHealth(currentOptionData);
	}
}
