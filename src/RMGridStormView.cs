using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pre-builds a hidden pool of storm tiles sized by the storm radius, shown on ready and hidden on
/// release.
/// </summary>
public class RMGridStormView : MonoBehaviour
{
	public GameObject                   stormHexPrefab;

	public RMGridStormModel           stormModel        { get; private set; }
	public RMGridStormController      stormController   { get; private set; }

	private RMGridModel                 gridModel;
	private Transform                   cachedTransform;
	private List<Transform>             hexTransformList;
	
	// PUBLIC METHODS --------------------------------------------------

	public void Init( RMGridModel gridModel )
	{
		// Queue data
		this.gridModel    = gridModel;
		stormModel        = gridModel.stormModel;
		stormController   = gridModel.stormController;
		cachedTransform   = transform;
		hexTransformList  = new List<Transform>();

		// Handle events
		stormController.OnReady   += OnStormReady;
		stormController.OnRelease += OnStormRelease;


		// Get sorted list of hexes in this storm
		var sortedHexCoordList   = HexMath.AxRadius( stormModel.currentHexCoord.V2, stormModel.radius );

		// For each of this hexes
		int length               = sortedHexCoordList.Count;
		for( int i = 0; i < length; i++ )
		{
			// Recover the coordinate
			var hexCoord         = sortedHexCoordList[i];

			// Create the estation hex, ensure organization
			var hex              = Instantiate( stormHexPrefab ).transform;
			// Parenting under this view keeps the tiles grouped and destroyed together with it.
			hex.SetParent( cachedTransform );

			// Hide it
			hex.gameObject.SetActive( false );

			// Pile to list
			hexTransformList.Add( hex );
		}


		// Check for when it can begin storm
		if( stormModel.isReady )
			OnStormReady();
	}

   void OnDestroy()
   {
	   // Ignore storm events
	   stormController.OnReady   -= OnStormReady;
	   stormController.OnRelease -= OnStormRelease;
   }

	/// <summary>
	/// Repositioning comes before activation so tiles never appear at stale positions.
	/// </summary>
	private void OnStormReady   ()
	{
		// Reposition hex list
		RepositionHexList();

		// Activate all its children
		int length  = hexTransformList.Count;
		for( int i = 0; i < length; i++ )
			hexTransformList[i].gameObject.SetActive( true );
	}

	private void OnStormRelease ()
	{
		// Deactivate all its children
		int length  = hexTransformList.Count;
		for( int i = 0; i < length; i++ )
			hexTransformList[i].gameObject.SetActive( false );
	}

	private void RepositionHexList()
	{
		// For each of this hexes
		int length  = stormModel.coordList.Count;
		// Loops over the model's coordList, which must hold no more entries than the pool built
		// from the radius, or the index runs past the list.
		for( int i = 0; i < length; i++ )
		{
			// Recover objects
			var hex         = hexTransformList[i];
			var coord       = stormModel.coordList[i];

			// Set at position
			var position    = gridModel.RetrieveHexPosition( coord );
			hex.position    = position;
		}
	}
}
