/*
 * Drives gamepad navigation over a grid of selectable menu items inside a scroll view. UpdateGrid
 * lays out the items and activates the handler, and Update then reads directional input each frame
 * to move the selection, while the right stick scrolls freely. Every move goes through
 * UpdateGridIndex, which deselects the old item, clicks the new one and scrolls just enough to
 * keep it in view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuItemListGamePadHandler<T>  where T : CustomUI.IUISelectableItem
{
    /// <summary>
    /// Scroll rate in normalized units per second at full stick deflection, e.g. axis 1 over a 0.02
    /// s frame adds 0.03.
    /// </summary>
    private const float gamePadScrollSpeed = 1.5f;
    
    private int numItemsX;
    private int numItemsY;
    
    private int currentGridX;
    private int currentGridY;
    
    private T[,] itemButtonGrid;
    
    private Transform itemContainer;
    private ScrollRect scrollRect;
    private float itemHeight;

    private bool isActive;

    private float scrollRectSize;
    private float itemContainerSize;
    public T CurrentSelectedItem
    {
        // Valid only after UpdateGrid has built the grid.
        get { return itemButtonGrid[currentGridX, currentGridY]; }
    }

    public MenuItemListGamePadHandler(Transform itemContainer, ScrollRect scrollRect, float itemHeight)
    {
        this.itemContainer = itemContainer;
        this.scrollRect = scrollRect;
        this.itemHeight = itemHeight;

        this.scrollRectSize = scrollRect.GetComponent<RectTransform>().sizeDelta.y;
        this.itemContainerSize = itemContainer.GetComponent<RectTransform>().sizeDelta.y;
    }

    public void SetHandlerActive(bool isActive)
    {
        this.isActive = isActive;
    }

    public void Update(float deltaTime)
    {
        if (!isActive) return;
        
        // Directions are checked independently, so two presses in one frame are both applied in
        // turn.
        if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsLeft())
        {
            UpdateGridIndex(-1,0);
        }
        if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsRight())
        {
            UpdateGridIndex(1,0);
        }
        if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsUp())
        {
            UpdateGridIndex(0, -1);
        }
        if (PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetIsDown())
        {
            UpdateGridIndex(0, 1);
        }
        
        float normalizedScrollAmount = PersistentMonoSingleton<UIInputManager>.Instance.inputController.GetAxis(InputController.AxisName.RVertical);
        
        scrollRect.verticalNormalizedPosition += normalizedScrollAmount*deltaTime*gamePadScrollSpeed;
        
    }
    
    
    public void UpdateGrid(List<T> buttonList, int numItemsX, int numItemsY, bool updateIndex)
    {
        this.numItemsX = numItemsX;
        this.numItemsY = numItemsY;
        
        itemButtonGrid = new T[numItemsX, numItemsY];

        // Content height is re-read so that scrolling uses the current content size.
        this.itemContainerSize = itemContainer.GetComponent<RectTransform>().sizeDelta.y;

        for (int i = 0; i < buttonList.Count; i++)
        {
            // Items fill rows left to right: with 3 per row, index 7 lands at x 1, y 2; cells past
            // the end of the list keep their default value.
            int x = i % numItemsX;
            int y = (int) (i / numItemsX);
            itemButtonGrid[x, y] = buttonList[i];
        }

        if (buttonList.Count > 0)
        {
            isActive = true;
            if (updateIndex)
            {
                currentGridX = 0;
                currentGridY = 0;
                UpdateGridIndex(0, 0);
            }
        }
        
    }

    private void UpdateGridIndex(int deltaX, int deltaY)
    {
        int newGridX = currentGridX + deltaX;
        int newGridY = currentGridY + deltaY;

        // Moves off the grid or onto a null cell are ignored, and the selection stays where it
        // was.
        if (newGridX >= 0 && newGridX < numItemsX && newGridY >= 0 && newGridY < numItemsY)
        {
            T item = itemButtonGrid[newGridX, newGridY];

            if (item != null)
            {
                itemButtonGrid[currentGridX, currentGridY].SetSelected(false);

                this.currentGridX = newGridX;
                this.currentGridY = newGridY;

                item.ClickItem();
                Vector3 pos = itemContainer.InverseTransformPoint(item.Position);
                UpdatePosition (pos);
            }
        }
    }

    public void SelectFirstAvailable()
    {
        // Scans column by column and clicks the first selectable item, without deselecting the old
        // one or scrolling.
        for (int x = 0; x < numItemsX; x++)
        {
            for (int y = 0; y < numItemsY; y++)
            {
                T item = itemButtonGrid[x, y];
                if (item != null && item.CanBeSelected)
                {
                    currentGridX = x;
                    currentGridY = y;
                    item.ClickItem();
                    return;
                }
            }
        }
    }

    protected void UpdatePosition( Vector3 itemPosition )
    {
        // Scrolls only when the content is taller than the viewport; distances are measured
        // downward from the top of the content.
        if (itemContainerSize > scrollRectSize)
        {
            float topPosition = -itemPosition.y - itemHeight*0.5f;
            float bottomPosition = -itemPosition.y + itemHeight*0.5f;

            // The current scroll offset in pixels: 0 at normalized position 1 (the top), and the
            // full overflow at 0.
            float delta = (1f - scrollRect.verticalNormalizedPosition)*(itemContainerSize - scrollRectSize);
            float bottomScrollRectPosition = bottomPosition - delta;
            float topScrollRectPosition = topPosition - delta;
            
            // Example: content 1000, viewport 400, scrolled to the top, and an item centred at y
            // -450 with height 100 gives a bottom of 500, which is past 400, so the position
            // becomes 1 - 100/600, about 0.83, putting the item's bottom at the viewport bottom.
            if (bottomScrollRectPosition > scrollRectSize)
            {
                float normalizedDelta =  (bottomPosition - scrollRectSize)/(itemContainerSize - scrollRectSize);
                scrollRect.verticalNormalizedPosition = 1f - normalizedDelta;
            }
            else if (topScrollRectPosition < 0f)
            {
                // Otherwise an item above the view is aligned to the viewport top.
                float normalizedDelta = (topPosition)/(itemContainerSize - scrollRectSize);
                scrollRect.verticalNormalizedPosition = 1f - normalizedDelta;
            }
        }
    }

    public void SetSelectedItem(T item)
    {
        for (int x = 0; x < numItemsX; x++)
        {
            for (int y = 0; y < numItemsY; y++)
            {
                T other = itemButtonGrid[x, y];
                if (object.ReferenceEquals(item, other))
                {
                    // Moving by the offset from the current cell reuses the normal move path, so
                    // deselection and scrolling happen too; an item not in the grid changes
                    // nothing.
                    UpdateGridIndex(x - currentGridX, y - currentGridY);
                    break;
                }
            }
        }
    }
}
