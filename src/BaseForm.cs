using System;
using System.Windows.Forms;
using IRefreshState = IRefreshStatus;

public class BaseForm : Form, IDialogOwner, IDialogContent, IRefreshable, IRefreshState, IToggleable2, IClosable, IFocusable, IWindowClosing, IWindowShowHide
{
    private bool isVisible;

    /// <summary>
    /// Handles the form's refresh operation. Subclasses should override this method to
    /// implement custom refresh behavior.
    /// </summary>
    public virtual void RefreshContent()
    {
        // Default implementation does nothing
    }

    /// <summary>
    /// Explicit implementation of <see cref="IRefreshable.Refresh"/>, forwarding to <see cref="RefreshContent"/>.
    /// </summary>
    void IRefreshable.Refresh()
    {
        RefreshContent();
    }

    /// <summary>
    /// Determines whether the form can be refreshed; always true.
    /// </summary>
    bool IRefreshState.CanRefresh => true; // Indicates that refresh is always possible

    /// <summary>
    /// Indicates whether the form is refreshable; always true.
    /// </summary>
    bool IRefreshState.IsRefreshable => true;

    /// <summary>
    /// Hides the form from view. This method is marked as virtual to allow overriding by derived classes
    /// for additional behavior related to the hiding process.
    /// </summary>
    public virtual void HideForm()
    {
        // Check if invoking from another thread is required
        if (InvokeRequired)
        {
            // Use Invoke to ensure thread safety when updating the UI
            Invoke(new Action(HideForm));
        }
        else
        {
            base.Hide(); // Call the base class Hide method to perform the actual hiding logic
        }
    }

    /// <summary>
    /// Shows the form to make it visible to the user. This method is marked as virtual to allow overriding
    /// by derived classes for additional behavior related to showing the form.
    /// </summary>
    public virtual void ShowForm()
    {
        // Check if invoking from another thread is required
        if (InvokeRequired)
        {
            // Use Invoke to ensure thread safety when updating the UI
            Invoke(new Action(ShowForm));
        }
        else
        {
            RefreshContent(); // Ensure the form is up-to-date before showing it
            base.Show(); // Call the base class Show method to perform the actual showing logic
        }
    }

    /// <summary>
    /// Gets or sets the visibility of the form, showing or hiding it when set.
    /// </summary>
    /// <value>
    /// Returns true if the form is visible; otherwise, false.
    /// </value>
    bool IDialogContent.IsVisible
    {
        get => isVisible = base.Visible; // Get the current visibility state
        set
        {
            isVisible = value; // Set the internal visibility flag
            if (value)
            {
                ShowForm(); // Show the form if visibility is set to true
            }
            else
            {
                HideForm(); // Hide the form if visibility is set to false
            }
        }
    }

    /// <inheritdoc />
    bool IFocusable.IsFocused => ContainsFocus;

    /// <inheritdoc />
    /// <summary>
    /// Gets or sets whether the form is enabled. This property determines if the form
    /// can respond to user input.
    /// </summary>
    /// <value>
    /// Returns true if the form is enabled; otherwise, false.
    /// </value>
    bool IToggleable2.IsEnabled
    {
        get => base.Enabled; // Get the current enabled state from the base class
        set => base.Enabled = value; // Set the enabled state in the base class
    }

    void IWindowClosing.Close()
    {
        Close();
    }

    void IWindowShowHide.Show()
    {
        Show();
    }

    void IWindowShowHide.Hide()
    {
        Hide();
    }
}
