/*
 * Combo box base that lists the values of an enum type T, optionally limited by GetAvailableValues
 * and skipping the values in skipValues. RefreshItems rebuilds the items and stores the object
 * returned by mr.fxd in fxn. fxn then maps an index to a value (snf) and a value to an index
 * (sng). fxw holds the last committed value and fxp the constructor default. The fxl predicate can
 * reject a new selection; the previous value is then restored while fxt suppresses another veto
 * check and the ValueChanged event.
 */
using System;
using System.Text.Json.Serialization;

/// <summary>
/// 泛型枚举组合框基类
/// </summary>
/// <typeparam name="T">枚举类型</typeparam>
public abstract partial class EnumComboBox<T> : ComboBoxBase, IValueEditor<T>, IValueHolder<T>, IValueSource<T> where T : struct, Enum
{
    protected EnumComboBox(
        T defaultValue = default,
        string format  = null,
        T[]? skipValues = null)
    {
        // All fields are set before fwk and the forced RefreshItems read them. Initialized is
        // added to fre only after the first build.
        fxv = tp.ItemTextMode.Text;
        fxw = defaultValue;
        fxp = defaultValue;
        fxq = format;
        fxr = skipValues;
        var guard = ReentrancyGuard.tdo<EnumComboBox<T>>(this, null);
        try
        {
            fwk();
            RefreshItems(true);
        }
        finally
        {
            guard.jkp();
        }
        fre |= bcq.Initialized;
    }
    public void RefreshItems(
        bool force = false)
    {
        // Nothing happens while ayx.yxv is set. Passing force skips only the AutoRefresh check.
        if (ayx.yxv || (!force && !AutoRefresh)) return;
        fxo = GetAvailableValues();
        var guard = ReentrancyGuard.tdo<EnumComboBox<T>>(this, null);
        try
        {
            // tvv runs in finally, so the update bracket started by tuo is closed even if building
            // the items throws.
            var update = ber.tuo(this, true, true);
            try
            {
                Items.Clear();  // 清除列表
                wxg = null;
                // The first available value becomes current; for example, {B, C} gives B. A null
                // or empty array falls back to fxp. The previous selection is not kept across a
                // refresh.
                fxw = fxo?.Length > 0 ? fxo[0] : fxp; // 默认值
                fxn = mr.fxd<T>(this, fxw, fxv,
                    new ReadOnlySpan<T>(fxr),
                    tp.ItemTextMode.Full,
                    fxo,
                    null,
                    fxq);
            }
            finally
            {
                update.tvv();
            }
        }
        finally
        {
            guard.jkp();
        }
    }
    protected virtual T[]? GetAvailableValues() => null;
    /// <summary>
    /// 是否自动刷新列表
    /// </summary>
    [JsonPropertyName("")]
    public bool AutoRefresh
    {
        get
        {
            return fxs;
        }
        set
        {
            // Setting the same value does nothing. Turning AutoRefresh on runs an unforced
            // refresh, which now passes the check; turning it off leaves the items unchanged.
            if (fxs == value) return;
            fxs = value;
            if (value)
                RefreshItems();
        }
    }
    protected override void OnDropDown(EventArgs e)
    {
        // The height is reset to 200 pixels each time the list opens, replacing any value set
        // earlier.
        DropDownHeight = 200;
        base.OnDropDown(e);
    }
    private bool CanSelect(T value, out T previous)
    {
        previous = fxw;
        // A null fxl accepts every value. previous always receives the last committed value, fxw.
        return fxl?.Invoke(value) ?? true;
    }
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        // Restoring SelectedIndex raises this handler again. fxt makes that nested call skip the
        // veto and ValueChanged, and it sets fxw from the restored index. fxm is invoked only
        // while tdp is false. An old value no longer in the list restores index -1.
        if (ReentrancyGuard.tds<EnumComboBox<T>>(this, bcq.Initialized) && !fxt && !CanSelect(SelectedValue, out fxu))
        {
            fxt = true;
            if (!ReentrancyGuard.tdp<EnumComboBox<T>>(this) && fxm != null)
                ValueHelper.feb(fxm, CallMode.Notify, default);
            SelectedIndex = fxn.sng(fxu, -1);
            fxt = false;
            return;
        }
        base.OnSelectedIndexChanged(e);
        var selectedIndex = SelectedIndex;
        // fxw follows the list only for a real selection. Index -1 or an empty list keeps the
        // previous fxw.
        if (selectedIndex >= 0 && fxn != null && Items.Count > 0)
            fxw = fxn.snf(selectedIndex, default(T));
        if (ReentrancyGuard.tdp<EnumComboBox<T>>(this)) return;
        if (!fxt)
            ValueChanged?.Invoke(this, EventArgs.Empty);
    }
    public tp.ItemTextMode DataMode
    {
        set
        {
            // DataMode is write-only. A change runs an unforced refresh, so while AutoRefresh is
            // off the new mode waits for the next forced refresh.
            if (fxv == value)
                return;
            fxv = value;
            RefreshItems();
        }
    }
    /// <summary>
    /// 当前选中
    /// </summary>
    [JsonPropertyName("")]
    public T SelectedValue
    {
        get
        {
            // While a rejected selection is being restored, readers see the previous value rather
            // than the rejected one.
            if (fxt)
                return fxw;
            if (fxn != null && this.SelectedIndex >= 0)
                return fxn.snf(this.SelectedIndex, default(T));
            return fxw;
        }
        set
        {
            // The setter is ignored until items exist. A value not in the list sets SelectedIndex
            // to -1 but is still stored in fxw, so the getter then returns it.
            if (fxn != null && Items.Count > 0)
            {
                SelectedIndex = fxn.sng(value, -1);
                fxw = value;
            }
        }
    }
    /// <summary>
    /// 选择事件
    /// </summary>
    public event EventHandler<EventArgs>? ValueChanged;
}
