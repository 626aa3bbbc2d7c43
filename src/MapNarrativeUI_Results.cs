/*
 * Shows the outcome of a chosen narrative option as a row of tokens centred on this object. Show
 * clears the previous row and creates tokens in a fixed order: money, health, extra turn, missed
 * turns, gained augment, lost augment, hazard, flee. It then spaces them 200 units apart. The
 * augment-loss branch also removes a random owned augment from the robot, so Show changes the
 * robot as well as displaying the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapNarrativeUI_Results : MonoBehaviour 
{
	/// <summary>
	/// Distance in local x between the centres of neighbouring tokens.
	/// </summary>
	const float tokenSizeX = 200f;

	public GameObject tokenPrefab;
	public GameObject augmentTokenPrefab;
	public GameObject hazardTokenPrefab;
	public GameObject extraMoveTokenPrefab;
	public GameObject missedTurnTokenPrefab;
	public GameObject fleeTokenPrefab;
	public CustomUI.UIButton doneButton;

	/// <summary>
	/// Holds every token created, so layout can place them and ClearTokens can destroy them before
	/// the next Show.
	/// </summary>
	private List<Transform> tokenList = new List<Transform>();
	
	public void Show (RRobot robot, NarrativeOptionData narrativeOptionData)
	{
		doneButton.GetComponentInChildren<UiTextButton>().SetText(MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_done").ToUpper());
		gameObject.SetActive(true);
		ClearTokens();
		
		if (narrativeOptionData.outcomeMoney != 0)
		{
			MapNarrativeUI_Token newToken = InstantiateToken(tokenPrefab).GetComponent<MapNarrativeUI_Token>();
			newToken.Init(NarrativeTokenType.Money, narrativeOptionData.outcomeMoney, false);
		}
		
		if (narrativeOptionData.outcomeHealth != 0)
		{
			// A health gain is shown faded when the robot already has full health; a health loss
			// is never faded.
			bool disabled = robot.HasMaxHealth && narrativeOptionData.outcomeHealth > 0;
			MapNarrativeUI_Token newToken = InstantiateToken(tokenPrefab).GetComponent<MapNarrativeUI_Token>();
			newToken.Init(NarrativeTokenType.Health, narrativeOptionData.outcomeHealth, disabled);
		}
		
		if (narrativeOptionData.extraTurn)
		{
			MapNarrativeUI_ExtraMoveToken newToken = InstantiateToken(extraMoveTokenPrefab).GetComponent<MapNarrativeUI_ExtraMoveToken>();
			newToken.Init();
		}

		if (narrativeOptionData.numTurnsMissed > 0)
		{
			MapNarrativeUI_MissedTurnToken newToken = InstantiateToken(missedTurnTokenPrefab).GetComponent<MapNarrativeUI_MissedTurnToken>();
			newToken.Init(narrativeOptionData.numTurnsMissed);
		}
		
		if (!narrativeOptionData.outcomeAugmentIdGain.IsNullOrEmpty())
		{
			// True only when the robot owns exactly 12 augments; it is passed as the token's third
			// Init argument.
			bool heartAugmentMessage = robot.augmentManager.NumOwnedAugments == 12 ? true : false;
			AugmentData augmentData = AugmentDatabase.RetrieveAugmentDataById(narrativeOptionData.outcomeAugmentIdGain);
			MapNarrativeUI_AugmentToken newToken = InstantiateToken(augmentTokenPrefab).GetComponent<MapNarrativeUI_AugmentToken>();
			newToken.Init(augmentData, true, heartAugmentMessage);
		}
		
		// Needs at least one owned augment besides the heart augment, and removes exactly one
		// augment whatever positive count the option holds.
		if (narrativeOptionData.outcomeNumAugmentLoss > 0 && robot.augmentManager.NumOwnedAugmentsExcludingHeartAugment > 0)
		{
			AugmentData augmentData = robot.augmentManager.RemoveRandomOwnedAugment().augmentData;
			MapNarrativeUI_AugmentToken newToken = InstantiateToken(augmentTokenPrefab).GetComponent<MapNarrativeUI_AugmentToken>();
			newToken.Init(augmentData, false, false);
		}
		
		if (!narrativeOptionData.hazardOnId.IsNullOrEmpty())
		{
			MapNarrativeUI_HazardToken newToken = InstantiateToken(hazardTokenPrefab).GetComponent<MapNarrativeUI_HazardToken>();
			newToken.Init(narrativeOptionData.hazardOnId);
		}
		
		if (narrativeOptionData.flee)
		{
			MapNarrativeUI_FleeToken newToken = InstantiateToken(fleeTokenPrefab).GetComponent<MapNarrativeUI_FleeToken>();
			newToken.Init();
		}

		// Centres the row on x = 0. With 3 tokens: halfRoundDown 1, extra 0, startX -200, giving
		// -200, 0, 200. With 4 tokens: halfRoundDown 1, extra 100, startX -300, giving -300, -100,
		// 100, 300. With no tokens the loop does not run.
		int halfRoundDown = (tokenList.Count - 1) / 2;
		float extra = (tokenList.Count % 2 == 0) ? tokenSizeX / 2 : 0;
		float startX = - extra - (tokenSizeX * halfRoundDown);

		for (int i = 0; i < tokenList.Count ; i++)
		{
			float x = startX + (i * tokenSizeX);
			tokenList[i].localPosition = new Vector3(x, 15, 0);
		}
	}

	private void ClearTokens()
	{
		for (int i = 0; i < tokenList.Count ; i++)
		{
			Destroy(tokenList[i].gameObject);
		}
		tokenList.Clear ();
	}

	private GameObject InstantiateToken(GameObject prefab)
	{
		var newObj = Instantiate<GameObject>(prefab);
		// Passing false keeps the prefab's local position, rotation and scale relative to this
		// parent.
		newObj.transform.SetParent(transform as Transform, false);
		tokenList.Add(newObj.transform);
		return newObj;
	}
	
}
