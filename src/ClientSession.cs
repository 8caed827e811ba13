/*
 * Holds the state of one client session: fixed client details captured at construction, the
 * current subscription with its connection state and description, and a run phase. Changes to
 * Reason and Phase feed the Inactive and Failed bits of Status, whose setter logs every change of
 * flags. ConnectionInfo and Snapshot combine the fixed details with live connection values, and
 * Instance gives the most recently constructed session.
 */
using System;

public class ClientSession : ContextBase
{
    /// <summary>
    /// Every constructor call overwrites this, so it refers to the latest session.
    /// </summary>
    private static ClientSession instance;

    private readonly ClientConfiguration configuration;
    private readonly ClientInfo clientInfo;
    private readonly RegionContext region;
    private Flags status;
    private SessionTimer limits;
    private Subscription connection;
    private ConnectionState reason;
    private string description;
    private Result3 phase;

    public static ClientSession Instance
    {
        get { return instance; }
    }

    public ClientSession(ClientConfiguration configuration, RegionContext region, AppHost2 host = null, SessionTimer timer = null)
        : base(null, host)
    {
        // Starts as Subscription.Empty, so Connection stays non-null unless Initialize is given
        // null.
        connection = Subscription.Empty;
        instance = this;
        this.configuration = configuration;
        this.region = region;
        Limits = timer ?? new SessionTimer(0);
        // The protocol kind is stored as None here; ConnectionInfo substitutes the live
        // ProtocolKind.
        clientInfo = new ClientInfo(Engine.ActiveLocale, Config.AssemblyVersion, Stage4.None, Engine.Environment.Scope,
                                    Engine.Environment.Options, null, null, null, null, Engine.Environment.InstanceNumber);
    }

    public Flags Status
    {
        get { return status; }
        private set
        {
            Flags removed, added;
            // Logs only when GetChanges reports a positive count; the new value is stored either
            // way.
            if ((int)EnumHelpers.GetChanges(status, value, out removed, out added) > 0)
            {
                string category = Decoder2.Decode("");
                string source = Decoder2.Decode("");
                string action = Decoder2.Decode("");
                string prefix = Decoder2.Decode("");
                string change;
                // Builds the logged change text. Added flags alone give +[A]. Removals give -[R],
                // preceded by +[A] when flags were also added, e.g. +[A] -[R].
                if ((int)removed <= 0)
                    change = $"+[{added}]";
                else
                    change = $"{((int)added > 0 ? $"+[{added}] " : "")}-[{removed}]";

                // The log scope is opened and disposed at once, so it records the change without
                // wrapping further work.
                RefCursor scope = AppLogger.EnterLogScope(category, source, action, string.Concat(prefix, change), true, null, null);
                try
                {
                }
                finally
                {
                    scope.Dispose();
                }
            }
            status = value;
        }
    }

    public void AddStatus(Flags flags)
    {
        // Goes through the Status setter, so the added bits are logged.
        Status |= flags;
    }

    public ClientInfo ConnectionInfo
    {
        get
        {
            // Traits gain the Faulted bit when Reason is Faulted and the Inactive bit when
            // IsActive is false.
            return new ClientInfo(clientInfo.Category, clientInfo.Version, ProtocolKind, clientInfo.Channel, clientInfo.Capabilities,
                                  ServerName, Engine.Banner,
                                  clientInfo.Traits | (IsFaulted ? Level2.Faulted : 0) | (IsActive ? 0 : Level2.Inactive),
                                  Description, clientInfo.ReservedFlags);
        }
    }

    public RegionContext GetContext()
    {
        // Returns the shared region object; Environment returns a clone that callers can change
        // without affecting this session.
        return region;
    }

    public RegionContext Environment
    {
        get { return region.Clone(); }
    }

    public ClientSession2 Snapshot
    {
        get { return new ClientSession2(ConnectionInfo, Environment, null, default(Revision2)); }
    }

    /// <summary>
    /// Measured from the creation time of the base directory, not from when this object was built.
    /// </summary>
    public UnixTimestamp StartTime => UnixTimestamp.FromDateTime(Config.BaseDirectory.CreationTimeUtc);

    public TimeSpan ElapsedTime
    {
        get { return UnixTimestamp.DifferenceToTimeSpan(UnixTimestamp.UtcNow, StartTime); }
    }

    public bool IsEnabled
    {
        get { return Config.IsProduction; }
    }

    public SessionTimer Limits
    {
        get { return limits; }
        internal set { limits = value; }
    }

    public string Name
    {
        get { return Engine.Banner; }
    }

    public Uint128Value Profile
    {
        get { return region.Owner; }
    }

    public ComponentAddress Identity
    {
        get { return new ComponentAddress(Protocol, ProtocolKind); }
    }

    public ResultCode3 Protocol
    {
        get { return clientInfo.Category; }
    }

    public Stage4 ProtocolKind
    {
        get { return Connection?.Plan ?? Stage4.None; }
    }

