using System;

/// <summary>Options of a selectable item.</summary>
[Flags]
public enum ItemFlags
{
    None = 0,
    Pinned = 1,
    SingleFlag = 2,
    Hidden = 4,
    Checked = 8,
}

public static class ItemFlagsExtensions
{
    extension(ItemFlags)
    {
        /// <summary>Reads flag names separated by commas, ignoring case.</summary>
        public static ItemFlags Parse(string text) => Enum.Parse<ItemFlags>(text, true);
    }
}
