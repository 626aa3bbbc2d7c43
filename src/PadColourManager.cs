/*
 * Keeps a colour for each of four gamepads and can play a gradient over time on any of them. Init
 * gives every pad a random default colour and an idle animation holder; Update advances each
 * running animation by the frame time and passes either the gradient colour or the default to
 * SetPadColourInternal. Once an animation's time reaches its duration it ends, the default is sent
 * that frame, and the pad is skipped until a new one starts.
 */
using System;
using UnityEngine;

[Serializable]
public class PadColourOverTime
{
    public Gradient Colours;

    public float Duration;
}

public class PadColourManager : PersistentMonoSingleton<PadColourManager>
{
    private const int maxNumGamepads                         = 4;
    private readonly Color[] defaultColors                   = new Color[maxNumGamepads];
    /// <summary>
    /// Indexed by user index, so callers must pass 0 to 3; SetPadColourOverTime also needs Init to
    /// have created the holders.
    /// </summary>
    private readonly PadColourOverTimeRuntime[] coloursOverTime = new PadColourOverTimeRuntime[maxNumGamepads];

    public override void Init()
    {
        base.Init();

        for (var userIndex = 0; userIndex < maxNumGamepads; userIndex++)
        {
            defaultColors[userIndex] = UnityEngine.Random.ColorHSV();
            coloursOverTime[userIndex] = new PadColourOverTimeRuntime();
        }
    }

    private void Update()
    {
        for (var userIndex = 0; userIndex < maxNumGamepads; userIndex++)
        {
            var runtime = coloursOverTime[userIndex];
            if (runtime == null || runtime.PadColourOverTime == null) continue;

            runtime.Update(Time.deltaTime);
            Color? lerpColour = runtime.GetColor();
            SetPadColourInternal(userIndex, lerpColour ?? defaultColors[userIndex]);
        }
    }

    public void SetPadColour(int userIndex, Color color)
    {
        // If an animation is running on this pad, the next Update replaces this colour with the
        // gradient's until it ends.
        defaultColors[userIndex] = color;
        SetPadColourInternal(userIndex, color);
    }

    public void SetPadColourOverTime(int userIndex, PadColourOverTime colourOverTime)
    {
        coloursOverTime[userIndex].Reset(colourOverTime);
        Color? colour = coloursOverTime[userIndex].GetColor();
        if (colour != null)
        {
            SetPadColourInternal(userIndex, (Color) colour);
        }
    }

    private void SetPadColourInternal(int userIndex, Color color)
    {
    }

    private class PadColourOverTimeRuntime
    {
        public PadColourOverTime PadColourOverTime;

        private float currentTime;

        public void Update(float deltaTime)
        {
            currentTime += deltaTime;
            if (currentTime >= PadColourOverTime.Duration)
            {
                PadColourOverTime = null;
            }
        }

        public Color? GetColor()
        {
            if (PadColourOverTime == null)
            {
                return null;
            }

            // Elapsed time over duration picks the gradient point: 0.5 s into a 2 s animation
            // evaluates it at 0.25.
            var t = Mathf.Clamp01(currentTime / PadColourOverTime.Duration);
            var lerpColor = PadColourOverTime.Colours.Evaluate(t);

            return lerpColor;
        }

        public void Reset(PadColourOverTime colourOverTime)
        {
            PadColourOverTime = colourOverTime;
            currentTime = 0.0f;
        }
    }
}
