using System;
using UnityEngine;

/// <summary>
/// Polls the left mouse button once a frame and raises events for it: Down on the frame it goes
/// down, Pressed on every frame it is held (the Down frame included), Up on the frame it is let go.
/// </summary>
public class InputX : MonoSingleton<InputX>
{
	public event Action OnMouseLeftDown;
	public event Action OnMouseLeftUp;
	public event Action OnMouseLeftPressed;

	private void Update()
	{
		if (Input.GetMouseButtonDown(0) && OnMouseLeftDown != null)
		{
			OnMouseLeftDown();
		}
		if (Input.GetMouseButton(0) && OnMouseLeftPressed != null)
		{
			OnMouseLeftPressed();
		}
		if (Input.GetMouseButtonUp(0) && OnMouseLeftUp != null)
		{
			OnMouseLeftUp();
		}
	}
}
