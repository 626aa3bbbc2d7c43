/*
 * Hands out items in random order without repeats until every item has been drawn once, then
 * refills from the source list and starts a new round.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomPool<T>
{
    List<T> itemPool;
    List<T> itemList;

    public RandomPool(List<T> itemList)
    {
        this.itemList = itemList;
        CreatePool();
    }

    public T Next()
    {
        if (itemPool.Count == 0)
        {
            CreatePool();
        }

        // With int arguments Random.Range excludes the max, so any remaining item can be chosen.
        int nextIndex = Random.Range(0, itemPool.Count);

        T nextItem = itemPool[nextIndex];
        itemPool.RemoveAt(nextIndex);
        return nextItem;
    }

    public bool PoolIsEmpty()
    {
        return itemList.Count <= 0;
    }

    void CreatePool()
    {
        // Copies the list, so draws never alter the caller's list, while changes the caller makes
        // to it show up at the next refill. An empty source makes Next throw, since the refilled
        // pool is still empty.
        itemPool = new List<T>(itemList);
    }
}
