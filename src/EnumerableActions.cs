public static class EnumerableActions
{
    #region ForEach

    /// <summary>
    /// Runs an action on each item of a collection.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    /// <param name="source">The items.</param>
    /// <param name="action">The action to run.</param>
    public static void ForEachItem<T>(this IEnumerable<T>? source, Action<T>? action)
    {
        // A null source or action does nothing, and no exception is thrown.
        if (source is null || action is null)
        {
            return;
        }

        foreach (T item in source)
        {
            action(item);
        }
    }

    /// <summary>
    /// Runs an action on each item of a collection, passing an extra argument.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    /// <typeparam name="TArgument">The extra argument type.</typeparam>
    /// <param name="source">The items.</param>
    /// <param name="action">The action to run.</param>
    /// <param name="argument">The extra argument.</param>
    public static void ForEachWith<T, TArgument>(this IEnumerable<T>? source, Action<T, TArgument>? action, TArgument argument)
    {
        // The same argument is passed to every call, which avoids making a closure per call site.
        if (source is null || action is null)
        {
            return;
        }

        foreach (T item in source)
        {
            action(item, argument);
        }
    }

    #endregion
}
