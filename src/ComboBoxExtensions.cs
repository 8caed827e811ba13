/*
 * Extension helpers for a ComboBox's item list. They fill it with an enum's values through a
 * collector and can preselect one, remove a contiguous index range while redraw is held off, and
 * select the first item whose displayed text matches.
 */
using System;
using System.Windows.Forms;

/// <see cref="ListControl"/>
public static class ComboBoxExtensions {
    public static EnumItemCollector<TEnum> CreateEnumBinding<TEnum>(this ComboBox comboBox, TEnum? selected=null)
    where TEnum:struct,Enum {
        var collector=new EnumItemCollector<TEnum>(EnumSource<TEnum>.DefaultSource);
        collector.Populate(comboBox.Items, null);
        // An enum value the collector does not hold yields -1, which clears the selection rather
        // than keeping the old one.
        if (selected.HasValue) comboBox.SelectedIndex = collector.IndexOfItem(selected.Value, -1);
        return collector;
    }
    public static int RemoveItemsInRange(ComboBox? comboBox, IntegerRange<int> range) {
        // With a null combo box or item list the count passed is 0, and a false result returns 0
        // before the null-forgiving dereference below is reached.
        if (!range.TryDecompose(comboBox?.Items?.Count??0,
            out var first, out var last, out var count))return 0;
        using var scope = comboBox!.CreateComboRedrawScope();
        while (last>=first)comboBox.Items.RemoveAt(last--);
        return count;
    }
    public static int SelectItemByText(this ComboBox comboBox, string? text, StringComparison comparison = StringComparison.Ordinal) {
        for (var index = 0; index < comboBox.Items.Count; index++) {
            // Items are compared by ToString(), so a null item reads as null and matches a null
            // text; the first match wins.
            if (string.Equals(comboBox.Items[index]?.ToString(), text, comparison)) {
                comboBox.SelectedIndex = index;
                return index;
            }
        }
        return -1;
    }
}
