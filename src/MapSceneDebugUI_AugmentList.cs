/*
 * Builds the debug panel's augment catalogue as a vertical list of buttons: one per id in
 * AugmentDatabase, sorted by id, each labelled with whether the augment is valid in the current
 * tournament arena. UpdateRobot sets the target robot. A click grants a new AugmentModel of that
 * augment to the target, so UpdateRobot must run before any button is clicked.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class MapSceneDebugUI_AugmentList : MonoBehaviour
{
    /// <summary>
    /// Height in UI units of each row; it sets both the container height and the layout spacing.
    /// </summary>
    private const float itemSize = 60.0f;

    public GameObject augmentButtonPrefab;
    public Transform listHandler;
	
	
    //--------------------------------------------------------------
	
    private RRobot robot;
	
    private List<MapSceneDebugUI_AugmentButton> buttonList;

    //--------------------------------------------------------------

    public void Init(MapSceneDebugUIView debugUI)
    {
        List<string> sortedAugmentIdList = AugmentDatabase.augmentIdList.OrderBy(id => id).ToList();
        
        buttonList = new List<MapSceneDebugUI_AugmentButton>();
        for (int i = 0; i < sortedAugmentIdList.Count; i++)
        {
            string augmentId = sortedAugmentIdList[i];
            AugmentData augmentData = AugmentDatabase.RetrieveAugmentDataById(augmentId);
            
			// Validity only changes the label text; invalid augments can still be granted through
			// the button.
			bool isValid = AugmentDatabase.IsAugmentValidInArena(augmentData,  PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData, debugUI.view.model.grid.model.mapProperties);
			
            MapSceneDebugUI_AugmentButton button = Instantiate(augmentButtonPrefab).GetComponent<MapSceneDebugUI_AugmentButton>();
            button.Init(augmentData, isValid);
            button.OnAugmentButtonClick += HandleOnAugmentButtonClick;
            buttonList.Add(button);
        }

        RectTransform rectTransform = listHandler.GetComponent<RectTransform>();
        // The container is 300 wide and tall enough for every row; for example, 25 augments give
        // 25 * 60 = 1500.
        rectTransform.sizeDelta = new Vector2(300, buttonList.Count * itemSize);

        CustomLayout.CreateVerticalLayout(listHandler, buttonList, itemSize, 0);
    }

	public void UpdateRobot(RRobot robot)
	{
		this.robot = robot;
	}
	
    //--------------------------------------------------------------

    private void HandleOnAugmentButtonClick(AugmentData augmentData)
    {
        // Each click builds its own AugmentModel from the shared data before handing it to the
        // robot's augment manager.
        AugmentModel augmentModel = new AugmentModel(augmentData);
        robot.augmentManager.AddAugmentToOwned(augmentModel, true);
    }
}
