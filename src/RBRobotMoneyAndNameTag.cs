/*
 * Supplies the info pop-up for a robot's name and money tag. It picks the enemy or player text
 * keys by whether the robot's controller is AI, and localizes them on each read.
 */
using UnityEngine;

public class RBRobotMoneyAndNameTag : InfoPopUpInteractableEntity
{
    public override object infoData
    {
        get
        {
            string nameString = robot.Controller.IsAI ? "rb_enemy_name_and_money_popup_title" : "rb_player_name_and_money_popup_title";
            string descString = robot.Controller.IsAI ? "rb_enemy_name_and_money_popup_desc" : "rb_player_name_and_money_popup_desc";
            string popupTitle = MonoSingleton<LocalizedTextDatabase>.Instance.Get(nameString);
            string popupDesc = MonoSingleton<LocalizedTextDatabase>.Instance.Get(descString);

            return new BasicInfoPopUpData(popupTitle, popupDesc);
        }
    }

    public override InfoPopUpAnchorType popUpAnchorType
    {
        get { return InfoPopUpAnchorType.World; }
    }

    /// <summary>
    /// Must be set through SetRobotModel before infoData is read, because the getter dereferences
    /// it.
    /// </summary>
    private RBRobot robot;

    public void SetRobotModel(RBRobot robot)
    {
        this.robot = robot;
    }

    protected override void DoAwake()
    { }
}
