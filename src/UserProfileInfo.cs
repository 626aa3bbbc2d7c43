/*
 * Holds a user's profile name and icon texture, and builds a Sprite from that texture on request.
 */
using UnityEngine;

public class UserProfileInfo
{
	public UserProfileInfo(string profileName, Texture2D texture)
	{
		ProfileName = profileName;
		IconTexture = texture;
	}

	/// <summary>
	/// Creates a sprite covering the whole texture with a centred pivot. Icon stays null until this
	/// is called, and the call reads IconTexture's size.
	/// </summary>
	public void UpdateSpriteFromTexture()
	{
		Icon = Sprite.Create(IconTexture, new Rect(Vector2.zero, new Vector2(IconTexture.width, IconTexture.height)), new Vector2(0.5f, 0.5f));
	}

	public string ProfileName;
	public Sprite Icon;
	public Texture2D IconTexture { get; private set; }
}
