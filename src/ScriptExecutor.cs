using UnityEngine;

// Executes scripts and sends out messages to all child gameobjects
public class ScriptExecutor : MonoBehaviour
{
    // Init is executed first and is used for basic setup
    void Awake()
    {
        // If we're not in the editor we want to see a warning because this is very dangerous
        if (!Application.isEditor)
        {
            Debug.LogWarning("Script Executor exists on " + TransformX.HierarchyPath(transform, 1) + ". This script should only ever be used for testing.");
        }

        // Init should always be a safe call, otherwise problems must be caught early
        BroadcastMessage("Init", SendMessageOptions.DontRequireReceiver);
    }

    // Begin is executed after Init and is usually used for setting up core dependencies
    void Start()
    {
        // Start follows every Awake, so children receive Begin only after Init has gone out.
        BroadcastMessage("Begin", SendMessageOptions.DontRequireReceiver);
    }

    // Loop is called every frame and is used for game logic
    void Update()
    {
        // Reaches this object and all children; DontRequireReceiver lets objects lacking the
        // method be skipped silently.
        BroadcastMessage("Loop", SendMessageOptions.DontRequireReceiver);
    }

    // Render is called every frame, after update is complete and is used for rendering the game
    void LateUpdate()
    {
        BroadcastMessage("Render", SendMessageOptions.DontRequireReceiver);
    }
}
