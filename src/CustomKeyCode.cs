/*
 * Holds a Unity KeyCode in a reference type, so a key binding can be left null.
 */
using UnityEngine;

public class CustomKeyCode
{
    public CustomKeyCode(KeyCode keyCode)
    {
        this.keyCode = keyCode;
    }

    public KeyCode keyCode { get; private set; }
}
