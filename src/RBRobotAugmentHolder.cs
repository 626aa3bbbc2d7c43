/*
 * Builds one augment view for each augment the robot has equipped, lays them out centred in a row,
 * and shows or hides them as the robot's augment visibility changes. Init has to run first,
 * because the visibility handler walks the list it creates.
 */
using System.Collections.Generic;
using UnityEngine;

public class RBRobotAugmentHolder : MonoBehaviour
{
    public GameObject augmentViewPrefab;
    public Transform holder;

    public List<RBRobotAugmentView> augmentViewList { get; private set; }

    private RBRobot robot;

    public void Init(RBRobot robot)
    {
        this.robot = robot;

        InstantiateAugmentList();

        // Starts as if augments were hidden: views show only when the robot has no augment
        // stealth.
        HandleOnAugmentVisibilityChange(false);

        robot.OnAugmentVisibilityChange += HandleOnAugmentVisibilityChange;
    }

    private void InstantiateAugmentList()
    {
        augmentViewList = new List<RBRobotAugmentView>();
        for (int i = 0; i < robot.robot.augmentManager.equippedAugmentList.Count; i++)
        {
            RBRobotAugmentView view = Instantiate(augmentViewPrefab).GetComponent<RBRobotAugmentView>();
            AugmentModel augment = robot.robot.augmentManager.equippedAugmentList[i];

            view.Init(augment, augment.augmentData.IsBattle);
            augmentViewList.Add(view);
        }

        CustomLayout.CreateCenteredHorizontalLayout(holder, augmentViewList, 0.8f);
    }

    private void HandleOnAugmentVisibilityChange(bool augmentVisible)
    {
        UpdateAugmentVisibility(augmentVisible);
    }

    private void UpdateAugmentVisibility(bool augmentVisible)
    {
        bool isVisibleInAnyCircumstance = robot.robot.augmentManager.equippedAugmentList.Count > 0;
        gameObject.SetActive(isVisibleInAnyCircumstance);

        // The holder stays active only while at least one augment is equipped; the views show when
        // augments are made visible or the robot has no augment stealth.
        bool visible = augmentVisible || !robot.HasAugmentStealth;
        for (int i = 0; i < augmentViewList.Count; i++)
        {
            augmentViewList[i].SetVisible(visible);
        }
    }
}
