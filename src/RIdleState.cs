/*
 * Idle game state that never loads a scene: Init clears loadScene before base.Init, so Enter marks
 * the scene loaded immediately.
 */
using UnityEngine;

public class RIdleState : RGameState
{
    #region Properties
    public override string sceneName { get { return GameStateId.Idle; } }
    #endregion

    #region Communication
    public RIdleState() : base()
    {
        
    }
    #endregion

    #region StateInterface
    public override void Init()
    {
        loadScene = false;
		base.Init();
	}

	public override void Reason()
	{   
        base.Reason();
    }
    #endregion
}
