/*
 * Shows hover tooltips for WinForms controls and DotNetBar items. Each target is registered with
 * its content and has its mouse events hooked. Entering a target computes its screen bounds and
 * calls Show, which first waits on one static delay timer. Show then builds a borderless
 * TooltipForm, or pushes new content into a form already open for the same target. A TooltipForm
 * sizes itself from its content and places itself beside the anchor within the screen's working
 * area. It draws its shadow, body, text and buttons into a bitmap, pushes that bitmap as a layered
 * window, and fades in or out on a timer. Forms can be pinned into a static list, paged through
 * content lines, dragged, and closed by timers, mouse leave or clicks, and most settings are
 * public static fields shared by every instance.
 */
using System;
using Gdi32 = GdiNative;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using HtmlRenderer.WinForms;

public sealed partial class TooltipManager : Component, IExtenderProvider
{
	/// <summary>
	/// Raised by Show just before a new form would be created; a handler that sets IsHandled on the
	/// arguments stops the form from being built.
	/// </summary>
	private TooltipManager.TooltipShowingHandler tooltipShowing;

	/// <summary>
	/// When set, each new form is added to the owned forms of the form that contains this control,
	/// and CloseNow removes it again.
	/// </summary>
	private System.Windows.Forms.Control ownerControl;

	/// <summary>
	/// The last form this manager created for a non-pinned display. Show and Hide close it only
	/// while it is absent from pinnedTooltips, and CloseNow sets it back to null.
	/// </summary>
	private TooltipManager.TooltipForm currentTooltip;

	/// <summary>
	/// Set by the delay timer's tick so that the Show call it makes goes straight to the display
	/// branch instead of starting another delay; Show clears it once past that branch.
	/// </summary>
	private bool timerElapsed;

	/// <summary>
	/// A single delay timer shared by all instances: every new delayed Show disposes the previous
	/// timer first, so only the most recent pending request can fire.
	/// </summary>
	private static System.Windows.Forms.Timer showTimer;

	/// <summary>
	/// Checked when the delay timer fires; Show resets it to false each time it starts a new delay.
	/// </summary>
	private static bool suppressShow;

	/// <summary>
	/// Set by Hide, so that a Hide arriving between the start of a delay and its tick cancels the
	/// pending display; Show clears it when a new delay starts.
	/// </summary>
	private bool hideRequested;

	/// <summary>
	/// Content and anchor saved when a delay starts and replayed unchanged by OnShowTimerTick.
	/// </summary>
	private TooltipContent pendingContent;

	private AnchorInfo pendingAnchor;

	/// <summary>
	/// Set by RefreshTarget just before it calls Show, copied into the new form's lastTarget, and
	/// cleared at the end of every Show, so displays not started from a target leave lastTarget
	/// null.
	/// </summary>
	private object pendingTarget;

	/// <summary>
	/// Created once by the first parameterless construction. Every TooltipForm uses this instance
	/// for its button hints and for the Hide calls that clear them.
	/// </summary>
	private static TooltipManager sharedInstance;

	/// <summary>
	/// Forms the user has pinned. Hide and Show leave these open, the SameTarget lookups search
	/// them, and CloseNow removes a form from the list.
	/// </summary>
	private static List<TooltipManager.TooltipForm> pinnedTooltips = new List<TooltipManager.TooltipForm>();

	/// <summary>
	/// When true, the auto-close timer also closes a form once the cursor has moved away from where
	/// the tooltip was shown or left the content bounds.
	/// </summary>
	public static bool showOnMouseMove;

	/// <summary>
	/// Copied into each new form's allowPin, so pin buttons can only appear on forms created while
	/// this is true.
	/// </summary>
	public static bool useAnimation;

	/// <summary>
	/// Lets the pin button appear for plain text longer than 2000 characters even when the content
	/// does not ask for it.
	/// </summary>
	public static bool useLongTextPanel;

	/// <summary>
	/// Show returns immediately while this is false, which is its default value.
	/// </summary>
	public static bool isEnabled;

	/// <summary>
	/// Requested delay in milliseconds before a tooltip appears; Show replaces any value below 150
	/// with 85.
	/// </summary>
	public static int showDelayMs;

	public static bool isTopmost;

	public static System.Drawing.Color borderColor;

	/// <summary>
	/// In hot-key mode new forms stay hidden until the hot key is pressed, never start the
	/// auto-close timer, and the show delay is always 85 ms.
	/// </summary>
	public static bool useHotKeyPreview;

	/// <summary>
	/// Compact mode turns off fading, because fadeInterval becomes 0, and fixes the show delay at
	/// 85 ms.
	/// </summary>
	public static bool isCompact;

	/// <summary>
	/// Selects the key that reveals forms in hot-key mode; OnMessageReceived maps it to a virtual
	/// key code.
	/// </summary>
	public static TooltipManager.HotKey hotKey;

	public static int hotKeyIndex;

	/// <summary>
	/// Only while this is true does Show look for an open form with the same target so it can reuse
	/// it.
	/// </summary>
	public static bool hasOwner;

	/// <summary>
	/// Owner used for new forms when ownerControl is null.
	/// </summary>
	public static Form ownerForm;

	/// <summary>
	/// Passed through to TooltipContent.MeasureSize when a form computes its size.
	/// </summary>
	private bool autoHide;

	/// <summary>
	/// Created lazily by the Style property and then cached.
	/// </summary>
	private ColorScheme colorScheme;

	/// <summary>
	/// Target of the static ShowStatic, ShowTextStatic and HideStatic helpers; the parameterless
	/// constructor sets it to the same object as sharedInstance.
	/// </summary>
	public static TooltipManager defaultInstance;

	/// <summary>
	/// While true, Show skips the delay and displays at once.
	/// </summary>
	private bool isActive;

	/// <summary>
	/// Cursor position recorded at the end of every Show; the auto-close check measures cursor
	/// movement from this point with a 30 pixel tolerance.
	/// </summary>
	public System.Drawing.Point lastCursorPosition = new System.Drawing.Point(0, 0);

	/// <summary>
	/// Content for each registered target. GetOrCreateContent adds an entry and hooks the target's
	/// events, and DetachIfEmpty removes the entry and unhooks them once the content has nothing
	/// left to show.
	/// </summary>
	private Dictionary<object, TooltipContent> targets = new Dictionary<object, TooltipContent>();

	/// <summary>
	/// Pixel layout defaults that match the DefaultValue attributes below: padding is the form's
	/// inner padding, itemPadding spaces the elements inside it, and maximumWidth limits the
	/// measured content width.
	/// </summary>
	private int padding = 4;

	private int itemPadding = 4;

	private int maximumWidth = 350;

	/// <summary>
	/// Besides its name, this value sets the fade step interval of new forms, clamped to the range
	/// 5 to 20 ms.
	/// </summary>
	private int cornerRadius = 7;

	private bool dropShadow = true;

	/// <summary>
	/// Milliseconds a form stays open before the auto-close timer closes it, unless the content's
	/// Spacing is positive and takes its place.
	/// </summary>
	private int autoCloseDelay = 20000;

	private bool autoCloseEnabled = true;

	/// <summary>
	/// The first parameterless construction builds a separate instance through the bool overload
	/// and stores it as both sharedInstance and defaultInstance; later constructions leave both
	/// fields as they are.
	/// </summary>
	public TooltipManager()
	{
		if (TooltipManager.sharedInstance == null)
		{
			TooltipManager.sharedInstance = TooltipManager.defaultInstance = new TooltipManager(true);
		}
	}

	/// <summary>
	/// Touches no static state, so the parameterless constructor can create the shared instance
	/// through it without calling itself again.
	/// </summary>
	public TooltipManager(bool c)
	{
	}

	/// <summary>
	/// Fires once per delay. It marks the delay as elapsed, stops and unhooks the shared timer and
	/// drops the reference, and only then replays the saved request. The replay is skipped if Hide
	/// was called in the meantime or suppressShow is set.
	/// </summary>
	private void OnShowTimerTick(object sender, EventArgs e)
	{
		this.timerElapsed = true;
		if (TooltipManager.showTimer != null)
		{
			TooltipManager.showTimer.Stop();
			TooltipManager.showTimer.Tick -= new System.EventHandler(this.OnShowTimerTick);
		}
		TooltipManager.showTimer = null;
		if (!TooltipManager.suppressShow && !this.hideRequested)
		{
			this.Show(this.pendingContent, this.pendingAnchor);
		}
	}

	/// <summary>
	/// Runs in two phases. The first call for new content only starts the delay timer and returns.
	/// The timer's tick calls Show again with timerElapsed set, and that call closes the previous
	/// unpinned form, fills in default colors, and either creates a new form or updates the open
	/// one for the same target.
	/// </summary>
	public void Show(TooltipContent c, AnchorInfo e)
	{
		if (!TooltipManager.isEnabled)
		{
			return;
		}
		// True only when the content has a Tag, hasOwner is set, and either the current form or a
		// pinned form has a matching targetKey under SameTarget; a form found this way gets the
		// new content instead of being replaced.
		bool alreadyShown = c.Tag != null && TooltipManager.hasOwner && (this.currentTooltip != null && TooltipManager.SameTarget(this.currentTooltip.targetKey, c.Tag) || TooltipManager.pinnedTooltips.Count > 0 && TooltipManager.IsTargetShown(c.Tag));
		// The delay branch is taken only when nothing matching is open, the manager is not active,
		// and this call is not the delay timer's replay. Example: showDelayMs 100 gives an 85 ms
		// interval, 400 gives 400 ms, and hot-key or compact mode always gives 85 ms.
		if (!alreadyShown && !this.IsActive && !this.timerElapsed)
		{
			int interval = 85;
			if (!TooltipManager.useHotKeyPreview && !TooltipManager.isCompact)
			{
				interval = 150 > TooltipManager.showDelayMs ? 85 : TooltipManager.showDelayMs;
			}
			// Clears the flags so a Hide or suppression left over from an earlier request cannot
			// cancel this one.
			TooltipManager.suppressShow = false;
			this.hideRequested = false;
			this.timerElapsed = false;
			// Drops any older pending request. The finally block disposes and clears the timer
			// even if unhooking the handler throws.
			if (TooltipManager.showTimer != null)
			{
				try
				{
					TooltipManager.showTimer.Tick -= new System.EventHandler(this.OnShowTimerTick);
				}
				finally
				{
					TooltipManager.showTimer.Dispose();
					TooltipManager.showTimer = null;
				}
			}
			TooltipManager.showTimer = new System.Windows.Forms.Timer
			{
				Interval = interval
			};
			TooltipManager.showTimer.Tick += new System.EventHandler(this.OnShowTimerTick);
			this.pendingContent = c;
			this.pendingAnchor = e;
			TooltipManager.showTimer.Start();
			return;
		}
		// Display branch: any pending delay is cancelled so it cannot fire a second display.
		if (TooltipManager.showTimer != null)
		{
			try
			{
				TooltipManager.showTimer.Tick -= new System.EventHandler(this.OnShowTimerTick);
			}
			finally
			{
				TooltipManager.showTimer.Dispose();
				TooltipManager.showTimer = null;
			}
		}
		this.timerElapsed = false;
		if (!alreadyShown)
		{
			TooltipManager.TooltipForm.isSwitchedOff = this.DropShadow;
			// The previous form is closed with force and immediate set, skipping the close grace
			// period and the fade-out; pinned forms are left open.
			if (this.currentTooltip != null && TooltipManager.pinnedTooltips.IndexOf(this.currentTooltip) == -1)
			{
				this.currentTooltip.Close(true, true, false);
			}
		}
		// Colors that still equal the scheme's default values are replaced with this manager's
		// Style colors, so colors set explicitly on the content are kept.
		c.Normalize();
		if (c.TextColorValue == ColorScheme.DefaultHeaderTextColor)
		{
			c.TextColorValue = this.Style.HeaderTextColor;
		}
		if (c.TitleColor == ColorScheme.DefaultTextColor)
		{
			c.TitleColor = this.Style.TextColor;
		}
		if (c.BaseColor == ColorScheme.DefaultGradientEndColor)
		{
			c.BaseColor = this.Style.GradientEndColor;
		}
		// Handlers get the chance to display the content themselves. When one sets IsHandled, no
		// form is created and currentTooltip is not replaced here.
		if (!alreadyShown)
		{
			TooltipEventArgs args = new TooltipEventArgs();
			args.Content = c;
			args.Anchor = e;
			this.tooltipShowing?.Invoke(this, args);
			if (!args.IsHandled)
			{
				TooltipManager.TooltipForm form = new TooltipManager.TooltipForm(this, c, e);
				form.lastTarget = this.pendingTarget;
				this.currentTooltip = form;
			}
		}
		else
		{
			// Prefers the current form when its targetKey matches; otherwise it takes the first
			// matching pinned form. UpdateContent keeps that form's anchor because it is passed
			// null.
			TooltipManager.TooltipForm shown;
			if (this.currentTooltip != null && TooltipManager.SameTarget(this.currentTooltip.targetKey, c.Tag))
			{
				shown = this.currentTooltip;
			}
			else
			{
				shown = TooltipManager.FindPinned(c.Tag);
			}
			if (shown != null)
			{
				shown.UpdateContent(c, null);
			}
		}
		// The cursor position is recorded on both branches, so the auto-close movement check
		// measures from the latest display or update.
		this.lastCursorPosition = System.Windows.Forms.Cursor.Position;
		this.pendingTarget = null;
	}

