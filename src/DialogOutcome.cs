// The result of a dialog (also remembered per question in the roaming settings).
public enum DialogOutcome
{
    None,
}
