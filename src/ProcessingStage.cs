/// <summary>How a ticket code is written out.</summary>
public enum ProcessingStage
{
    Display,
    Long,
    Raw,
    RawGrouped,
    Grouped,
    WideGrouped,
}