	/// <summary>
	/// Strings are compared by value and every other object by reference, and a string never
	/// matches a non-string. Example: two separate string instances with equal text match, while
	/// two boxed integers of the same value do not. Two null keys also match, since the reference
	/// comparison treats them as equal.
	/// </summary>
	private static bool SameTarget(object first, object second)
	{
		string c = first as string;
		if (c == null)
		{
			return !(second is string) && first == second;
		}
		string e = second as string;
		return e != null && c == e;
	}

	/// <summary>
	/// Linear scan of the pinned list using the same matching rule as Show.
	/// </summary>
	public static bool IsTargetShown(object target)
	{
		for (int c = 0, e = TooltipManager.pinnedTooltips.Count - 1; c <= e; c++)
		{
			if (TooltipManager.SameTarget(TooltipManager.pinnedTooltips[c].targetKey, target))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first pinned form whose targetKey matches, or null when none does.
	/// </summary>
	private static TooltipManager.TooltipForm FindPinned(object target)
	{
		for (int c = 0, o = TooltipManager.pinnedTooltips.Count - 1; c <= o; c++)
		{
			if (TooltipManager.SameTarget(TooltipManager.pinnedTooltips[c].targetKey, target))
			{
				return TooltipManager.pinnedTooltips[c];
			}
		}
		return null;
	}

	/// <summary>
	/// Computes the screen rectangle of a registered target and shows its content anchored there.
	/// Unregistered targets are ignored, and so are disabled DotNetBar items.
	/// </summary>
	public void RefreshTarget(object target)
	{
		if (!this.targets.ContainsKey(target))
		{
			return;
		}
		System.Drawing.Rectangle bounds = default(System.Drawing.Rectangle);
		if (target is System.Windows.Forms.Control)
		{
			System.Windows.Forms.Control control = (System.Windows.Forms.Control)target;
			// For a control, the anchor is its whole client-size rectangle mapped to screen
			// coordinates.
			bounds = control.RectangleToScreen(new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), control.Size));
		}
		else if (target is DevComponents.DotNetBar.BaseItem)
		{
			DevComponents.DotNetBar.BaseItem item = (DevComponents.DotNetBar.BaseItem)target;
			if (!item.Enabled)
			{
				return;
			}
			System.Drawing.Point location = default(System.Drawing.Point);
			System.Drawing.Size size;
			object owner = item.GetOwner();
			DevComponents.DotNetBar.BaseItem parent = null;
			if (item.Parent != null)
			{
				parent = item.Parent;
			}
			// The X offset adds the parent's X unless the parent is an ItemContainer. The Y offset
			// adds the parent's height under a ButtonItem and nothing under an ItemContainer. For
			// any other parent, the Y term cancels the item's own Y and leaves the parent's Y:
			// with DisplayRectangle.Y 20 and parent Y 5, the result is 20 + (5 - 20) = 5.
			System.Drawing.Rectangle itemBounds = new System.Drawing.Rectangle(item.DisplayRectangle.X + ((parent != null && !(parent is DevComponents.DotNetBar.ItemContainer)) ? parent.Bounds.X : 0), item.DisplayRectangle.Y + ((parent != null) ? ((parent is DevComponents.DotNetBar.ButtonItem) ? parent.Bounds.Height : ((parent is DevComponents.DotNetBar.ItemContainer) ? 0 : (parent.Bounds.Y - item.DisplayRectangle.Y))) : 0), item.DisplayRectangle.Width, item.DisplayRectangle.Height);
			// The point is mapped through the container control when the item has no owner,
			// through the owner when it is a control, or through the owner's owner when that is a
			// control. In any other case the location stays at 0,0.
			if (owner == null)
			{
				location = ((System.Windows.Forms.Control)item.ContainerControl).PointToScreen(itemBounds.Location);
			}
			else if (owner is System.Windows.Forms.Control)
			{
				location = ((System.Windows.Forms.Control)owner).PointToScreen(itemBounds.Location);
			}
			else
			{
				object ownerOfOwner = ((DevComponents.DotNetBar.BaseItem)owner).GetOwner();
				if (ownerOfOwner is System.Windows.Forms.Control)
				{
					location = ((System.Windows.Forms.Control)ownerOfOwner).PointToScreen(itemBounds.Location);
				}
			}
			size = item.DisplayRectangle.Size;
			bounds = new System.Drawing.Rectangle(location, size);
		}
		// Shows only when the current form was not created for this same target, compared by
		// reference, so moving back onto the target of a visible form does not rebuild it.
		if (this.currentTooltip == null || this.currentTooltip.lastTarget == null || this.currentTooltip.lastTarget != target)
		{
			this.pendingTarget = target;
			this.Show(this.targets[target], new AnchorInfo(bounds));
		}
	}

	/// <summary>
	/// When y is true, the show delay and the corner radius are both set to 0 for this call and
	/// restored right after Show returns. A delay of 0 still gives the 85 ms minimum, and a form
	/// built later on the timer tick reads the restored values.
	/// </summary>
	public void ShowText(string c, string e, Image o, System.Drawing.Point p, bool y = false)
	{
		int delay = TooltipManager.showDelayMs;
		int radius = this.CornerRadius;
		if (y)
		{
			TooltipManager.showDelayMs = 0;
			this.CornerRadius = 0;
		}
		this.Show(new TooltipContent(c, e, o), new AnchorInfo(p));
		if (y)
		{
			TooltipManager.showDelayMs = delay;
			this.CornerRadius = radius;
		}
	}

	/// <summary>
	/// The c argument is passed as both force and immediate, and e as keepHint. Setting
	/// hideRequested first cancels a delayed display that has not fired yet. Pinned forms stay
	/// open, and any exception from closing is swallowed.
	/// </summary>
	public void Hide(bool c = false, bool e = false)
	{
		this.hideRequested = true;
		try
		{
			if (this.currentTooltip != null && TooltipManager.pinnedTooltips.IndexOf(this.currentTooltip) == -1)
			{
				this.currentTooltip.Close(c, c, e);
			}
		}
		catch (System.Exception)
		{
		}
	}

	/// <summary>
	/// The first lookup for a target creates empty content, registers it and hooks the target's
	/// mouse events; later calls return the same content object.
	/// </summary>
	internal TooltipContent GetOrCreateContent(object target)
	{
		TooltipContent c;
		if (this.targets.ContainsKey(target))
		{
			c = this.targets[target];
		}
		else
		{
			c = new TooltipContent();
			this.targets.Add(target, c);
			this.AttachTarget(target);
		}
		return c;
	}

