/*
 * Each LateUpdate, after the frame's animation has set a sprite, takes the SpriteRenderer's
 * current sprite name, replaces one id substring with another, and shows the same-named sprite
 * from a sheet loaded in Init. Until Init runs, customSprite is null and LateUpdate does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomSpriteAnimator : MonoBehaviour
{
    private SpriteRenderer customSprite;
    private string resourcesPath;
    private string baseSpriteId;
    private string newSpriteId;
    
    private Dictionary<string, Sprite> animationSpriteDictionary;

    public void Init(string resourcesPath, string masterSpriteId, string newSpriteId)
    {
        this.resourcesPath = resourcesPath;
        this.baseSpriteId = masterSpriteId;
        this.newSpriteId = newSpriteId;

        customSprite = GetComponent<SpriteRenderer>();

        animationSpriteDictionary = new Dictionary<string, Sprite>();
        Sprite[] spritesToAdd = Resources.LoadAll<Sprite>(resourcesPath);

        for (int i = 0; i < spritesToAdd.Length; i++)
        {
            // Frame names must be unique within the sheet, or Add throws.
            animationSpriteDictionary.Add(spritesToAdd[i].name, spritesToAdd[i]);
		}
    }

    private void LateUpdate()
    {
        if(customSprite == null)
        {
            return;
        }

        string baseSpriteName = customSprite.sprite.name;
        // Replace changes every occurrence: with base id "a" and new id "b", a frame "a_idle_0"
        // becomes "b_idle_0".
        string newSpriteName = baseSpriteName.Replace(baseSpriteId, newSpriteId);

        // Throws KeyNotFoundException when the renamed frame is missing from the loaded sheet.
        customSprite.sprite = animationSpriteDictionary[newSpriteName];
    }
}
