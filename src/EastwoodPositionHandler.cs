/*
 * Mirrors this object along X when a Puppet2D global control on it or a child is flipped. Awake
 * caches the transform, the starting local X and that control. Every Update in which the flip flag
 * is set writes the negated starting X back.
 */
using UnityEngine;

public class EastwoodPositionHandler : MonoBehaviour
{
    float initPosX;
    Transform cachedTransform;
    Puppet2D_GlobalControl puppetController;

    // Use this for initialization
    void Awake()
    {
        cachedTransform = transform;
        initPosX = cachedTransform.localPosition.x;
        puppetController = GetComponentInChildren<Puppet2D_GlobalControl>();
    }

    // Update is called once per frame
    void Update()
    {
        if (puppetController.flip)
        {
            cachedTransform.localPosition = cachedTransform.localPosition.SetX(-initPosX);
        }
    }
}
