/*
 * Creates an RMGuardView for each guard controller that the grid's guard controller lists at Init,
 * and keeps the views in a list. A view that raises OnDestroyed is unsubscribed and dropped from
 * the list, so OnDestroy only detaches from views still listed.
 */
using System.Collections.Generic;
using UnityEngine;

public class RMGridGuardView : MonoBehaviour
{
   public GameObject             guardPrefab;
   private RMGridModel             gridModel;
   private List<RMGuardView>       guardViewList;
	
    public void Init( RMGridModel gridModel )
	{
		// Queue data
		this.gridModel   = gridModel;

		// Create guards
		guardViewList    = new List<RMGuardView>();
		// The guard count is read once here, so guards added later get no view.
		int length       = gridModel.guardController.guardControllerList.Count;
		for( int i = 0; i < length; i++ )
		{
			// Recoger datos
			var guardController   = gridModel.guardController.guardControllerList[i];

			// Crear guardián
			var guardView         = Instantiate( guardPrefab ).GetComponent<RMGuardView>();

			// Inicializar guardián
			guardView.Init( guardController.guardModel, guardController );

			// Queue in list
			guardViewList.Add( guardView );

			// Listen for destroy event
			guardView.OnDestroyed += HandleOnGuardViewDestroyed;
		}
	}

   void OnDestroy()
   {
   	int length    = guardViewList.Count;
   	
   	// Remove all listeners
	   for( int i = 0; i < length; i++ )
	   {
		   var guardView   = guardViewList[i];
		   guardView.OnDestroyed -= HandleOnGuardViewDestroyed;
	   }
   }

	/// <summary>
	/// Detaching and removing here keeps OnDestroy from touching views that have already destroyed
	/// themselves.
	/// </summary>
	private void HandleOnGuardViewDestroyed( RMGuardView guardView )
	{
		// Remove listener
		guardView.OnDestroyed -= HandleOnGuardViewDestroyed;

		// Dequeue from list
		guardViewList.Remove( guardView );
	}
}