	private void AttachTarget(object c)
	{
		System.Windows.Forms.Control control = c as System.Windows.Forms.Control;
		if (control != null)
		{
			control.MouseEnter += new EventHandler(this.OnTargetMouseEnter);
			control.MouseLeave += new EventHandler(this.OnTargetMouseLeave);
			control.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTargetMouseDown);
			return;
		}
		DevComponents.DotNetBar.BaseItem item = c as DevComponents.DotNetBar.BaseItem;
		if (item != null)
		{
			item.MouseEnter += new EventHandler(this.OnTargetMouseEnter);
			item.MouseLeave += new EventHandler(this.OnTargetMouseLeave);
			item.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnTargetMouseDown);
		}
	}

	/// <summary>
	/// Called after every setter, so clearing all values of a target undoes its registration and
	/// event hooks. The target must already be in the dictionary, because the indexer throws
	/// otherwise; each setter ensures this by calling GetOrCreateContent first.
	/// </summary>
	private void DetachIfEmpty(object c)
	{
		if (!this.targets[c].HasContent())
		{
			this.targets.Remove(c);
			System.Windows.Forms.Control control = c as System.Windows.Forms.Control;
			if (control != null)
			{
				control.MouseEnter -= new EventHandler(this.OnTargetMouseEnter);
				control.MouseLeave -= new EventHandler(this.OnTargetMouseLeave);
				control.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnTargetMouseDown);
				return;
			}
			DevComponents.DotNetBar.BaseItem item = c as DevComponents.DotNetBar.BaseItem;
			if (item != null)
			{
				item.MouseEnter -= new EventHandler(this.OnTargetMouseEnter);
				item.MouseLeave -= new EventHandler(this.OnTargetMouseLeave);
				item.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.OnTargetMouseDown);
			}
		}
	}

	/// <summary>
	/// Sets the prefix, text and image together; if all of them end up empty, the target is
	/// unregistered again.
	/// </summary>
	public void SetTargetText(System.Windows.Forms.Control c, string e, string o, Image p = null)
	{
		TooltipContent y = this.GetOrCreateContent(c);
		y.Prefix = e;
		y.Text = o;
		y.Image = p;
		this.DetachIfEmpty(c);
	}

	/// <summary>
	/// Entering a registered target recomputes its bounds and starts a show.
	/// </summary>
	private void OnTargetMouseEnter(object c, EventArgs e)
	{
		this.RefreshTarget(c);
	}

	/// <summary>
	/// Leaving a target requests a non-forced close, so forms with buttons first get their 500 ms
	/// grace period.
	/// </summary>
	private void OnTargetMouseLeave(object sender, EventArgs e)
	{
		this.Hide(false, false);
	}

	/// <summary>
	/// A mouse press on the target closes its form at once, without fading.
	/// </summary>
	private void OnTargetMouseDown(object c, MouseEventArgs e)
	{
		this.Hide(true, false);
	}

	public void SetTargetTextOnly(System.Windows.Forms.Control control, string e)
	{
		// A null text is stored as an empty string.
		this.GetOrCreateContent(control).Text = e ?? "";
		this.DetachIfEmpty(control);
	}

	public void SetTargetTooltipText(System.Windows.Forms.Control control, string text)
	{
		this.GetOrCreateContent(control).Prefix = text;
		this.DetachIfEmpty(control);
	}

	public void SetTargetImage(System.Windows.Forms.Control control, Image c)
	{
		this.GetOrCreateContent(control).Image = c;
		this.DetachIfEmpty(control);
	}

	/// <summary>
	/// Extends any control except a Form, plus any DotNetBar BaseItem.
	/// </summary>
	public bool CanExtend(object e)
	{
		if (e is System.Windows.Forms.Control)
		{
			return !(e is System.Windows.Forms.Form);
		}
		if (e is DevComponents.DotNetBar.BaseItem)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clears all registrations and asks the current form to close without forcing it.
	/// </summary>
	protected override void Dispose(bool c)
	{
		if (c)
		{
			this.targets.Clear();
			this.currentTooltip?.Close(false, false, false);
		}
		base.Dispose(c);
	}

	[DefaultValue(4)]
	public int Padding
	{
		get
		{
			return this.padding;
		}
	}

	[DefaultValue(4)]
	public int ItemPadding
	{
		get
		{
			return this.itemPadding;
		}
	}

	[DefaultValue(350)]
	public int MaximumWidth
	{
		get
		{
			return this.maximumWidth;
		}
	}

	[DefaultValue(false)]
	public bool AutoHide
	{
		get
		{
			return this.autoHide;
		}
	}

	/// <summary>
	/// Built on first access from colorStyle and cached in colorScheme.
	/// </summary>
	[Browsable(false)]
	public ColorScheme Style
	{
		get
		{
			if (this.colorScheme == null)
			{
				this.colorScheme = ColorScheme.CreateFor(this.colorStyle);
			}
			return this.colorScheme;
		}
	}

	/// <summary>
	/// Same as ShowText but routed to defaultInstance, which the parameterless constructor creates;
	/// the temporary delay and radius are restored as soon as Show returns.
	/// </summary>
	public static void ShowStatic(TooltipContent B, AnchorInfo c, bool e = false)
	{
		int delay = TooltipManager.showDelayMs;
		int radius = TooltipManager.defaultInstance.CornerRadius;
		if (e)
		{
			TooltipManager.showDelayMs = 0;
			TooltipManager.defaultInstance.CornerRadius = 0;
		}
		TooltipManager.defaultInstance.Show(B, c);
		if (e)
		{
			TooltipManager.showDelayMs = delay;
			TooltipManager.defaultInstance.CornerRadius = radius;
		}
	}

	public static void ShowTextStatic(string c, string e, Image o, System.Drawing.Point p, bool y = false)
	{
		TooltipManager.ShowStatic(new TooltipContent(c, e, o), new AnchorInfo(p), y);
	}

	/// <summary>
	/// The default force value closes the default instance's current form at once.
	/// </summary>
	public static void HideStatic(bool force = true)
	{
		TooltipManager.defaultInstance.Hide(force, false);
	}

	[DefaultValue(7)]
	[System.Text.Json.Serialization.JsonPropertyName("")]
	public int CornerRadius
	{
		get
		{
			return this.cornerRadius;
		}
		set
		{
			this.cornerRadius = value;
		}
	}

	[DefaultValue(true)]
	public bool DropShadow
	{
		get
		{
			return this.dropShadow;
		}
	}

	/// <summary>
	/// Checked in 150 ms steps by the auto-close timer: the default 20000 is first reached on the
	/// 134th tick, at 20100 ms, because 133 ticks give only 19950.
	/// </summary>
	[DefaultValue(20000)]
	[System.Text.Json.Serialization.JsonPropertyName("")]
	public int AutoCloseDelay
	{
		get
		{
			return this.autoCloseDelay;
		}
		set
		{
			this.autoCloseDelay = value;
		}
	}

	[DefaultValue(true)]
	public bool AutoCloseEnabled
	{
		get
		{
			return this.autoCloseEnabled;
		}
	}

	/// <summary>
	/// Show skips its delay while this returns true.
	/// </summary>
	[DefaultValue(typeof(bool), "False")]
	public bool IsActive
	{
		get
		{
			return this.isActive;
		}
	}

	/// <summary>
	/// Borderless form that never appears in the taskbar and is drawn only by pushing whole bitmaps
	/// to a layered window, without using WinForms painting.
	/// </summary>
	private sealed class TooltipForm : Form
	{
		public static bool isSwitchedOff;

		/// <summary>
		/// Sets the direction of the fade timer: false raises the opacity and true lowers it until
		/// the form closes.
		/// </summary>
		private bool isFadingOut;

		/// <summary>
		/// Milliseconds between fade steps; 0 means the form appears and closes without fading.
		/// </summary>
		private int fadeInterval;

		private System.Drawing.Rectangle anchorBounds;

		private ContentAlignment anchorAlignment;

		/// <summary>
		/// frameBitmap is the finished image that is pushed to the window, buttons included.
		/// baseBitmap holds the background and content only, and DrawButtons copies it each time so
		/// hover highlights never build up.
		/// </summary>
		private Bitmap frameBitmap;

		private Bitmap baseBitmap;

		/// <summary>
		/// The content's Tag when the form was created; Show and the pinned lookups match against
		/// it.
		/// </summary>
		public object targetKey;

		private TooltipContent content;

		private System.Windows.Forms.Timer fadeTimer;

		private System.Windows.Forms.Timer autoCloseTimer;

		private TooltipManager owner;

		/// <summary>
		/// Copied from useAnimation when the form is created and required by ShowPinButton.
		/// </summary>
		private bool allowPin;

		/// <summary>
		/// Copied from useHotKeyPreview: the form stays hidden until the hot key shows it, and it
		/// never auto-closes on a timer.
		/// </summary>
		private bool hotKeyMode;

		/// <summary>
		/// Current fade level from 0 to 100, changed in steps of 10 and scaled to a 0–255 alpha.
		/// </summary>
		private int opacityPercent;

		/// <summary>
		/// The target this form was created for. RefreshTarget compares it by reference so it does
		/// not rebuild a form for the same target.
		/// </summary>
		public object lastTarget;

		/// <summary>
		/// Index of the content line being shown; the pager and the wheel keep it between 0 and
		/// Lines.Length - 1.
		/// </summary>
		private int lineIndex;

		private Form hostForm;

		/// <summary>
		/// One filter shared by every form. Each form subscribes in its constructor and
		/// unsubscribes in Dispose.
		/// </summary>
		private static readonly MessageFilter messageFilter;

		private static HtmlPanel htmlPanel;

		private bool hotKeyShown;

		/// <summary>
		/// Inverted copies of the button icons for dark schemes, each created on first use and then
		/// reused by every form.
		/// </summary>
		private static Image invertedTitleIcon;

		private static Image invertedPinnedIcon;

		private static Image invertedPinIcon;

		private static Image invertedNextIcon;

		private static Image invertedLastIcon;

		private static Image invertedPreviousIcon;

		private static Image invertedFirstIcon;

		/// <summary>
		/// True from a left press in the drag strip until a mouse-up message arrives; while it is
		/// true, mouse moves shift the form.
		/// </summary>
		private bool isDragging;

		/// <summary>
		/// Client point where the drag started, so the form moves by the cursor's offset from that
		/// point.
		/// </summary>
		private System.Drawing.Point dragOrigin;

		/// <summary>
		/// Set by wheel paging, so that one fading close is skipped while the cursor is still over
		/// the form.
		/// </summary>
		private bool wheelScrolled;

		/// <summary>
		/// Last position OnMouseMove handled. Setting lastMouseX to -1 forces the next move to
		/// recompute the hover state and hint.
		/// </summary>
		private int lastMouseX;

		private int lastMouseY;

		private bool overPinButton;

		private bool overPreviousButton;

		private bool overNextButton;

		/// <summary>
		/// Which hint is showing: -1 none, 0 drag strip, 1 pin button while pinned, 2 pin button
		/// while unpinned, 3 next, 4 previous. It stops the same hint from being shown again on
		/// every mouse move.
		/// </summary>
		private int hoverZone;

		/// <summary>
		/// True while Rebuild repositions the form, so a mouse leave caused by the form moving
		/// under the cursor does not close it.
		/// </summary>
		private bool isPositioning;

		/// <summary>
		/// One-shot 500 ms grace period before a non-forced close of a visible form with buttons,
		/// giving the cursor time to reach the form.
		/// </summary>
		private System.Windows.Forms.Timer closeDelayTimer;

		/// <summary>
		/// True while the grace timer is armed; the tick's second Close call reads it to decide
		/// between cancelling and closing.
		/// </summary>
		private bool closePending;

		public bool isPinned;

		/// <summary>
		/// Milliseconds counted by the auto-close timer, which adds 150 on each tick.
		/// </summary>
		private int elapsedMs;

		/// <summary>
		/// The shared filter watches only wheel, key-down and key-up messages and starts with no
		/// handler; each form attaches its own through MessageReceived.
		/// </summary>
		static TooltipForm()
		{
			TooltipForm.messageFilter = new MessageFilter((EventHandler<MessageEventArgs>)null, new WindowMessage[]
			{
				WindowMessage.MouseWheel,
				WindowMessage.KeyDown,
				WindowMessage.KeyUp
			});
		}

		/// <summary>
		/// Order matters here. Fields and timers are set up first, then the form joins its owner,
		/// then Rebuild(true) measures, places and draws it without showing it, and BeginShow makes
		/// it visible.
		/// </summary>
		public TooltipForm(TooltipManager c, TooltipContent e, AnchorInfo o)
		{
			this.fadeInterval = 7;
			this.anchorAlignment = ContentAlignment.TopLeft;
			this.allowPin = TooltipManager.useAnimation;
			this.hotKeyMode = TooltipManager.useHotKeyPreview;
			this.opacityPercent = 100;
			this.lastMouseX = -1;
			this.lastMouseY = -1;
			this.hoverZone = -1;
			this.fadeTimer = new System.Windows.Forms.Timer
			{
				Enabled = false
			};
			this.autoCloseTimer = new System.Windows.Forms.Timer
			{
				Enabled = false
			};
			this.closeDelayTimer = new System.Windows.Forms.Timer
			{
				Interval = 500,
				Enabled = false
			};
			TooltipForm.messageFilter.MessageReceived += new System.EventHandler<MessageEventArgs>(this.OnMessageReceived);
			if (TooltipForm.htmlPanel == null)
			{
				TooltipForm.htmlPanel = new HtmlPanel();
			}
			this.owner = c;
			// Example: a corner radius of 7 gives 7 ms fade steps, 30 is clamped to 20 and 2 is
			// raised to 5, while compact mode gives 0 and turns fading off.
			this.fadeInterval = TooltipManager.isCompact ? 0 : c.CornerRadius > 20 ? 20 : c.CornerRadius < 5 ? 5 : c.CornerRadius;
			this.content = e;
			this.targetKey = e.Tag;
			this.anchorBounds = o.Bounds;
			this.anchorAlignment = o.Alignment;
			base.Padding = new System.Windows.Forms.Padding(this.owner.Padding);
			base.FormBorderStyle = FormBorderStyle.None;
			base.StartPosition = FormStartPosition.Manual;
			base.ShowInTaskbar = false;
			base.DockPadding.All = 1;
			if (this.owner.ownerControl != null)
			{
				Form form = this.owner.ownerControl.FindForm();
				if (form != null)
				{
					this.hostForm = form;
					form.AddOwnedForm(this);
				}
			}
			else if (TooltipManager.ownerForm != null)
			{
				TooltipManager.ownerForm.AddOwnedForm(this);
			}
			// Only forms outside hot-key mode hook the auto-close tick. Its 150 ms interval
			// matches the 150 that OnAutoCloseTick adds per tick.
			if (!this.hotKeyMode)
			{
				this.autoCloseTimer.Interval = 150;
				this.autoCloseTimer.Tick += new System.EventHandler(this.OnAutoCloseTick);
			}
			this.Rebuild(true, null);
			this.BeginShow(false);
		}

		/// <summary>
		/// Hot-key forms return here unless OnMessageReceived forces the call.
		/// </summary>
		private void BeginShow(bool force = false)
		{
			if (!this.hotKeyMode | force)
			{
				// The fade starts from opacity 0, and the first tick runs at once to reach 10%;
				// ten ticks bring it to 100, about 70 ms at a 7 ms interval.
				if (this.fadeInterval > 0)
				{
					this.opacityPercent = 0;
					this.fadeTimer.Interval = this.fadeInterval;
					this.fadeTimer.Tick += new System.EventHandler(this.OnFadeTimerTick);
					this.fadeTimer.Start();
					this.OnFadeTimerTick(null, null);
				}
				else
				{
					this.ApplyLayeredBitmap(this.frameBitmap, 255);
				}
				if (!base.IsDisposed)
				{
					// Shown without activation, so the window that had focus keeps it.
					NativeMethods2.ShowWindow(base.Handle, ShowWindowCommand.ShowNoActivate);
				}
				// The auto-close countdown starts only when the form is not in hot-key mode and
				// the owner has AutoCloseEnabled set.
				if (!this.hotKeyMode && this.owner.AutoCloseEnabled)
				{
					this.autoCloseTimer.Start();
				}
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// Replaces the base extended style entirely with a fixed combination of four
				// flags; no bits from the base style are kept.
				createParams.ExStyle = 0x08000000 | 0x00080000 | 0x00000080 | 0x00000008;
				return createParams;
			}
		}

		/// <summary>
		/// After the base handling, message 33 gets the result 3. Messages 162, 514 and 562 restore
		/// the default cursor and end any drag that OnMouseDown started.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			switch (m.Msg)
			{
			case 33:
				m.Result = new IntPtr(3);
				break;
			case 162:
			case 514:
			case 562:
				this.Cursor = Cursors.Default;
				this.isDragging = false;
				break;
			}
		}

		/// <summary>
		/// The measured content size is grown by the form padding, plus 6 pixels when there is a
		/// drop shadow, 3 on each side, to match the insets used by DrawBackground. Example: 200×50
		/// content with padding 4 becomes 214×64.
		/// </summary>
		private void UpdateSize()
		{
			Size size = this.content.MeasureSize(this.owner.ItemPadding, this.owner.MaximumWidth, this.owner.AutoHide, this.lineIndex);
			if (this.owner.DropShadow)
			{
				size.Width += base.Padding.Horizontal + 6;
				size.Height += base.Padding.Vertical + 6;
			}
			else
			{
				size.Width += base.Padding.Horizontal;
				size.Height += base.Padding.Vertical;
			}
			base.Size = size;
		}

		/// <summary>
		/// Clears the frame to transparent, draws the background, then draws the content inside the
		/// rectangle the background leaves free.
		/// </summary>
		private void RenderContent(TooltipContent c)
		{
			Graphics graphics = Graphics.FromImage(this.frameBitmap);
			graphics.Clear(System.Drawing.Color.Transparent);
			System.Drawing.Rectangle contentBounds = this.DrawBackground(graphics);
			this.DrawContent(c, graphics, contentBounds);
			graphics.Dispose();
		}

		/// <summary>
		/// Disposes the previous content and ignores any error from that, then rebuilds. A null
		/// anchor keeps the form's current anchor.
		/// </summary>
		public void UpdateContent(TooltipContent c, AnchorInfo e = null)
		{
			if (this.content != null)
			{
				try
				{
					this.content.Dispose();
				}
				catch
				{
				}
			}
			this.content = c;
			this.Rebuild(false, e);
		}

		/// <summary>
		/// Measures, places and redraws the form. Widths under 30 make it return early and keep the
		/// old bitmaps.
		/// </summary>
		private void Rebuild(bool initial = false, AnchorInfo anchor = null)
		{
			this.UpdateSize();
			if (base.Size.Width < 30)
			{
				return;
			}
			if (anchor != null)
			{
				this.anchorBounds = anchor.Bounds;
				this.anchorAlignment = anchor.Alignment;
			}
			// Pinned forms keep their position; only unpinned ones are placed again next to their
			// anchor.
			if (!this.isPinned)
			{
				this.isPositioning = true;
				this.PositionOnScreen(new AnchorInfo(this.anchorBounds, this.anchorAlignment), true, true, true);
				this.isPositioning = false;
				// After paging, repositioning can leave the cursor outside the form, and the form
				// would then close on mouse leave. The cursor is moved to the form's center
				// instead: bounds at 100,200 sized 300×80 put it at 250,240.
				if (!initial && this.ShowPager)
				{
					System.Drawing.Rectangle desktopBounds = base.DesktopBounds;
					if (!desktopBounds.Contains(System.Windows.Forms.Control.MousePosition))
					{
						this.closePending = false;
						System.Windows.Forms.Cursor.Position = new System.Drawing.Point((int)Math.Round(desktopBounds.X + desktopBounds.Width / 2d), (int)Math.Round(desktopBounds.Y + desktopBounds.Height / 2d));
					}
				}
			}
			if (this.frameBitmap != null)
			{
				this.frameBitmap.Dispose();
			}
			// Both bitmaps are recreated at the new size. baseBitmap is copied before the buttons
			// are drawn, so DrawButtons can start from a clean copy later.
			this.frameBitmap = new Bitmap(base.Size.Width, base.Size.Height);
			this.RenderContent(this.content);
			if (this.baseBitmap != null)
			{
				this.baseBitmap.Dispose();
			}
			this.baseBitmap = new Bitmap(this.frameBitmap);
			this.DrawButtons(false);
			// The initial build does not push the bitmap, because BeginShow does that with its own
			// alpha.
			if (!initial)
			{
				this.ApplyLayeredBitmap(this.frameBitmap, 255);
			}
		}

		/// <summary>
		/// Draws the shadow and the rounded body, and returns the content rectangle inside the
		/// padding and the shadow margin.
		/// </summary>
		private System.Drawing.Rectangle DrawBackground(Graphics c)
		{
			System.Drawing.Rectangle contentBounds = default(System.Drawing.Rectangle);
			c.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			c.SmoothingMode = SmoothingMode.HighQuality;
			c.CompositingQuality = CompositingQuality.HighSpeed;
			c.Clear(System.Drawing.Color.Transparent);
			System.Drawing.Rectangle bodyBounds;
			if (this.owner.DropShadow)
			{
				contentBounds.X = base.Padding.Left + 3;
				contentBounds.Y = base.Padding.Top + 3;
				contentBounds.Width = base.Width - (base.Padding.Horizontal + 6);
				contentBounds.Height = base.Height - (base.Padding.Vertical + 6);
				bodyBounds = new System.Drawing.Rectangle(3, 3, base.Width - 6, base.Height - 6);
				System.Drawing.Rectangle innerShadow = new System.Drawing.Rectangle(3, 3, base.Width - 6 - 1, base.Height - 6 - 1);
				System.Drawing.Rectangle shadow2 = new System.Drawing.Rectangle(2, 2, base.Width - 4, base.Height - 4);
				System.Drawing.Rectangle shadow1 = new System.Drawing.Rectangle(1, 1, base.Width - 2, base.Height - 2);
				System.Drawing.Rectangle shadow0 = new System.Drawing.Rectangle(0, 0, base.Width, base.Height);
				// SourceCopy makes each shadow layer replace the pixels under it instead of
				// blending with them. The layers shrink by one pixel each with alpha 35, 65 and
				// 105, then a 160 rectangle, which gives a stepped edge. SourceOver is restored
				// before the body is drawn.
				c.CompositingMode = CompositingMode.SourceCopy;
				System.Drawing.Color shadowColor = this.owner.Style != null ? this.owner.Style.ShadowColor : ColorScheme.DefaultShadowColor;
				using (GraphicsPath path = GraphicsHelpers.CreateRoundedRectPath(shadow0, GenericQuad<int>.FromScalar(3)))
				{
					using (SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(35, shadowColor)))
					{
						c.FillPath(brush, path);
					}
				}
				using (GraphicsPath path = GraphicsHelpers.CreateRoundedRectPath(shadow1, GenericQuad<int>.FromScalar(3)))
				{
					using (SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(65, shadowColor)))
					{
						c.FillPath(brush, path);
					}
				}
				using (GraphicsPath path = GraphicsHelpers.CreateRoundedRectPath(shadow2, GenericQuad<int>.FromScalar(3)))
				{
					using (SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(105, shadowColor)))
					{
						c.FillPath(brush, path);
					}
				}
				using (SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(160, shadowColor)))
				{
					c.FillRectangle(brush, innerShadow);
				}
				c.CompositingMode = CompositingMode.SourceOver;
			}
			else
			{
				contentBounds.X = base.Padding.Left;
				contentBounds.Y = base.Padding.Top;
				contentBounds.Width = base.Width - base.Padding.Horizontal;
				contentBounds.Height = base.Height - base.Padding.Vertical;
				bodyBounds = new System.Drawing.Rectangle(0, 0, base.Width, base.Height);
			}
			using (GraphicsPath bodyPath = GraphicsHelpers.CreateRoundedRectPath(bodyBounds, GenericQuad<int>.FromScalar(3)))
			{
				Brush fill;
				// Visible content gets a vertical gradient from the scheme's BackColor to the
				// content's BaseColor; other content gets a solid fill.
				if (this.content.Visible)
				{
					fill = new LinearGradientBrush(new System.Drawing.Rectangle(0, 0, base.Width, base.Height), this.owner.Style.BackColor, this.content.BaseColor, LinearGradientMode.Vertical);
				}
				else
				{
					fill = new SolidBrush(this.content.BaseColor);
				}
				c.FillPath(fill, bodyPath);
				fill.Dispose();
				// The border uses the content's ImageBackColor when it is set, otherwise the
				// scheme's BorderColor.
				using (Pen pen = new Pen(this.content.ImageBackColor ?? this.owner.Style.BorderColor))
				{
					c.DrawPath(pen, bodyPath);
				}
			}
			return contentBounds;
		}

		/// <summary>
		/// Draws one page, selected by lineIndex, in the layout chosen by GetLayoutKind. The title
		/// is clipped to leave room for the icon, pager and pin button. Body text is rendered as
		/// markup from lastMarkupSource when IsMarkup is set, otherwise as plain text.
		/// </summary>
		public void DrawContent(TooltipContent c, Graphics g, System.Drawing.Rectangle B)
		{
			SizeF titleSize;
			int lineY;
			int pad = this.owner.ItemPadding;
			g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			g.SmoothingMode = SmoothingMode.None;
			StringFormat format = new StringFormat();
			format.Trimming = StringTrimming.EllipsisCharacter;
			format.FormatFlags = StringFormatFlags.LineLimit;
			string title = c.GetLineLabel(this.lineIndex);
			string body = c.GetLine(this.lineIndex);
			System.Drawing.Rectangle pager = this.PagerBounds;
			System.Drawing.Rectangle pinButton = this.PinButtonBounds;
			System.Drawing.Rectangle icon = this.IconBounds;
			// Trimming 4 pixels off the icon width pulls the title closer: a 21 pixel icon takes
			// 17.
			if (icon.Width > 4)
			{
				icon.Width -= 4;
			}
			using (SolidBrush titleBrush = new SolidBrush(c.TitleColor))
			{
				using (SolidBrush bodyBrush = new SolidBrush(c.TextColorValue))
				{
					// Without an explicit TextBackColor, the separator is a darker shade of the
					// base color: 200,200,200 becomes 156,172,184.
					System.Drawing.Color separatorColor = c.TextBackColor ?? System.Drawing.Color.FromArgb((int)Math.Round(c.BaseColor.R * 0.78), (int)Math.Round(c.BaseColor.G * 0.86), (int)Math.Round(c.BaseColor.B * 0.92));
					using (Pen separator = new Pen(separatorColor, 1f))
					{
						switch (c.GetLayoutKind())
						{
						case StepKind.TitleImageText:
						{
							titleSize = g.MeasureString(title, c.TitleFont);
							// Example title width: content 300 wide, pager 42, item padding 4,
							// icon 17 and pin 21 give 300 - 42 - 8 - 17 - 21 + 2 = 214.
							g.DrawString(title, c.TitleFont, titleBrush, new System.Drawing.Rectangle(B.X + pad + icon.Width, B.Y + pad + 1, B.Width - pager.Width - pad * 2 - icon.Width - pinButton.Width + 2, (int)Math.Round((double)(titleSize.Height + 3f))), format);
							// The separator sits one item padding below the title. With B.Y 7,
							// padding 4 and a title 15 high it lands at 30, a white line follows
							// at 31, and the body starts at 35.
							lineY = (int)Math.Round((double)(B.Y + pad * 2 + titleSize.Height));
							g.DrawLine(separator, B.X + pad, lineY, B.Right - pad, lineY);
							g.DrawLine(Pens.White, B.X + pad, lineY + 1, B.Right - pad, lineY + 1);
							lineY += pad + 1;
							g.DrawImage(c.Image, B.X + pad, lineY, c.Image.Width, c.Image.Height);
							System.Drawing.Rectangle textBounds = new System.Drawing.Rectangle(B.X + c.Image.Width + pad * 2, lineY, B.Width - (c.Image.Width + pad * 3) + 1, B.Height - lineY - pad + 4);
							if (c.IsMarkup)
							{
								HtmlGraphics.RenderHtml(c.lastMarkupSource, textBounds, g, true);
							}
							else
							{
								g.DrawString(body, c.BodyFont, bodyBrush, textBounds);
							}
							break;
						}
						case StepKind.TitleImage:
							titleSize = g.MeasureString(title, c.TitleFont);
							g.DrawString(title, c.TitleFont, titleBrush, new System.Drawing.Rectangle(B.X + pad + icon.Width, B.Y + pad + 1, B.Width - pager.Width - pad * 2 - icon.Width - pinButton.Width + 2, (int)Math.Round((double)(titleSize.Height + 3f))), format);
							lineY = (int)Math.Round((double)(B.Y + pad * 2 + titleSize.Height));
							g.DrawLine(separator, B.X + pad, lineY, B.Right - pad, lineY);
							g.DrawLine(Pens.White, B.X + pad, lineY + 1, B.Right - pad, lineY + 1);
							lineY += pad + 1;
							g.DrawImage(c.Image, B.X + pad, lineY, c.Image.Width, c.Image.Height);
							break;
						case StepKind.TitleText:
						{
							titleSize = g.MeasureString(title, c.TitleFont);
							g.DrawString(title, c.TitleFont, titleBrush, new System.Drawing.Rectangle(B.X + pad + icon.Width, B.Y + pad + 1, B.Width - pager.Width - pad * 2 - icon.Width - pinButton.Width + 2, (int)Math.Round((double)(titleSize.Height + 3f))), format);
							lineY = (int)Math.Round((double)(B.Y + pad * 2 + titleSize.Height));
							g.DrawLine(separator, B.X + pad, lineY, B.Right - pad, lineY);
							g.DrawLine(Pens.White, B.X + pad, lineY + 1, B.Right - pad, lineY + 1);
							lineY += pad + 1;
							System.Drawing.Rectangle textBounds = new System.Drawing.Rectangle(B.X + pad, lineY, B.Width - pad * 2 + 1, B.Height - lineY - pad + 4);
							if (c.IsMarkup)
							{
								HtmlGraphics.RenderHtml(c.lastMarkupSource, textBounds, g, true);
							}
							else
							{
								g.DrawString(body, c.BodyFont, bodyBrush, textBounds);
							}
							break;
						}
						case StepKind.TitleOnly:
							// A title without a body takes the full height and reserves only the
							// pager's width.
							g.DrawString(title, c.TitleFont, titleBrush, new System.Drawing.Rectangle(B.X + pad, B.Y + pad + 1, B.Width - pager.Width - pad * 2 + 2, B.Height - pad * 2));
							break;
						case StepKind.ImageText:
						{
							g.DrawImage(c.Image, B.X + pad, B.Y + pad, c.Image.Width, c.Image.Height);
							System.Drawing.Rectangle textBounds = new System.Drawing.Rectangle(B.X + pad * 2 + c.Image.Width, B.Y + pad, B.Width - (c.Image.Width + pad * 3) + 1, B.Height - pad + 4);
							if (c.IsMarkup)
							{
								HtmlGraphics.RenderHtml(c.lastMarkupSource, textBounds, g, true);
							}
							else
							{
								g.DrawString(body, c.BodyFont, bodyBrush, textBounds);
							}
							break;
						}
						case StepKind.ImageOnly:
							g.DrawImage(c.Image, B.X + pad, B.Y + pad, c.Image.Width, c.Image.Height);
							break;
						case StepKind.TextOnly:
						{
							System.Drawing.Rectangle textBounds = new System.Drawing.Rectangle(B.X + pad, B.Y + pad, B.Width - pad * 2 + 1, B.Height - pad * 2 + 4);
							if (c.IsMarkup)
							{
								HtmlGraphics.RenderHtml(c.lastMarkupSource, textBounds, g, true);
							}
							else
							{
								g.DrawString(body, c.BodyFont, bodyBrush, textBounds);
							}
							break;
						}
						}
					}
				}
			}
			format.Dispose();
		}

		/// <summary>
		/// Redraws the title icon, pin and pager icons and the hover highlight onto a fresh copy of
		/// baseBitmap, then swaps the copy into frameBitmap and pushes it when apply is true. Forms
		/// without buttons are left as they are.
		/// </summary>
		private void DrawButtons(bool apply = true)
		{
			if (!this.HasButtons)
			{
				return;
			}
			Bitmap bitmap = new Bitmap(this.baseBitmap);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				System.Drawing.Rectangle highlight = default(System.Drawing.Rectangle);
				System.Drawing.Rectangle pinBounds = default(System.Drawing.Rectangle);
				System.Drawing.Rectangle nextBounds = default(System.Drawing.Rectangle);
				System.Drawing.Rectangle previousBounds = default(System.Drawing.Rectangle);
				bool showPin = this.ShowPinButton;
				if (showPin)
				{
					System.Drawing.Rectangle iconBounds = this.IconBounds;
					Image titleIcon;
					// Dark schemes use cached inverted icons, while a hovered button keeps the
					// original icon.
					if (!this.owner.Style.IsDark)
					{
						titleIcon = ImageResources.Bitmap18;
					}
					else
					{
						titleIcon = TooltipForm.invertedTitleIcon;
						if (titleIcon == null)
						{
							titleIcon = ImageEffects.InvertImage(ImageResources.Bitmap18, default(ImageOptions), default(GraphicsSettings), (Padding2)14);
							TooltipForm.invertedTitleIcon = titleIcon;
						}
					}
					graphics.DrawImageUnscaled(titleIcon, new System.Drawing.Point(iconBounds.X + 3, iconBounds.Y + 3));
					pinBounds = this.PinButtonBounds;
				}
				if (this.ShowPager)
				{
					nextBounds = this.NextButtonBounds;
					previousBounds = this.PreviousButtonBounds;
				}
				// The highlight is drawn only while the cursor is over the form, and only for the
				// pin button or a pager button that can still move. The next button on the last
				// line and the previous button on the first line get none.
				if (base.DesktopBounds.Contains(System.Windows.Forms.Control.MousePosition))
				{
					if (this.overPinButton || (this.overPreviousButton && this.lineIndex > 0 || this.overNextButton && this.lineIndex < this.content.Lines.Length - 1))
					{
						if (this.overPinButton)
						{
							highlight = pinBounds;
						}
						else if (this.overNextButton)
						{
							highlight = nextBounds;
						}
						else if (this.overPreviousButton)
						{
							highlight = previousBounds;
						}
						// The one pixel shift up matches the shift applied to the pin icon below.
						highlight.Y -= 1;
						using (Pen pen = new Pen(ColorPalette.StrongYellow, 1f))
						{
							graphics.DrawLine(pen, highlight.X + 2, highlight.Y + 2, highlight.Right - 2, highlight.Y + 2);
							graphics.DrawLine(pen, highlight.Right - 2, highlight.Y + 2, highlight.Right - 2, highlight.Bottom - 2);
							graphics.DrawLine(pen, highlight.X + 2, highlight.Bottom - 2, highlight.Right - 2, highlight.Bottom - 2);
							graphics.DrawLine(pen, highlight.X + 2, highlight.Y + 2, highlight.X + 2, highlight.Bottom - 2);
						}
						System.Drawing.Rectangle fillBounds = new System.Drawing.Rectangle(highlight.X + 3, highlight.Y + 3, highlight.Width - 5, highlight.Height - 5);
						ColorBlend blend = new ColorBlend();
						blend.Colors = new System.Drawing.Color[]
						{
							ColorPalette.LightGoldenrod,
							ColorPalette.SoftGold,
							ColorPalette.PaleGold
						};
						blend.Positions = new float[]
						{
							0f,
							0.4f,
							1f
						};
						using (LinearGradientBrush brush = new LinearGradientBrush(fillBounds, System.Drawing.Color.White, System.Drawing.Color.Black, LinearGradientMode.Vertical)
						{
							InterpolationColors = blend
						})
						{
							graphics.FillRectangle(brush, fillBounds);
						}
					}
				}
				if (showPin)
				{
					pinBounds.Y -= 1;
					if (this.isPinned)
					{
						Image pinnedIcon;
						if (!this.owner.Style.IsDark || this.overPinButton)
						{
							pinnedIcon = ImageResources.Bitmap08;
						}
						else
						{
							pinnedIcon = TooltipForm.invertedPinnedIcon;
							if (pinnedIcon == null)
							{
								pinnedIcon = ImageEffects.InvertImage(ImageResources.Bitmap08, default(ImageOptions), default(GraphicsSettings), (Padding2)14);
								TooltipForm.invertedPinnedIcon = pinnedIcon;
							}
						}
						graphics.DrawImageUnscaled(pinnedIcon, new System.Drawing.Point(pinBounds.X + 3, pinBounds.Y + 3));
					}
					else
					{
						Image pinIcon;
						if (!this.owner.Style.IsDark || this.overPinButton)
						{
							pinIcon = ImageResources.Bitmap19;
						}
						else
						{
							pinIcon = TooltipForm.invertedPinIcon;
							if (pinIcon == null)
							{
								pinIcon = ImageEffects.InvertImage(ImageResources.Bitmap19, default(ImageOptions), default(GraphicsSettings), (Padding2)14);
								TooltipForm.invertedPinIcon = pinIcon;
							}
						}
						graphics.DrawImageUnscaled(pinIcon, new System.Drawing.Point(pinBounds.X + 3, pinBounds.Y + 3));
					}
				}
				if (this.ShowPager)
				{
					// On the last line a different icon takes the next button's place, and that
					// icon is never swapped for hover.
					if (this.lineIndex < this.content.Lines.Length - 1)
					{
						Image nextIcon;
						if (!this.owner.Style.IsDark || this.overNextButton)
						{
							nextIcon = ImageResources.Bitmap24;
						}
						else
						{
							nextIcon = TooltipForm.invertedNextIcon;
							if (nextIcon == null)
							{
								nextIcon = ImageEffects.InvertImage(ImageResources.Bitmap24, default(ImageOptions), default(GraphicsSettings), (Padding2)14);
								TooltipForm.invertedNextIcon = nextIcon;
							}
						}
						graphics.DrawImageUnscaled(nextIcon, new System.Drawing.Point(nextBounds.X + 4, nextBounds.Y + 3));
					}
					else
					{
						Image lastIcon;
						if (!this.owner.Style.IsDark)
						{
							lastIcon = ImageResources.Bitmap23;
						}
						else
						{
							lastIcon = TooltipForm.invertedLastIcon;
							if (lastIcon == null)
							{
								lastIcon = ImageEffects.InvertImage(ImageResources.Bitmap23, default(ImageOptions), default(GraphicsSettings), (Padding2)14);
								TooltipForm.invertedLastIcon = lastIcon;
							}
						}
						graphics.DrawImageUnscaled(lastIcon, new System.Drawing.Point(nextBounds.X + 4, nextBounds.Y + 3));
					}
					if (this.lineIndex > 0)
					{
						Image previousIcon;
						if (!this.owner.Style.IsDark || this.overPreviousButton)
						{
							previousIcon = ImageResources.Bitmap26;
						}
						else
						{
							previousIcon = TooltipForm.invertedPreviousIcon;
							if (previousIcon == null)
							{
								previousIcon = ImageEffects.InvertImage(ImageResources.Bitmap26, default(ImageOptions), default(GraphicsSettings), (Padding2)14);
								TooltipForm.invertedPreviousIcon = previousIcon;
							}
						}
						graphics.DrawImageUnscaled(previousIcon, new System.Drawing.Point(previousBounds.X + 2, previousBounds.Y + 3));
					}
					else
					{
						Image firstIcon;
						if (!this.owner.Style.IsDark)
						{
							firstIcon = ImageResources.Bitmap25;
						}
						else
						{
							firstIcon = TooltipForm.invertedFirstIcon;
							if (firstIcon == null)
							{
								firstIcon = ImageEffects.InvertImage(ImageResources.Bitmap25, default(ImageOptions), default(GraphicsSettings), (Padding2)14);
								TooltipForm.invertedFirstIcon = firstIcon;
							}
						}
						graphics.DrawImageUnscaled(firstIcon, new System.Drawing.Point(previousBounds.X + 2, previousBounds.Y + 3));
					}
				}
			}
			this.frameBitmap.Dispose();
			this.frameBitmap = bitmap;
			if (apply)
			{
				this.ApplyLayeredBitmap(this.frameBitmap, 255);
			}
		}

		/// <summary>
		/// Copies the bitmap into a memory DC and calls UpdateLayeredWindow at the form's current
		/// position. The constant alpha scales the whole image, so fade steps change only that
		/// byte. Errors are swallowed, and the finally block always releases the screen DC,
		/// restores and deletes the GDI bitmap, and deletes the memory DC.
		/// </summary>
		private void ApplyLayeredBitmap(Bitmap bitmap, byte alpha = 255)
		{
			if (bitmap == null)
			{
				return;
			}
			IntPtr screenDc = NativeMethods2.GetDC(IntPtr.Zero);
			IntPtr memoryDc = Gdi32.CreateCompatibleDC(screenDc);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr oldBitmap = IntPtr.Zero;
			try
			{
				hBitmap = bitmap.GetHbitmap(System.Drawing.Color.Black);
				oldBitmap = Gdi32.SelectObject(memoryDc, hBitmap);
				Size size = new Size(bitmap.Width, bitmap.Height);
				System.Drawing.Point source = new System.Drawing.Point(0, 0);
				System.Drawing.Point topLeft = new System.Drawing.Point(base.Left, base.Top);
				BlendFunction blend = default(BlendFunction);
				blend.BlendOp = 0;
				blend.BlendFlags = 0;
				blend.SourceConstantAlpha = (byte)Math.Min((int)alpha, 255);
				blend.AlphaFormat = 1;
				NativeMethods2.UpdateLayeredWindow(base.Handle, screenDc, ref topLeft, ref size, memoryDc, ref source, 0, ref blend, UpdateLayeredWindowFlags.Alpha);
				return;
			}
			catch
			{
				return;
			}
			finally
			{
				NativeMethods2.ReleaseDC(IntPtr.Zero, screenDc);
				if (hBitmap != IntPtr.Zero)
				{
					Gdi32.SelectObject(memoryDc, oldBitmap);
					Gdi32.DeleteObject(hBitmap);
				}
				Gdi32.DeleteDC(memoryDc);
			}
		}

		/// <summary>
		/// Unhooks the shared message filter, which would otherwise keep calling this form's
		/// handler, and disposes the three timers and both bitmaps.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				TooltipForm.messageFilter.MessageReceived -= new System.EventHandler<MessageEventArgs>(this.OnMessageReceived);
				if (this.autoCloseTimer != null)
				{
					this.autoCloseTimer.Dispose();
				}
				if (this.closeDelayTimer != null)
				{
					this.closeDelayTimer.Dispose();
				}
				if (this.fadeTimer != null)
				{
					this.fadeTimer.Dispose();
				}
				if (this.frameBitmap != null)
				{
					this.frameBitmap.Dispose();
				}
				if (this.baseBitmap != null)
				{
					this.baseBitmap.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Works in three steps. It offsets from the anchor by alignment, pulls the result back
		/// into the working area, then moves the form to a free side if it still covers the anchor.
		/// A zero-size anchor is treated as a point and skips the offsets and the last step.
		/// </summary>
		public void PositionOnScreen(AnchorInfo anchor, bool keepOnScreen = true, bool apply = true, bool avoidAnchor = true)
		{
			System.Drawing.Rectangle target = anchor.Bounds;
			System.Drawing.Point location = target.Location;
			int offsetY = 0;
			int offsetX = 0;
			if (!target.Size.IsEmpty)
			{
				// Top alignments put the form 6 pixels below the anchor's bottom, and bottom
				// alignments or prepared content start 6 pixels above its top. Example: anchor
				// 100,100 sized 80×20 with TopLeft and a 200×60 form gives 100,126; with TopCenter
				// it gives 40,126.
				if (this.content.IsPrepared || anchor.Alignment == ContentAlignment.BottomLeft || anchor.Alignment == ContentAlignment.BottomCenter || anchor.Alignment == ContentAlignment.BottomRight)
				{
					offsetY = -6;
				}
				else if (anchor.Alignment == ContentAlignment.MiddleLeft || anchor.Alignment == ContentAlignment.MiddleCenter || anchor.Alignment == ContentAlignment.MiddleRight)
				{
					offsetY = (int)Math.Round(target.Height / 2d);
				}
				else
				{
					offsetY = target.Height + 6;
				}
				switch (anchor.Alignment)
				{
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					offsetX = (int)Math.Round(target.Width / 2d);
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					offsetX = target.Width;
					break;
				}
			}
			location.X += offsetX;
			location.Y += offsetY;
			switch (anchor.Alignment)
			{
			case ContentAlignment.TopCenter:
				location.X = (int)Math.Round(location.X - base.Width / 2d);
				break;
			case ContentAlignment.TopRight:
				location.X -= base.Width;
				break;
			case ContentAlignment.MiddleLeft:
				location.X += target.Width;
				location.Y = (int)Math.Round(location.Y - base.Height / 2d);
				break;
			case ContentAlignment.MiddleCenter:
				location.X = (int)Math.Round(location.X - base.Width / 2d);
				location.Y = (int)Math.Round(location.Y - base.Height / 2d);
				break;
			case ContentAlignment.MiddleRight:
				location.X -= base.Width;
				location.Y = (int)Math.Round(location.Y - base.Height / 2d);
				break;
			case ContentAlignment.BottomLeft:
				location.Y -= base.Height;
				break;
			case ContentAlignment.BottomCenter:
				location.X = (int)Math.Round(location.X - base.Width / 2d);
				location.Y -= base.Height;
				break;
			case ContentAlignment.BottomRight:
				location.X -= base.Width;
				location.Y -= base.Height;
				break;
			}
			System.Drawing.Rectangle workingArea = Screen.FromPoint(location).WorkingArea;
			if (keepOnScreen)
			{
				int width = base.Width;
				int height = base.Height;
				// For a point anchor, overflow is pushed back inside with a 3 pixel margin.
				// Example: a working area 1920 wide starting at 0, X 1800 and width 200 overflow
				// by 80, so X becomes 1717.
				if (target.Size.IsEmpty)
				{
					if (location.X - workingArea.X + width > workingArea.Width)
					{
						location.X -= location.X - workingArea.X + width - workingArea.Width + 3;
					}
					else if (location.X < workingArea.X)
					{
						location.X = workingArea.X + 3;
					}
					if (location.Y - workingArea.Y + height > workingArea.Height)
					{
						location.Y -= location.Y - workingArea.Y + height - workingArea.Height + 3;
					}
					else if (location.Y < workingArea.Y)
					{
						location.Y = workingArea.Y + 3;
					}
				}
				else
				{
					if (location.X - workingArea.X + width > workingArea.Width)
					{
						location.X -= location.X - workingArea.X + width - workingArea.Width + 3;
					}
					else if (location.X < workingArea.X)
					{
						// If moving right to the working area's edge would still reach the anchor,
						// the form jumps to the anchor's right side instead.
						if (workingArea.X + width + 3 > target.Left)
						{
							location.X = target.Right + 3;
						}
						else
						{
							location.X = workingArea.X + 3;
						}
					}
					if (location.Y - workingArea.Y + height > workingArea.Height)
					{
						// Bottom overflow flips the form above the anchor, measured relative to
						// the working area's top. Example: with the area at 0, Y 1050, height 60
						// and anchor height 20, Y becomes 964.
						location.Y = location.Y - workingArea.Y - (height + target.Height + 6);
					}
					else if (location.Y < workingArea.Y)
					{
						if (workingArea.Y + height + 6 > target.Top)
						{
							location.Y = target.Bottom + 6;
						}
						else
						{
							location.Y = workingArea.Y + 6;
						}
					}
				}
			}
			if (avoidAnchor && !target.Size.IsEmpty)
			{
				int width = base.Width;
				int height = base.Height;
				System.Drawing.Rectangle tooltipBounds = new System.Drawing.Rectangle(location, base.Size);
				// The form is moved only if it still covers the anchor. Each free area is the free
				// distance on that side multiplied by the form's other dimension.
				if (target.IntersectsWith(tooltipBounds))
				{
					bool fitsAbove = workingArea.Y + height <= target.Y;
					bool fitsBelow = target.Bottom + height <= workingArea.Bottom;
					bool fitsLeft = workingArea.X + width <= target.X;
					bool fitsRight = target.Right + width <= workingArea.Right;
					int areaAbove = (target.Y - workingArea.Y) * width;
					int areaBelow = (workingArea.Bottom - target.Bottom) * width;
					int areaLeft = (target.X - workingArea.X) * height;
					int areaRight = (workingArea.Right - target.Right) * height;
					bool preferAbove = false;
					bool preferBelow = false;
					bool preferRight = false;
					bool preferLeft = false;
					bool alignLeft = false;
					bool alignCenter = false;
					bool alignTop = false;
					bool alignMiddle = false;
					switch (anchor.Alignment)
					{
					case ContentAlignment.TopLeft:
					case ContentAlignment.TopCenter:
					case ContentAlignment.TopRight:
						preferAbove = true;
						alignTop = true;
						break;
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.MiddleRight:
						alignMiddle = true;
						break;
					case ContentAlignment.BottomLeft:
					case ContentAlignment.BottomCenter:
					case ContentAlignment.BottomRight:
						preferBelow = true;
						break;
					}
					switch (anchor.Alignment)
					{
					case ContentAlignment.TopLeft:
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.BottomLeft:
						preferLeft = true;
						alignLeft = true;
						break;
					case ContentAlignment.TopCenter:
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.BottomCenter:
						alignCenter = true;
						break;
					case ContentAlignment.TopRight:
					case ContentAlignment.MiddleRight:
					case ContentAlignment.BottomRight:
						preferRight = true;
						break;
					}
					// The side preferred by the alignment wins if the form fits there. Otherwise
					// any side that fits is taken, in the order above, below, left, right. If none
					// fits, the side with the largest free area is used, with ties going to the
					// right.
					bool placeAbove = fitsAbove & preferAbove;
					bool placeBelow = fitsBelow & preferBelow;
					bool placeLeft = fitsLeft & preferLeft;
					bool placeRight = fitsRight & preferRight;
					if (!(placeAbove | placeBelow | placeLeft | placeRight))
					{
						placeAbove = fitsAbove;
						placeBelow = fitsBelow;
						placeLeft = fitsLeft;
						placeRight = fitsRight;
						if (!(placeAbove | placeBelow | placeLeft | placeRight))
						{
							if (areaAbove > areaBelow)
							{
								if (areaAbove > areaLeft)
								{
									if (areaAbove > areaRight)
									{
										placeAbove = true;
									}
									else
									{
										placeRight = true;
									}
								}
								else if (areaLeft > areaRight)
								{
									placeLeft = true;
								}
								else
								{
									placeRight = true;
								}
							}
							else if (areaBelow > areaLeft)
							{
								if (areaBelow > areaRight)
								{
									placeBelow = true;
								}
								else
								{
									placeRight = true;
								}
							}
							else if (areaLeft > areaRight)
							{
								placeLeft = true;
							}
							else
							{
								placeRight = true;
							}
						}
					}
					int gap = 10;
					int newY = 0;
					int newX = 0;
					// The cross-axis position follows the alignment. A left or top alignment lines
					// up with the anchor's near edge, but when the anchor is smaller than the form
					// it lines up with the far edge. Right or bottom alignments do the reverse.
					if (placeAbove | placeBelow)
					{
						if (alignLeft)
						{
							if (target.Width < width)
							{
								newX = target.Right - width;
							}
							else
							{
								newX = target.X;
							}
						}
						else if (alignCenter)
						{
							newX = target.X + target.Width / 2 - width / 2;
						}
						else if (target.Width < width)
						{
							newX = target.X;
						}
						else
						{
							newX = target.Right - width;
						}
					}
					if (placeLeft | placeRight)
					{
						if (alignTop)
						{
							if (target.Height < height)
							{
								newY = target.Bottom - height;
							}
							else
							{
								newY = target.Y;
							}
						}
						else if (alignMiddle)
						{
							newY = target.Y + target.Height / 2 - height / 2;
						}
						else if (target.Height < height)
						{
							newY = target.Y;
						}
						else
						{
							newY = target.Bottom - height;
						}
					}
					// The chosen side then sets the main-axis position with a 10 pixel gap from
					// the anchor.
					if (placeAbove)
					{
						newY = target.Y - height - gap;
					}
					else if (placeBelow)
					{
						newY = target.Bottom + gap;
					}
					else if (placeLeft)
					{
						newX = target.X - width - gap;
					}
					else
					{
						newX = target.Right + gap;
					}
					location = new System.Drawing.Point(newX, newY);
				}
			}
			if (apply)
			{
				base.Location = location;
			}
		}

		/// <summary>
		/// A left press in the drag strip starts a drag, and one on the pin button pins the form
		/// or, if already pinned, closes it. For paging, a left press on the next button or
		/// anywhere below the header strip, or the second extra button, moves forward. A left press
		/// on the previous button, a right press below the strip, or the first extra button moves
		/// back.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs c)
		{
			base.OnMouseDown(c);
			if (c.Button == MouseButtons.Left)
			{
				if (!this.HasButtons)
				{
					return;
				}
				if (this.ShowPinButton)
				{
					if (this.DragBounds.Contains(c.Location))
					{
						this.dragOrigin = c.Location;
						this.isDragging = true;
						this.Cursor = Cursors.SizeAll;
						TooltipManager.sharedInstance.Hide(true, false);
					}
					else if (this.PinButtonBounds.Contains(c.Location))
					{
						if (this.isPinned)
						{
							TooltipManager.sharedInstance.Hide(true, false);
							this.Close(true, false, false);
						}
						else
						{
							this.Pin();
							this.hoverZone = -1;
							this.lastMouseX = -1;
						}
					}
				}
			}
			if (this.ShowPager)
			{
				if (this.lineIndex < this.content.Lines.Length - 1)
				{
					if (c.Button == MouseButtons.Left && (this.NextButtonBounds.Contains(c.Location) || c.Location.Y > this.DragBounds.Bottom) || c.Button == MouseButtons.XButton2)
					{
						this.lineIndex++;
						this.Rebuild(false, null);
						this.hoverZone = -1;
						this.lastMouseX = -1;
						// Returning after moving forward keeps a single press from also moving
						// back.
						return;
					}
				}
				if (this.lineIndex > 0)
				{
					if (c.Button == MouseButtons.Left && this.PreviousButtonBounds.Contains(c.Location) || (c.Button == MouseButtons.Right && c.Location.Y > this.DragBounds.Bottom || c.Button == MouseButtons.XButton1))
					{
						this.lineIndex--;
						this.Rebuild(false, null);
						// Resetting the hover state makes the next mouse move recompute the
						// highlight and the hint for the new line.
						this.hoverZone = -1;
						this.lastMouseX = -1;
					}
				}
			}
		}

		/// <summary>
		/// Wheel down moves to the next line and wheel up to the previous one, only while the
		/// cursor is inside the form and within the line range.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (this.ShowPager)
			{
				if (this.DisplayRectangle.Contains(e.Location))
				{
					if (e.Delta < 0 && this.lineIndex < this.content.Lines.Length - 1)
					{
						this.wheelScrolled = true;
						this.lineIndex++;
						this.Rebuild(false, null);
						this.hoverZone = -1;
						this.lastMouseX = -1;
						return;
					}
					if (e.Delta > 0 && this.lineIndex > 0)
					{
						this.wheelScrolled = true;
						this.lineIndex--;
						this.Rebuild(false, null);
						this.hoverZone = -1;
						this.lastMouseX = -1;
					}
				}
			}
		}

		/// <summary>
		/// Message 522 is resent to this window and marked handled when the cursor is over the
		/// form, so OnMouseWheel runs for it.
		/// </summary>
		private void OnMessageReceived(object c, MessageEventArgs e)
		{
			if (e.Message.Msg == 522)
			{
				if (base.DesktopBounds.Contains(System.Windows.Forms.Control.MousePosition))
				{
					NativeMethods2.SendNotifyMessage(base.Handle, 522, e.Message.WParam, e.Message.LParam);
					e.Handled = true;
					return;
				}
			}
			if (TooltipManager.useHotKeyPreview)
			{
				// HotKey values map to key codes: F1 to F12 become 112 plus the value, so F3 is
				// 114, and the modifiers become 16 plus the value minus 12, so Control is 17.
				int keyCode = 112;
				if ((int)TooltipManager.hotKey < 12)
				{
					keyCode = 112 + (int)TooltipManager.hotKey;
				}
				else
				{
					keyCode = 16 + ((int)TooltipManager.hotKey - 12);
				}
				if (e.Message.Msg == 256 && (int)e.Message.WParam == keyCode)
				{
					// hotKeyShown makes only the first key-down show the form, so repeated
					// key-downs while the key is held are ignored.
					if (!this.hotKeyShown)
					{
						this.hotKeyShown = true;
						this.BeginShow(true);
						return;
					}
				}
				// Releasing the key hides an unpinned form unless the cursor is over it.
				if (e.Message.Msg == 257 && (int)e.Message.WParam == keyCode && this.hotKeyShown && !this.isPinned)
				{
					if (!base.DesktopBounds.Contains(System.Windows.Forms.Control.MousePosition))
					{
						this.hotKeyShown = false;
						base.Hide();
					}
				}
			}
		}

		/// <summary>
		/// Moves the form while dragging. Otherwise it works out which zone the cursor is in and
		/// shows the matching hint 30 pixels above that zone through the shared manager, redrawing
		/// the buttons only when the zone changes.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs c)
		{
			base.OnMouseMove(c);
			if (!this.HasButtons)
			{
				return;
			}
			if (this.isDragging)
			{
				// The form moves by the cursor's offset from the drag origin; OnLocationChanged
				// then pins it.
				base.Location = new System.Drawing.Point(base.Left + c.X - this.dragOrigin.X, base.Top + c.Y - this.dragOrigin.Y);
				return;
			}
			if (this.lastMouseX != c.X || this.lastMouseY != c.Y)
			{
				this.lastMouseX = c.X;
				this.lastMouseY = c.Y;
				bool checkPager = true;
				if (this.ShowPinButton)
				{
					System.Drawing.Rectangle dragBounds = this.DragBounds;
					if (dragBounds.Contains(c.Location))
					{
						this.Cursor = Cursors.SizeAll;
						this.overPinButton = false;
						this.overPreviousButton = false;
						this.overNextButton = false;
						if (this.hoverZone != 0)
						{
							TooltipManager.sharedInstance.ShowText("", this.isPinned ? Decoder2.Decode("") : Decoder2.Decode(""), null, base.PointToScreen(new System.Drawing.Point(dragBounds.Location.X, dragBounds.Location.Y - 30)), true);
							this.hoverZone = 0;
							this.DrawButtons(true);
						}
						return;
					}
					this.Cursor = Cursors.Default;
					System.Drawing.Rectangle pinBounds = this.PinButtonBounds;
					if (pinBounds.Contains(c.Location))
					{
						System.Drawing.Point hintLocation = base.PointToScreen(new System.Drawing.Point(pinBounds.Location.X, pinBounds.Location.Y - 30));
						this.overPinButton = true;
						this.overPreviousButton = false;
						this.overNextButton = false;
						if (this.isPinned)
						{
							if (this.hoverZone != 1)
							{
								TooltipManager.sharedInstance.ShowText("", Decoder2.Decode(""), null, hintLocation, true);
								this.hoverZone = 1;
								this.DrawButtons(true);
							}
						}
						else if (this.hoverZone != 2)
						{
							TooltipManager.sharedInstance.ShowText("", Decoder2.Decode(""), null, hintLocation, true);
							this.hoverZone = 2;
							this.DrawButtons(true);
						}
						return;
					}
				}
				if (checkPager && this.ShowPager)
				{
					System.Drawing.Rectangle nextBounds = this.NextButtonBounds;
					System.Drawing.Rectangle previousBounds = this.PreviousButtonBounds;
					if (nextBounds.Contains(c.Location))
					{
						this.overPinButton = false;
						this.overPreviousButton = false;
						this.overNextButton = true;
						if (this.hoverZone != 3)
						{
							System.Drawing.Point hintLocation = base.PointToScreen(new System.Drawing.Point(nextBounds.Location.X, nextBounds.Location.Y - 30));
							if (this.lineIndex < this.content.Lines.Length - 1)
							{
								TooltipManager.sharedInstance.ShowText("", Decoder2.Decode(""), null, hintLocation, true);
							}
							else
							{
								TooltipManager.sharedInstance.Hide(true, false);
							}
							this.hoverZone = 3;
							this.DrawButtons(true);
						}
						return;
					}
					if (previousBounds.Contains(c.Location))
					{
						this.overPinButton = false;
						this.overPreviousButton = true;
						this.overNextButton = false;
						if (this.hoverZone != 4)
						{
							System.Drawing.Point hintLocation = base.PointToScreen(new System.Drawing.Point(previousBounds.Location.X, previousBounds.Location.Y - 30));
							if (this.lineIndex > 0)
							{
								TooltipManager.sharedInstance.ShowText("", Decoder2.Decode(""), null, hintLocation, true);
							}
							else
							{
								TooltipManager.sharedInstance.Hide(true, false);
							}
							this.hoverZone = 4;
							this.DrawButtons(true);
						}
						return;
					}
				}
				// Outside every button the hover flags are cleared and the hint is hidden; the
				// buttons are redrawn only if a zone was active before.
				this.overPinButton = false;
				this.overPreviousButton = false;
				this.overNextButton = false;
				TooltipManager.sharedInstance.Hide(true, false);
				if (this.hoverZone != -1)
				{
					this.hoverZone = -1;
					this.DrawButtons(true);
				}
			}
		}

		/// <summary>
		/// A form that has been dragged is pinned, so it stays where it was put.
		/// </summary>
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			if (this.isDragging)
			{
				this.Pin();
			}
		}

		/// <summary>
		/// Leaving an unpinned form closes it with force set, but still with a fade-out; a pinned
		/// form only redraws to drop its highlight. Moves made by Rebuild are ignored.
		/// </summary>
		protected override void OnMouseLeave(EventArgs y)
		{
			base.OnMouseLeave(y);
			if (this.isPositioning)
			{
				return;
			}
			if (!this.isPinned)
			{
				this.Close(true, false, false);
				return;
			}
			this.DrawButtons(true);
		}

		/// <summary>
		/// Does nothing if the form is already pinned. Otherwise it adds the form to
		/// pinnedTooltips, so Hide and Show leave it open, redraws the pin icon and clears the
		/// hint.
		/// </summary>
		public void Pin()
		{
			if (this.isPinned)
			{
				return;
			}
			this.isPinned = true;
			TooltipManager.pinnedTooltips.Add(this);
			this.DrawButtons(true);
			TooltipManager.sharedInstance.Hide(true, false);
		}

		/// <summary>
		/// The buttons are laid out from the right edge. With width 300, padding 4 and item padding
		/// 4, the pin sits at X 268, next at 247 and previous at 226, all at Y 9. Without a pin
		/// button, the pin rectangle has zero size at the same point.
		/// </summary>
		private System.Drawing.Rectangle PinButtonBounds
		{
			get
			{
				if (!this.ShowPinButton)
				{
					return new System.Drawing.Rectangle(new System.Drawing.Point(base.Width - base.Padding.Horizontal - this.owner.ItemPadding * 2 - 16, base.Padding.Top + this.owner.ItemPadding + 1), new Size(0, 0));
				}
				return new System.Drawing.Rectangle(new System.Drawing.Point(base.Width - base.Padding.Horizontal - this.owner.ItemPadding * 2 - 16, base.Padding.Top + this.owner.ItemPadding + 1), new Size(21, 21));
			}
		}

		private System.Drawing.Rectangle NextButtonBounds
		{
			get
			{
				if (!this.ShowPinButton)
				{
					return new System.Drawing.Rectangle(new System.Drawing.Point(base.Width - base.Padding.Horizontal - this.owner.ItemPadding - 15 - 2 - this.owner.ItemPadding, base.Padding.Top + this.owner.ItemPadding + 1), new Size(21, 21));
				}
				return new System.Drawing.Rectangle(new System.Drawing.Point(base.Width - base.Padding.Horizontal - this.owner.ItemPadding * 2 - 16 - 15 - 2 - this.owner.ItemPadding, base.Padding.Top + this.owner.ItemPadding + 1), new Size(21, 21));
			}
		}

		private System.Drawing.Rectangle PreviousButtonBounds
		{
			get
			{
				if (!this.ShowPinButton)
				{
					return new System.Drawing.Rectangle(new System.Drawing.Point(base.Width - base.Padding.Horizontal - this.owner.ItemPadding - 30 - 4 - this.owner.ItemPadding * 2, base.Padding.Top + this.owner.ItemPadding + 1), new Size(21, 21));
				}
				return new System.Drawing.Rectangle(new System.Drawing.Point(base.Width - base.Padding.Horizontal - this.owner.ItemPadding * 2 - 16 - 30 - 4 - this.owner.ItemPadding * 2, base.Padding.Top + this.owner.ItemPadding + 1), new Size(21, 21));
			}
		}

		/// <summary>
		/// The pager rectangle starts where the previous button sits when a pin button is present
		/// and spans 34 plus twice the item padding. Content without lines gets a zero size.
		/// </summary>
		private System.Drawing.Rectangle PagerBounds
		{
			get
			{
				if (this.content.Lines.Length != 0)
				{
					return new System.Drawing.Rectangle(new System.Drawing.Point(base.Width - base.Padding.Horizontal - this.owner.ItemPadding * 2 - 16 - 30 - 4 - this.owner.ItemPadding * 2, base.Padding.Top + this.owner.ItemPadding + 1), new Size(34 + this.owner.ItemPadding * 2, 21));
				}
				return new System.Drawing.Rectangle(new System.Drawing.Point(base.Width - base.Padding.Horizontal - this.owner.ItemPadding * 2 - 16, base.Padding.Top + this.owner.ItemPadding + 1), new Size(0, 0));
			}
		}

		/// <summary>
		/// The drag strip runs from the left padding to the pager's left edge and covers the title
		/// icon: with the pager at 226 it is 214 pixels wide and 21 high.
		/// </summary>
		private System.Drawing.Rectangle DragBounds
		{
			get
			{
				return new System.Drawing.Rectangle(new System.Drawing.Point(base.Padding.Horizontal + this.owner.ItemPadding, base.Padding.Top + this.owner.ItemPadding + 1), new Size(this.PagerBounds.Left - base.Padding.Horizontal - this.owner.ItemPadding, 21));
			}
		}

		private System.Drawing.Rectangle IconBounds
		{
			get
			{
				if (!this.ShowPinButton)
				{
					return new System.Drawing.Rectangle(new System.Drawing.Point(base.Padding.Horizontal + this.owner.ItemPadding, base.Padding.Top + this.owner.ItemPadding + 1), new Size(0, 0));
				}
				return new System.Drawing.Rectangle(new System.Drawing.Point(base.Padding.Horizontal + this.owner.ItemPadding, base.Padding.Top + this.owner.ItemPadding + 1), new Size(21, 21));
			}
		}

		private bool ShowPinButton
		{
			get
			{
				// Requires allowPin, interactive content and a Symbol other than No. The Symbol
				// must then be Yes, or the long text option must be on with text over 2000
				// characters.
				return this.allowPin && this.content.Symbol != Choice.No && this.content.IsInteractive && (this.content.Symbol == Choice.Yes || TooltipManager.useLongTextPanel && this.content.Text.Length > 2000);
			}
		}

		private bool ShowPager
		{
			get
			{
				return this.content.Lines.Length != 0 && this.content.IsInteractive;
			}
		}

		private bool HasButtons
		{
			get
			{
				return this.ShowPager || this.ShowPinButton;
			}
		}

		/// <summary>
		/// Fading in adds 10% per tick, and on reaching 100 it stops and redraws the buttons for
		/// the current hover state. Fading out subtracts 10% and at 0 unhooks itself and closes the
		/// form. At 50% the alpha is 127.5, which Math.Round's default to-even rounding turns into
		/// 128.
		/// </summary>
		private void OnFadeTimerTick(object sender, EventArgs e)
		{
			if (!this.isFadingOut)
			{
				if (this.opacityPercent == 100)
				{
					this.fadeTimer.Stop();
					this.DrawButtons(true);
					return;
				}
				try
				{
					this.opacityPercent += 10;
					this.ApplyLayeredBitmap(this.frameBitmap, (byte)Math.Round(this.opacityPercent / 100d * 255d));
				}
				catch (System.Exception)
				{
					this.fadeTimer.Stop();
				}
			}
			else
			{
				if (this.opacityPercent == 0)
				{
					this.fadeTimer.Stop();
					this.fadeTimer.Tick -= new System.EventHandler(this.OnFadeTimerTick);
					this.CloseNow();
					return;
				}
				try
				{
					this.opacityPercent -= 10;
					this.ApplyLayeredBitmap(this.frameBitmap, (byte)Math.Round(this.opacityPercent / 100d * 255d));
				}
				catch (System.Exception)
				{
					this.fadeTimer.Stop();
				}
			}
		}

		/// <summary>
		/// One-shot handler: it disarms and unhooks itself before closing again. That second Close
		/// finds closePending set and either cancels, if the cursor is over the form, or closes.
		/// </summary>
		private void OnCloseDelayTick(object sender, EventArgs e)
		{
			try
			{
				this.closeDelayTimer.Enabled = false;
				this.closeDelayTimer.Tick -= new System.EventHandler(this.OnCloseDelayTick);
			}
			catch
			{
			}
			this.Close(false, false, false);
		}

		/// <summary>
		/// Runs on the UI thread, calling itself through Invoke when needed. A non-forced close of
		/// a visible form with buttons first arms the grace timer. Pinned forms close only when
		/// forced. Unless immediate is set or fading is off, the form fades out and is closed when
		/// the fade ends.
		/// </summary>
		public void Close(bool force = false, bool immediate = false, bool keepHint = false)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new TooltipManager.TooltipForm.HideTooltipDelegate(this.Close), new object[]
				{
					force,
					immediate,
					keepHint
				});
				return;
			}
			if (base.IsDisposed)
			{
				return;
			}
			this.autoCloseTimer.Stop();
			if (!force && this.HasButtons && base.Visible)
			{
				if (!this.closePending)
				{
					this.closeDelayTimer.Tick += new System.EventHandler(this.OnCloseDelayTick);
					this.closePending = true;
					this.closeDelayTimer.Enabled = true;
					return;
				}
				if (base.DesktopBounds.Contains(System.Windows.Forms.Control.MousePosition))
				{
					this.closePending = false;
					return;
				}
			}
			if (!this.isPinned | force)
			{
				if (!keepHint)
				{
					// Unless keepHint is set, the shared manager's hint is closed immediately
					// along with this form.
					TooltipManager.sharedInstance.Hide(true, true);
				}
				if (!immediate && this.fadeInterval > 0)
				{
					// Right after wheel paging, a fade is skipped once while the cursor is still
					// over the form.
					if (this.HasButtons && this.wheelScrolled)
					{
						if (base.DesktopBounds.Contains(System.Windows.Forms.Control.MousePosition))
						{
							this.wheelScrolled = false;
							return;
						}
					}
					this.isFadingOut = true;
					try
					{
						this.fadeTimer.Tick += new System.EventHandler(this.OnFadeTimerTick);
					}
					catch
					{
					}
					this.fadeTimer.Start();
					return;
				}
				this.CloseNow();
			}
		}

		/// <summary>
		/// Final teardown on the UI thread. It removes the form from the pinned list and from the
		/// manager's current slot, and removes it from whichever owner form it joined before
		/// closing the window.
		/// </summary>
		public void CloseNow()
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new MethodInvoker(this.CloseNow));
				return;
			}
			if (!this.hotKeyMode && this.autoCloseTimer != null)
			{
				this.autoCloseTimer.Tick -= new System.EventHandler(this.OnAutoCloseTick);
			}
			TooltipManager manager = this.owner;
			TooltipManager.pinnedTooltips.Remove(this);
			if (this == manager.currentTooltip)
			{
				((Form)manager.currentTooltip).Close();
				manager.currentTooltip = null;
			}
			if (this.owner.ownerControl != null)
			{
				Form form = this.owner.ownerControl.FindForm();
				if (form != null)
				{
					form.RemoveOwnedForm(this);
				}
			}
			else if (TooltipManager.ownerForm != null)
			{
				TooltipManager.ownerForm.RemoveOwnedForm(this);
			}
			else if (this.hostForm != null)
			{
				this.hostForm.RemoveOwnedForm(this);
			}
			base.Close();
		}

		/// <summary>
		/// Closes the form when the time limit is reached, or, with showOnMouseMove, when the
		/// cursor has moved away and is not over the form. The limit is the content's Spacing if
		/// positive, else AutoCloseDelay. Without content bounds, "moved away" means more than 30
		/// pixels on either axis since the last Show: from 500,400 to 520,435 the Y change of 35
		/// closes it. With content bounds, it means leaving those bounds.
		/// </summary>
		private void OnAutoCloseTick(object sender, EventArgs e)
		{
			this.elapsedMs += 150;
			System.Drawing.Point cursor = System.Windows.Forms.Cursor.Position;
			if (this.elapsedMs >= ((this.content.Spacing > 0) ? this.content.Spacing : this.owner.AutoCloseDelay) || (TooltipManager.showOnMouseMove && (this.content.Bounds.Width == 0 && (Math.Abs(this.owner.lastCursorPosition.X - cursor.X) > 30 || Math.Abs(this.owner.lastCursorPosition.Y - cursor.Y) > 30) || this.content.Bounds.Width > 0 && !this.content.Bounds.Contains(cursor)) && !base.DesktopBounds.Contains(cursor)))
			{
				this.Close(false, false, false);
			}
		}

		/// <summary>
		/// Matches Close's parameters so Close can call itself through Invoke from another thread.
		/// </summary>
		internal delegate void HideTooltipDelegate(bool force, bool immediate, bool keepHint);
	}

	public delegate void TooltipShowingHandler(object sender, TooltipEventArgs e);

	/// <summary>
	/// The first twelve values are consecutive function keys and the last three are modifier keys;
	/// OnMessageReceived adds each group's value to a different base key code.
	/// </summary>
	public enum HotKey
	{
		F1 = 0,
		F2 = 1,
		F3 = 2,
		F4 = 3,
		F5 = 4,
		F6 = 5,
		F7 = 6,
		F8 = 7,
		F9 = 8,
		F10 = 9,
		F11 = 10,
		F12 = 11,
		Shift = 12,
		Control = 13,
		Alt = 14
	}
}
