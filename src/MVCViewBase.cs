/*
 * Unity component base for views bound to a model of type M and a controller of type C.
 * ChangeModel and ChangeController each unsubscribe from the old object, replace it, and subscribe
 * to the new one, with null skipping either hook. Subclasses therefore put their event wiring in
 * the Subscribe and Unsubscribe overrides. Destroying the component passes the default model,
 * which detaches it.
 */
using UnityEngine;

public class MVCViewBase<M, C> : MonoBehaviour
{
    [SerializeField]
    public M model { get; private set; }
    public C controller { get; private set; }

    protected virtual void Awake()
    {
    }

    // Use this for initialization
    protected virtual void Start()
    {

    }

    // Update is called once per frame
    protected virtual void Update()
    {

    }

    protected virtual void OnEnable()
    {

    }

    protected virtual void OnDisable()
    {

    }

    public virtual void Init()
    {
    }

    // LOOP FUNCTION -- for updates outside the main update function
    public virtual void Loop()
    {

    }

    protected virtual void OnDestroy()
    {
        ChangeModel(default(M));
    }

    public virtual void ChangeModel(M model)
    {
        if (this.model != null)
        {
            UnsubscribeFromModel();
        }

        // Assigned between the hooks, so Unsubscribe still sees the old model and Subscribe sees
        // the new one.
        this.model = model;

        if (this.model != null)
        {
            SubscribeToModel();
        }
    }

    protected virtual void UnsubscribeFromModel()
    {
    }
    protected virtual void SubscribeToModel()
    {
    }
    public virtual void ChangeController(C controller)
    {
        if (this.controller != null)
        {
            UnsubscribeFromController();
        }

        this.controller = controller;

        if (this.controller != null)
        {
            SubscribeToController();
        }
    }

    protected virtual void UnsubscribeFromController()
    {
    }
    protected virtual void SubscribeToController()
    {
    }
}
