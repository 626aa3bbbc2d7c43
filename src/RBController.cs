/*
 * Battle-level controller that creates and drives the cursor: Init instantiates it from the asset
 * database and wires it up, Loop forwards each tick to it, and Die tears down the cursor and every
 * user controller.
 */
using CardGame;
using UnityEngine;

public class RBController : MVCControllerBase<RBModel> {
	public RBScene scene;
	public RBCursor cursor;

	public virtual void Init(RBScene scene) {
		this.scene = scene;

		cursor = ObjectX.Instantiate<RBCursor>(MonoSingleton<RAssetDatabase>.Instance.battleObjectDatabase.cursor);
		cursor.gameModel = model;
		cursor.gameController = this;
		cursor.Init();
	}

	public override void Loop() {
		cursor.Loop();
	}

	public override void Die() {
		cursor.Die();

		foreach (RBPlayerController controller in scene.model.userControllerList) {
			controller.Die();
		}
	}
}
