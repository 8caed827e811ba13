/// <summary>The kind of a resolve request.</summary>
public enum RequestKind
{
    Default,
}

/// <summary>The kind of a processor event.</summary>
public enum ProcessorEventKind
{
}

/// <summary>The kind of a handler event.</summary>
public enum HandlerEventKind
{
}

/// <summary>The kind of an event record.</summary>
public enum EventRecordKind
{
}
