/*
 * Switches between a closed and an open sprite every frame, based on the AudioSource's RMS
 * loudness scaled by volumeModifier.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class VolumeSpriteChange : MonoBehaviour {

    SpriteRenderer	        spriteRenderer;
    public AudioSource      audioSource;
    public float            volumeModifier = 8.0f;
	public float            currentVolume;
    public Sprite           closedSprite;
    public Sprite           openSprite;

    void Start () 
    {
        // An AudioSource on the same object is used only when none was assigned in the Inspector.
        if(audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }

        if (audioSource == null) 
        {
            Debug.LogError("No AudioSource attached!");
        }

        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update () 
    {
        spriteRenderer.sprite = GetSprite();
    }

    protected Sprite GetSprite()
    {
        // With the default modifier of 8, a raw RMS above 0.03125 (0.25 / 8) shows the open
        // sprite.
        currentVolume = audioSource.GetRMS(1024) * volumeModifier;

        // Closed mouth
        if(currentVolume <= .25f )
        {
            return closedSprite;
        }
        // Opened mouth
		else
        {
			return openSprite;
		}
    }
}

/// <summary>
/// Serializable record pairing a named sprite with a volume threshold, editable in the Inspector.
/// </summary>
[System.Serializable]
public class VolumeSpriteChangeItem
{
    public string name;
    public Sprite sprite;
    public float volumeThreshhold;
}
