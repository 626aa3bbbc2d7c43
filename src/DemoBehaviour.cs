/*
 * Component holding two serialized lists, strings and 2D points, with no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemoBehaviour : MonoBehaviour
{
    public List<string> wishlist = new List<string>();
    public List<Vector2> points = new List<Vector2>();
}
