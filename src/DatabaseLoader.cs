/*
 * Creates the persistent asset database and character manager as children, then loads the title,
 * map and battle asset databases from Resources on demand and tears down whichever were loaded.
 * Each load sets a flag that UnloadDatabases checks, so DestroyInstance is called only for
 * databases this loader created.
 */
using UnityEngine;

public class DatabaseLoader : MonoBehaviour
{
	public RAssetDatabase prefabDatabasePrefab;

	public CharacterManager characterManagerPrefab;

	private bool isTitleDatabaseLoaded;

	private bool isMapDatabaseLoaded;

	private bool isBattleDatabaseLoaded;

	public void Init()
	{
		ObjectX.InstantiateAsChild(prefabDatabasePrefab, base.transform, true);
		ObjectX.InstantiateAsChild(characterManagerPrefab, base.transform, true);
		isTitleDatabaseLoaded = false;
		isMapDatabaseLoaded = false;
		isBattleDatabaseLoaded = false;
	}

	public void LoadTitleAssetDatabase()
	{
		isTitleDatabaseLoaded = true;
		GameObject original = Resources.Load<GameObject>("AssetDatabases/RTAssetDatabase");
		GameObject gameObject = Object.Instantiate(original);
		gameObject.transform.SetParent(base.transform);
	}

	public void LoadMapAssetDatabase()
	{
		isMapDatabaseLoaded = true;
		GameObject original = Resources.Load<GameObject>("AssetDatabases/RMAssetDatabase");
		GameObject gameObject = Object.Instantiate(original);
		gameObject.transform.SetParent(base.transform);
	}

	public void LoadBattleAssetDatabase()
	{
		isBattleDatabaseLoaded = true;
		GameObject original = Resources.Load<GameObject>("AssetDatabases/RBAssetDatabase");
		GameObject gameObject = Object.Instantiate(original);
		gameObject.transform.SetParent(base.transform);
	}

	public void UnloadDatabases()
	{
		if (isTitleDatabaseLoaded)
		{
			MonoSingleton<RTAssetDatabase>.Instance.DestroyInstance();
		}
		if (isMapDatabaseLoaded)
		{
			MonoSingleton<RMAssetDatabase>.Instance.DestroyInstance();
		}
		if (isBattleDatabaseLoaded)
		{
			MonoSingleton<RBAssetDatabase>.Instance.DestroyInstance();
		}
		// The flags are cleared so the next load cycle starts fresh. UnloadUnusedAssets then
		// releases assets left unreferenced by the destroyed databases; its asynchronous operation
		// is not awaited.
		isTitleDatabaseLoaded = false;
		isMapDatabaseLoaded = false;
		isBattleDatabaseLoaded = false;
		Resources.UnloadUnusedAssets();
	}
}
