/*
 * Generic controller base that holds one model of type T. ChangeModel unsubscribes from the old
 * model and subscribes to the new one, skipping either step on null. Die detaches by passing the
 * default value.
 */
using UnityEngine;

public class MVCControllerBase<T>
{
	public T model;
	
    public virtual void Init()
    {
        // Only logs a warning; Init does not assign a model.
        if(model == null)
        {
            Debug.LogWarning(DebugX.LogString(this, "No model on controller " + this));
        }
    }

    public virtual void Loop()
    {
    }

    public virtual void Die()
    {
        ChangeModel(default(T));
    }

    public virtual void ChangeModel(T _model)
    {
        if (model != null)
        {
            UnsubscribeFromModel();
        }

        model = _model;

        if (model != null)
        {
            SubscribeToModel();
        }
    }

    protected virtual void UnsubscribeFromModel() {}
    protected virtual void SubscribeToModel() {}
}
