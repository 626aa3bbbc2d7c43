/*
 * Creates one robot slot view per player in the player manager, binds each to its robot and the
 * game model before Init, and forwards Loop to all of them. Only the first two slots are then
 * placed on the first two configured positions.
 */
using System.Collections.Generic;
using CardGame;
using UnityEngine;

public class RBRobotSlotsView : RBMVCView
{
    public List<Transform> robotPositionList;

    public List<RBRobotSlotView> robotSlots { get; private set; }
    public override void Init()
    {
        robotSlots = new List<RBRobotSlotView>();
      
        for (int i = 0; i < model.playerManager.players.Count; i++)
        {
            InstantiateRobotSlotView(model.playerManager.players[i]);
        }

        SetRobotsPositions();
    }

    public override void Loop()
    {
        for (int i = 0; i < robotSlots.Count; i++)
        {
            robotSlots[i].Loop();
        }
    }

    private void SetRobotsPositions()
    {
        // Needs at least two slots and two positions; the list indexing throws otherwise.
        RBRobotSlotView robotAView = robotSlots[0];
        RBRobotSlotView robotBView = robotSlots[1];

        Vector3 robotAPosition = robotPositionList[0].position;
        Vector3 robotBPosition = robotPositionList[1].position;
      
        // An AI robot facing a human is swapped to the second position on the right, so in a
        // human-versus-AI battle the human stands on the left. Otherwise list order decides.
        if (robotAView.model.Controller.IsAI && !robotBView.model.Controller.IsAI)
        {          
            robotAView.SetPosition(robotBPosition, 1, false);
            robotBView.SetPosition(robotAPosition, 0, true);
        }
        else
        {
            robotAView.SetPosition(robotAPosition, 0, true);
            robotBView.SetPosition(robotBPosition, 1, false);
        }
    }

    protected void InstantiateRobotSlotView(ICardGamePlayer player)
    {
        RBRobot robot = (RBRobot) player;
        RBRobotSlotView robotSlotView = ObjectX.InstantiateAsChild<RBRobotSlotView>(
            MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.robotSlot, 
            transform, true);
        robotSlotView.ChangeModel(robot);
        robotSlotView.ChangeGameModel(model);
        robotSlotView.Init();
        robotSlots.Add(robotSlotView);
    }
}
