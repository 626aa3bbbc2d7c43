/*
 * Keeps its own game clock, separate from Unity's, which Update advances each frame by TimeScale
 * times real frame time unless the clock is paused or sleeping. Pausing and sleeping share
 * SavedTimeScale: whichever starts first stores the current scale and sets it to zero, and ending
 * either restores the stored scale. Setting TimeScale mirrors a clamped value into Unity's
 * timeScale, raises OnTimeScaleChange and recomputes State, which raises OnTimeStateChange only on
 * a real change. A tween created on first use can drive TimeScale while it runs.
 */
using UnityEngine;

public class TimeManager : MonoSingleton<TimeManager>
{
    // TimeState Variables
    [SerializeField]
    private static float timeScale = 1f;

    public static event OnPauseStateChangeEvent OnPauseStateChange;
    public delegate void OnPauseStateChangeEvent(bool pauseState);
    public static event OnTimeScaleChangeEvent OnTimeScaleChange;
    public delegate void OnTimeScaleChangeEvent(float newTimeScale);
    public static event OnTimeStateChangeEvent OnTimeStateChange;
    public delegate void OnTimeStateChangeEvent(TimeState oldState, TimeState newState);

    private static TimeState state = TimeState.Playing;

    [SerializeField]
    private static bool allowNegativeTime = false;
    public static bool AllowNegativeTime { get { return allowNegativeTime; } set { allowNegativeTime = value; } }

