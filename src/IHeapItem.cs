/*
 * Pairs ordering from IComparable with a settable integer heapIndex that records an item's
 * position.
 */
using System;

public interface IHeapItem<T> : IComparable<T>
{
    int heapIndex { get; set; }
}
