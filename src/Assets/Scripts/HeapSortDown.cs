public partial class Heap<T>
{
    /// <summary>
    /// Moves item down while it has a child, swapping it with the child that compares greater
    /// whenever item compares less; index 1 checks 3 and 4. Each pass recomputes the children from
    /// item.HeapIndex, so it relies on SwapItems updating that index.
    /// </summary>
    void SortDown(T item)
    {
        while (true)
        {
            int leftIndex = item.HeapIndex * 2 + 1;
            int rightIndex = leftIndex + 1;

            if (leftIndex >= ItemCount)
            {
                return;
            }

            int swapIndex = leftIndex;
            if (rightIndex < ItemCount && Items[leftIndex].CompareTo(Items[rightIndex]) < 0)
            {
                swapIndex = rightIndex;
            }

            if (item.CompareTo(Items[swapIndex]) < 0)
            {
                SwapItems(item, Items[swapIndex]);
            }
            else
            {
                return;
            }
        }
    }
}
