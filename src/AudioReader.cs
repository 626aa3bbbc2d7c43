/*
 * Samples the attached AudioSource every frame for loudness and pitch, keeps the latest readings
 * in public fields, and adds each reading as a keyframe at the current time to one of three
 * curves, building a running history of the audio.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioReader : MonoBehaviour {

    public float rmsValue;
    public float dbValue;
    public float pitchValue;

    private float[] samples;
    private float[] spectrum;
    private float fSample;

    public AnimationCurve rms;
    public AnimationCurve db;
    public AnimationCurve pitch;


    private void Start()
    {
        // The curves are replaced at Start, so any keys set in the Inspector are discarded before
        // recording begins.
        rms = new AnimationCurve();
        db = new AnimationCurve();
        pitch = new AnimationCurve();

    }

    private void Update()
    {
        rmsValue = GetComponent<AudioSource>().GetRMS(1024);
        dbValue = GetComponent<AudioSource>().GetDB(1024, 0.1f);
        pitchValue = GetComponent<AudioSource>().GetPitch();

        // Keys are added every frame and never removed, so each curve grows for the life of the
        // component.
        rms.AddKey(new Keyframe(Time.time, rmsValue));
        db.AddKey(new Keyframe(Time.time, dbValue));
        pitch.AddKey(new Keyframe(Time.time, pitchValue));
    }
}
