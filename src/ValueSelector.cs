/*
 * Delegate that maps an item and its integer index to a result.
 */
#pragma warning disable 1591

#nullable enable

public delegate T1 ValueSelector<T0, T1>(int index, T0 item);
