/*
 * Draws itself into a bounding rectangle at a requested font size.
 */
using UnityEngine;

public interface IDrawMe {
    void Display(Rect boundingBox, int fontSize);
}
