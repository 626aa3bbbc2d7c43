/*
 * Game state for the cut-scene scene: it finds the RPCutScene controller, chooses the clip and
 * drives the controller every frame. isAttractLoop selects the menu video and is cleared on Exit.
 */
using UnityEngine;

public class RCutSceneState : RGameState {

    public RPCutScene scene;

    public bool isAttractLoop;

	public override string sceneName {
		get {
			return GameStateId.CutScene;
		}
	}

    // -------------------------------------------------------------------------

    public override void OnLoad() {
        Debug.Log("RCutSceneState OnLoad");

		// On a repeat load only the clip is chosen again; Init, Begin and base.OnLoad are skipped.
		if (scene) {
            SetVideo();
            return;
        }

        scene = ObjectX.FindObjectOfType<RPCutScene>();
		if (scene == null) {
            Debug.LogError (DebugX.LogString(scene));
        }

        SetVideo();

		scene.Init(this);
		scene.Begin();

		base.OnLoad();
	}

    bool SetVideo(){
        var currentTournamentID = PersistentMonoSingleton<Main>.Instance.currentTournament.tournamentData.index;
        bool videoAvailable = scene.cutSceneMenu.tournamentHasCutScene (currentTournamentID);
		// The attract loop always plays clip 0; otherwise the tournament index is used as the clip
		// index when such a clip exists.
		if (isAttractLoop) {
			scene.cutSceneMenu.SetClip (0); // warning hardwired to menu video
		} else {
			if (videoAvailable) {
				scene.cutSceneMenu.SetClip (currentTournamentID);
			}
		}
		return videoAvailable;
    }

    public override void Update (float deltaTime){
        if (sceneLoaded)
			scene.Loop(deltaTime);
		base.Update (deltaTime);
	}

	public override void Exit (){
        isAttractLoop = false;
		base.Exit ();
	}
}
