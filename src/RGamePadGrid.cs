/*
 * Tracks a cursor position on a 2D grid of items for gamepad navigation, where empty cells are
 * gaps to skip. Moves along X slide past empty cells in the same row. Moves along Y jump to the
 * nearest filled cell in the next non-empty row. Every position change records the previous
 * position and raises OnIndexChanged, while moves that run off an edge leave the position
 * unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RGamePadGrid<T>
{
	public readonly int gridNumItemsX;
	public readonly int gridNumItemsY;

	public event Action OnIndexChanged;

	private int prevX;
	private int prevY;

	private int currentX;
	private int currentY;

	/// <summary>
	/// Indexed [x, y]; null cells count as empty.
	/// </summary>
	public T[,] orderedGrid;

	public RGamePadGrid(int gridNumItemsX, int gridNumItemsY)
	{
        this.gridNumItemsX = gridNumItemsX;
        this.gridNumItemsY = gridNumItemsY;

		orderedGrid = new T[gridNumItemsX, gridNumItemsY];
	}

    public void MoveOnX(int direction)
    {
        MoveOnAxisX(currentX + direction, direction);
    }

    public void MoveOnY(int direction)
    {
        MoveOnAxisY(currentY + direction, direction);
    }

    private void MoveOnAxisX(int index, int direction)
    {
        // An out-of-range index ends the search without moving, so pushing past the last filled
        // cell in a row does nothing.
        if (index >= 0 && index < gridNumItemsX)
        {
            if (orderedGrid[index, currentY] != null)
            {
                SetCurrentIndex(index, currentY);
            }
            else
            {
                var wasFound = false;
                if (!wasFound)
                {
                    MoveOnAxisX(index + direction, direction);
                }
            }
        }
    }

    private void MoveOnAxisY(int index, int direction)
    {
        if (index >= 0 && index < gridNumItemsY)
        {
            if (orderedGrid[currentX, index] != null)
            {
                SetCurrentIndex(currentX, index);
            }
            else
            {
                bool wasFound = false;

                var possibleIndexes = new List<int>();
                // When the same column is empty in the target row, the whole row is scanned for
                // filled columns.
                for (var x = 0; x < gridNumItemsX; x++)
                {
                    if (orderedGrid[x, index] != null)
                    {
                        wasFound = true;
                        possibleIndexes.Add(x);
                    }
                }

                if (!wasFound)
                {
                    // An empty row is skipped, and the next row in the same direction is tried.
                    MoveOnAxisY(index + direction, direction);
                }
                else
                {
                    // Picks the filled column closest to the current one, and strict less-than
                    // keeps the lower x on ties. From x = 3 with filled columns 1 and 4, the
                    // distances are 2 and 1, so x = 4 is chosen. With filled columns 2 and 4, both
                    // distances are 1, so x = 2 is chosen.
                    var difference = 99;
                    var targetX = 0;

                    for (int i = 0; i < possibleIndexes.Count; i++)
                    {
                        var possibleIndex = possibleIndexes[i];

                        var compareDifference = Mathf.Abs(currentX - possibleIndex);

                        if (compareDifference < difference)
                        {
                            difference = compareDifference;
                            targetX = possibleIndex;
                        }
                          
                    }
                    
                    SetCurrentIndex(targetX, index);
                }
            }
        }
    }

	/// <summary>
	/// There is no bounds check, so callers must pass indexes inside the grid or Current will
	/// throw. The event fires even if the position did not change.
	/// </summary>
	public void SetCurrentIndex(int x, int y)
	{
        prevX = currentX;
        prevY = currentY;

		currentX = x;
		currentY = y;

		if (OnIndexChanged != null)
		{
			OnIndexChanged();
		}
	}

    public void SetFirstIndex()
    {
        // Scans row by row from y = 0, left to right within each row; an empty grid leaves the
        // position untouched.
        for (int y = 0; y < gridNumItemsY; y++)
        {
            for (int x = 0; x < gridNumItemsX; x++)
            {
                if (orderedGrid[x, y] != null)
                {
                    SetCurrentIndex(x, y);
                    return;
                }
            }
        }
    }

    public void SetCurrentItem(T item)
    {
        for (int y = 0; y < gridNumItemsY; y++)
        {
            for (int x = 0; x < gridNumItemsX; x++)
            {
                // break exits only the inner loop, so if the item appears in several rows, each
                // later row sets the index again and the last one wins.
                if (EqualityComparer<T>.Default.Equals(orderedGrid[x, y], item))
                {
                    SetCurrentIndex(x, y);
                    break;
                }
            }
        }
    }

    public void ClearGrid()
    {
        // Only the contents are reset. The current and previous indexes keep their values, so
        // Current returns the default value until the grid is refilled.
        orderedGrid = new T[gridNumItemsX, gridNumItemsY];
    }

	public T Current
	{
		get
		{
			return orderedGrid[currentX, currentY];
		}
	}

    public T Previous
    {
        get
        {
            // Reads (0, 0) until the first position change.
            return orderedGrid[prevX, prevY];
        }
    }
}
