/*
 * Keeps the camera's ground-plane position inside the grid model's bounds and moves it either
 * directly or by a tweened glide. Init caches components, turns off the shockwave and wave effects
 * until they are asked for, and reads the bounds. SetPosition clamps x and z at once, while MoveTo
 * starts a tween that Update advances each frame until its completion handler clears inMove and
 * raises OnEndMove. Shake, Shockwave, PlayCurrentWaveEffect and Flash hand off to separate effect
 * components.
 */
using UnityEngine;
using System;

public class GameCamera : MonoBehaviour
{
    /// <summary>
    /// Filled from the grid model by UpdateBounds; until it runs all four are zero, so SetPosition
    /// would pin x and z to 0.
    /// </summary>
    float maxPosX;
    float minPosX;

    float maxPosZ;
    float minPosZ;

    Transform cachedTransform;

    public Camera cachedCamera { get; private set; }

    public event Action OnStartDrag;
    public event Action OnEndDrag;

    public FlashAnimator flashAnimator;

    public event Action OnStartMove;
    public event Action OnEndMove;

    public bool inMove { get; private set; }

    Vector3Tween targetPositionTween;

    CameraShockWaveAnimator shockwaveAnimator;
    WaveAnimator waveAnimator;

    public void Init()
    {
        inMove = false;
        cachedTransform = transform;

        cachedCamera = GetComponent<Camera>();
        shockwaveAnimator = GetComponent<CameraShockWaveAnimator>();
        shockwaveAnimator.enabled = false;

        waveAnimator = GetComponent<WaveAnimator>();
        waveAnimator.enabled = false;


        UpdateBounds();
    }

    public void UpdateBounds()
    {
        // Call again whenever the grid's bounds change; the current position is not re-clamped
        // here, only later SetPosition calls see the new limits.
        maxPosX = PersistentMonoSingleton<Main>.Instance.game.gridModel.boundMaxX;
        minPosX = PersistentMonoSingleton<Main>.Instance.game.gridModel.boundMinX;

        maxPosZ = PersistentMonoSingleton<Main>.Instance.game.gridModel.boundMaxZ;
        minPosZ = PersistentMonoSingleton<Main>.Instance.game.gridModel.boundMinZ;
    }

    public void DispatchOnStartDrag()
    {
        if (OnStartDrag != null)
        {
            OnStartDrag();
        }
    }

    public void DispatchOnEndDrag()
    {
        if (OnEndDrag != null)
        {
            OnEndDrag();
        }
    }

    public void SetPosition(Vector3 position)
    {
        // Only x and z are clamped and the height is kept: for example x = 12 with bounds 0 to 10
        // gives 10, while y stays at the transform's current height.
        float xPos = Mathf.Clamp(position.x, minPosX, maxPosX);
        float zPos = Mathf.Clamp(position.z, minPosZ, maxPosZ);

        transform.position = new Vector3(xPos, transform.position.y, zPos);
    }

    public void MoveTo(Vector3 endPosition, float moveTime)
    {
        Debug.Log("GameCamera MoveTo " + endPosition.ToString());

        inMove = true;

        targetPositionTween = new Vector3Tween("Camera");
        // The tween keeps the current height, so only x and z glide; unlike SetPosition, the
        // target is not clamped to the bounds.
        endPosition = endPosition.SetY(cachedTransform.position.y);

        // OnMoveComplete unsubscribes itself, so each tween's handler fires once.
        targetPositionTween.OnComplete += OnMoveComplete;

        targetPositionTween.Tween(cachedTransform.position, endPosition, moveTime, AnimationCurveX.easeInOut);

        if (OnStartMove != null)
        {
            OnStartMove();
        }
    }

    public bool IsWorldPositionOnScreen(Vector3 worldPosition)
    {
        Vector3 posInViewPort = cachedCamera.WorldToViewportPoint(worldPosition);

        // Viewport coordinates run 0 to 1 across the view; the 0.1 margin on each side counts
        // points just outside as visible, e.g. x = 1.05 passes but x = 1.2 fails.
        bool onVerticalScreen = posInViewPort.x >= -0.1f && posInViewPort.x <= 1.1f;
        bool onHorizontalScreen = posInViewPort.y >= -0.1f && posInViewPort.y <= 1.1f;

        return onVerticalScreen && onHorizontalScreen;
    }

    void OnMoveComplete()
    {
        Debug.Log("OnMoveComplete");
        inMove = false;

        targetPositionTween.OnComplete -= OnMoveComplete;

        if (OnEndMove != null)
        {
            OnEndMove();
        }
    }

    void Update()
    {
        // While inMove is set, the tween's output overwrites the transform every frame, so
        // SetPosition calls made during a move are lost.
        if (inMove)
        {
            cachedTransform.position = targetPositionTween.Loop(Time.deltaTime);
        }
    }

    public void Shake(float shakeIntensity, float shakeTime)
    {
        ScreenShake s = new ScreenShake(cachedTransform);
        s.Start(shakeIntensity, shakeTime);
    }

    public void Shockwave(Vector3 viewportPosition)
    {
        // Every shockwave also shakes the camera with intensity 0.25 for half a second.
        Shake(0.25f, 0.5f);

        shockwaveAnimator.enabled = true;
        shockwaveAnimator.InitEffect(viewportPosition);
    }

    public void PlayCurrentWaveEffect()
    {
        waveAnimator.enabled = true;
        waveAnimator.PlayEffect();
    }

    public void Flash()
    {
        flashAnimator.Release();
    }
}
