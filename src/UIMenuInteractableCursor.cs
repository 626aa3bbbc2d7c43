/*
 * Tracks which 3D interactable the mouse points at. Each UpdateCursor call raycasts from the
 * camera through the mouse position and adds Time.deltaTime while an interactable is hit. Once the
 * total passes half a second, it raises OnHover on every call. When nothing is hit, it resets the
 * time and raises OnExit on every such call.
 */
using System;
using UnityEngine;

public class UIMenuInteractableCursor
{
    public event Action<IUIMenuInteractable> OnHover;
    public event Action OnExit;

    private float currentHoverTime;
    private IUIMenuInteractable currentHoverInteractable;
    private Camera camera;

    public UIMenuInteractableCursor(Camera camera)
    {
        this.camera = camera;
    }

    public void UpdateCursor()
    {
        IUIMenuInteractable ui_menu_interactable = RetrieveUIMenuInteractable();

        if (ui_menu_interactable != null)
        {
            currentHoverTime += Time.deltaTime;
            // The time is not reset when the pointer moves straight from one interactable to
            // another, so the new one can be reported at once.
            currentHoverInteractable = ui_menu_interactable;
        }
        else
        {
            currentHoverTime = 0;
            currentHoverInteractable = null;
            if (OnExit != null)
            {
                OnExit();
            }
        }

        if (currentHoverTime > 0.5f && OnHover != null)
        {
            OnHover(currentHoverInteractable);
        }
    }

    private IUIMenuInteractable RetrieveUIMenuInteractable()
    {
        Ray camera_ray = camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit[] hit_array = Physics.RaycastAll(camera_ray, 1000.0f);

        // RaycastAll returns hits in no guaranteed order, so with several interactables along the
        // ray any of them may be returned.
        for (int i = 0; i < hit_array.Length; i++)
        {
            IUIMenuInteractable ui_interactable = hit_array[i].collider.GetComponent(typeof(IUIMenuInteractable)) as IUIMenuInteractable;
            if (ui_interactable != null)
            {
                return ui_interactable;
            }
        }

        return null;
    }

}
