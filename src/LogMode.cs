// Where the app's log output goes: hidden, a console of its own, or a console it attached to.
public enum LogMode
{
    Hidden,
    Console,
    Attached,
}
