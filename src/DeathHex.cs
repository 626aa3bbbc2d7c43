/*
 * Component that swaps the sprite on its robot icon renderer whenever UpdateSprite is called.
 */
using UnityEngine;

public class DeathHex : MonoBehaviour
{
    public SpriteRenderer robotIcon;

    public DeathHex()
    {
    }

    public void UpdateSprite(Sprite robotSprite)
    {
        this.robotIcon.sprite = robotSprite;
    }
}
