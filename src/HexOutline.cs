/*
 * Component that keeps an array of outline objects and the hex coordinate passed to Init, which
 * only that method can set.
 */
using UnityEngine;

public class HexOutline : MonoBehaviour
{
    public GameObject[] outlineList;

    public AxCoord hexCoord { get; private set; }

    public void Init(AxCoord hexCoord)
    {
        this.hexCoord = hexCoord;
    }
}
