/*
 * Holds the battle sound clips and one playback level for each, as a scene instance reached
 * through MonoSingleton. Each Level float pairs by name with the clip that shares its stem. Each
 * level starts at 1.
 */
using UnityEngine;

public class AudioDatabase : MonoSingleton< AudioDatabase>
{
    [ Header( "BATTLE" ) ]
    public AudioClip DrawToken;
    public AudioClip ComboAction;
    public AudioClip FuelAttack;
    public AudioClip CompleteAttack;
    public AudioClip FuelDefence;
    public AudioClip CompleteDefence;
    public AudioClip FuelBoost;
    public AudioClip Glitch;
    public AudioClip Hack;
    public AudioClip Swap;
    public AudioClip Lock;
    public AudioClip EndTurn;
    public AudioClip StartAttack;
    public AudioClip FistHit;
    public AudioClip FistHitBoost;
    public AudioClip FistHitHealth;
    public AudioClip FuelExplode;
    public AudioClip RobotExplode;
    public AudioClip UseCashToken;
    public AudioClip UseEnergyToken;
    public AudioClip UseDamageToken;

    /// <summary>
    /// Range limits only the inspector slider to 0 to 1. A value assigned from code is not clamped,
    /// so anything that reads these levels gets exactly what was stored.
    /// </summary>
    [ Range( 0f, 1f ) ] public float DrawTokenLevel       = 1f;
    [ Range( 0f, 1f ) ] public float ComboActionLevel     = 1f;
    [ Range( 0f, 1f ) ] public float FuelAttackLevel      = 1f;
    [ Range( 0f, 1f ) ] public float CompleteAttackLevel  = 1f;
    [ Range( 0f, 1f ) ] public float FuelDefenceLevel     = 1f;
    [ Range( 0f, 1f ) ] public float CompleteDefenceLevel = 1f;
    [ Range( 0f, 1f ) ] public float FuelBoostLevel       = 1f;
    [ Range( 0f, 1f ) ] public float GlitchLevel          = 1f;
    [ Range( 0f, 1f ) ] public float HackLevel            = 1f;
    [ Range( 0f, 1f ) ] public float SwapLevel            = 1f;
    [ Range( 0f, 1f ) ] public float LockLevel            = 1f;
    [ Range( 0f, 1f ) ] public float EndTurnLevel         = 1f;
    [ Range( 0f, 1f ) ] public float StartAttackLevel     = 1f;
    [ Range( 0f, 1f ) ] public float FistHitLevel         = 1f;
    [ Range( 0f, 1f ) ] public float FistHitBoostLevel    = 1f;
    [ Range( 0f, 1f ) ] public float FistHitHealthLevel   = 1f;
    [ Range( 0f, 1f ) ] public float FuelExplodeLevel     = 1f;
    [ Range( 0f, 1f ) ] public float RobotExplodeLevel    = 1f;
    [ Range( 0f, 1f ) ] public float UseCashTokenLevel    = 1f;
    [ Range( 0f, 1f ) ] public float UseEnergyTokenLevel  = 1f;
    [ Range( 0f, 1f ) ] public float UseDamageTokenLevel  = 1f;
}
