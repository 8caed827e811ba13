/// <summary>Marks what owns or shows a dialog; no member of it is called.</summary>
public interface IDialogOwner
{
}

/// <summary>A window or dialog that is shown or hidden through <see cref="IsVisible"/>.</summary>
public interface IDialogContent
{
    bool IsVisible { get; set; }
}

/// <summary>A window that can be closed.</summary>
public interface IWindowClosing
{
    void Close();
}

/// <summary>A window that can be shown and hidden.</summary>
public interface IWindowShowHide
{
    void Show();
    void Hide();
}
