/*
 * Sets two opposed emitters' direction by multiplying each current start speed by the direction's
 * sign.
 */
using UnityEngine;

public class RewireFX : MonoBehaviour
{
    public ParticleSystem upToDownEmitter;

    public ParticleSystem downToUpEmitter;

    public void SetDirection(int direction)
    {
        upToDownEmitter.startSpeed *= Mathf.Sign((float)direction);
        downToUpEmitter.startSpeed *= Mathf.Sign((float)direction);
    }
}