    [SerializeField]
    private static float time = 0f;
    /// <summary>
    /// Unless AllowNegativeTime is set, values at or below zero become zero, and a rewind that
    /// reaches zero switches State to Paused. For example, time 0.1 plus a delta of -0.3 gives 0
    /// and stops the rewind.
    /// </summary>
    public static float Time
    {
        get { return time; }
        set
        {
            time = value;

            if (!allowNegativeTime)
            {
                if (time <= 0f)
                {
                    time = 0f;

                    if (State == TimeState.Rewinding)
                    {
                        State = TimeState.Paused;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The stored scale keeps its raw value, while Unity gets it clamped to 0..100. A scale of -1
    /// therefore leaves Unity at 0 while DeltaTime here goes negative. State uses the current Time,
    /// so a negative scale at Time 0 gives Paused.
    /// </summary>
    public static float TimeScale
    {
        get { return timeScale; }
        set
        {
            timeScale = value;
            UnityEngine.Time.timeScale = Mathf.Clamp(value, 0f, 100f);

            if (OnTimeScaleChange != null)
            {
                OnTimeScaleChange(TimeScale);
            }

            State = GetStateFromTimeScale(TimeScale, Time);
        }
    }

    private static FloatTween timeScaleTween = null;
    /// <summary>
    /// Created on first access and again after null is assigned, so the getter never returns null.
    /// </summary>
    public static FloatTween TimeScaleTween
    {
        get
        {
            if (timeScaleTween == null)
            {
                timeScaleTween = new FloatTween();
            }

            return timeScaleTween;
        }
        set { timeScaleTween = value; }
    }

    // TimePause Variables
    [SerializeField]
    private static bool paused = false;
    /// <summary>
    /// Setting the current value returns early, so the event fires only on real changes. Pausing
    /// saves the scale only if nothing is saved yet, so a sleep already under way keeps the scale
    /// it saved.
    /// </summary>
    public static bool Paused
    {
        get { return paused; }
        set
        {
            if (paused == value)
            {
                return;
            }

            if (value)
            {
                if (SavedTimeScale == null)
                {
                    SavedTimeScale = TimeScale;
                }

                TimeScale = 0f;
            }
            else
            {
                if (SavedTimeScale != null)
                {
                    TimeScale = SavedTimeScale.Value;
                }

                SavedTimeScale = null;
            }

            paused = value;

            if (OnPauseStateChange != null)
            {
                OnPauseStateChange(Paused);
            }
        }
    }

    // TimeSleep Variables
    private static Timer sleepTimer = null;
    public static bool Sleeping { get { return sleepTimer != null; } }
    /// <summary>
    /// Unlike Paused, there is no equality check. Assigning a second timer while sleeping keeps the
    /// scale saved before the first sleep, because SavedTimeScale is already set.
    /// </summary>
    public static Timer SleepTimer
    {
        get { return sleepTimer; }
        set
        {
            if (value != null)
            {
                if (SavedTimeScale == null)
                {
                    SavedTimeScale = TimeScale;
                }

                TimeScale = 0f;
            }
            else
            {
                if (SavedTimeScale != null)
                {
                    TimeScale = SavedTimeScale.Value;
                }

                SavedTimeScale = null;
            }

            sleepTimer = value;
        }
    }

    // Save Variables
    private static float? savedTimeScale = null;
    public static float? SavedTimeScale { get { return savedTimeScale; } set { savedTimeScale = value; } }

    private static float deltaTime = 0f;
    public static float DeltaTime { get { return deltaTime; } private set { deltaTime = value; } }

    // State
    public static TimeState State
    {
        get { return state; }
        set
        {
            if (State == value)
            {
                return;
            }

            TimeState oldState = State;
            state = value;

            if (OnTimeStateChange != null)
            {
                OnTimeStateChange(oldState, State);
            }
        }
    }

    public static void TogglePause()
    {
        Paused = !Paused;
    }

    /// <summary>
    /// An existing timer is detached first so its completion handler cannot clear the new one. That
    /// detach restores the scale, and assigning the new timer saves it again and sets it to zero.
    /// </summary>
    public static void Sleep(float sleepTime)
    {
        if (SleepTimer != null)
        {
            DestroySleepTimer();
        }

        SleepTimer = new Timer(sleepTime);
        SleepTimer.OnComplete += OnCompleteSleep;
        SleepTimer.Start();
    }

    public static void TweenTimeScale(float targetTime, float length)
    {
        TimeScaleTween.Tween(targetTime, length);
    }

    public static void TweenTimeScale(float targetTime, float length, AnimationCurve curve)
    {
        TimeScaleTween.Tween(targetTime, length, curve);
    }

    /// <summary>
    /// A positive scale means Playing, and a negative scale means Rewinding only while time is
    /// above zero. Anything else is Paused. The default of infinity makes any negative scale count
    /// as Rewinding when no time is given. For example, (-0.5, 2) gives Rewinding and (-0.5, 0)
    /// gives Paused.
    /// </summary>
    public static TimeState GetStateFromTimeScale(float _timeScale, float _time = Mathf.Infinity)
    {
        if (_timeScale > 0f)
        {
            return TimeState.Playing;
        }

        if (_timeScale < 0f && _time > 0f)
        {
            return TimeState.Rewinding;
        }

        return TimeState.Paused;
    }

    /// <summary>
    /// Hides object.ToString with a static version. The sleep timer part is included only while
    /// sleeping, because SleepTimer is null otherwise.
    /// </summary>
    public static new string ToString()
    {
        return "TimeController: " +
        "State [" + State + "], " +
        "Paused [" + Paused + "], " +
        "Sleeping [" + Sleeping + "], " +
        (Sleeping ? "Sleep Timer [" + SleepTimer.currentTime + "], " : string.Empty) +
        "TimeScale [" + TimeScale + "], " +
        "DeltaTime [" + DeltaTime + "], " +
        "Time [" + Time + "].";
    }

    /// <summary>
    /// DeltaTime is reset first so it reads zero on paused or sleeping frames. The sleep timer only
    /// counts down when not paused, so pausing also freezes a sleep.
    /// </summary>
    void Update()
    {
        DeltaTime = 0f;

        if (!paused)
        {
            if (Sleeping)
            {
                UpdateSleep();
            }
            else
            {
                UpdateTime();
            }
        }
    }

    private static void UpdateTime()
    {
        // The tween value is applied before DeltaTime is computed, so this frame already uses it.
        // The tween itself advances at the end on unscaled time, through the field that this
        // getter call has already created.
        if (TimeScaleTween.tweening)
        {
            TimeScale = TimeScaleTween.currentValue;
        }

        // Uses this manager's raw scale rather than Unity's clamped one, so negative scales
        // produce negative deltas that rewind Time.
        DeltaTime = TimeScale * UnityEngine.Time.unscaledDeltaTime;

        // Hacky time fix for when the first frame using unscaledDeltaTime wouldn't result in a timeScale of 1
        if (UnityEngine.Time.frameCount == 1)
        {
            DeltaTime = TimeScale * UnityEngine.Time.deltaTime;
        }

        // Update Time
        Time += DeltaTime;

        // Update Tweens
        timeScaleTween.Loop(UnityEngine.Time.unscaledDeltaTime);
    }

    private static void UpdateSleep()
    {
        // Sleep counts real time whatever the scale: Sleep(0.5f) freezes the clock for half a real
        // second. When the timer raises OnComplete, OnCompleteSleep ends the sleep.
        SleepTimer.Loop(UnityEngine.Time.unscaledDeltaTime);
    }

    private static void OnCompleteSleep()
    {
        DestroySleepTimer();
    }

    /// <summary>
    /// Unsubscribes before clearing. Setting SleepTimer to null restores the saved scale.
    /// </summary>
    private static void DestroySleepTimer()
    {
        SleepTimer.OnComplete -= OnCompleteSleep;
        SleepTimer = null;
    }

    /// <summary>
    /// Test key bindings: s sleeps half a second, left or right changes the scale by frame time,
    /// down sets it to zero and up resets it to one. p toggles pause even while paused.
    /// </summary>
    private void Debug()
    {
        if (!Paused)
        {
            if (Input.GetKeyDown("s"))
            {
                Sleep(0.5f);
            }
            else if (Input.GetKey("left"))
            {
                TimeScale -= UnityEngine.Time.deltaTime;
            }
            else if (Input.GetKey("right"))
            {
                TimeScale += UnityEngine.Time.deltaTime;
            }
            else if (Input.GetKeyDown("down"))
            {
                TimeScale = 0f;
            }
            else if (Input.GetKeyDown("up"))
            {
                TimeScale = 1f;
            }
        }

        if (Input.GetKeyDown("p"))
        {
            TogglePause();
        }
    }
}
