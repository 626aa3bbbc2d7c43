/*
 * Holds the general interface sound clips, each paired by name with a playback level that starts
 * at 1, as a scene instance reached through MonoSingleton.
 */
using UnityEngine;

public class GeneralAudioDatabase : MonoSingleton<GeneralAudioDatabase>
{
    [ Header( "GENERAL" ) ]
    public AudioClip Error;
    public AudioClip Click;
    public AudioClip PickUp;
    public AudioClip Drop;
    public AudioClip SlideIn;
    public AudioClip SlideOut;
    public AudioClip MPIntro;
    
    /// <summary>
    /// Range limits only the inspector slider; values assigned from code are not clamped.
    /// </summary>
    [ Range( 0f, 1f ) ] public float ErrorLevel   = 1f;
    [ Range( 0f, 1f ) ] public float ClickLevel   = 1f;
    [ Range( 0f, 1f ) ] public float PickUpLevel  = 1f;
    [ Range( 0f, 1f ) ] public float DropLevel    = 1f;
    [ Range( 0f, 1f ) ] public float SlideInLevel  = 1f;
    [ Range( 0f, 1f ) ] public float SlideOutLevel = 1f;
    [ Range( 0f, 1f ) ] public float MPIntroLevel  = 1f;
}
