/*
 * Fills one side of the versus intro. Both background images take the location's main color, and
 * the name, user name, money, health and tag line text are written. A placeholder transform is
 * swapped for the character's versus model. One icon is shown per equipped augment, and battle
 * augments are masked when stealth applies.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CustomUI;
using System;

public class RBBattleIntroVSUIRobotView : MonoBehaviour 
{
    public Transform defaultRobot;
    public Image descBackgroundImage;
    public Image augmentBackgroundImage;
    public TextMeshProUGUI robotName;
    public TextMeshProUGUI userName;
    public TextMeshProUGUI robotMoney;
    public TextMeshProUGUI tagLine;
    public Text robotHealth;
    public AugmentIconUIView[] augmentIconList;

    public void Init(
        MapLocationProperties locationProperties,
        RBRobot robot,
        string username
        )
    {
        descBackgroundImage.color = locationProperties.mainColor;
        augmentBackgroundImage.color = locationProperties.mainColor;
        string moneyTag = 
            MonoSingleton<LocalizedTextDatabase>.Instance.
                RetrieveCustomSpriteTag("_money_");
        robotName.text = robot.robot.RobotName.ToUpper();
        robotMoney.text = moneyTag + " " + robot.Money;
        robotHealth.text = robot.robot.Health.ToString();
        userName.text = username.ToUpper();
        // The tag line key is "rb_" + lowercase id + "_tagline". Variants use their own robot id;
        // other characters use the base id.
        if (robot.Character.isVariant)
        {
            tagLine.text = MonoSingleton<LocalizedTextDatabase>.
                            Instance.Get("rb_" + robot.Character.robotId.ToLower() + "_tagline").ToUpper();
        }
        else
        {
            tagLine.text = MonoSingleton<LocalizedTextDatabase>.
                Instance.Get("rb_" + robot.Character.GetBaseID().ToLower() + "_tagline").ToUpper();
        }
        // The versus model copies the placeholder's name, parent and local position, rotation and
        // scale, so it takes the same spot in the layout.
        var newRobot = robot.Character.GetVsRobot().transform;
        newRobot.name = defaultRobot.name;
        newRobot.SetParent(defaultRobot.parent);
        newRobot.localPosition = defaultRobot.localPosition;
        newRobot.localRotation = defaultRobot.localRotation;
        newRobot.localScale = defaultRobot.localScale;

        // Battle augments are masked only when the robot has the stealth augment and its
        // controller hides its hand.
        var hideAugmentBattle = robot.HasAugmentStealth && robot.Controller.isHandHidden;
        // Icons beyond the number of equipped augments are turned off. Augments beyond the icon
        // count get no icon.
        for (var i = 0; i < augmentIconList.Length; i++)
        {
            var icon = augmentIconList[i];
            if (i < robot.robot.augmentManager.equippedAugmentList.Count)
            {
                var augment = robot.robot.augmentManager.equippedAugmentList[i];
                var isHidden = augment.augmentData.IsBattle && hideAugmentBattle;
                icon.SetModel(augment);
                icon.SetHidden(isHidden);
                icon.gameObject.SetActive(true);
            }
            else
            {
                icon.gameObject.SetActive(false);
            }

        }

        // Init can run only once per instance, because afterwards defaultRobot refers to a
        // destroyed object.
        Destroy(defaultRobot.gameObject);
    }
}
