/*
 * Clears this particle system's live particles whenever the component is disabled.
 */
using UnityEngine;

public class MeteorFX : MonoBehaviour
{
    public ParticleSystem system;

    private void OnDisable()
    {
        if (system != null)
        {
            system.Clear();
        }
    }
}
