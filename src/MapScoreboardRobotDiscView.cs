/*
 * One row of the map scoreboard for a robot. Init places the character's disc under the anchor,
 * names the row, shows the flag for human users and the current stealth state, and subscribes to
 * the button and to the controller's stealth and death events. The public Destroy method only
 * removes those subscriptions and must be called before the row is discarded. UpdateRank refreshes
 * the rank, the dead visuals and the striped background.
 */
using UnityEngine;
using UnityEngine.UI;
using CustomUI;

public class MapScoreboardRobotDiscView : MonoBehaviour
{
	public GameObject flag;
	public GameObject deadFlag;
	public GameObject background;
	public GameObject deadDisc_Back;
	public GameObject deadDisc_Front;
	public GameObject archEnemyIcon;
	public GameObject stealthDisc;
	public Animator discAnimator;
	public UIButton button;
	public Transform robotAnchor;
	public Text robotName;
	public Text robotRank;
	public RMRobot robot{get;private set;}
	
	public event System.Action<RRobot> OnButtonClick;

	public void Init(RMRobot robot)
	{
		this.robot = robot;

		flag.SetActive(!robot.model.user.IsAI);

		// The character disc is moved under the anchor, takes the anchor's scale and sits at its
		// local origin.
		GameObject characterDisc = robot.model.user.Robot.Character.GetMapScoreBoard();
		characterDisc.transform.SetParent(robotAnchor);
		characterDisc.transform.localScale = robotAnchor.localScale;
		characterDisc.transform.localPosition = Vector3.zero;

		// Assigns the GameObject's name, so the row object is renamed after the robot.
		name = robot.model.user.Robot.RobotName;
		robotName.text = name.ToUpper();

		button.OnClick += HandleOnButtonClick;

		archEnemyIcon.SetActive(false);
		// The current stealth state is applied before subscribing, so the row is right even if no
		// change event ever comes.
		HandleOnRobotSetStealth(robot.controller.hasStealth);

		robot.controller.OnSetStealth += HandleOnRobotSetStealth;
		robot.controller.OnDead += HandleOnRobotDead;
	}

	public void Destroy()
	{
		robot.controller.OnSetStealth -= HandleOnRobotSetStealth;
		robot.controller.OnDead -= HandleOnRobotDead;
		button.OnClick -= HandleOnButtonClick;
	}

	public void UpdateRank(int rank)
	{
		robotRank.text = rank.ToString();
		robotName.color = robot.model.user.Robot.isDead ? Color.black : Color.white;
		if (deadDisc_Back.gameObject != null) deadDisc_Back.gameObject.SetActive(robot.model.user.Robot.isDead);
		if (deadDisc_Front.gameObject != null) deadDisc_Front.gameObject.SetActive(robot.model.user.Robot.isDead);
		if (deadFlag != null) deadFlag.SetActive(robot.model.user.Robot.isDead);
		// Only even ranks show the background, which stripes every other row.
		if (background != null) background.SetActive(rank%2==0);
	}

	void HandleOnButtonClick()
	{
		if (OnButtonClick!=null) OnButtonClick(robot.model.user.Robot);
	}

	void HandleOnRobotSetStealth(bool hasStealth)
	{
		stealthDisc.SetActive(hasStealth);
	}

	/// <summary>
	/// A death only plays the pulse animation; the dead disc and flag appear at the next
	/// UpdateRank.
	/// </summary>
	void HandleOnRobotDead(RMRobotController robotController)
	{
		discAnimator.Play("Pulse");
	}
}
