/*
 * Base for timed effects: Unity's Update passes the frame delta to Loop, and a subclass calls
 * Complete to raise OnComplete and then, by default, destroy its GameObject.
 */
using UnityEngine;
using System;

public abstract class EffectsBase : MonoBehaviour
{
    public bool destroyOnComplete = true;

    public event Action OnComplete;

    public virtual void Init()
    {

	}

    public virtual void Loop(float deltaTime)
    {

	}

    public virtual void Complete()
    {
        // Listeners run before the destroy, so they still see a live object.
        if (OnComplete != null)
        {
            OnComplete();
        }
        if (destroyOnComplete)
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        Loop(Time.deltaTime);
    }
}
