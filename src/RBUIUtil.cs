/*
 * Swaps a UI placeholder for a character's robot model. The model is placed as a sibling of the
 * placeholder at zero local offset and unit scale, masked, and set playing the given animation;
 * then the placeholder is destroyed.
 */
using UnityEngine;
using System;

public static class RBUIUtil
{

    public static GameObject CreateUIRobot(GameObject uiRobotPlaceHolder, CharacterProperties character, string animationName) {

        //add vs robot
        var vsRobot = character.GetVsRobot();
        vsRobot.transform.SetParent(uiRobotPlaceHolder.transform.parent);
        vsRobot.transform.localPosition = Vector3.zero;
        vsRobot.transform.localScale = Vector3.one;

        // Win poses get a 15 degree tilt around Z.
        if (animationName == RBUIAnimationName.Win) {
            vsRobot.transform.localRotation = vsRobot.transform.localRotation * Quaternion.Euler(0, 0, 15);
        }

        var uiMask = vsRobot.GetComponent<UIRobotMask>();
        uiMask.SetMaskActive();

        uiMask.Play(animationName);
        UnityEngine.Object.Destroy(uiRobotPlaceHolder);

        return vsRobot;
    }
}

public static class RBUIAnimationName
{
    public static string Win = "Win";
    public static string Lose = "Lose";
}
