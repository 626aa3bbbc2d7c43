/*
 * Singleton component holding the Inspector reference to the title menu prefab database.
 */
using UnityEngine;

public class RTAssetDatabase : MonoSingleton<RTAssetDatabase>
{
    public TitleUIMenuDatabase titleUIMenuDatabase;
}
