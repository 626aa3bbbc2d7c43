/*
 * Turns left mouse button input into map gestures, raised as events: a press that starts outside
 * the UI, a hold, a drag and a release. UpdateCursor must be called each frame and does nothing
 * until SetCursorActive(true). Holding still for 0.4 seconds shows an info popup through
 * RMapMessageBus for the interactable under the cursor. Moving more than 0.1 world units marks a
 * drag and hides the popup.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class RMMouseCursor {

    public event Action OnCursorDown;
    public event Action OnCursorPressed;
    public event Action OnCursorUp;

    public event Action OnCursorDragUp;

    private Vector3 prevMousePosition = Vector3.zero;

    /// <summary>
    /// Set once the hold timer passes 0.4 s, even when nothing interactable is under the cursor.
    /// Once set, it also suppresses the tap event on release.
    /// </summary>
    private bool hasShownPopUp;

    private float hitPressedTime;
    private bool hasHitDown;
    private Vector3 hitDownPosition;
    private bool hasDragged;
    private float currentHoverTime;

    private Camera gameCamera;

    public RMMouseCursor(Camera gameCamera) {
        this.gameCamera = gameCamera;
    }

    public bool isActive { get; private set; }

    public void SetCursorActive(bool isActive) {
        this.isActive = isActive;
    }

    public void UpdateCursor() {
        if(!isActive) { return; }

        if(Input.GetMouseButtonDown(0)) {
            UpdateCursorDown();
        }

        if(Input.GetMouseButton(0)) {
            UpdateCursorPressed();
        }

        if(Input.GetMouseButtonUp(0)) {
            UpdateCursorUp();
        }
    }

    private void UpdateCursorDown() {
        // Presses that start over UI are ignored. This leaves hasHitDown false, so the pressed and
        // release handlers skip them too.
        if(EventSystem.current.IsPointerOverGameObject()) { return; }

        hitPressedTime = 0;
        hasDragged = false;
        hasHitDown = true;
        hasShownPopUp = false;

        hitDownPosition = gameCamera.ScreenToWorldPoint(Input.mousePosition);

        if(OnCursorDown != null) {
            OnCursorDown();
        }
    }

    private void UpdateCursorPressed() {
        if(!hasHitDown) { return; }

        hitPressedTime += Time.deltaTime;

        // Once dragging, OnCursorPressed fires every frame while the button is held, unless a
        // popup was shown earlier in the same press.
        if(hasDragged) {
            hidePopUp();

            if(!hasShownPopUp && OnCursorPressed != null) {
                OnCursorPressed();
            }
            return;
        }

        IInfoPopUpInteractable interactable = CheckForInteractable(Input.mousePosition);

        // The popup hides when the cursor leaves any interactable. hasShownPopUp stays true, so
        // the popup does not reappear during this press.
        if(interactable == null && hasShownPopUp) {
            hidePopUp();
            return;
        }

        Vector3 mousePosition = gameCamera.ScreenToWorldPoint(Input.mousePosition);

        // A squared distance of 0.01 means 0.1 world units from where the press began. For
        // example, a move of 0.12 marks a drag.
        if((hitDownPosition - mousePosition).sqrMagnitude > 0.01f) {
            hasDragged = true;
            hidePopUp();
        } else if(hitPressedTime >= 0.4f && !hasShownPopUp) {
            hasShownPopUp = true;
            if(interactable != null) {
                RMapMessageBus.DispatchOnShowInfoPopUp(interactable);
            }
        }
    }

    private void UpdateCursorUp() {
        if(!hasHitDown) { return; }
        hasHitDown = false;
        hidePopUp();

        // A tap is a release with no drag, no popup and no UI under the pointer. OnCursorDragUp
        // fires on every release of a press that started on the map.
        if(!hasDragged && !hasShownPopUp && !EventSystem.current.IsPointerOverGameObject() && OnCursorUp != null) {
            OnCursorUp();
        }

        if(OnCursorDragUp != null) {
            OnCursorDragUp();
        }
    }

    private void hidePopUp() {
        if(hasShownPopUp) {
            RMapMessageBus.DispatchOnHideInfoPopUp();
        }
    }

    /// <summary>
    /// Returns the first raycast hit whose collider has an IInfoPopUpInteractable component with
    /// isPopUpInteractable set, or null if there is none.
    /// </summary>
    public IInfoPopUpInteractable CheckForInteractable(Vector3 screenPosition) {
        Ray ray = gameCamera.ScreenPointToRay(screenPosition);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        foreach(RaycastHit hit in hits) {
            IInfoPopUpInteractable interactable = hit.collider.GetComponent(typeof(IInfoPopUpInteractable)) as IInfoPopUpInteractable;
            if(interactable != null && interactable.isPopUpInteractable) {
                return interactable;
            }
        }
        return null;
    }


}
