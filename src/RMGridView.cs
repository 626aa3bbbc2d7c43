/*
 * Builds and keeps up to date the visual side of the hex map. InitGrid creates one RMGridHexView
 * per model hex, keyed by the id from MapShapeGenerator.CreateHexId, and attaches a treasure,
 * diversion, narrative or death marker where the data calls for one. InitHazards then creates the
 * hazard views and subscribes to model events. From that point the model drives the view through
 * events: hexes are added, removed or shifted, markers appear, and the move overlay is rebuilt
 * from pooled instances whose shared materials a coroutine scrolls. The hexViewList dictionary is
 * the state that every handler uses to find a hex's view. InitGrid sets scene and fills that
 * dictionary, and the handlers subscribed in InitHazards depend on both.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RMGridView : MVCViewBase<RMGridModel, RMGridController>
{
    /// <summary>
    /// These are the shared material assets of the standard and invalid move-hex prefabs, captured
    /// in InitGrid. Scrolling their texture moves every renderer that uses them at once.
    /// </summary>
    Material hexMoveSharedMaterial;
    Material hexInvalidSharedMaterial;

    /// <summary>
    /// Each hazard view is created at most once by InitHazards, and only when the map properties
    /// list that hazard.
    /// </summary>
    RMGridCloudView cloudView;
    RMGridStormView stormView;
    RMGridGuardView guardView;

    /// <summary>
    /// One entry per hex view, keyed by CreateHexId of the hex's axial coordinate. Lookups, moves
    /// and removals all go through this key, so it must follow the coordinate the view is drawn at.
    /// </summary>
    Dictionary<string, RMGridHexView> hexViewList;
    RMScene scene;

    /// <summary>
    /// The current background instance, which OnUpdateMapProperties destroys and recreates.
    /// </summary>
    Transform gridBackground;

    /// <summary>
    /// Kept so that RemoveMoveHexList can stop the scroll coroutine before InstantiateMoveHexList
    /// starts another one.
    /// </summary>
    IEnumerator animateMoveHexCoroutine;
    /// <summary>
    /// Every pooled overlay hex now shown, both move hexes and enemy hexes, so that they can all be
    /// killed together on the next rebuild.
    /// </summary>
    List<PoolInstance> moveHexGameObjectList = new List<PoolInstance>();


    /// <summary>
    /// Unsubscribing here stops model events from calling into a destroyed view.
    /// </summary>
    void OnDestroy()
    {
        RemoveListeners();
    }


    /// <summary>
    /// Hex views must exist before any marker is added, because InstantiateHexObject finds the
    /// parent through hexViewList. The scene stored here is also used later by the pool and camera
    /// handlers.
    /// </summary>
    public void InitGrid(RMScene scene)
    {
        this.scene = scene;

        hexViewList = new Dictionary<string, RMGridHexView>();

        //Hex Object Parent
        GameObject hexViewParent = new GameObject("GridMap");


        //setup hexes
        foreach (KeyValuePair<string, HexData> hex in model.hexList)
        {
            string hexId = MapShapeGenerator.CreateHexId(hex.Value.hexCoord);
            // A second model entry that maps to an already used id is logged and skipped, so the
            // first view for that id is kept.
            if (!hexViewList.ContainsKey(hexId))
            {
                RMGridHexView view = InstantiateHex(hex.Value);
                hexViewList.Add(hexId, view);

                // A hex shows at most one marker, and the checks run in this order. A hex with
                // treasure gets only the treasure object, even if it also has a diversion, a
                // narrative or a death flag.
                if (hex.Value.HasTreasure)
                {
                    GameObject assetObject = InstantiateHexObject(hex.Value.hexCoord, MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexTreasure);
                    view.AddTreasureHex(assetObject);
                }
                else if (hex.Value.hasDiversion)
                {
                    GameObject assetObject = InstantiateHexObject(hex.Value.hexCoord, MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexDiversion);
                    view.AddDiversionHex(assetObject);
                }
                else if (hex.Value.HasNarrative)
                {
                    NarrativeData data = NarrativeDatabase.RetrieveNarrativeData(hex.Value.narrativeId);
                    // Narratives that still have to be unlocked get the hexNarrativeNew prefab,
                    // and the others get hexNarrative.
                    GameObject assetObject = InstantiateHexObject(hex.Value.hexCoord, data.HasToBeUnlocked ? MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexNarrativeNew : MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexNarrative);
                    view.AddNarrativeHex(assetObject);
                }
                else if(hex.Value.HasDeathHex)
                {
                    GameObject assetObject = InstantiateHexObject(hex.Value.hexCoord, MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexBattleDeath);
                    view.AddDeathHex(assetObject);
                }
            }
            else
            {
                Debug.LogError("HEX VIEW DICTIONARY ALREADY CONTAINS HEX ID " + hexId + ". FIX THIS!!!");
            }
        }

        //Instantite dummy move hex's to retrieve materials
        GameObject moveHex = (GameObject)Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.moveHex_Standard);
        GameObject invalidMoveHex = (GameObject)Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.moveHex_Invalid);
        // sharedMaterial is the material asset itself rather than a per-renderer copy. It
        // therefore stays usable after the temporary instances are destroyed below, and
        // AnimateMoveHexOffset can change it for every move hex drawn with it.
        hexMoveSharedMaterial = moveHex.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        hexInvalidSharedMaterial = invalidMoveHex.GetComponentInChildren<MeshRenderer>().sharedMaterial;
        Destroy(moveHex);
        Destroy(invalidMoveHex);

        model.RetrieveHexDataListInEdge();

        InstantiateBackground();
    }

    public void InitHazards()
    {
        // This also runs again from OnUpdateMapProperties. The null checks keep a repeat call from
        // spawning a second view of the same hazard.
        if (cloudView == null && model.mapProperties.HasHazard("Cloud"))
        {
            cloudView = (Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.gridCloudView) as GameObject).GetComponent<RMGridCloudView>();
            cloudView.Init(model);
        }

        if (stormView == null && model.mapProperties.HasHazard("Storm"))
        {
            stormView = (Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.gridStormView) as GameObject).GetComponent<RMGridStormView>();
            stormView.Init(model);
        }

        if (guardView == null && model.mapProperties.HasHazard("Guards"))
        {
            guardView = (Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.gridGuardView) as GameObject).GetComponent<RMGridGuardView>();
            guardView.Init(model);
        }

        // The cloud view is taken down when the refreshed properties no longer list Cloud. The
        // storm and guard views are left as they are.
        if( cloudView != null && ! model.mapProperties.HasHazard("Cloud"))
        {
            cloudView.Remove();
        }

        // Subscribing happens here rather than in InitGrid, so events only start arriving once
        // hazards are set up.
        AddListeners();
    }

    void AddListeners()
    {
        // Removing first means repeated calls through InitHazards leave each handler attached
        // exactly once. Unsubscribing a handler that is not attached does nothing, while adding it
        // again would make it run several times per event.
        RemoveListeners();
        model.OnShowAttackHex += OnShowAttackHex;
        model.onUpdateHexMoveDataList += HandleOnUpdateMoveHexList;
        model.OnShowBeaconHexCoordList += OnShowBeaconHexCoordList;
        model.OnShowRadarHexCoordList += OnShowRadarHexCoordList;
        model.OnAddDeathHex += HandleOnAddDeathHex;
        model.OnAddNarrativeHex += OnAddNarrativeHex;
        model.OnAddTreasureHex += OnAddTreasureHex;
        model.OnRemoveHex += HandleOnRemoveHex;
        model.OnAddHex += HandleOnAddHex;
        model.OnUpdateHexListPosition += HandleOnUpdateHexListPosition;
        model.OnBoundsUpdated += HandleOnBoundsUpdated;
        model.OnUpdateMapProperties += OnUpdateMapProperties;

        // The storm controller is only touched when the map has the Storm hazard. RemoveListeners
        // applies the same check.
        if(model.mapProperties.HasHazard("Storm"))
        {
            model.stormController.OnRelease += HandleOnStormRelease;
        }
    }

    void RemoveListeners()
    {
        model.OnShowAttackHex -= OnShowAttackHex;
        model.onUpdateHexMoveDataList -= HandleOnUpdateMoveHexList;
        model.OnShowBeaconHexCoordList -= OnShowBeaconHexCoordList;
        model.OnShowRadarHexCoordList -= OnShowRadarHexCoordList;
        model.OnAddDeathHex -= HandleOnAddDeathHex;
        model.OnAddNarrativeHex -= OnAddNarrativeHex;
        model.OnAddTreasureHex -= OnAddTreasureHex;
        model.OnRemoveHex -= HandleOnRemoveHex;
        model.OnAddHex -= HandleOnAddHex;
        model.OnUpdateHexListPosition -= HandleOnUpdateHexListPosition;
        model.OnBoundsUpdated -= HandleOnBoundsUpdated;
        model.OnUpdateMapProperties -= OnUpdateMapProperties;

        if (model.mapProperties.HasHazard("Storm"))
        {
            model.stormController.OnRelease -= HandleOnStormRelease;
        }
    }

    /// <summary>
    /// Lets the camera recompute its limits whenever the model reports new map bounds.
    /// </summary>
    void HandleOnBoundsUpdated()
    {
        scene.view.gameCamera.UpdateBounds();
    }

    /// <summary>
    /// Each storm release triggers a camera flash.
    /// </summary>
    void HandleOnStormRelease()
    {
        scene.view.gameCamera.Flash();
    }

    /// <summary>
    /// Night takes priority over Fog when both are listed, and any other map gets the regular
    /// background.
    /// </summary>
    void InstantiateBackground()
    {
        if(model.mapProperties.HasHazard("Night"))
        {
            gridBackground = ((GameObject) Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.nightBackground)).transform;
        }
        else if(model.mapProperties.HasHazard("Fog"))
        {
            gridBackground = ((GameObject) Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.fogBackground)).transform;
        }
        else
        {
            gridBackground = ((GameObject) Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.regularBackground)).transform;
        }  

        // The bounds centre is snapped to its nearest hex, and the background takes that hex's
        // world position. It is then dropped 5 units below the lowest map point, so a lowest y of
        // 2 puts it at y = -3.
        AxCoord centerHexCoord = model.worldToHex(model.boundCenter);
        Vector3 hexPosition = model.HexToWorld(centerHexCoord);
        gridBackground.position = Vector3X.SetY(hexPosition, model.lowestPosition.y - 5);
    }
      

    /// <summary>
    /// The indexer overwrites any entry already stored under this id instead of throwing as Add
    /// would.
    /// </summary>
    void HandleOnAddHex(HexData hexData)
    {
        RMGridHexView hex = InstantiateHex(hexData);
        string hexId = MapShapeGenerator.CreateHexId(hexData.hexCoord);
        hexViewList[hexId] = hex;
    }

    /// <summary>
    /// Shifts the view of every listed hex that has an entry by AxCoord(0, 1). Listed hexes with no
    /// view are ignored.
    /// </summary>
    void HandleOnUpdateHexListPosition(List<HexData> hexDataList)
    {
        List<RMGridHexView> hexViews = new List<RMGridHexView>();

        //storem new hexViews
        foreach(HexData hexData in hexDataList)
        {
            string hexId = MapShapeGenerator.CreateHexId(hexData.hexCoord);
            if (hexViewList.ContainsKey(hexId))
            {
                RMGridHexView hexView = hexViewList[hexId];
                hexViews.Add(hexView);
            }
        }

        //remove old ids of the moved hexViews
        foreach (RMGridHexView hexView in hexViews)
        {
            // All old keys are removed before any new key is written. If one moved hex's new id
            // equals another moved hex's old id, writing in a single pass would overwrite the
            // second entry before it had been collected.
            hexViewList.Remove(MapShapeGenerator.CreateHexId(hexView.hexData.hexCoord));
        }

        //update new hexView
        foreach (RMGridHexView hexView in hexViews)
        {
            AxCoord oldHexCoord = hexView.hexData.hexCoord;
            // The new key and position come from the stored coordinate plus AxCoord(0, 1). The
            // view's HexData is not written here.
            AxCoord newHexCoord = hexView.hexData.hexCoord + new AxCoord(0, 1);

            string newHexId = MapShapeGenerator.CreateHexId(newHexCoord);

            hexView.transform.localPosition = model.RetrieveHexPosition(newHexCoord);
            // Any view already stored under the new id is replaced in the dictionary.
            if (hexViewList.ContainsKey(newHexId))
            {
                hexViewList[newHexId] = hexView;
            }
            else
            {
                hexViewList.Add(newHexId, hexView);
            }
        }
    }




    /// <summary>
    /// Map properties can change hazards, so the background is rebuilt first and then InitHazards
    /// creates the missing views and reattaches listeners.
    /// </summary>
    void OnUpdateMapProperties()
    {
        Destroy(gridBackground.gameObject);
        InstantiateBackground();

        InitHazards();
    }




    /// <summary>
    /// The new hex is parented to this view and placed at the model's position for its coordinate.
    /// Callers are responsible for adding it to hexViewList.
    /// </summary>
    RMGridHexView InstantiateHex(HexData hexData)
    {
        RMGridHexView hexView = (Instantiate(MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.gridHex) as GameObject).GetComponent<RMGridHexView>();
        hexView.transform.parent = this.transform;
        hexView.transform.localPosition = model.RetrieveHexPosition(hexData.hexCoord);
        hexView.init(scene, model, hexData);

        return hexView;
    }


    /// <summary>
    /// TryGetValue leaves the out value null when the id is missing, so callers get null rather
    /// than an exception and must check for it.
    /// </summary>
    RMGridHexView RetrieveHexView(AxCoord hexCoord)
    {
        string hexId = MapShapeGenerator.CreateHexId(hexCoord);
        RMGridHexView hexView;
        hexViewList.TryGetValue(hexId, out hexView);
        return hexView;
    }

    /// <summary>
    /// The marker is parented to the hex at local origin, so it follows the hex when it moves and
    /// is destroyed with it. When no view exists for the coordinate, the method logs an error and
    /// returns null without instantiating.
    /// </summary>
    GameObject InstantiateHexObject(AxCoord hexCoord, GameObject prefab)
    {
        RMGridHexView hexView = RetrieveHexView(hexCoord);
        if(hexView == null)
        {
            Debug.LogError("In InstantiateHexObject we have a null hexView. Error that occurred 24/1/17 with Robin.");
           

            return null;
        }

        GameObject assetObject = (GameObject)Instantiate(prefab);
        assetObject.transform.SetParent(hexView.transform);
        assetObject.transform.localPosition = Vector3.zero;


        return assetObject;
    }






    /// <summary>
    /// The old overlay is cleared first. This also stops the previous scroll coroutine, so only one
    /// coroutine advances the shared offsets.
    /// </summary>
    void HandleOnUpdateMoveHexList()
    {
        RemoveMoveHexList();
        InstantiateMoveHexList();
    }

    /// <summary>
    /// If the hex already shows a death marker, only its sprite is switched to the dead head of the
    /// robot named in the data. Otherwise a new death marker is created.
    /// </summary>
    void HandleOnAddDeathHex(DeathHexData deathHexData)
    {
        RMGridHexView hexView = RetrieveHexView(deathHexData.hexCoord);
        if (hexView != null && hexView.deathHex != null)
        {
            CharacterProperties characterProperties = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(deathHexData.robotId);
            hexView.deathHex.UpdateSprite(characterProperties.GetDeadHead());
        }
        else
        {

            // These checks run in order and each one returns early after logging, so later checks
            // never read through a null.
            if (hexView == null)
            {
                Debug.LogError("In HandleOnAddDeathHex we have a null hexView. Error that occurred 24/1/17 with Robin.");


                return ;
            }
            if (hexView.hexData == null)
            {
                Debug.LogError("In HandleOnAddDeathHex we have a null hexView.hexData. Error that occurred 24/1/17 with Robin.");


                return;
            }
            if (hexView.hexData.hexCoord == null)
            {
                Debug.LogError("In HandleOnAddDeathHex we have a null hexView.hexData.hexCoord. Error that occurred 24/1/17 with Robin.");


                return;
            }

            GameObject assetObject = InstantiateHexObject(hexView.hexData.hexCoord, MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexBattleDeath);
            hexView.AddDeathHex(assetObject);
        }
    }

    /// <summary>
    /// Nothing is created when the coordinate has no view. When hasBeenUnlocked is true the
    /// hexNarrativeNew prefab is used.
    /// </summary>
    void OnAddNarrativeHex(AxCoord hexCoord, bool hasBeenUnlocked)
    {
        RMGridHexView hexView = RetrieveHexView(hexCoord);
        if (hexView == null)
        {
            return;
        }
        GameObject assetObject = InstantiateHexObject(hexCoord, hasBeenUnlocked? MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexNarrativeNew : MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexNarrative);
        hexView.AddNarrativeHex(assetObject);
    }

    /// <summary>
    /// Nothing is created when the coordinate has no view.
    /// </summary>
    void OnAddTreasureHex(AxCoord hexCoord)
    {
        RMGridHexView hexView = RetrieveHexView(hexCoord);
        if (hexView == null)
        {
            return;
        }
        GameObject assetObject = InstantiateHexObject(hexCoord, MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hexTreasure);
        hexView.AddTreasureHex(assetObject);
    }


    /// <summary>
    /// The entry is removed and its GameObject destroyed. An unknown id is ignored.
    /// </summary>
    void HandleOnRemoveHex(HexData hexData)
    {
        string hexId = MapShapeGenerator.CreateHexId(hexData.hexCoord);
        if(hexViewList.ContainsKey(hexId))
        {
            RMGridHexView hex = hexViewList[hexId];
            hexViewList.Remove(hexId);
            Destroy(hex.gameObject);
        }
    }

    /// <summary>
    /// Move hexes are placed first, one pooled instance per entry in hexMoveDataList, chosen by
    /// move type. Enemy hexes follow from enemyCoordList. All of them go into moveHexGameObjectList
    /// for the next RemoveMoveHexList.
    /// </summary>
    void InstantiateMoveHexList()
    {
        for (int i = 0; i < model.hexMoveDataList.Count; i++)
        {
            PoolInstance pool = RetrieveMoveHexPoolInstance(model.hexMoveDataList[i].type);
            pool.transform.parent = this.transform;
            pool.transform.localPosition = model.RetrieveHexPosition(model.hexMoveDataList[i].hexCoord);
            moveHexGameObjectList.Add(pool);
        }

        // A fresh coroutine is started on every rebuild. The offset it drives restarts from zero
        // each time.
        animateMoveHexCoroutine = AnimateMoveHexOffset();
        StartCoroutine(animateMoveHexCoroutine);

        for (int i = 0; i < model.enemyCoordList.Count; i++)
        {
            // Enemy coordinates always use the MoveHex_Enemy pool, whatever their move data.
            PoolInstance pool = scene.model.poolManager.retrievePoolInstance("MoveHex_Enemy");
            pool.transform.parent = this.transform;
            pool.transform.localPosition = model.RetrieveHexPosition(model.enemyCoordList[i]);
            moveHexGameObjectList.Add(pool);
        }
    }


    /// <summary>
    /// The pool key is picked by move type, and any type without its own branch falls back to the
    /// standard pool.
    /// </summary>
    PoolInstance RetrieveMoveHexPoolInstance( HexMoveData.Types type)
    {
        if (type == HexMoveData.Types.Standard)
        {
            return scene.model.poolManager.retrievePoolInstance("MoveHex_Standard");
        }
        else if (type == HexMoveData.Types.Invalid)
        {
            return scene.model.poolManager.retrievePoolInstance("MoveHex_");
        }
        else if (type == HexMoveData.Types.Player)
        {
            return scene.model.poolManager.retrievePoolInstance("MoveHex_Player");
        }
        else
        {
            return scene.model.poolManager.retrievePoolInstance("MoveHex_Standard");
        }
    }


    void RemoveMoveHexList()
    {
        if (moveHexGameObjectList == null)
            return;

        for (int i = 0; i < moveHexGameObjectList.Count; i++)
        {
            // Each entry is killed only when it is non-null and carries a PoolInstance component.
            // Other cases are logged so that the loop still reaches every entry.
            if (moveHexGameObjectList[i] != null && moveHexGameObjectList[i].GetComponent<PoolInstance>() != null)
            {
                    moveHexGameObjectList[i].GetComponent<PoolInstance>().kill();
            }
            else if (moveHexGameObjectList[i] == null)
            {


                    Debug.LogError("moveHexGameObjectList [i] is null - crash in map 24/3/17 likely cause by repeatedly added onUpdateHexMoveDataList listener");

            }
            else if (moveHexGameObjectList[i].GetComponent<PoolInstance>() == null)
            {

                    Debug.LogError("moveHexGameObjectList [i].GetComponent<PoolInstance>() is null - crash in map 24/3/17  likely cause by repeatedly added onUpdateHexMoveDataList listener");
            }
            else
            {

                    Debug.LogError("for some other reason we can't find the hex to remove - crash in map 24/3/17  likely cause by repeatedly added onUpdateHexMoveDataList listener");
            }
        }

        // The list is cleared even when some entries could not be killed, so they are not visited
        // again.
        moveHexGameObjectList.Clear();

        if (animateMoveHexCoroutine != null)
        {
            StopCoroutine(animateMoveHexCoroutine);
        }
    }

    /// <summary>
    /// Runs until stopped by RemoveMoveHexList. It scrolls the vertical texture offset of both
    /// shared move materials by one unit per second, wrapped into (0, 1].
    /// </summary>
    IEnumerator AnimateMoveHexOffset()
    {
        float offset = 0;
        hexMoveSharedMaterial.SetTextureOffset("_MainTex", Vector2.zero);
        hexInvalidSharedMaterial.SetTextureOffset("_MainTex", Vector2.zero);
        while (true)
        {
            offset += Time.deltaTime;
            // For example, an offset of 0.98 plus a delta of 0.03 gives 1.01, which wraps to 0.01.
            if (offset > 1)
            {
                offset -= 1;
            }

            hexMoveSharedMaterial.SetTextureOffset("_MainTex", new Vector2(0, offset));
            hexInvalidSharedMaterial.SetTextureOffset("_MainTex", new Vector2(0, offset));

            // The wait equals the last frame's duration, so the next step comes after roughly one
            // frame.
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }


    /// <summary>
    /// One beacon marker is placed on each listed coordinate, and all of them are destroyed after 2
    /// seconds.
    /// </summary>
    public void OnShowBeaconHexCoordList(List<AxCoord> beaconHexCoordList)
    {
        List<GameObject> hexGameObjectList = new List<GameObject>();

        foreach (AxCoord hexCoord in beaconHexCoordList)
        {
            GameObject assetObject = InstantiateHexObject(hexCoord, MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hex_Beacon);
            hexGameObjectList.Add(assetObject);
        }

        StartCoroutine(RemoveHexList(hexGameObjectList, 2));
    }

    /// <summary>
    /// One radar marker is placed on each listed coordinate, and all of them are destroyed after 2
    /// seconds.
    /// </summary>
    public void OnShowRadarHexCoordList(List<AxCoord> radarHexCoordList)
    {
        List<GameObject> hexGameObjectList = new List<GameObject>();

        foreach (AxCoord hexCoord in radarHexCoordList)
        {
            GameObject assetObject = InstantiateHexObject(hexCoord, MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.hex_Radar);
            hexGameObjectList.Add(assetObject);
        }

        StartCoroutine(RemoveHexList(hexGameObjectList, 2));
    }

    /// <summary>
    /// This instance is created directly from the prefab, not taken from the pool, and is not added
    /// to moveHexGameObjectList.
    /// </summary>
    void OnShowAttackHex(AxCoord hexCoord)
    {
        GameObject moveHexPrefab = MonoSingleton<RMAssetDatabase>.Instance.mapViewDatabase.moveHex_Enemy;

        GameObject moveHex = (GameObject)Instantiate(moveHexPrefab);
        moveHex.transform.parent = this.transform;
        moveHex.transform.localPosition = model.RetrieveHexPosition(hexCoord);
    }


    /// <summary>
    /// Waits the given number of seconds, destroys each object in the list, and then empties the
    /// list.
    /// </summary>
    public IEnumerator RemoveHexList(List<GameObject> hexList, float time)
    {
        yield return new WaitForSeconds(time);

        foreach (GameObject hexObject in hexList)
        {
            Destroy(hexObject);
        }
        hexList.Clear();
    }


}
