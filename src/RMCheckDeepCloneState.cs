/*
 * Revives robots that have a pending deep-clone revival, then ends the turn. Enter starts a
 * coroutine on the proxy singleton that walks the scene's robot dictionary. It waits on
 * DeepCloneAnimation for each robot with hasToRevive set, so revivals play one after another,
 * about four seconds each, before EndCurrentTurn is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RMCheckDeepCloneState : RMState
{
    #region State Methods
    public RMCheckDeepCloneState()
    {

    }

    public override void Enter()
    {
        Debug.Log("RMCheckDeepCloneState Enter");
        base.Enter();
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(CheckHasToEndTurn());
    }

    public override void Exit()
    {
        Debug.Log("RMCheckDeepCloneState Exit");
        base.Exit();
    }

    IEnumerator CheckHasToEndTurn()
    {
        foreach (KeyValuePair<string, RMRobot> pair in context.scene.model.robotDictionary)
        {
            if(pair.Value.model.user.Robot.hasToRevive == true)
            {
                Debug.Log("Found robot to revive: " + pair.Value.model.user.Robot.RobotName);
                // Yielding the started coroutine waits for this robot's revival to finish before
                // the loop moves to the next robot.
                yield return MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(DeepCloneAnimation(pair.Value));
            }
        }

        EndCurrentTurn();
    }

    IEnumerator DeepCloneAnimation(RMRobot robot)
    {
        Debug.Log("DeepCloneAnimation: " + robot.model.user.Robot.RobotName);
        // Cleared first so the robot is not picked up for revival again.
        robot.model.user.Robot.hasToRevive = false;

        yield return new WaitForSeconds(.25f);

        //visual effect
        robot.controller.DeepClone();

        yield return new WaitForSeconds(.75f);

        //get available hexes
        List<HexData> availableHexDataList = new List<HexData>(context.scene.model.grid.model.hexList.Values);
        //find valid coord so that we can move destroyed robot
        AxCoord validCoord = context.scene.game.RetrieveValidPosition(availableHexDataList, context.scene.game.CheckIsValidPosition_FuncAfterClone);

        HexData validHexData = context.scene.model.grid.model.RetrieveHexData(validCoord);
        robot.controller.PutOnHex(validHexData);

        // The path check runs after the robot has been moved to its new hex.
        context.scene.game.CheckForPath();

        //highlight clone
        Vector3 hexPosition = context.scene.model.grid.model.RetrieveHexPosition(validCoord);
        context.scene.view.gameCamera.MoveTo(hexPosition, .5f);

        yield return new WaitForSeconds(.5f);
        //deactivate and set used up the deep clone augment
        AugmentModel augment = robot.model.user.Robot.augmentManager.RetrieveEquippedAugment(AugmentId.DeepClone);
        augment.UseUp();
        augment.Activate();

        //replenish health
        int healthValue = Mathf.FloorToInt(robot.model.user.Robot.maxHealth * .5f);
        healthValue = Mathf.Clamp(healthValue, 1, healthValue);
        robot.model.user.Robot.Health = healthValue;
        //create floating number
        GameObject healthRiser = context.scene.model.poolManager.retrievePoolInstance("FloatNumber_Map").gameObject;
        // The floating number appears 5 units above the robot's new hex.
        healthRiser.transform.position = context.scene.model.grid.model.HexToWorld(robot.model.hexCoord).AddY(5);
        healthRiser.GetComponent<FloatNumber>().Init(healthValue);

        //visuals
        robot.controller.Revive();

        GameObject deepCloneAnimator = GameObject.Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.deepCloneAnimator);
        deepCloneAnimator.transform.position = robot.model.viewTransform.position;

        yield return new WaitForSeconds(2.5f);
        //dehighlight when done
        validHexData.UpdateProperties();
    }

    #endregion
}
