/*
 * Holds designer-set data for a character's fist projectile: the prefab to spawn, the trajectory
 * and projectile kinds, and Inspector-clamped ranges for vertical offsets, heights and speeds.
 */
using UnityEngine;

public class CharacterFistProperties : ScriptableObject
{
    public TrajectoryType trajectoryType;
    public ProjectileType projectileType;
    public GameObject fistPrefab;

    /// <summary>
    /// These ranges only limit editing in the Inspector, not values assigned from code.
    /// </summary>
    [Range(0f, 1f)]
    public float startOffsetY;
    [Range(0f, 1f)]
    public float endOffsetY;

    [Range(-5f, 5f)]
    public float minHeight;
    [Range(-5f, 5f)]
    public float maxHeight;

	[Range(1, 5f)]	
	public float minSpeed;	
	[Range(1, 5f)]	
	public float maxSpeed;

	public enum TrajectoryType
    {
        Straight,
        Curve,
        Horizontal
    }

    public enum ProjectileType
    {
        Follow,
        Rotate
    }
}
