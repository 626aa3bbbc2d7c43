/*
 * Holds text styling choices: color and size stay null unless given, and bold and italic default
 * to false. Each constructor sets only the fields it takes.
 */
using System;
using UnityEngine;

public class RichTextOptions
{
    public Nullable<Color32> color;
    public Nullable<int> size;
    public bool bold;
    public bool italic;

    public RichTextOptions(Nullable<Color32> _color)
    {
        color = _color;
    }

    public RichTextOptions(Nullable<Color32> _color, Nullable<int> _size)
    {
        color = _color;
        size = _size;
    }

    public RichTextOptions(Nullable<Color32> _color, bool _bold)
    {
        color = _color;
        bold = _bold;
    }

    public RichTextOptions(Nullable<Color32> _color, bool _bold, bool _italic)
    {
        color = _color;
        bold = _bold;
        italic = _italic;
    }

    /// <summary>
    /// This is the only overload that sets all four fields at once.
    /// </summary>
    public RichTextOptions(Nullable<Color32> _color, Nullable<int> _size, bool _bold, bool _italic)
    {
        color = _color;
        size = _size;
        bold = _bold;
        italic = _italic;
    }
}
