/*
 * Owner-drawn WinForms combo box that keeps a recent-items list between pinned items and draws
 * small action buttons on items. Items form three blocks: PinnedTopCount items at the start,
 * regular items in the middle, and PinnedBottomCount items at the end. InitializeDropDownList
 * loads PersistedState.Payload into the middle block, AddOrSelectItem and selection changes
 * reorder it, and SaveDropDownList writes it back. Hover state comes from OnMouseMove while the
 * list is closed and from a 25 ms timer while it is open. Both set the _mouseOver flags that
 * OnDrawItem paints from and WndProc acts on when a click arrives, and _clearingItems stops
 * OnSelectedIndexChanged from reacting to the control's own item edits.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Text.Json.Serialization;
using System.Windows.Forms;

public class TextCapturingComboBox : System.Windows.Forms.ComboBox, IControlStateHost
{
    private const int WM_COMMAND = 0x0111,
                      WM_CTLCOLORLISTBOX = 0x0134,
                      OCM_COMMAND = 0x2111,
                      WM_LBUTTONDOWN = 0x0201,
                      WM_PAINT = 0x000F,
                      WM_SETFOCUS = 0x0007,
                      WM_KILLFOCUS = 0x0008,
                      WM_SETREDRAW = 0x000B,
                      CB_GETCURSEL = 0x0147,
                      CBN_SELCHANGE = 1;

    /// <summary>
    /// Hit-test band widths in pixels for one, two and three 15-pixel buttons, measured leftward
    /// from the button edge in OnMouseMove and used as icon offsets in OnDrawItem.
    /// </summary>
    private const int ButtonWidth = 15,
                      TwoButtonsWidth = 30,
                      ThreeButtonsWidth = 45;

    private static readonly Bitmap s_pathActiveImage = ImageResources.Bitmap05;
    private static readonly Bitmap s_pathImage = ImageResources.Bitmap04;
    /// <summary>
    /// Called once per instance when PinnedFont is initialized, so replacing it only affects
    /// controls created afterwards.
    /// </summary>
    public static Func<Font> DefaultFontFactory = () => Control.DefaultFont;
    private static readonly Bitmap s_primaryHoverImage = ImageResources.Bitmap03;
    private static readonly Bitmap s_primaryImage = ImageResources.Bitmap02;
    private static readonly Bitmap s_newItemImage = ImageResources.Bitmap20;

    /// <summary>
    /// Polls the cursor every 25 ms, and only while the drop-down is open (enabled in OnDropDown,
    /// disabled in OnDropDownClosed), because the open list is a separate window whose mouse moves
    /// do not reach OnMouseMove.
    /// </summary>
    readonly System.Windows.Forms.Timer _mouseTimer = new() { Interval = 25, Enabled = false };

    private LoadState _uiControlState;

    private bool _mouseOverExpand;
    private bool _mouseOverPrimary;
    private bool _mouseOverSecondary;
    /// <summary>
    /// Previous hover values, copied just before each hit test so that a repaint and tooltip update
    /// happen only when some flag actually changed.
    /// </summary>
    private bool _oldMouseOverExpand;
    private bool _oldMouseOverPrimary;
    private bool _oldMouseOverSecondary;

    /// <summary>
    /// Hovered index at the last tooltip update; the timer compares it with _hoveredIndex so a move
    /// to another item refreshes the tooltip even when no button flag changes.
    /// </summary>
    private int _lastToolTipIndex = -1;
    private bool _dropDownOpen;
    private int _dropDownWidth;
    private int _hoveredIndex = -1;
    /// <summary>
    /// Re-entrancy guard: while true, OnSelectedIndexChanged returns at once, so inserts, removals
    /// and SelectedIndex writes made by this class do not trigger move-to-top, saving or item
    /// actions.
    /// </summary>
    private bool _clearingItems;
    private bool _hoveredItemOverflows;
    private string _hoveredItemText = string.Empty;
    private int _hoveredItemTop;
    private bool _isShowingItemToolTip;
    /// <summary>
    /// Native handle of the drop-down list, captured from WM_CTLCOLORLISTBOX; it stays IntPtr.Zero
    /// until the list has been shown once.
    /// </summary>
    private IntPtr _comboLBHwnd = IntPtr.Zero;
    private bool _itemIsSelectable;
    /// <summary>
    /// Index that was selected when the list opened; while the list is open, the edit portion keeps
    /// drawing this item, and WndProc uses it to choose the selection after a removal.
    /// </summary>
    private int _dropDownIndex = -1;
    private bool _drawPlaceHolderText;
    /// <summary>
    /// Starts far outside any real coordinate so the first OnMouseMove never matches it and is
    /// always processed.
    /// </summary>
    private int _lastMouseX = -100000;
    /// <summary>
    /// Makes SuspendRedraw and ResumeRedraw single-level rather than counted: one ResumeRedraw
    /// undoes any number of SuspendRedraw calls.
    /// </summary>
    private bool _redrawSuspended;

    public event Action<int> SecondaryActionRequested;
    public event Action<int> ItemActionRequested;
    public event Action<int, Rectangle> PopupRequested;

    /// <summary>
    /// Switches to DropDownList style with fixed owner drawing so that every item, including the
    /// edit portion, goes through OnDrawItem. _dropDownWidth is seeded from DropDownWidth until
    /// OnDrawItem records the real item width.
    /// </summary>
    public TextCapturingComboBox()
    {
        _mouseTimer.Tick += ComboBoxMouseTimerTick;
        Resize += OnResizeInvalidate;

        _dropDownWidth = DropDownWidth;
        DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        DropDownHeight = 150;
        DoubleBuffered = true;
        ItemHeight = 18;
    }

    /// <summary>
    /// Returns a reference to the field, so the host interface can change the state in place rather
    /// than work on a copy.
    /// </summary>
    ref LoadState IControlStateHost.UiControlState => ref _uiControlState;

    [JsonPropertyName("")]
    public int PinnedTopCount { get; set; } = 1;

    /// <summary>
    /// Height of the open list read from its native window rectangle. It falls back to
    /// DropDownHeight when the list handle is unknown, when GetWindowRect reports failure, or when
    /// the call throws.
    /// </summary>
    public int DropDownItemsHeight
    {
        get
        {
            if (_comboLBHwnd != IntPtr.Zero)
            {
                IntRect lbRect = default;
                try
                {
                    if (NativeMethods2.GetWindowRect(_comboLBHwnd, ref lbRect))
                        return lbRect.Bottom - lbRect.Top;
                }
                catch
                {
                }
            }

            return DropDownHeight;
        }
    }

    /// <summary>
    /// When true, a third button is drawn at the right of the closed control; clicking it raises
    /// ItemActionRequested with the current index instead of opening the list.
    /// </summary>
    [JsonPropertyName("")]
    public bool HasExpandButton { get; set; }

    [JsonPropertyName("")]
    public string ExpandTooltip { get; set; } = Decoder2.Decode("");

    public Image ExpandHoverImage { get; } = ImageResources.Bitmap07;
    public Image ExpandImage { get; } = ImageResources.Bitmap06;

    [JsonPropertyName("")]
    public bool AutoSave { get; set; } = true;

    /// <summary>
    /// Backing store for the regular items: Payload holds their texts, Cursor holds the saved
    /// selection, Limit caps how many are saved, and Execute is called after every save.
    /// </summary>
    [JsonPropertyName("")]
    public StringListTask PersistedState { get; set; }

    /// <summary>
    /// Substrings that keep a regular item out of the saved Payload when StringHelpers.ContainsAny
    /// reports a match.
    /// </summary>
    public string[] ExcludedItems { get; }
    public string[] BottomItems { get; }
    /// <summary>
    /// TopItems, BottomItems and ListItems supply tooltip texts for the top block, bottom block and
    /// middle block respectively, each indexed from the start of its own block.
    /// </summary>
    public string[] TopItems { get; }

    [JsonPropertyName("")]
    public string[] ListItems { get; set; }

    /// <summary>
    /// Indexed by position within the middle block (item index minus PinnedTopCount), as are
    /// ItemColors.
    /// </summary>
    public Image[] ItemImages { get; }

    public Color[] ItemColors { get; }

    [JsonPropertyName("")]
    public bool UseItemColors { get; set; }

    [JsonPropertyName("")]
    public bool ShowItemImages { get; set; }

    [JsonPropertyName("")]
    public StringAlignment HorizontalAlignment { get; set; }

    [JsonPropertyName("")]
    public StringAlignment VerticalAlignment { get; set; } = StringAlignment.Center;

    [JsonPropertyName("")]
    public bool UseCustomPopup { get; set; }

    [JsonPropertyName("")]
    public bool MoveSelectedToTop2 { get; set; } = true;

    [JsonPropertyName("")]
    public bool UsePinnedFont { get; set; } = true;

    [JsonPropertyName("")]
    public bool ShowPlaceholder { get; set; }

    [JsonPropertyName("")]
    public string SecondaryTooltipText { get; set; } = Decoder2.Decode("");

    [JsonPropertyName("")]
    public string PrimaryTooltipText { get; set; } = Decoder2.Decode("");

    public Image ActiveActionImage { get; } = ImageResources.Bitmap05;
    public Image ActionImage { get; } = ImageResources.Bitmap04;

    [JsonPropertyName("")]
    public bool HasSecondaryButton { get; set; } = true;

    [JsonPropertyName("")]
    public bool HasPrimaryButton { get; set; } = true;

    [JsonPropertyName("")]
    public bool RestoreOnFocus { get; set; }

    [JsonPropertyName("")]
    public bool TopItemsSelectable { get; set; }

    /// <summary>
    /// Optional per-index switch for top pinned items when TopItemsSelectable is set; null means
    /// every top item qualifies.
    /// </summary>
    public bool[] TopItemEnabledFlags { get; }

    public Font PinnedFont { get; } = DefaultFontFactory();

    [JsonPropertyName("")]
    public bool ShowNewItemIcon { get; set; } = true;

    [JsonPropertyName("")]
    public bool PersistItems { get; set; } = true;

    [JsonPropertyName("")]
    public int PinnedBottomCount { get; set; } = 1;

    [JsonPropertyName("")]
    public bool ShowSelectionIndicator { get; set; } = true;

    [JsonPropertyName("")]
    public bool TruncatePaths { get; set; }

    [JsonPropertyName("")]
    public string Placeholder { get; set; } = string.Empty;

    /// <summary>
    /// Any index below -1 is dropped, while -1 is passed on so a handler can still be told that no
    /// item is hovered.
    /// </summary>
    public virtual void RaisePopupRequested(int index, Rectangle bounds)
    {
        if (index < -1)
            return;

        PopupRequested?.Invoke(index, bounds);
    }

    /// <summary>
    /// Turns off the pinned blocks, the buttons, the indicator, the pinned font and move-to-top.
    /// The Items collection itself is left untouched, so pinned entries already present become
    /// ordinary items for all index math.
    /// </summary>
    public void ResetPinnedItems()
    {
        ShowSelectionIndicator = false;
        PinnedTopCount = 0;
        PinnedBottomCount = 0;
        HasSecondaryButton = false;
        HasPrimaryButton = false;
        UsePinnedFont = false;
        MoveSelectedToTop2 = false;
    }

    /// <summary>
    /// Selectable items are those in the middle block when PersistItems is set, or top pinned items
    /// when TopItemsSelectable is set and their flag allows it. Example with PinnedTopCount 1,
    /// PinnedBottomCount 1 and 5 items: indices 1 to 3 are selectable, while 0 and 4 are only
    /// selectable through the second clause. An index of -1 is never selectable.
    /// </summary>
    private bool ItemIsSelectable(int index) => (PersistItems && index > PinnedTopCount - 1 && index < Items.Count - PinnedBottomCount) || (TopItemsSelectable && index < PinnedTopCount && index > -1 && (TopItemEnabledFlags == null || TopItemEnabledFlags[index]));

    /// <summary>
    /// Removes only the middle block, leaving both pinned blocks. The loop runs once per middle
    /// item and always removes at PinnedTopCount, because each removal shifts the next item into
    /// that slot. Example: 5 items with 1 pinned at each end runs i = 1..3, making three removals
    /// and leaving 2 items.
    /// </summary>
    public void RemoveUnpinnedItems()
    {
        _clearingItems = true;

        ComboBoxUpdateScope scope = ScopeFactory.CreateComboRedrawScope(this, true, true);
        try
        {
            for (int i = PinnedTopCount, loopTo = Items.Count - PinnedBottomCount - 1; i <= loopTo; i++)
                Items.RemoveAt(PinnedTopCount);
        }
        finally
        {
            scope.Dispose();
        }

        _clearingItems = false;
    }

    /// <summary>
    /// Searches only the pinned blocks, first the top block forwards and then the bottom block
    /// backwards from the last item. Null item text and null search text both compare as an empty
    /// string. Returns -1 when neither block holds the text.
    /// </summary>
    int FindItemIndex(string itemText)
    {
        if (PinnedTopCount > 0)
        {
            for (int i = 0, loopTo = PinnedTopCount - 1; i <= loopTo; i++)
            {
                if ((Items[i]?.ToString() ?? "") == (itemText ?? ""))
                    return i;
            }
        }

        if (PinnedBottomCount > 0)
        {
            // The bound simplifies to Items.Count - PinnedBottomCount, so exactly the last
            // PinnedBottomCount indices are checked.
            for (int i = Items.Count - 1, loopTo1 = Items.Count - 1 - PinnedBottomCount + 1; i >= loopTo1; i -= 1)
            {
                if ((Items[i]?.ToString() ?? "") == (itemText ?? ""))
                    return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// True for any index in either pinned block. A negative index counts as pinned whenever
    /// PinnedTopCount is above zero.
    /// </summary>
    bool IsPinnedItem(int itemIndex)
    {
        if (itemIndex < PinnedTopCount)
            return true;

        if (itemIndex >= Items.Count - PinnedBottomCount)
            return true;

        return false;
    }

    /// <summary>
    /// Searches only the middle block and returns the first match or -1. Unlike FindItemIndex, this
    /// uses plain string equality with no null-to-empty mapping.
    /// </summary>
    public int IndexOfItem(string itemText)
    {
        int index = -1;

        for (int i = PinnedTopCount, loopTo = Items.Count - PinnedBottomCount - 1; i <= loopTo; i++)
        {
            if (Items[i]?.ToString() == itemText)
            {
                index = i;
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// Pinned matches are checked first (unless disableFindExisting is set) and just selected.
    /// Otherwise a middle-block match is selected and possibly moved to the front, and a new text
    /// is inserted at the front of the middle block and selected. SelectOnAdd is not read here.
    /// Empty or null text does nothing.
    /// </summary>
    public void AddOrSelectItem(string itemText, bool SelectOnAdd = true, bool disableFindExisting = false)
    {
        if (string.IsNullOrEmpty(itemText))
            return;

        // Set before the edits so OnSelectedIndexChanged ignores the SelectedIndex writes below;
        // the move-to-front is therefore done here explicitly rather than through that handler.
        _clearingItems = true;

        ComboBoxUpdateScope scope = ScopeFactory.CreateComboRedrawScope(this, true, true);
        try
        {
            // See if the item exists among the pinned items
            int itemIndex = -1;

            if (!disableFindExisting)
                itemIndex = FindItemIndex(itemText);

            if (itemIndex > -1)
            {
                SelectedIndex = itemIndex;
            }
            else
            {
                // See if the item exists among the regular items
                int itemTextIndex = IndexOfItem(itemText);

                if (itemTextIndex == -1)
                {
                    // Add it
                    Items.Insert(PinnedTopCount, itemText);
                    SelectedIndex = PinnedTopCount;
                }
                else
                {
                    // Select it
                    SelectedIndex = itemTextIndex;

                    // An item already at PinnedTopCount is already first in the middle block, so
                    // only later matches are moved.
                    if (MoveSelectedToTop2 && itemTextIndex > PinnedTopCount)
                        MoveSelectedItemToStart();
                }
            }
        }
        finally
        {
            scope.Dispose();
        }

        _clearingItems = false;

        // Saves after the guard is cleared, using the final order and selection.
        if (AutoSave)
            SaveDropDownList();
    }

    /// <summary>
    /// Rebuilds the middle block from PersistedState.Payload, skipping empty texts and texts
    /// already present in any block. Each kept text is inserted at PinnedTopCount + i, where i is
    /// its Payload position. With no PersistedState, the method stops after the optional clear.
    /// </summary>
    private void InitializeDropDownList(bool ClearItems = true, bool InitializeItemText = true)
    {
        if (ClearItems)
            RemoveUnpinnedItems();

        if (PersistedState == null)
            return;

        // RemoveUnpinnedItems leaves this flag false, so it is raised again here for the inserts
        // and the selection reset below.
        _clearingItems = true;

        // Insert the recent dropDown items
        if (PersistItems)
        {
            ComboBoxUpdateScope scope = ScopeFactory.CreateComboRedrawScope(this, true, true);
            try
            {
                for (int i = 0; i < PersistedState.Payload.Count; i++)
                {
                    string itemText = PersistedState.Payload[i];

                    if (!string.IsNullOrEmpty(itemText) && FindItemIndex(itemText) == -1 && IndexOfItem(itemText) == -1)
                        Items.Insert(PinnedTopCount + i, itemText);
                }
            }
            finally
            {
                scope.Dispose();
            }
        }

        // Reset the index
        if (InitializeItemText && Items.Count > 0)
            SelectedIndex = MathHelper.Clamp(PersistedState.Cursor, 0, Items.Count - 2);

        _clearingItems = false;
    }

    /// <summary>
    /// Rewrites Payload from the middle block, trimming from its end when it holds more than Limit
    /// items, then stores the selection in Cursor and calls Execute. Example: 12 items with 1
    /// pinned at each end give end 10 and count 10; with Limit 8 the end becomes 8, so indices 1 to
    /// 8 are saved.
    /// </summary>
    private void SaveDropDownList(bool SaveLastSelectedIndex = true)
    {
        if (PersistedState == null)
            return;

        if (PersistItems)
        {
            PersistedState.Payload.Clear();

            int regularItemsEnd = Items.Count - PinnedBottomCount - 1;
            int regularItemsCount = (regularItemsEnd - PinnedTopCount) + 1;

            if (regularItemsCount > PersistedState.Limit)
                regularItemsEnd = regularItemsEnd - (regularItemsCount - PersistedState.Limit);

            // Empty and excluded texts are skipped after the limit trim, so fewer than Limit
            // entries may be saved even when more items exist.
            for (int i = PinnedTopCount; i <= regularItemsEnd; i++)
            {
                string item = Items[i].ToString();
                if (string.IsNullOrEmpty(item))
                    continue;

                if (ExcludedItems != null && StringHelpers.ContainsAny(item, StringComparison.Ordinal, ExcludedItems))
                    continue;

                PersistedState.Payload.Add(item);
            }
        }

        if (SaveLastSelectedIndex)
            PersistedState.Cursor = SelectedIndex;

        PersistedState.Execute();
    }

    /// <summary>
    /// Requires a valid SelectedIndex. The item object is reinserted at the front of the middle
    /// block and reselected there. Callers set _clearingItems first so the SelectedIndex write does
    /// not re-enter this logic.
    /// </summary>
    private void MoveSelectedItemToStart()
    {
        object selectedItem = Items[SelectedIndex];

        Items.RemoveAt(SelectedIndex);
        Items.Insert(PinnedTopCount, selectedItem);

        SelectedIndex = PinnedTopCount;
    }

    public override string Text
    {
        get
        {
            return base.Text;
        }

        // Setting empty or null text clears the selection. In DropDownList style the displayed
        // text comes only from the selected item, so the value is not passed to the base class
        // there.
        set
        {
            if (string.IsNullOrEmpty(value) && SelectedIndex > -1)
                SelectedIndex = -1;

            if (DropDownStyle != System.Windows.Forms.ComboBoxStyle.DropDownList)
                base.Text = value;
        }
    }

    /// <summary>
    /// With RestoreOnFocus set, reloads the middle block from PersistedState each time focus
    /// arrives and then tries to keep the previous selection: by text for a middle item, by index
    /// for a top pinned item, and by offset within the bottom block for a bottom pinned item.
    /// </summary>
    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);

        if (!RestoreOnFocus || PersistedState == null)
            return;

        string selectedItemText = null;
        int selectedIndex = SelectedIndex;
        int numExistingItems = Items.Count;

        // Only a middle item's text is remembered; a pinned selection is restored by position
        // below, since the pinned blocks survive the reload.
        if (selectedIndex > -1 && !IsPinnedItem(selectedIndex))
            selectedItemText = Items[selectedIndex].ToString();

        _clearingItems = true;
        ComboBoxUpdateScope scope = ScopeFactory.CreateComboRedrawScope(this, true, true);
        try
        {
            InitializeDropDownList(true, false);
            // InitializeDropDownList resets the flag to false, so it is set again before restoring
            // the selection.
            _clearingItems = true;

            if (StringHelpers.HasText(selectedItemText))
                AddOrSelectItem(selectedItemText, true, false);
            else
            {
                if (selectedIndex > -1)
                {
                    if (selectedIndex < PinnedTopCount) // Pinned item at the top
                    {
                        SelectedIndex = selectedIndex;
                    }
                    else
                    {
                        // Offset into the bottom block, computed from the item count before the
                        // reload. Example: 1 top, 1 bottom, 6 items before (4 middle) and index 5
                        // selected give pinnedIndex 5 - 4 - 1 = 0, which maps to the new last
                        // item.
                        int numInitializedItems = numExistingItems - PinnedTopCount - PinnedBottomCount;
                        int pinnedIndex = selectedIndex - (numInitializedItems) - PinnedTopCount;

                        if (pinnedIndex > -1 && pinnedIndex < PinnedBottomCount) // Pinned item at the bottom
                            SelectedIndex = Items.Count - PinnedBottomCount + pinnedIndex;
                        else if (Items.Count > 0) // Select the first item
                            SelectedIndex = 0;
                    }
                }
                else if (Items.Count > 0) // Select the first item
                {
                    SelectedIndex = 0;
                }
            }
        }
        finally
        {
            scope.Dispose();
        }
        _clearingItems = false;
    }

    /// <summary>
    /// Records the selection the list opened with, clears every hover flag so no button looks
    /// hovered, and starts the timer that tracks hover over the open list. Any overflow tooltip
    /// shown by OnMouseEnter is hidden first.
    /// </summary>
    protected override void OnDropDown(EventArgs e)
    {
        if (_isShowingItemToolTip)
        {
            TooltipManager.HideStatic(true);
            _isShowingItemToolTip = false;
        }

        _dropDownIndex = SelectedIndex;
        _dropDownOpen = true;
        _mouseOverPrimary = false;
        _oldMouseOverPrimary = false;
        _mouseOverSecondary = false;
        _oldMouseOverSecondary = false;
        _mouseOverExpand = false;
        _oldMouseOverExpand = false;
        _mouseTimer.Enabled = true;

        base.OnDropDown(e);
    }

    protected override void OnDropDownClosed(EventArgs e)
    {
        // Redraw may have been suspended by WM_COMMAND or OCM_COMMAND while the list was open, so
        // it is resumed here.
        ResumeRedraw(true);
        _dropDownOpen = false;
        _mouseTimer.Enabled = false;
        _hoveredIndex = -1;

        TooltipManager.HideStatic(true);

        base.OnDropDownClosed(e);
    }

    /// <summary>
    /// Skipped entirely while _clearingItems is set. A user-picked middle item beyond the first is
    /// moved to the front of the middle block. A pick in the bottom pinned block raises
    /// ItemActionRequested instead of saving; any other pick is saved when AutoSave is on.
    /// </summary>
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        if (_clearingItems)
            return;

        if (MoveSelectedToTop2 && SelectedIndex > PinnedTopCount && SelectedIndex < Items.Count - PinnedBottomCount)
        {
            SuspendRedraw();
            _clearingItems = true;

            ComboBoxUpdateScope scope = ScopeFactory.CreateComboRedrawScope(this, false, true);
            try
            {
                MoveSelectedItemToStart();
            }
            finally
            {
                scope.Dispose();
            }

            _clearingItems = false;
        }

        Refresh();
        ResumeRedraw(true);

        // With 5 items and 1 bottom pinned, the threshold is 3, so only index 4 raises
        // ItemActionRequested.
        if (SelectedIndex > Items.Count - 1 - PinnedBottomCount)
            ItemActionRequested?.Invoke(SelectedIndex);
        else if (AutoSave)
            SaveDropDownList();

        base.OnSelectedIndexChanged(e);
    }

    /// <summary>
    /// Shows the full text in a tooltip when it is wider than the space left for it. That space is
    /// Width - 18 minus 15 for the expand button and 15 for each button drawn on a selectable item.
    /// Example: Width 200 with all three buttons gives 200 - 18 - 15 - 30 = 137.
    /// </summary>
    protected override void OnMouseEnter(EventArgs e)
    {
        if (_dropDownOpen is false && string.IsNullOrEmpty(Text) is false)
        {
            using Graphics g = CreateGraphics();
            if (g.MeasureString(Text, Font).Width > Width - 18 - (HasExpandButton ? 15 : 0) - (ItemIsSelectable(SelectedIndex) ? (HasSecondaryButton ? 15 : 0) + (HasPrimaryButton ? 15 : 0) : 0))
            {
                _isShowingItemToolTip = true;
                ComboBoxHelper.ShowToolTip(this, Text, new Point(0, Height + 6), 7000);
            }
        }

        base.OnMouseEnter(e);
    }

    /// <summary>
    /// Clears every hover flag and invalidates so the buttons repaint in their normal state.
    /// </summary>
    void Combobox_MouseLeave()
    {
        TooltipManager.HideStatic(true);
        ComboBoxHelper.HideToolTip(this);

        _isShowingItemToolTip = false;
        _mouseOverPrimary = false;
        _mouseOverSecondary = false;
        _mouseOverExpand = false;
        Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        Combobox_MouseLeave();

        base.OnMouseLeave(e);
    }

    /// <summary>
    /// Handles clicks on the drawn buttons before the native combo does. An item pick in the open
    /// list while the primary button is hovered removes that item. A left click on the closed
    /// control is routed to the expand, primary or secondary button. The placeholder is drawn after
    /// base processing.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
        if (m.Msg == WM_COMMAND)
        {
            // The high word of WParam carries the notification code. The check uses the
            // already-changed SelectedIndex, which is the clicked item.
            if (WordBits.HighWordNative(m.WParam) == CBN_SELCHANGE && ItemIsSelectable(SelectedIndex))
            {
                if (_mouseOverPrimary)
                {
                    int selectedIndex = SelectedIndex;
                    Items.RemoveAt(SelectedIndex);

                    int newSelectedIndex;

                    // The new selection is chosen relative to the item selected when the list
                    // opened. Example: opened on 2, primary clicked on 4 gives 2; on 1 gives 1,
                    // because item 2 shifted down; on 2 itself gives 1. The result is then clamped
                    // into range.
                    if (_dropDownIndex < selectedIndex)
                        newSelectedIndex = _dropDownIndex;
                    else if (_dropDownIndex > selectedIndex)
                        newSelectedIndex = _dropDownIndex - 1;
                    else
                        newSelectedIndex = selectedIndex - 1;

                    SelectedIndex = Math.Min(Math.Max(newSelectedIndex, 0), Items.Count - 1);

                    base.WndProc(ref m);

                    if (AutoSave)
                        SaveDropDownList();

                    // Reopens the list so several items can be removed without the list closing
                    // after each removal.
                    DroppedDown = true;
                    return;
                }
                else if (HasSecondaryButton && _mouseOverSecondary)
                    SecondaryActionRequested?.Invoke(SelectedIndex);
            }

            if (_dropDownOpen)
                SuspendRedraw();
            else if (ShowPlaceholder)
                Refresh();
        }
        else if (m.Msg == WM_CTLCOLORLISTBOX)
        {
            // Remember the handle of the drop-down list
            _comboLBHwnd = m.LParam;
        }
        else if (m.Msg == OCM_COMMAND)
        {
            if (_dropDownOpen)
                SuspendRedraw();
        }
        else if (m.Msg == WM_LBUTTONDOWN && _dropDownOpen is false)
        {
            // A click on the closed control is handled here only when a button may be drawn. Each
            // handled branch returns without calling base.WndProc, so the list does not open.
            if (ShowSelectionIndicator || HasExpandButton)
            {
                int index = SelectedIndex;

                if (HasExpandButton && _mouseOverExpand)
                {
                    _dropDownIndex = index;
                    _mouseOverExpand = false;

                    Invalidate();
                    ItemActionRequested?.Invoke(index);

                    return;
                }

                if (ItemIsSelectable(SelectedIndex))
                {
                    if (_mouseOverPrimary)
                    {
                        // Removes the current item and selects the one before it, clamped to the
                        // range. Example: removing index 1 selects 0.
                        Items.RemoveAt(index);
                        int newIndex = index - 1;

                        SelectedIndex = Math.Min(Math.Max(newIndex, 0), Items.Count - 1);

                        if (AutoSave)
                            SaveDropDownList();

                        return;
                    }
                    else if (HasSecondaryButton && _mouseOverSecondary)
                    {
                        _dropDownIndex = index;
                        _mouseOverSecondary = false;

                        Invalidate();
                        SecondaryActionRequested?.Invoke(index);

                        return;
                    }
                }
            }
        }

        base.WndProc(ref m);

        // Placeholder text is only painted for the editable DropDown style with ShowPlaceholder
        // set. Nothing is drawn while the list is open, while the control has text, or while it
        // has focus.
        if (string.IsNullOrEmpty(Placeholder))
            return;

        if (ShowPlaceholder && DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown)
        {
            if (m.Msg == WM_PAINT)
            {
                if (_dropDownOpen is false && string.IsNullOrEmpty(Text) && Focused is false)
                {
                    // Marks that the placeholder is on screen, so a later paint when text exists
                    // or focus arrives invalidates once to erase it.
                    _drawPlaceHolderText = true;
                    Font phFont = GraphicsHelpers.CreateFontWithFallback(Keyword.Medium, 8.25f, default(FontStyle2), Keyword.Small, GenericFontFamilies.SansSerif, null);
                    using(Graphics g = CreateGraphics())
                    {
                        SizeF phSz = g.MeasureString(Placeholder, phFont);
                        // Centers the measured text both ways, after painting a background
                        // rectangle of the same size under it in white, or in the default back
                        // color when disabled.
                        float _padding = (Width - phSz.Width) / 2.0f;
                        float yPos = (Height - phSz.Height) / 2.0f;
                        g.InterpolationMode = InterpolationMode.NearestNeighbor;

                        SolidBrush bgBrush = new(Enabled ? Color.White : Control.DefaultBackColor);
                        g.FillRectangle(bgBrush, new RectangleF(_padding + 0f, yPos, phSz.Width, phSz.Height));
                        bgBrush.Dispose();

                        StringFormat sf = new();
                        sf.LineAlignment = StringAlignment.Center;
                        sf.Alignment = StringAlignment.Center;
                        g.DrawString(Placeholder, phFont, SystemBrushes.GrayText, new RectangleF(_padding + 0f, yPos, phSz.Width, phSz.Height), sf);
                        sf.Dispose();
                        g.Flush(System.Drawing.Drawing2D.FlushIntention.Sync);
                        g.Dispose();
                    }
                    phFont.Dispose();
                }
                else if (_drawPlaceHolderText)
                {
                    Invalidate();
                    _drawPlaceHolderText = false;
                }
            }

            if (m.Msg == 0x101F || m.Msg == WM_SETFOCUS || m.Msg == WM_KILLFOCUS)
                Invalidate();
        }
    }

    /// <summary>
    /// Only needed while a placeholder is shown, since its centered position depends on the control
    /// size.
    /// </summary>
    protected void OnResizeInvalidate(object X, EventArgs Χ)
    {
        if (_drawPlaceHolderText && ShowPlaceholder && DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown)
            Invalidate();
    }

    /// <summary>
    /// Hit-tests the closed control's buttons from the horizontal position only, so moves that keep
    /// the same X are ignored. Buttons are laid out leftward from boxWidth, 20 pixels in from the
    /// right edge. The rightmost band goes to expand, then primary, then secondary; the next band
    /// goes to secondary or primary.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        if (_lastMouseX == e.X)
            return;
        else
            _lastMouseX = e.X;

        if (DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown)
            return;

        // Without the selection indicator, tracking continues only for the expand button on the
        // closed control.
        if (ShowSelectionIndicator == false)
        {
            if (_dropDownOpen || HasExpandButton == false)
                return;
        }

        bool itemIsSelectable = ItemIsSelectable(SelectedIndex);

        if (!itemIsSelectable)
        {
            if (_dropDownOpen || HasExpandButton == false)
                return;
        }

        _oldMouseOverPrimary = _mouseOverPrimary;
        _oldMouseOverSecondary = _mouseOverSecondary;
        _oldMouseOverExpand = _mouseOverExpand;

        int boxWidth = Width - 20;

        // Example with Width 200: boxWidth is 180, so the bands are 163 to 180, 147 to 163 and 132
        // to 148. A shared boundary pixel goes to the first band that matches.
        if (e.X >= boxWidth - ButtonWidth - 2 && e.X <= boxWidth)
        {
            _mouseOverExpand = _dropDownOpen == false && HasExpandButton;
            _mouseOverPrimary = _mouseOverExpand == false && HasPrimaryButton && itemIsSelectable;
            _mouseOverSecondary = _mouseOverExpand == false && _mouseOverPrimary == false && itemIsSelectable;
        }
        else if ((HasSecondaryButton || HasPrimaryButton) && e.X >= boxWidth - TwoButtonsWidth - 3 && e.X <= boxWidth - ButtonWidth - 2)
        {
            _mouseOverExpand = false;
            _mouseOverSecondary = HasExpandButton == false && HasSecondaryButton && itemIsSelectable;
            _mouseOverPrimary = _mouseOverSecondary == false && HasPrimaryButton && itemIsSelectable;
        }
        else if (_dropDownOpen == false && HasExpandButton && e.X >= boxWidth - ThreeButtonsWidth - 3 && e.X <= boxWidth - TwoButtonsWidth - 2)
        {
            _mouseOverExpand = false;
            _mouseOverPrimary = false;
            _mouseOverSecondary = HasPrimaryButton && itemIsSelectable;
        }
        else // On text
        {
            _mouseOverExpand = false;
            _mouseOverPrimary = false;
            _mouseOverSecondary = false;
        }

        // Repaints and shows the tooltip for the newly hovered button only when a flag changed, so
        // tooltips are not re-shown on every move.
        if (_mouseOverPrimary != _oldMouseOverPrimary || _mouseOverSecondary != _oldMouseOverSecondary || _mouseOverExpand != _oldMouseOverExpand)
        {
            Invalidate();

            AnchorInfo anchor = new(new Rectangle(PointToScreen(new Point(0, 0)), ClientSize), ContentAlignment.TopRight);
            if (_mouseOverPrimary)
                TooltipManager.ShowStatic(new TooltipContent(string.Empty, PrimaryTooltipText, (Image)null), anchor, true);
            else if (HasSecondaryButton && _mouseOverSecondary)
                TooltipManager.ShowStatic(new TooltipContent(string.Empty, SecondaryTooltipText, (Image)null), anchor, true);
            else if (_dropDownOpen is false && HasExpandButton && _mouseOverExpand)
                TooltipManager.ShowStatic(new TooltipContent(string.Empty, ExpandTooltip, (Image)null), anchor, true);
        }
    }

    /// <summary>
    /// While the list is open, hit-tests the screen cursor against the button column of the hovered
    /// item, whose right edge comes from _dropDownWidth recorded in OnDrawItem. On any change it
    /// repaints the list and picks a tooltip. While closed, it only hides the tooltip when the
    /// selectability of _hoveredIndex changes.
    /// </summary>
    void ComboBoxMouseTimerTick(object c, EventArgs e)
    {
        bool itemHasIcons = ItemIsSelectable(_hoveredIndex);
        if (_dropDownOpen)
        {
            int boxWidth = PointToScreen(new Point(_dropDownWidth - ButtonWidth, 0)).X;

            _oldMouseOverPrimary = _mouseOverPrimary;
            _oldMouseOverSecondary = _mouseOverSecondary;

            // The rightmost 15 pixels hold the primary button when there is one and the secondary
            // button otherwise; the 15 pixels to its left hold the secondary button when both
            // exist.
            if (itemHasIcons && MousePosition.X >= boxWidth && MousePosition.X <= boxWidth + 15)
            {
                _mouseOverPrimary = HasPrimaryButton;
                _mouseOverSecondary = HasPrimaryButton is false;
            }
            else if (itemHasIcons && HasSecondaryButton && MousePosition.X >= boxWidth - 15 && MousePosition.X < boxWidth)
            {
                _mouseOverPrimary = false;
                _mouseOverSecondary = HasPrimaryButton;
            }
            else
            {
                _mouseOverPrimary = false;
                _mouseOverSecondary = false;
            }

            if (_mouseOverPrimary != _oldMouseOverPrimary || _mouseOverSecondary != _oldMouseOverSecondary || _hoveredIndex != _lastToolTipIndex)
            {
                SuspendRedraw();
                // The height goes to 151 and back to 150 between SuspendRedraw and ResumeRedraw.
                // The net result is always 150, so any other DropDownHeight set by a caller is
                // replaced here.
                DropDownHeight = 151;
                DropDownHeight = 150;
                ResumeRedraw(true);

                if (ShowPlaceholder && _comboLBHwnd != IntPtr.Zero)
                    NativeMethods2.RedrawWindow(_comboLBHwnd, IntPtr.Zero, IntPtr.Zero, NativeWindowFlags.Invalidate | NativeWindowFlags.UpdateNow);

                // Starts from the hovered item's top and then subtracts the gap between the
                // combo's bottom edge and the list's top on screen. The tooltip therefore follows
                // the list wherever it opened; if GetWindowRect throws, the unadjusted value is
                // used.
                int toolTipY = _hoveredItemTop + 7 + ItemHeight + Height;
                IntRect listRect = default;
                try
                {
                    NativeMethods2.GetWindowRect(_comboLBHwnd, ref listRect);
                    toolTipY -= PointToScreen(new Point(0, 0)).Y + Height - listRect.Top;
                }
                catch
                {
                }

                // Update the tooltip
                if (_mouseOverPrimary)
                    TooltipManager.ShowTextStatic(string.Empty, PrimaryTooltipText, null, PointToScreen(new Point(_dropDownWidth - 15, toolTipY)), false);
                else if (HasSecondaryButton && _mouseOverSecondary)
                    TooltipManager.ShowTextStatic(string.Empty, SecondaryTooltipText, null, PointToScreen(new Point(_dropDownWidth - 30, toolTipY)), false);
                else
                {
                    string toolTipText = null;
                    int maxIndex = Items.Count;

                    // Pinned items at the top or the bottom have their own tooltips
                    if ((_hoveredIndex > -1 && _hoveredIndex < PinnedTopCount) || _hoveredIndex >= maxIndex - PinnedBottomCount)
                    {
                        if (_hoveredIndex > -1 && _hoveredIndex < PinnedTopCount)
                        {
                            if (TopItems != null && TopItems.Length > _hoveredIndex)
                                toolTipText = TopItems[_hoveredIndex];
                        }
                        else
                        {
                            // Offset into the bottom block. Example: 6 items with 1 pinned at the
                            // bottom and index 5 hovered give 0.
                            int bottomIndex = _hoveredIndex - (maxIndex - PinnedBottomCount);

                            if (BottomItems != null && BottomItems.Length > bottomIndex)
                                toolTipText = BottomItems[bottomIndex];
                        }
                    }
                    // Other items use the list tooltips
                    else
                    {
                        if (ListItems != null && _hoveredIndex - PinnedTopCount >= 0 && _hoveredIndex - PinnedTopCount < ListItems.Length)
                            toolTipText = ListItems[_hoveredIndex - PinnedTopCount];
                    }

                    // True when the cursor is below the combo, meaning the list opened downward.
                    // The anchor rectangle then starts just above the list; otherwise it is moved
                    // up by the list height plus 45 and aligned to its bottom.
                    bool s = MousePosition.Y >= PointToScreen(Point.Empty).Y + Height;
                    if (UseCustomPopup)
                        RaisePopupRequested(_hoveredIndex, new Rectangle(PointToScreen(new Point(5, s ? -5 : -1 * (DropDownItemsHeight + 45))), new Size(DropDownWidth, Height + DropDownItemsHeight)));
                    else
                    {
                        AnchorInfo toolTipAnchor = new(new Rectangle(PointToScreen(new Point(5, s ? -5 : -1 * (DropDownItemsHeight + 45))), new Size(DropDownWidth, Height + DropDownItemsHeight)), s ? ContentAlignment.TopCenter : ContentAlignment.BottomCenter);

                        if (string.IsNullOrEmpty(toolTipText) is false)
                            TooltipManager.ShowStatic(new TooltipContent(string.Empty, toolTipText, (Image)null), toolTipAnchor, true);
                        else if (_hoveredItemOverflows && string.IsNullOrEmpty(_hoveredItemText) is false)
                            TooltipManager.ShowStatic(new TooltipContent(string.Empty, _hoveredItemText, (Image)null), toolTipAnchor, true);
                        else
                            TooltipManager.HideStatic(true);
                    }
                }

                _lastToolTipIndex = _hoveredIndex;
            }
        }
        else
        {
            if (itemHasIcons != _itemIsSelectable)
                TooltipManager.HideStatic(true);
        }

        // Update last selectable status
        _itemIsSelectable = itemHasIcons;
    }

    /// <summary>
    /// Draws one item or the edit portion. It fills the background, adds a yellow outline and
    /// gradient for the focused selection, draws button icons, the new-item icon, the item image
    /// and the text. While the list is open it also records the highlighted item as _hoveredIndex
    /// and its width as _dropDownWidth for the hover timer.
    /// </summary>
    protected override void OnDrawItem(DrawItemEventArgs e)
    {
        string itemText = string.Empty;
        Brush itemTextBrush = Brushes.Black;

        // While the list is open, the edit portion keeps showing the item selected when it opened,
        // not the hovered one.
        if (_dropDownOpen && (e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit && _dropDownIndex > -1)
            itemText = Items[_dropDownIndex].ToString();
        else if(e.Index > -1)
            itemText = Items[e.Index].ToString();
        else
            return;

        bool itemHasIcons = ItemIsSelectable(e.Index);
        bool showPrimary = HasPrimaryButton;

        if (e.State != DrawItemState.Selected)
        {
            e.Graphics.FillRectangle(Brushes.White, e.Bounds);
        }

        bool paintedBackground = false;

        // With a placeholder and an open list, the highlight follows the native current selection
        // queried by CB_GETCURSEL instead of the item state flags.
        if (Focused && ((((e.State & DrawItemState.Focus) == DrawItemState.Focus) && ((e.State & DrawItemState.Selected) == DrawItemState.Selected)) || (ShowPlaceholder && _dropDownOpen && e.Index == NativeMethods2.SendMessage(Handle, CB_GETCURSEL, 0, IntPtr.Zero).ToInt32())))
        {
            paintedBackground = true;
            using(Pen outlinePen = new(ColorPalette.StrongYellow, width: 1.0f))
            {
                // The four lines stop one pixel short of each corner, giving the outline clipped
                // corners.
                e.Graphics.DrawLine(pen: outlinePen, x1: e.Bounds.X + 1, y1: e.Bounds.Y, x2: e.Bounds.Right - 2, y2: e.Bounds.Y);
                e.Graphics.DrawLine(pen: outlinePen, x1: e.Bounds.Right - 1, y1: e.Bounds.Y + 1, x2: e.Bounds.Right - 1, y2: e.Bounds.Bottom - 3);
                e.Graphics.DrawLine(pen: outlinePen, x1: e.Bounds.X + 1, y1: e.Bounds.Bottom - 2, x2: e.Bounds.Right - 2, y2: e.Bounds.Bottom - 2);
                e.Graphics.DrawLine(pen: outlinePen, x1: e.Bounds.X, y1: e.Bounds.Y + 1, x2: e.Bounds.X, y2: e.Bounds.Bottom - 3);
            }

            var colorBlend = new ColorBlend();
            colorBlend.Colors = new Color[] { ColorPalette.LightGoldenrod, ColorPalette.SoftGold, ColorPalette.PaleGold };
            colorBlend.Positions = new float[] { 0f, 0.4f, 1f };

            float left = e.Bounds.X + 2;
            float top = e.Bounds.Y + 2;
            float width = e.Bounds.Width - 4;
            var bgGradientRectangle = new RectangleF(left, top, width, e.Bounds.Height - 5);
            LinearGradientBrush bgGradientBrush = new(bgGradientRectangle, Color.White, Color.Black, LinearGradientMode.Vertical);
            bgGradientBrush.InterpolationColors = colorBlend;

            using(LinearGradientBrush brush = bgGradientBrush)
                e.Graphics.FillRectangle(brush, bgGradientRectangle);

            if (_dropDownOpen)
            {
                if (itemHasIcons)
                {
                    if (showPrimary)
                        e.Graphics.DrawImage(_mouseOverPrimary ? s_primaryHoverImage : s_primaryImage, point: new(e.Bounds.X + e.Bounds.Width - ButtonWidth, (int)Math.Round(e.Bounds.Y + (e.Bounds.Height - 12) / 2.0d)));

                    if (HasSecondaryButton)
                    {
                        if (TruncatePaths && (StringHelpers.ContainsAny(itemText, StringComparison.Ordinal, ["<", "*"]) || Path.IsPathRooted(itemText) is false))
                            e.Graphics.DrawImage(_mouseOverSecondary ? s_pathActiveImage : s_pathImage, point: new(e.Bounds.X + e.Bounds.Width - (showPrimary ? TwoButtonsWidth : ButtonWidth), (int)Math.Round(e.Bounds.Y + (e.Bounds.Height - 12) / 2.0d)));
                        else
                            e.Graphics.DrawImage(_mouseOverSecondary ? ActiveActionImage : ActionImage, point: new(e.Bounds.X + e.Bounds.Width - (showPrimary ? TwoButtonsWidth : ButtonWidth), (int)Math.Round(e.Bounds.Y + (e.Bounds.Height - 12) / 2.0d)));
                    }
                }
                // Only the highlighted item reaches this point, so the last highlighted item drawn
                // is the one treated as hovered.
                _hoveredIndex = e.Index;
                _dropDownWidth = e.Bounds.Width;
            }
        }

        if (_dropDownOpen is false)
        {
            // Clear the background if this item hasn't been painted yet
            if (paintedBackground is false)
            {
                using LinearGradientBrush bgBrush = new(e.Bounds, Color.White, Color.White, LinearGradientMode.Vertical);
                e.Graphics.FillRectangle(bgBrush, e.Bounds);
            }

            // Example with Bounds.Width 200: the expand icon sits at X 188, the primary icon at
            // 172 when expand is shown (188 without), and the secondary icon at 141 when both
            // others are shown.
            if (HasExpandButton)
                e.Graphics.DrawImage(_mouseOverExpand ? ExpandHoverImage : ExpandImage, point: new(e.Bounds.X + e.Bounds.Width - ButtonWidth + 3, (int)Math.Round(e.Bounds.Y + 1 + (e.Bounds.Height - 12) / 2.0d)));

            if (ShowSelectionIndicator && itemHasIcons && ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit))
            {
                if (showPrimary)
                    e.Graphics.DrawImage(_mouseOverPrimary ? s_primaryHoverImage : s_primaryImage, point: new(e.Bounds.X + e.Bounds.Width - ButtonWidth + (HasExpandButton ? -13 : 3), (int)Math.Round(e.Bounds.Y + 1 + (e.Bounds.Height - 12) / 2.0d)));

                if (HasSecondaryButton)
                {
                    if (TruncatePaths && (StringHelpers.ContainsAny(itemText, StringComparison.Ordinal, ["<", "*"]) || Path.IsPathRooted(itemText) is false))
                        e.Graphics.DrawImage(_mouseOverSecondary ? s_pathActiveImage : s_pathImage, point: new(e.Bounds.X + e.Bounds.Width - ButtonWidth - (showPrimary ? 15 : 0) - (HasExpandButton ? 14 : 0), (int)Math.Round(e.Bounds.Y + 1 + (e.Bounds.Height - 12) / 2.0d)));
                    else
                        e.Graphics.DrawImage(_mouseOverSecondary ? ActiveActionImage : ActionImage, point: new(e.Bounds.X + e.Bounds.Width - ButtonWidth - (showPrimary ? 15 : 0) - (HasExpandButton ? 14 : 0), (int)Math.Round(e.Bounds.Y + 1 + (e.Bounds.Height - 12) / 2.0d)));
                }
            }

            if ((e.State & DrawItemState.Focus) != 0)
                // Draws a dotted rectangle around item
                e.DrawFocusRectangle();
        }

        Rectangle textBounds;

        // Text space shrinks by 15 pixels for each button that may be drawn, and by 15 more for
        // the expand button on the closed control.
        if (PersistItems && (itemHasIcons || Items.Count > PinnedTopCount + PinnedBottomCount) && (paintedBackground || (ShowSelectionIndicator && ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit))))
            textBounds = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width - (HasPrimaryButton ? 15 : 0) - (HasSecondaryButton ? 15 : 0) - (_dropDownOpen is false && HasExpandButton ? 15 : 0), e.Bounds.Height - 1);
        else
            textBounds = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Width - (TopItemsSelectable ? 15 : 0) - (_dropDownOpen is false && HasExpandButton ? 15 : 0), e.Bounds.Height - 1);

        using StringFormat itemStringFormat = new();

        itemStringFormat.Trimming = StringTrimming.EllipsisCharacter;
        itemStringFormat.FormatFlags = StringFormatFlags.NoWrap;
        itemStringFormat.LineAlignment = VerticalAlignment;
        itemStringFormat.Alignment = HorizontalAlignment;

        Font itemFont = e.Font;

        if (UsePinnedFont)
        {
            if ((_dropDownOpen && (((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit && ItemIsSelectable(_dropDownIndex)) || (itemHasIcons && (e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit))) || (_dropDownOpen is false && itemHasIcons))
                itemFont = PinnedFont;
        }

        // Bottom pinned items that are not selectable get the new-item icon at the left, and their
        // text starts 10 pixels further right.
        if (ShowNewItemIcon && itemHasIcons is false && (e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit && e.Index >= Items.Count - PinnedBottomCount)
        {
            e.Graphics.DrawImage(s_newItemImage, new PointF(e.Bounds.X + 2, (float)(e.Bounds.Y + e.Bounds.Height / 2.0d - 4.0d)));

            textBounds = new Rectangle(textBounds.X + 10, textBounds.Y, textBounds.Width - 10, textBounds.Height);
        }

        if (e.Index == _hoveredIndex)
        {
            // Stored for the hover timer, which uses it to decide whether to show the item's own
            // text as a tooltip.
            _hoveredItemOverflows = e.Graphics.MeasureString(itemText, itemFont).Width > textBounds.Width;

            _hoveredItemText = itemText;
            _hoveredItemTop = e.Bounds.Y;
        }

        int computedIndex = e.Index;

        if (_dropDownOpen && ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit && _dropDownIndex > -1))
            computedIndex = _dropDownIndex;

        // Images and colors are indexed by position within the middle block. Example: with 1 top
        // pinned item, item 3 uses ItemImages[2] and ItemColors[2].
        int imageIndex = computedIndex - PinnedTopCount;

        if (itemHasIcons && ShowItemImages && ItemImages != null && imageIndex > -1 && imageIndex < ItemImages.Length)
        {
            Image image = ItemImages[imageIndex];

            if (image != null)
                e.Graphics.DrawImageUnscaled(image, image.Width < textBounds.Width ? new Point(textBounds.X + (textBounds.Width - image.Width) / 2, textBounds.Y) : textBounds.Location);
        }

        if (VerticalAlignment == StringAlignment.Far)
            textBounds = new Rectangle(textBounds.Location, new Size(textBounds.Width, textBounds.Height - 3));

        bool specifyItemColor = UseItemColors && ItemColors != null && imageIndex > -1 && imageIndex < ItemColors.Length;

        if (specifyItemColor)
            itemTextBrush = new SolidBrush(ItemColors[imageIndex]);

        // Draw text on item
        GraphicsHelpers2.DrawTextToBitmap(e.Graphics, itemText, itemFont, textBounds, default, default(Point), default(Color), itemTextBrush, itemStringFormat, TextRenderingHint.SingleBitPerPixelGridFit, SmoothingMode.AntiAlias, TextFormatFlags.Default);

        // Only the brush created above is disposed; the default is the shared Brushes.Black.
        if (specifyItemColor)
            itemTextBrush.Dispose();
    }

    /// <summary>
    /// Sends WM_SETREDRAW with 0 to stop the control from repainting; a second call while already
    /// suspended does nothing.
    /// </summary>
    public void SuspendRedraw()
    {
        if (_redrawSuspended)
            return;

        NativeMethods2.SendMessage(Handle, WM_SETREDRAW, 0, IntPtr.Zero);
        _redrawSuspended = true;
    }

    /// <summary>
    /// Sends WM_SETREDRAW with 1 and, by default, invalidates so changes made while suspended get
    /// painted. It does nothing unless redraw is currently suspended.
    /// </summary>
    public void ResumeRedraw(bool invalidate = true)
    {
        if (_redrawSuspended is false)
            return;

        NativeMethods2.SendMessage(Handle, WM_SETREDRAW, 1, IntPtr.Zero);

        if (invalidate)
            Invalidate();

        _redrawSuspended = false;
    }
}
