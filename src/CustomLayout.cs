/*
 * Places lists of components under a parent as rows, columns or grids by setting local positions
 * and resetting each item's local scale to one. Positions step by a fixed item size from a
 * computed start: horizontal layouts are either left-aligned at zero or centred on the parent,
 * vertical ones run downward, and grids are centred on both axes.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public static class CustomLayout
{
    public static void CreateLeftHorizontalLayout<T>(Transform parent, List<T> itemTransformList, float itemSize) where T : MonoBehaviour
    {
        float offset = 0;
        CreateHorizontalLayout<T>(parent, itemTransformList, itemSize, offset);
    }

    public static void CreateCenteredHorizontalLayout<T>(Transform parent, List<T> itemTransformList, float itemSize) where T : MonoBehaviour
    {
        // Half the span between the first and last centres: 3 items of size 100 give an offset of
        // 100, so x = -100, 0, 100.
        float offset = (itemTransformList.Count - 1) * itemSize * 0.5f;
        CreateHorizontalLayout<T>(parent, itemTransformList, itemSize, offset);
    }

    /// <summary>
    /// Item i sits at x = i * itemSize - offset; SetParent keeps the world position by default, but
    /// localPosition and localScale are overwritten right after.
    /// </summary>
    public static void CreateHorizontalLayout<T>(Transform parent, List<T> itemTransformList, float itemSize, float offset) where T : MonoBehaviour
    {
        for (int i = 0; i < itemTransformList.Count; i++)
        {
            float positionX = i * itemSize - offset;

            Transform t = itemTransformList[i].transform;

            t.SetParent(parent);
            t.localPosition = new Vector3(positionX, 0f, 0f);
            t.localScale = Vector3.one;
        }
    }

    public static void CreateVerticalLayout<T>(Transform parent, List<T> itemTransformList, float itemSize, float offset) where T : MonoBehaviour
    {
        // The first centre is half an item below -offset and each later one a full item lower:
        // offset 0 and size 50 give y = -25, -75, -125.
        float startOffsetY = -offset - itemSize * 0.5f;
        

        for (int i = 0; i < itemTransformList.Count; i++)
        {
            float positionY = startOffsetY - i * itemSize;

            Transform t = itemTransformList[i].transform;

            t.SetParent(parent);
            t.localPosition = new Vector3(0, positionY , 0f);
            t.localScale = Vector3.one;
        }
    }

    public static void CreateGridLayout<T>(Transform parent, List<T> itemTransformList, float itemSizeX, float itemSizeY, int gridX) where T : MonoBehaviour
    {
        // The row count is count / gridX rounded up: 7 items with gridX 3 give 3 rows. A gridX of
        // zero throws on the integer division.
        int gridY = itemTransformList.Count / gridX;
        if (itemTransformList.Count % gridX > 0)
        {
            gridY++;
        }

        // The span between the first and last centres is halved to centre the grid: gridX 3 and
        // size 10 give totalWidth 20, so columns sit at -10, 0, 10, and rows start at the top and
        // go down.
        float totalWidth = (gridX - 1) * itemSizeX;
        float totalHeight = (gridY - 1) * itemSizeY;

        float startOffsetX = -totalWidth * 0.5f;
        float startOffsetY = totalHeight * 0.5f;

        for (int i = 0; i < itemTransformList.Count; i++)
        {
            // Fills row by row, left to right, so a partial last row starts at the left edge of
            // the centred grid.
            int spotIndex = i % gridX;
            int lineIndex = i / gridX;

            float positionX = startOffsetX + spotIndex * itemSizeX;
            float positionY = startOffsetY - lineIndex * itemSizeY;

            Transform t = itemTransformList[i].transform;

            t.SetParent(parent);
            t.localPosition = new Vector3(positionX, positionY, 0f);
            t.localScale = Vector3.one;
        }
    }
}
