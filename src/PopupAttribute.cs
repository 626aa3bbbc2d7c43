using UnityEngine;

/// <summary>
/// Editor attribute: shows a string field as a drop-down of the given options.
/// </summary>
public class PopupAttribute : PropertyAttribute
{
	public string[] list;

	public PopupAttribute(params string[] list)
	{
		this.list = list;
	}
}
