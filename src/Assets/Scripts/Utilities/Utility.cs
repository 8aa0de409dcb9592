using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Utility
{
    /// <summary>
    /// Lomuto partition of array[low..high], both inclusive, using the last element as pivot. After
    /// it, everything left of the returned index is &lt;= pivot and everything right of it is &gt;
    /// pivot.
    /// </summary>
    static int Partition<T>(T[] array, int low, int high) where T: System.IComparable<T>
    {
        //Choose the last element as the pivot element
        T pivot = array[high];

        //Partition index
        int partitionIndex = low - 1;

        //For each element of the array less than the pivot element
        for(int j = low; j < high; j++)
        {
            //If current element is less than or equal to pivot, move current to index partition
            if (array[j].CompareTo(pivot) <= 0)
            {
                partitionIndex++;
                Swap(ref array[partitionIndex], ref array[j]);
            }
        }

        //Swap the pivot element with the greater element specified by the partition index
        Swap(ref array[partitionIndex + 1], ref array[high]);
        return partitionIndex + 1;
    }

    //Quicksort algorithm function
    //O(n^2)
    public static void QSort<T>(T[] array, int low, int high) where T: System.IComparable<T>
    {
        if (low < high)
        {
            int partitionIndex = Partition(array, low, high);

            //Recursive QS on left
            QSort(array, low, partitionIndex - 1);

            //Recursive QS on right
            QSort(array, partitionIndex + 1, high); 
        }
    }

    public static void Swap<T>(ref T item1, ref T item2)
    {
        T temp = item1;
        item1 = item2;
        item2 = temp;
    }

    #region Text Recording
    public static void AppendTxt(string path, string message)
    {
        // The second argument means append. The file is created if it does not exist.
        StreamWriter writer = new StreamWriter(path, true);
        writer.WriteLine(message);
        writer.Close();
    }
    public static void ClearTxt(string path)
    {
        // Creates the file, or truncates an existing one to zero length.
        File.Create(path).Close();
    }


    #endregion
    /// <summary>
    /// Delay is in scaled seconds. func never runs if the runner is destroyed or its GameObject is
    /// deactivated first.
    /// </summary>
    public static void CallAfterDelay(MonoBehaviour runner, System.Action func, float delay)
    {
        //Needs a MonoBehaviour to run the coroutine
        runner.StartCoroutine(DelayedCoroutine(runner, func, delay));

    }

    //Stops the coroutine that running holds for this runner, then starts routine in its place
    public static void RestartCoroutine(Dictionary<MonoBehaviour, Coroutine> running, MonoBehaviour runner, IEnumerator routine)
    {
        if (running.TryGetValue(runner, out Coroutine previous))
        {
            runner.StopCoroutine(previous);
        }
        // Overwrites the stored handle, so each runner keeps at most one tracked coroutine.
        running[runner] = runner.StartCoroutine(routine);
    }

    static IEnumerator DelayedCoroutine(MonoBehaviour runner, System.Action func, float delay)
    {
        yield return new WaitForSeconds(delay);

        func();
    }
}
