/*
 * Scoreboard listing every user on the map. init sizes the background to one 85-unit row per user,
 * clones the template disc once per user, ranks the rows, and scales the card down when there are
 * more than eight users. Every robot health change reruns UpdateRank, which reorders the rows by
 * moving them vertically. DoDestroy removes the health and click subscriptions and calls each
 * disc's Destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class MapScoreboardUIView : UIMenu
{
	public event System.Action<RRobot> OnRobotClick;

	const float rowSize = 85;
	const int MaxRobotNumberWithoutRescale = 8;
	public Text title;
	public MapScoreboardRobotDiscView robotDisc;
	public RectTransform backgroundMiddle;
	public RectTransform backgroundBottom;
    public Transform scorecardTransform;
    private RMScene scene;
	private List<MapScoreboardRobotDiscView> robotDiscList;

    public void init(RMScene scene)
	{
		this.scene = scene;

        title.text = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_survivors").ToUpper();

        // Height grows by one row per user; for example, 6 users give 510. The middle part is
        // stretched by that height and the bottom part moved down by it.
        float height = rowSize * scene.game.userList.Count;
		backgroundMiddle.sizeDelta = new Vector2(backgroundMiddle.sizeDelta.x, height);
		backgroundBottom.localPosition = backgroundBottom.localPosition.SetY(- height);

		InstantiateRobotList();
		UpdateRank();

        if(scene.game.userList.Count > MaxRobotNumberWithoutRescale)
        {
            // For example, 10 users give a ratio of 0.8, so ten rows fit the space of eight. The
            // ratio multiplies the transform's current scale.
            float ratio = (float)MaxRobotNumberWithoutRescale / scene.game.userList.Count;
            scorecardTransform.localScale *= ratio;
        }

		RepositionAnchorList();
	}

	protected override void DoDestroy()
	{
		Debug.Log("DoDestroy: " + robotDiscList + ", robotDiscList.Count = " + robotDiscList.Count);
		// Discs were added in user order, so index i pairs each user with its disc; the Count
		// check skips users that have no disc.
		for (int i = scene.game.userList.Count - 1; i >= 0 ; i--)
		{
			scene.game.userList[i].Robot.OnChangeHealth -= HandleOnRobotChangeHealth;

			if (robotDiscList.Count > i)
			{
				robotDiscList[i].OnButtonClick -= HandleOnRobotButtonClick;
				robotDiscList[i].Destroy();
			}
		}
		
		robotDiscList = null;
	}

	void InstantiateRobotList()
	{
		Debug.Log("InstantiateRobotList: userList.Count = " + scene.game.userList.Count);

		if (robotDiscList.IsNullOrEmpty() == false)
		{
			for (int i = 0; i < robotDiscList.Count; i++) {
				MapScoreboardRobotDiscView robotDisc = robotDiscList[i];
				robotDisc.Destroy();
			}
		}

		robotDiscList = new List<MapScoreboardRobotDiscView>();
		
		for (int i = 0; i < scene.game.userList.Count; i++)
		{
			RUser user = scene.game.userList[i];
			
			// Each clone copies the template's parent and scale and sits one row lower per index.
			// After the loop the template object is destroyed, and the field then refers to a
			// destroyed object.
			GameObject newDiscObj = GameObject.Instantiate(robotDisc.gameObject);
			newDiscObj.transform.parent = robotDisc.transform.parent;
			newDiscObj.transform.localScale = robotDisc.transform.localScale;
			newDiscObj.transform.localPosition = robotDisc.transform.localPosition;
			newDiscObj.transform.localPosition = robotDisc.transform.localPosition.AddY(- rowSize * i);
			
			MapScoreboardRobotDiscView newDiscView = newDiscObj.GetComponent<MapScoreboardRobotDiscView>();
			
			// The map robot is found through the user's arena robot id.
			RMRobot robot = scene.model.RetrieveRobotByArenaRobotId(user.Robot.arenaRobotId);

			newDiscView.Init(robot);
			robotDiscList.Add(newDiscView);
			
			user.Robot.OnChangeHealth += HandleOnRobotChangeHealth;
			newDiscView.OnButtonClick += HandleOnRobotButtonClick;

		}

		Destroy(robotDisc.gameObject);
	}

	public void UpdateRank()
	{
		if (robotDiscList.IsNullOrEmpty())
		{
			return;
		}

		// The second OrderBy sorts the whole list again by health. Because it is a stable sort,
		// the AI ordering only breaks ties, and Reverse puts the highest health first with human
		// users ahead of AI users at equal health. For example, AI 8, human 5, AI 5 become ranks
		// 1, 2, 3.
		List<MapScoreboardRobotDiscView> orderedList = robotDiscList.OrderBy(robot => !robot.robot.model.user.IsAI).OrderBy(robot => robot.robot.model.user.Robot.Health).Reverse().ToList();
		for (int i = 0; i < orderedList.Count ; i++)
		{
			MapScoreboardRobotDiscView robotDisc = orderedList[i];
			robotDisc.UpdateRank(i+1);
			// Only y changes: rank 1 sits at 0 and each lower rank sits one row further down.
			robotDisc.transform.localPosition = robotDisc.transform.localPosition.SetY(- rowSize * i);
		}
	}

	public void UpdateArchEnemy(RMRobot robot)
	{
		// Runs only for a human robot: each disc's icon shows when that disc's arena id matches
		// the robot's arch-enemy id, and is cleared otherwise.
		if (robot.controller.IsAI == false)
		{
			for (int i = 0; i < robotDiscList.Count ; i++)
			{
				MapScoreboardRobotDiscView disc = robotDiscList[i];
				bool isArchEnemy = robot.model.user.Robot.archEnemyId == disc.robot.model.user.Robot.arenaRobotId;
				disc.archEnemyIcon.SetActive(robot.controller.IsAI == false && isArchEnemy);
			}
		}
	}

	void HandleOnRobotButtonClick(RRobot robot)
	{
		if (OnRobotClick!=null) OnRobotClick(robot);
	}

	void HandleOnRobotChangeHealth(int health)
	{
		Debug.Log("HandleOnRobotChangeHealth");
		// Any health change reranks every row, whichever robot changed.
		UpdateRank();
	}
}
