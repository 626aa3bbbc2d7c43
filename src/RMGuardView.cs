using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one guard and the outline of the in-bounds hexes it covers, hidden while the guard is
/// hidden and destroyed on its death.
/// </summary>
public class RMGuardView : MonoBehaviour
{
   public  RMGuardModel                 guardModel    { get; private set; }
	public  RMGuardController            guardController   { get; private set; }
	private List<HexOutline>             outlineHexList;

	public event System.Action<RMGuardView> OnDestroyed;
	
   public void Init( RMGuardModel guardModel, RMGuardController guardController )
   {
	   // Guardar referencias
	   this.guardModel          = guardModel;
	   this.guardController     = guardController;
	   
	   // Inicializar mando
	   this.guardModel.Init( transform );
	   this.guardController.Init();

	   // Posicionar
	   transform.position       = guardModel.gridModel.RetrieveHexPosition( guardModel.hexCoord );

	   // Pintar outline
		CalculateOutlineHexList();

	   // Actualizar outline si lo necesita
	   this.guardModel.OnHasToUpdateOutline += HandleOnHasToUpdateOutline;

	   // Escuchar eventos
	   guardModel.OnHide         += HandleOnHide;
	   guardController.OnDied    += HandleOnDied;

   }

	void OnDestroy ()
	{
		// Dejar de escuchar eventos
		guardModel.OnHide         -= HandleOnHide;
		guardModel.OnHasToUpdateOutline -= HandleOnHasToUpdateOutline;
		guardController.OnDied    -= HandleOnDied;
	}
	
	// OUTLINE -------------------------------------------------------

	private void CalculateOutlineHexList()
	{
		// Limpiar lista anterior
		RemoveOutlineHexList();

		// Crear lista de outlines
		outlineHexList             = new List<HexOutline>();

		// Para cada hex en el rango
		var hexDataListInRadius    = guardModel.gridModel.RetrieveHexDataListInRadius( guardModel.hexCoord, guardModel.radius );
		// Out-of-bounds hexes are filtered first so edges facing them are drawn as part of the
		// border.
		var hexCoordListInsideBounds = new List<AxCoord>();

		// Para cada hex en la lista de dentro del radio
		foreach( var hexData in hexDataListInRadius )
		{
			// Si esta dentro de los limites
			if( guardModel.gridModel.isCoordOnBounds( hexData.hexCoord ) )
				// Encolarlo
				hexCoordListInsideBounds.Add( hexData.hexCoord );
		}

		// Crear outlines sólo si pertenece a los bounds
		foreach( var hexCoord in hexCoordListInsideBounds )
		{
			// Crear hex
			var hexOutline             = Instantiate( RMAssetDatabase.Instance.mapViewDatabase.hexOutline ).GetComponent<HexOutline>();
			// Each of the six edges is shown only when the neighbour in that direction is outside
			// the covered set, so only the outer border is drawn.
			hexOutline.transform.position = guardModel.gridModel.RetrieveHexPosition( hexCoord );

			// Para cada coordenada alrededor
			for( int i = 0; i < HexMath.AxDirections.Length; i++ )
			{
				// Recoger el valor al lado
				var coordAround                  = hexCoord + HexMath.AxDirections[i];

				// Cambiar a activo si no esta dentro de la lista
				hexOutline.outlineList[i].SetActive( !hexCoordListInsideBounds.Contains( coordAround ) );
			}

			// Dibujar hex
			hexOutline.Init( hexCoord );

			// Añadirlo a la lista
			outlineHexList.Add( hexOutline );
			
			// Actualizar visibilidad
			HandleOnHide( guardModel.isHidden );
		}
	}

	private void RemoveOutlineHexList()
		{
			if( outlineHexList != null )
			{
				foreach( var hexOutline in outlineHexList )
					Destroy( hexOutline.gameObject );

				outlineHexList.Clear();
			}
		}

	private void HandleOnHide( bool isHidden )
	{
		// Si esta escondido
		if( isHidden )
		{
				// Entries may already be destroyed Unity objects, hence the null checks.
				foreach( var hexOutline in outlineHexList )
			{
					if( hexOutline != null )
						hexOutline.gameObject.SetActive( false );
			}
			}
		// Si no esta escondido
		else
		{
				foreach( var hexOutline in outlineHexList )
			{
					if( hexOutline != null )
					{
						// When visible, outlines over dark hexes stay hidden; hexes with no data
						// keep their current state.
						var hexData    = guardModel.gridModel.RetrieveHexData( hexOutline.hexCoord );

						if( hexData != null )
							hexOutline.gameObject.SetActive( !hexData.IsDark );
					}
				}
		}

		// Actualizar la visibilidad del control
		if( gameObject != null ) gameObject.SetActive( !isHidden );
	}

	private void HandleOnHasToUpdateOutline()
		{
		CalculateOutlineHexList();
		}
		
	// DEATH ------------------------------------------------------------
	
	private void HandleOnDied( RMGuardController guardController )
	{
		// Destruir outline
		RemoveOutlineHexList();

		// Destroy game object
		Destroy( gameObject );

		// Notify
		if( OnDestroyed != null )
			OnDestroyed( this );
	}

	// UPDATE ----------------------------------------------------------

	void Update()
	{
		guardController.UpdateController( Time.deltaTime );
	}
}
