using UnityEngine;

public class MainSpawner : MonoBehaviour {

	//----values----
	public Main mainPrefab;
	public GameObject InControlPrefab;

	//-----private-----
	private Main main;

	//------debug-------
	[Popup("PreSplash","Splash","Main Menu","Title Menu","Map","Battle","Loading","CutScene")]
    public string startState;

	#region //-------UNITY METHODS-----------
	//When the scene loads, the main app thingie
	public void Awake(){
		Debug.Log("MainSpawner::Awake - " + Time.realtimeSinceStartup);

		//Attempt to find the main app
		main = FindObjectOfType(typeof(Main)) as Main;

		//While there is no main, create it
		if(main == null)
		{
			main = Instantiate(mainPrefab, Vector3.zero, Quaternion.identity) as Main;
			main.OnInitComplete += HandleOnInitComplete;
		}

		InControl.InControlManager inControlManager = FindObjectOfType<InControl.InControlManager>();
		// The InControl manager is created once and kept across scene loads.
		if(inControlManager == null){
			DontDestroyOnLoad(Instantiate(InControlPrefab) as GameObject);
		}
		//now kill this as it no longer needs to be on stage
		GameObject.Destroy(this.gameObject);
	}

	/// <summary>
	/// Each string must match a Popup option above exactly; any other value leaves the state
	/// machine unchanged.
	/// </summary>
	void HandleOnInitComplete ()
	{
		main.OnInitComplete -= HandleOnInitComplete;
		Debug.Log("MainSpawner::HandleOnInitComplete - " + Time.realtimeSinceStartup);
		if(startState == "PreSplash")
			main.game.StateMachine.ChangeState("RPreSplashState");
		else if(startState == "Splash")
			main.game.StateMachine.ChangeState("RSplashState");
		else if(startState == "Main Menu")
			main.game.StateMachine.ChangeState("RMainMenuState");
		else if(startState == "Title Menu")
			main.game.StateMachine.ChangeState("RTitleMenuState");
		else if(startState == "Map")
			main.game.StateMachine.ChangeState("RMapState");
		else if(startState == "Battle")
			main.game.StateMachine.ChangeState("RBattleState");
		else if(startState == "Loading")
			main.game.StateMachine.ChangeState("RLoadingState");
		else if(startState == "CutScene")
			main.game.StateMachine.ChangeState("RCutSceneState");
	}

	#endregion
}