    public Spacer OperatingSystem
    {
        get { return clientInfo.Channel; }
    }

    public MajorMinor Language
    {
        get { return clientInfo.Dimensions; }
    }

    public Version ProtocolVersion
    {
        get { return clientInfo.Version; }
    }

    public ushort MajorVersion
    {
        get { return clientInfo.BuildNumber; }
    }

    public ushort MinorVersion
    {
        get { return clientInfo.RevisionNumber; }
    }

    public string ProtocolName
    {
        get { return Engine.Catalog.ResultsByKey[ProtocolKind].Name; }
    }

    public BuildInfo Catalog
    {
        get { return Engine.Catalog; }
    }

    public Stage4? PendingProtocol
    {
        get
        {
            Stage4 maxKey;
            // Returns the key written to maxKey when the value AssignOut returns differs from
            // ProtocolKind; otherwise returns null.
            if (CoreHelpers.AssignOut(Catalog.MaxKey, out maxKey) != ProtocolKind)
                return maxKey;
            return null;
        }
    }

    public bool HasUpdate
    {
        get
        {
            // With no protocol kind this is false; a missing LastResult falls back to ProtocolKind
            // and so also gives false.
            if (ProtocolKind != Stage4.None)
                return ProtocolKind != (Catalog.LastResult?.Key ?? ProtocolKind);
            return false;
        }
    }

    public bool IsOutdated
    {
        // Same comparison as HasUpdate but without the None guard, so it can be true when
        // ProtocolKind is None.
        get { return ProtocolKind != (Catalog.LastResult?.Key ?? ProtocolKind); }
    }

    public bool CanUpgrade
    {
        get { return ProtocolKind != Stage4.None && !Catalog.IsDefault && Catalog.IsHidden; }
    }

    public bool IsUnset
    {
        get { return OperatingSystem == Spacer.None || ProtocolKind == Stage4.None; }
    }

    public void Initialize(Subscription subscription, ConnectionState? state = null, string text = null)
    {
        Connection = subscription;
        // Reason, and with it the Inactive flag, changes only when a state is given.
        if (state.HasValue)
            Reason = state.Value;
        Description = TicketCode.NormalizeInput(text, null);
    }

    public Subscription Connection
    {
        get { return connection; }
        private set { connection = value; }
    }

    public ConnectionState Reason
    {
        get { return reason; }
        private set
        {
            reason = value;
            // Active and Grace both count as active. For any other state, ChooseValue is asked
            // about Flags.Inactive, and the result is stored through the logging Status setter.
            bool active = value == ConnectionState.Active || value == ConnectionState.Grace;
            Status = EnumHelpers.ChooseValue(Status, !active, Flags.Inactive);
        }
    }

    public string Description
    {
        get { return description; }
        private set { description = value; }
    }

    public bool IsActive
    {
        get
        {
            // Unlike the Reason setter, this also requires a non-null Connection, so Status can
            // lack Inactive while this is false.
            return Connection != null
                   && (Reason == ConnectionState.Active || Reason == ConnectionState.Grace);
        }
    }

    public bool IsFaulted
    {
        get { return Reason == ConnectionState.Faulted; }
    }

    public string ServerName
    {
        // Falls back when there is no connection or the connection has no config.
        get { return Connection?.Config?.Format(ProcessingStage.Display) ?? Decoder2.Decode(""); }
    }

    public bool IsSecure
    {
        get { return Connection?.State == Phase3.Secure; }
    }

    public bool IsRetryable
    {
        get { return Connection?.IsCurrentlyEntitled ?? false; }
    }

    public string FullMessage
    {
        get
        {
            if (Connection == null)
                return Decoder2.Decode("");

            string message = Connection.DescribeStatus();
            // The grouped description is appended only for a faulted session with text in
            // Description.
            if (IsFaulted && StringHelpers.HasText(Description))
                message = string.Concat(message, Decoder2.Decode(""), TicketCode.GroupUpper(Description), Decoder2.Decode(""));
            return message;
        }
    }

    public bool IsDeferred
    {
        get
        {
            Subscription current = Connection;
            // Only the low byte of Terms.Scope is kept, and bit 7 (value 128) is tested: 0x80
            // gives true, 0x7F gives false, and no connection gives false.
            int terms = current == null ? 0 : (byte)current.Terms.Scope;
            return (terms & 128) != 0;
        }
    }

    public Result3 Phase
    {
        get { return phase; }
        private set
        {
            phase = value;
            // A Failed phase asks ChooseValue for the Failed bit, and any other phase passes
            // false. The result is stored through the logging Status setter.
            Status = EnumHelpers.ChooseValue(Status, value == Result3.Failed, Flags.Failed);
        }
    }

    public bool IsRunning
    {
        get { return Phase == Result3.Running; }
    }

    public ReportFlags Reporting { get; init; }

    public void SetPhase(Result3 value)
    {
        Phase = value;
    }
}
