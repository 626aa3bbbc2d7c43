/*
 * Shows the grid's cloud model as a pool of hex sprites that keep drifting around their assigned
 * hexes. RMGridCloudView creates one GridCloudHexView per hex within the cloud radius. On each
 * cloud controller OnMove it gives view i the coordinate of cloudModel.hexDataList[i] and hides
 * the views left over. Each GridCloudHexView lerps from where it is toward a randomly offset point
 * above its hex, then picks a new offset and speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridCloudHexView: MonoBehaviour
{
	/// <summary>
	/// Length of one drift leg in timer units; timer is also the Lerp factor, so with speed 1.25 a
	/// leg takes 0.8 seconds.
	/// </summary>
	private   const float     MoveTime = 1;

	private   Vector3         currentPosition;
	private   Vector3         startPosition;
	private   Vector3         targetPosition;
	private   float           timer;
	private   float           speed;
	private   RMGridModel     gridModel;
	private   Transform       cachedTransform;

	public    AxCoord         hexCoord;


	public void Init( RMGridModel gridModel, AxCoord hexCoord )
	{
		// Recoger valores
		this.gridModel  = gridModel;
		var newCenter   = gridModel.HexToWorld( gridModel.cloudModel.currentHexCoord );

		// Colocar hex en la posicion del centro
		cachedTransform = transform;
		cachedTransform.localPosition += newCenter;

		SetHexCoord( hexCoord );
		SetHexInTargetPosition();
	}
	
	void Update()
	{
		if( timer < MoveTime )
		{
			timer  += Time.deltaTime * speed;
			cachedTransform.position = Vector3.Lerp( startPosition, targetPosition, timer );
		}
		else
			SetHexInTargetPosition();
	}

	public void     SetHexCoord     ( AxCoord hexCoord )
	{
		this.hexCoord    = hexCoord;
		// The resting point sits 2.5 units above the hex; a call mid-leg only changes the next
		// target, not the one being approached.
		currentPosition  = Vector3X.AddY( gridModel.RetrieveHexPosition(hexCoord), 2.5f );
	}

	private void    SetHexInTargetPosition  ()
	{
		timer            = 0;
		speed            = Random.Range( 1f, 1.5f );
		// A random point in the unit sphere, flattened to Y zero and scaled, gives a horizontal
		// offset of at most 0.35 units.
		var insideUnit   = Vector3X.SetY( Random.insideUnitSphere, 0 ) * 0.35f;

		startPosition    = cachedTransform.position;
		targetPosition   = currentPosition + insideUnit;
	}
}

public class RMGridCloudView : MonoBehaviour
{
	public  GameObject                     cloudHexPrefab;
	
	public RMGridCloudModel              cloudModel        { get; private set; }
	public RMGridCloudController         cloudController   { get; private set; }

	private RMGridModel                    gridModel;
	private List<GridCloudHexView>           hexList;
	
	// PUBLIC METHODS --------------------------------------------------

	public void Init( RMGridModel gridModel )
	{
		// Queue the data
		this.gridModel              = gridModel;
		cloudModel        = gridModel.cloudModel;
		cloudController   = gridModel.cloudController;
		hexList           = new List<GridCloudHexView>();

		// Create the hexes
		int length        = HexMath.AxRadius( AxCoord.zero.V2, cloudModel.radius ).Count;
		for( int i = 0; i < length; i++ )
		{
			// Create the hex
			var hex     = Instantiate( cloudHexPrefab ).GetComponent<GridCloudHexView>();

			// Initialize it
			hex.Init( gridModel, cloudModel.currentHexCoord );

			// Queue in hex list
			hexList.Add( hex );
		}


		// Initialize system
		OnMove();

		// Handle events
		cloudController.OnMove += OnMove;
	}

	void OnDestroy()
	{
		// Stop listening for event
		cloudController.OnMove -= OnMove;
	}

	/// <summary>
	/// The hexes are created without a parent, so destroying this object alone would leave them in
	/// the scene.
	/// </summary>
	public void Remove()
	{
		// Clear all hexes
		int length        = hexList.Count;
		for( int i = 0; i < length; i++ )
			Destroy( hexList[i].gameObject );

		// Destroy self
		Destroy( gameObject );
	}
	
	// CLOUD MOVING ----------------------------------------------------

	private void OnMove()
	{
		Debug.Log( "RMGridCloudView: OnMove" );

		// For each view
		int  length   = hexList.Count;
		// View i always follows hexDataList[i]; surplus views are hidden and surplus data entries
		// get no view.
		for( int i = 0; i < length; i++ )
		{
			// Recover hex and data
			var hex           = hexList[i];

			// If view has a reference
			if( i < cloudModel.hexDataList.Count )
			{
				// Recover corresponding data
				var hexData   = cloudModel.hexDataList[i];
				
				// Activate and relocate
				hex.gameObject.SetActive( true );
				hex.SetHexCoord( hexData.hexCoord );
			}
			else
				hex.gameObject.SetActive( false );
		}

		Debug.Log( "RMGridCloudView: finished moving" );
	}
}
