/*
 * A binary heap on an array in which each item stores its own slot in HeapIndex, so Contains is a
 * single lookup and no search is needed to reposition an item. Items that compare greater rise
 * toward index 0, so the ordering depends entirely on the item's CompareTo.
 */
using UnityEngine;

public partial class Heap <T> where T: IHeapItem<T> {
    public T[] Items {get; private set;}
    public int ItemCount {get; private set;}

    public Heap(int capacity)
    {
        Items = new T[capacity];
    }

    public void AddItem(T item)
    {
        // HeapIndex must be set before SortUp, which reads it to find the parent.
        item.HeapIndex = ItemCount;
        Items[ItemCount] = item;
        SortUp(item);
        ItemCount++;
    }

    public int Count(){
        return ItemCount;
    }

    public bool Contains(T item)
    {
        // This is only meaningful when HeapIndex was assigned by this heap.
        return object.Equals(Items[item.HeapIndex], item);
    }

    /// <summary>
    /// It only sifts upward, so it suits items whose priority has improved.
    /// </summary>
    public void UpdateItem(T item)
    {
        SortUp(item);
    }

    public T RemoveRoot(){
        T firstItem = Items[0];
        // Callers must check Count first; with ItemCount 0 the index becomes -1.
        ItemCount--;
        Items[0] = Items[ItemCount];
        Items[0].HeapIndex = 0;
        SortDown(Items[0]);
        return firstItem;
    }

    void SortUp(T item)
    {
        // At the root, (0-1)/2 truncates to 0, so the item is compared with itself, CompareTo
        // gives 0 and the loop stops.
        int parentIndex = (item.HeapIndex - 1) / 2;

        while (true)
        {
            T parent = Items[parentIndex];
            if(item.CompareTo(parent) > 0)
            {
                SwapItems(item, parent);
            }
            else
            {
                break;
            }
            parentIndex = (item.HeapIndex - 1) / 2;
        }
    }

    void SwapItems(T itemA, T itemB)
    {
        Items[itemA.HeapIndex] = itemB;
        Items[itemB.HeapIndex] = itemA;

        int temp = itemA.HeapIndex;
        itemA.HeapIndex = itemB.HeapIndex;
        itemB.HeapIndex = temp;
    }
}
