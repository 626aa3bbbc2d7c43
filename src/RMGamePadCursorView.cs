using UnityEngine;

/// <summary>
/// Gamepad cursor that follows the controller's hex and shows the attack button only over an
/// attackable computer-controlled robot.
/// </summary>
public class RMGamePadCursorView : MonoBehaviour
{
   public  GameObject                gamePadButton;
	
	private RMGamePadCursorController   gamePadCursorController;

	public void Init( RMGamePadCursorController gamePadCursorController )
	{
		// Guardar el controlador
		this.gamePadCursorController   = gamePadCursorController;

		// Listen for events
		gamePadCursorController.OnMove          += HandleOnMove;
		gamePadCursorController.OnVisibleChange += HandleOnVisibleChange;

		// Start hidden
		HandleOnVisibleChange( false );
	}

	void OnDestroy()
	{
		// Stop listening events
		gamePadCursorController.OnMove          -= HandleOnMove;
		gamePadCursorController.OnVisibleChange -= HandleOnVisibleChange;
	}

	// EVENTS ----------------------------------------------------------

	private void HandleOnMove( AxCoord coord )
	{
		// Mover posición al hex actual
		var position         = gamePadCursorController.scene.model.grid.model.RetrieveHexPosition( gamePadCursorController.hexData.hexCoord );
		transform.position   = position;

		// Mostrar o no el botón
		CheckIsButtonVisible();
	}

	private void HandleOnVisibleChange( bool isVisible )
	{
		// Dar visibilidad
		gameObject.SetActive( isVisible );

		// Mostrar o no el botón
		CheckIsButtonVisible();
	}
	
	// HELPERS ----------------------------------------------------------
	
	private void CheckIsButtonVisible()
	{
		// Si tiene hex data
		if( gamePadCursorController.hexData != null )
		{
			// Y esta ocupado
			if( gamePadCursorController.hexData.HasRobot )
				// Habilitar si es posible atacar
				gamePadButton.SetActive( gamePadCursorController.hexData.robotController.model.user.IsAI &&
												 gamePadCursorController.CanAttackRobotOnHexData( gamePadCursorController.hexData ) &&
					 !GameConfig.isVideoCaptureMode );
			// Si esta libre
			else
			{
				// Deshabilitar botón
				gamePadButton.SetActive( false );
			}
		}
	}
}
