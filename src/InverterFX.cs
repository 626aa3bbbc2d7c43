/*
 * Flips two particle emitters' flow by sign-multiplying their start speeds.
 */
using UnityEngine;

public class InverterFX : MonoBehaviour
{
    public ParticleSystem topEmitter;
    public ParticleSystem bottomEmitter;

    public void SetDirection(int direction)
    {
        // Sign(0) is 1 in Unity, so 0 changes nothing; -1 twice restores.
        topEmitter.startSpeed = topEmitter.startSpeed * Mathf.Sign((float) direction);
        bottomEmitter.startSpeed = bottomEmitter.startSpeed * Mathf.Sign((float) direction);
    }
}
