/*
 * Pans the map camera by mouse drag, following cursor events that the constructor subscribes to on
 * the scene's mouse cursor. Cursor-down resets the drag, each pressed event moves the camera so
 * the grabbed ground point tracks the pointer, and drag-up ends the drag, optionally starting a
 * decaying inertia glide that Update advances. SetActive gates only the event handlers, so a glide
 * already running still finishes.
 */
using UnityEngine;

public class RMMouseCameraController
{
    private const int dragDirection = -1;
    /// <summary>
    /// Threshold on the running sum of squared step lengths in world XZ before a drag counts as
    /// started.
    /// </summary>
    private const float minDragDistance = 0.05f;
    private const float InertiaMinSpeed = 2.5f;
    /// <summary>
    /// Per-Update multiplier on inertia speed; the glide ends when squared speed drops below
    /// InertiaMinSpeed. A speed of (10, 0) gives squared speeds of 72.25, 52.2 and so on, and ends
    /// on the 12th update.
    /// </summary>
    private const float InertiaFrictionValue = 0.85f;

    private float dragDistance;
    private Vector3 prevMousePosition;
    private bool isActive;

    private RMScene scene;
    private bool inDrag;

    private bool inInertia;
    private Vector2 inertiaSpeed;
    private bool useInertia;

    public RMMouseCameraController(RMScene scene)
    {
        this.scene = scene;
        scene.model.mouseCursor.OnCursorDragUp += OnCursorDragUp;
        scene.model.mouseCursor.OnCursorDown += OnCursorDown;
        scene.model.mouseCursor.OnCursorPressed += OnCursorPressed;
        useInertia = false;
    }

    public void SetActive(bool isActive)
    {
        this.isActive = isActive;        
    }

    public void Update()
    {
        if(inInertia)
        {
            var inertiaMove = inertiaSpeed * Time.deltaTime; 

            Vector3 position = scene.view.gameCamera.transform.position + new Vector3(inertiaMove.x, 0f, inertiaMove.y);
            scene.view.gameCamera.SetPosition(position);

            inertiaSpeed = inertiaSpeed * InertiaFrictionValue;
            if(inertiaSpeed.sqrMagnitude < InertiaMinSpeed)
            {
                inInertia = false;
                scene.view.gameCamera.DispatchOnEndDrag();
            }
        }
    }

    private void OnCursorDragUp()
    {
        if (!isActive)
        {
            return;
        }
                
        // Without a started drag, releasing does nothing, so a click below the threshold never
        // sends end-drag.
        if (inDrag)
        {
            inDrag = false;
            if (useInertia)
            {
                inInertia = true;
                // Velocity is the last screen-space mouse delta (previous minus current) scaled by
                // 0.75, then applied per second in world X/Z.
                inertiaSpeed = Vector3X.XY(prevMousePosition) - Vector3X.XY(Input.mousePosition);
                inertiaSpeed = inertiaSpeed * 0.75f;
            }
            else
            {
                scene.view.gameCamera.DispatchOnEndDrag();
            }
        }
    }

    private void OnCursorDown()
    {
        if(!isActive)
        {
            return;
        }

        inDrag = false;
        // Each press restarts the threshold count from zero.
        dragDistance = 0;
        prevMousePosition = Input.mousePosition;
    }

    private void OnCursorPressed()
    {
        if(!isActive)
        {
            return;
        }

        Vector3 mousePosition = Input.mousePosition;       

        // Both points are unprojected through the game camera and compared on the ground plane;
        // dragDirection moves the camera opposite to the pointer so the map appears grabbed.
        Vector2 direction = Vector3X.XZ(scene.view.gameCamera.cachedCamera.ScreenToWorldPoint(mousePosition)) -
                            Vector3X.XZ(scene.view.gameCamera.cachedCamera.ScreenToWorldPoint(prevMousePosition));
        float x = direction.x * dragDirection;
        float y = direction.y * dragDirection;

        Vector3 position = scene.view.gameCamera.transform.position + new Vector3(x, 0f, y);
        scene.view.gameCamera.SetPosition(position);

        prevMousePosition = mousePosition;

        // Start fires once, on the step that carries the total past the threshold: steps of 0.03
        // and 0.03 start the drag on the second step (0.06 > 0.05).
        if (dragDistance < minDragDistance && dragDistance + direction.sqrMagnitude > minDragDistance)
        {
            inDrag = true;
            scene.view.gameCamera.DispatchOnStartDrag();
        }

        dragDistance += direction.sqrMagnitude;
    }
    

}
