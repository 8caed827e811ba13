/*
 * Holds a subscription's account date and offset, state, plan, terms and entitlement stamp, built
 * from a ticket, from separate values or from a signed token. The expiry logic branches on the
 * stamp's category. Days counts whole days from the account date, Expiry holds an absolute UTC
 * tick time, and DayIndex is compared against the account offset. DescribeStatus combines state,
 * config and remaining time into display text.
 */
using System;
using System.Text;

public class Subscription
{
    /// <summary>
    /// Shared all-default instance used as a fallback. Its Config is null, so IsFullyEntitled is
    /// false for it.
    /// </summary>
    public static readonly Subscription Empty = new Subscription(default(DateOffset), default(Phase3), default(Stage4), default(ScopeInfo), default(Stamp));

    private readonly Phase3 _state;
    private readonly DateOffset _account;
    private readonly TicketCode _config;
    private readonly Stage4 _plan;
    private readonly ScopeInfo _terms;
    private readonly Stamp _entitlement;

    /// <summary>
    /// Only this constructor sets Config. The other two leave it null, and DescribeStatus and
    /// IsFullyEntitled check for that.
    /// </summary>
    public Subscription(DateOffset account, TicketCode config, Phase3 state = default)
    {
        _account = account;
        _state = state;
        _config = config;
        _plan = config.Variant;
        _terms = config.Extension;
        _entitlement = config.Schedule;
    }

    public Subscription(DateOffset account, Phase3 state = default, Stage4 plan = default, ScopeInfo terms = default, Stamp entitlement = default)
    {
        _account = account;
        _state = state;
        _plan = plan;
        _terms = terms;
        _entitlement = entitlement;
    }

    public Subscription(DateOffset account, SignedToken token, Phase3 state = default)
    {
        _account = account;
        _state = state;
        _plan = token.Kind;
        _terms = token.Header;
        _entitlement = token.Stamp;
    }

    public Phase3 State => _state;

    public DateOffset Account => _account;

    private UnixTimestamp Now => UnixTimestamp.UtcNow;

    public TicketCode Config => _config;

    public Stage4 Plan => _plan;

    public ScopeInfo Terms => _terms;

    public Stamp Entitlement => _entitlement;

    /// <summary>
    /// Builds a new token from the current values on each read.
    /// </summary>
    public SignedToken Snapshot => new SignedToken(Plan, Entitlement, Terms);

    /// <summary>
    /// No stamp means never expired. With a stamp, it is expired when the stamp is special and
    /// TimeLeft is zero or less, or when it is a DayIndex stamp with DaysLeft below zero. TimeLeft
    /// is only evaluated for special stamps.
    /// </summary>
    public bool IsExpired
    {
        get
        {
            if (Entitlement.HasValue)
            {
                if (!Entitlement.IsSpecial || !(TimeLeft <= TimeSpan.Zero))
                {
                    return Entitlement.Category == Priority5.DayIndex && DaysLeft < 0;
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// For Days, the end point is the account date plus Ticks days; for Expiry it is Ticks read as
    /// a UTC time. Either end point is passed to DifferenceToTimeSpan together with now. Any other
    /// category returns TimeSpan.MaxValue, which makes the zero check in IsExpired false.
    /// </summary>
    public TimeSpan TimeLeft
    {
        get
        {
            Priority5 category = Entitlement.Category;
            if (category == Priority5.Days)
            {
                return UnixTimestamp.DifferenceToTimeSpan(UnixTimestamp.AddTimeSpan(Account.Date, TimeSpan.FromDays((double)Entitlement.Ticks)), Now);
            }
            if (category == Priority5.Expiry)
            {
                return UnixTimestamp.DifferenceToTimeSpan(UnixTimestamp.FromTicks(Entitlement.Ticks, DateTimeKind.Utc), Now);
            }
            return TimeSpan.MaxValue;
        }
    }

    /// <summary>
    /// A DayIndex stamp stores a day number, and subtracting the account offset gives the days
    /// left. For example, Ticks 40 with Offset 35 gives 5, while Offset 42 gives -2, which
    /// IsExpired treats as expired. Any other category returns int.MaxValue.
    /// </summary>
    public int DaysLeft
    {
        get
        {
            if (Entitlement.Category != Priority5.DayIndex)
            {
                return int.MaxValue;
            }
            return (int)(Entitlement.Ticks - Account.Offset);
        }
    }

    public bool IsFullyEntitled
    {
        get
        {
            // Requires the Licensed state and a Config whose Features pass the klm check for Pro.
            // A missing config counts as not entitled.
            if (State == Phase3.Licensed)
            {
                TicketCode config = Config;
                if (config == null)
                {
                    return false;
                }
                return EnumHelpers.klm(config.Features, Visibility.Pro);
            }
            return false;
        }
    }

    public bool IsCurrentlyEntitled => IsFullyEntitled && !IsExpired;

    /// <summary>
    /// Builds the text in three parts: a headline chosen by expiry and by whether a config exists,
    /// a remaining-time line only when a stamp exists, and a closing period. The default state
    /// returns a single decoded string straight away.
    /// </summary>
    public string DescribeStatus()
    {
        if (State == default)
        {
            return Decoder2.Decode("");
        }

        StringBuilder text = new StringBuilder();
        if (IsExpired)
        {
            if (Config != null)
            {
                text.Append(Decoder2.Decode("")).Append(Config.Format(ProcessingStage.Long));
            }
            else
            {
                text.Append(Decoder2.Decode(""));
            }
            text.AppendLine().Append(Decoder2.Decode(""));
        }
        else if (Config != null)
        {
            text.Append(Decoder2.Decode("")).Append(Config.Format(ProcessingStage.Long));
        }
        else
        {
            text.Append(Decoder2.Decode(""));
        }

        // Without a stamp the text ends after the headline, with no period.
        if (!Entitlement.HasValue)
        {
            return text.ToString();
        }

        text.AppendLine(Decoder2.Decode(""));
        Priority5 category = Entitlement.Category;
        // Any category other than these three adds nothing after the line break, but the period is
        // still appended.
        if (category == Priority5.Days || category == Priority5.Expiry)
        {
            TimeSpan left = TimeLeft;
            // Three bands: under one total day, under two whole days, or else the day count. For
            // example, 1.5 days is not under one total day, but Days is 1, so the second branch
            // runs.
            if (left.TotalDays < 1d)
            {
                text.Append(Decoder2.Decode(""));
            }
            else if (left.Days < 2)
            {
                text.Append(Decoder2.Decode(""));
            }
            else
            {
                text.Append(Decoder2.Decode("")).Append(left.Days.ToString(Decoder2.Decode(""))).Append(Decoder2.Decode(""));
            }
        }
        else if (Entitlement.Category == Priority5.DayIndex)
        {
            int days = DaysLeft;
            // The DayIndex bands are below 1, exactly 1, or the count itself. Negative values fall
            // into the first band.
            if (days < 1)
            {
                text.Append(Decoder2.Decode(""));
            }
            else if (days < 2)
            {
                text.Append(Decoder2.Decode(""));
            }
            else
            {
                text.Append(Decoder2.Decode("")).Append(days.ToString(Decoder2.Decode(""))).Append(Decoder2.Decode(""));
            }
        }

        text.Append('.');
        return text.ToString();
    }
}
