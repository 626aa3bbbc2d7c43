/*
 * Scene controller for the title menu that creates and wires the model, view and controller, and
 * forwards each frame to them. The model is created first because its Init starts the state
 * machine that requiresSecondController reads.
 */
using UnityEngine;

public class RTScene : BaseSceneController
{
	#region Variables
	public RTModel model;
    public RTView view;
	public RTController controller;
	#endregion

	#region Properties
	protected override bool hasToCheckForDisconnectedGamepads { get { return true; } }
    protected override bool requiresSecondController
    {
        get { return model.stateMachine.currentState.RequiresSecondController; }
    }
    #endregion

    #region StateInterface
    public override void Init(RGameState gameState)
    {
        base.Init(gameState);

		model = new RTModel();
		model.Init(this);

        // The view gets the model before its own Init, and the controller only once that exists.
        view.ChangeModel(model);
        view.Init();

        controller = new RTController();
        controller.ChangeModel(model);
        controller.Init(this);

        view.ChangeController(controller);

        loaded = true;
        game.Reset();
    }

    public override void Begin()
    {
        base.Begin();

        model.Begin();
    }

	public override void Loop(float deltaTime) // IState
	{
        // While the disconnected-gamepad popup is up nothing runs, base.Loop included.
        if (!hasShownDisconnectedGamepadPopUp)
        {
            model.Loop(deltaTime);
            controller.Loop();
            view.Loop();

            base.Loop(deltaTime);
        }
	}

	public override void Die() 
	{
		Debug.Log("Die Title");

		base.Die();
    }
    #endregion

    #region Methods
    #endregion

    #region Events
    #endregion
}
