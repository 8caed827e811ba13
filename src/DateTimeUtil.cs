/*
 * Holds fixed TimeSpan constants built from tick counts, plus static helpers that round, truncate,
 * step and describe DateTime and TimeSpan values. Truncate and AddUnits switch on the same Tier5
 * units, and CeilingToNext chains them. GetUnitSpan maps those units to spans, taking month and
 * year lengths from its arguments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

/// <summary>
///     Provides common time spans and helpers for rounding and describing dates and times.
/// </summary>
public static class DateTimeUtil {
	public static readonly DateTime UnixEpochUtc = DateTime.UnixEpoch;
	/// <summary>
	/// OneTick and SingleTick hold the same one-tick span.
	/// </summary>
	public static readonly TimeSpan OneTick = new TimeSpan(1L);
	public static readonly TimeSpan SingleTick = new TimeSpan(1L);
	/// <summary>
	/// At 10,000 ticks per millisecond, Second is 10,000,000 ticks, Minute 600,000,000, Hour
	/// 36,000,000,000 and Day 864,000,000,000; each longer fixed span is a whole multiple of these.
	/// </summary>
	public static readonly TimeSpan Millisecond = TimeSpan.FromTicks(10000L);
	public static readonly TimeSpan Second = TimeSpan.FromTicks(10000000L);
	public static readonly TimeSpan ThirtySeconds = TimeSpan.FromTicks(300000000L);
	public static readonly TimeSpan Minute = TimeSpan.FromTicks(600000000L);
	public static readonly TimeSpan FiveMinutes = TimeSpan.FromTicks(3000000000L);
	public static readonly TimeSpan TenMinutes = TimeSpan.FromTicks(6000000000L);
	public static readonly TimeSpan FifteenMinutes = TimeSpan.FromTicks(9000000000L);
	public static readonly TimeSpan TwentyMinutes = TimeSpan.FromTicks(12000000000L);
	public static readonly TimeSpan ThirtyMinutes = TimeSpan.FromTicks(18000000000L);
	public static readonly TimeSpan FortyFiveMinutes = TimeSpan.FromTicks(27000000000L);
	public static readonly TimeSpan Hour = TimeSpan.FromTicks(36000000000L);
	public static readonly TimeSpan TwoHours = TimeSpan.FromTicks(72000000000L);
	public static readonly TimeSpan ThreeHours = TimeSpan.FromTicks(108000000000L);
	public static readonly TimeSpan SixHours = TimeSpan.FromTicks(216000000000L);
	public static readonly TimeSpan TwelveHours = TimeSpan.FromTicks(432000000000L);
	public static readonly TimeSpan Day = TimeSpan.FromTicks(864000000000L);
	public static readonly TimeSpan TwoDays = TimeSpan.FromTicks(1728000000000L);
	public static readonly TimeSpan ThreeDays = TimeSpan.FromTicks(2592000000000L);
	public static readonly TimeSpan FiveDays = TimeSpan.FromTicks(4320000000000L);
	public static readonly TimeSpan Week = TimeSpan.FromTicks(6048000000000L);
	public static readonly TimeSpan TwoWeeks = TimeSpan.FromTicks(12096000000000L);
	public static readonly TimeSpan ThreeWeeks = TimeSpan.FromTicks(18144000000000L);
	/// <summary>
	/// These derive from Year's 365.2425 days: AverageMonth is one twelfth (30.436875), Quarter one
	/// quarter, FourMonths one third and HalfYear one half; the whole-day fields beside them are
	/// fixed alternatives.
	/// </summary>
	public static readonly TimeSpan AverageMonth = TimeSpan.FromDays(30.436875);
	public static readonly TimeSpan FourWeeks = TimeSpan.FromTicks(24192000000000L);
	public static readonly TimeSpan ThirtyDays = TimeSpan.FromTicks(25920000000000L);
	public static readonly TimeSpan ThirtyOneDays = TimeSpan.FromTicks(26784000000000L);
	public static readonly TimeSpan Quarter = TimeSpan.FromDays(91.310625);
	public static readonly TimeSpan NinetyOneDays = TimeSpan.FromTicks(78624000000000L);
	public static readonly TimeSpan FourMonths = TimeSpan.FromDays(121.7475);
	public static readonly TimeSpan OneHundredTwentyOneDays = TimeSpan.FromTicks(104544000000000L);
	public static readonly TimeSpan OneHundredTwentyTwoDays = TimeSpan.FromTicks(105408000000000L);
	public static readonly TimeSpan HalfYear = TimeSpan.FromDays(182.62125);
	public static readonly TimeSpan OneHundredEightyTwoDays = TimeSpan.FromTicks(157248000000000L);
	public static readonly TimeSpan OneHundredEightyThreeDays = TimeSpan.FromTicks(158112000000000L);
	public static readonly TimeSpan Year = TimeSpan.FromDays(365.2425);
	public static readonly TimeSpan ThreeHundredSixtyFiveDays = TimeSpan.FromTicks(315360000000000L);
	public static readonly TimeSpan TwoYears = TimeSpan.FromTicks(630720000000000L);
	/// <summary>
	/// Timeout.InfiniteTimeSpan is minus one millisecond, which wait and timer APIs read as no
	/// timeout.
	/// </summary>
	public static readonly TimeSpan InfiniteSpan = Timeout.InfiniteTimeSpan;
	/// <summary>
	/// TimeOnly.MaxValue is one tick before midnight, so this equals Day minus OneTick.
	/// </summary>
	public static readonly TimeSpan MaxTimeOfDay = TimeOnly.MaxValue.ToTimeSpan();

	/// <summary>
	///     Returns the length of one unit; months and years use the given tick counts.
	/// </summary>
	public static TimeSpan GetUnitSpan(Tier5 unit, long monthTicks = 26297460000000L, long yearTicks = 315569520000000L) {
		// The default monthTicks and yearTicks equal AverageMonth and Year in ticks; callers can
		// pass other lengths, such as ThirtyDays.Ticks.
		switch (unit) {
			case Tier5.Year:
				return new TimeSpan(yearTicks);
			case Tier5.Month:
				return new TimeSpan(monthTicks);
			case Tier5.Day:
				return Day;
			case Tier5.Hour:
				return Hour;
			case Tier5.Minute:
				return Minute;
			case Tier5.Second:
				return Second;
			// Millisecond and any unlisted Tier5 value return one millisecond.
			default:
				return Millisecond;
		}
	}

	/// <summary>
	///     Returns how many whole intervals fit into the time's ticks.
	/// </summary>
	public static long CountIntervals(DateTime time, TimeSpan interval) {
		// A zero or negative interval returns the raw tick count, as if the interval were one
		// tick.
		if (interval.Ticks <= 0L) {
			return time.Ticks;
		}

		// Integer division drops the remainder, so 90 minutes of ticks with Hour gives 1.
		return time.Ticks / interval.Ticks;
	}

	public static DateOnly ToDateOnly(DateTime time) {
		return new DateOnly(time.Year, time.Month, time.Day);
	}

	/// <summary>
	/// Subtracts the remainder of the absolute tick count and keeps Kind, so 10:07:30 with
	/// FiveMinutes has remainder 2:30 and becomes 10:05:00. Since Day is a multiple of each fixed
	/// span up to Day, those boundaries line up with midnight.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static DateTime Floor(DateTime time, TimeSpan interval) {
		return time.AddTicks(-(time.Ticks % interval.Ticks));
	}

	/// <summary>
	/// Adds what is left to the next boundary: 10:07:30 with FiveMinutes adds 5:00 minus 2:30,
	/// giving 10:10:00.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static DateTime Ceiling(DateTime time, TimeSpan interval) {
		return time.AddTicks(interval.Ticks - time.Ticks % interval.Ticks);
	}

	/// <summary>
	///     Cuts off every part of the time below the given unit.
	/// </summary>
	public static DateTime Truncate(DateTime time, Tier5 unit) {
		// Rebuilds the value from its components down to the unit and keeps Kind, so 14:37:52.120
		// with Minute gives 14:37:00; Millisecond drops only sub-millisecond ticks.
		switch (unit) {
			case Tier5.Year:
				return new DateTime(time.Year, 1, 1, 0, 0, 0, time.Kind);
			case Tier5.Month:
				return new DateTime(time.Year, time.Month, 1, 0, 0, 0, time.Kind);
			case Tier5.Day:
				return new DateTime(time.Year, time.Month, time.Day, 0, 0, 0, time.Kind);
			case Tier5.Hour:
				return new DateTime(time.Year, time.Month, time.Day, time.Hour, 0, 0, time.Kind);
			case Tier5.Minute:
				return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0, time.Kind);
			case Tier5.Second:
				return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Kind);
			case Tier5.Millisecond:
				return new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second, time.Millisecond, time.Kind);
			// Unknown units return the time unchanged.
			default:
				return time;
		}
	}

	/// <summary>
	/// Truncates, then adds one unit, so 14:37:52 with Hour gives 15:00:00, and a time already on
	/// an hour moves one hour later.
	/// </summary>
	public static DateTime CeilingToNext(DateTime time, Tier5 unit) {
		return AddUnits(Truncate(time, unit), unit, 1);
	}

	public static DateTime AddUnits(DateTime time, Tier5 unit, int count = 1) {
		switch (unit) {
			case Tier5.Year:
				return time.AddYears(count);
			case Tier5.Month:
				// AddMonths clamps the day to the target month's length, so day 31 plus one month
				// into a 30-day month gives day 30; each Add call throws when the result leaves
				// DateTime's range.
				return time.AddMonths(count);
			case Tier5.Day:
				return time.AddDays(count);
			case Tier5.Hour:
				return time.AddHours(count);
			case Tier5.Minute:
				return time.AddMinutes(count);
			case Tier5.Second:
				return time.AddSeconds(count);
			case Tier5.Millisecond:
				return time.AddMilliseconds(count);
			default:
				return time;
		}
	}

	/// <summary>
	/// Compares ticks only, so ties, even across different Kind values, return second.
	/// </summary>
	public static DateTime EarlierOf(DateTime first, DateTime second) {
		return first < second ? first : second;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static bool IsZero(TimeSpan span) {
		return span.Ticks == 0L;
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static TimeSpan AddWholeSeconds(TimeSpan span, int seconds) {
		return span.Add(TimeSpan.FromSeconds((long)seconds));
	}

	/// <summary>
	///     Describes a time span in words, or as a clock-style text when <paramref name="compact" /> is set.
	/// </summary>
	public static string Humanize(TimeSpan span, bool compact = false, bool showZero = false, bool padded = false,
		string separator = " ",
		FileAccessFlags parts = FileAccessFlags.Days | FileAccessFlags.Hours | FileAccessFlags.Minutes
			| FileAccessFlags.Seconds | FileAccessFlags.Milliseconds,
		bool capitalize = false) {
		// A part is appended only when its flag is in parts and its value is positive or showZero
		// is set; compact mode also forces hours, minutes and seconds, but not days or
		// milliseconds.
		string result = "";
		bool hasDays = false;
		bool hasHours = false;
		bool hasMinutes = false;
		bool hasSeconds = false;

		// Numbers use format 0 unless padded is set, in which case the format comes from
		// Decoder2.Decode; word mode adds a space, the unit text, an s when the value is not one,
		// then separator.
		if ((parts & FileAccessFlags.Days) == FileAccessFlags.Days && (span.Days > 0 | showZero)) {
			result = result + span.Days.ToString(padded ? Decoder2.Decode("") : "0")
				+ (compact ? "" : " " + (capitalize ? "D" : "d") + "ay" + (span.Days != 1 ? "s" : "") + separator);
			hasDays = true;
		}

		// In compact mode the has flags choose the joiner, so 1 h 2 min 3 s 4 ms gives 1:2:3.4,
		// and one more day gives 1 1:2:3.4.
		if ((parts & FileAccessFlags.Hours) == FileAccessFlags.Hours && (span.Hours > 0 | showZero | compact)) {
			result = result + (compact & hasDays ? " " : "") + span.Hours.ToString(padded ? Decoder2.Decode("") : "0")
				+ (compact ? "" : " " + (capitalize ? "H" : "h") + Decoder2.Decode("") + (span.Hours != 1 ? "s" : "") + separator);
			hasHours = true;
		}

		if ((parts & FileAccessFlags.Minutes) == FileAccessFlags.Minutes && (span.Minutes > 0 | showZero | compact)) {
			result = result + (compact & hasHours ? ":" : "") + span.Minutes.ToString(padded ? Decoder2.Decode("") : "0")
				+ (compact ? "" : " " + (capitalize ? "M" : "m") + Decoder2.Decode("") + (span.Minutes != 1 ? "s" : "") + separator);
			hasMinutes = true;
		}

		if ((parts & FileAccessFlags.Seconds) == FileAccessFlags.Seconds && (span.Seconds > 0 | showZero | compact)) {
			result = result + (compact & hasMinutes ? ":" : "") + span.Seconds.ToString(padded ? Decoder2.Decode("") : "0")
				+ (compact ? "" : " " + (capitalize ? "S" : "s") + Decoder2.Decode("") + (span.Seconds != 1 ? "s" : "") + separator);
			hasSeconds = true;
		}

		if ((parts & FileAccessFlags.Milliseconds) == FileAccessFlags.Milliseconds && (span.Milliseconds > 0 | showZero)) {
			result = result + (compact & hasSeconds ? "." : "") + span.Milliseconds.ToString(padded ? Decoder2.Decode("") : "0")
				+ (compact ? "" : " " + (capitalize ? "M" : "m") + Decoder2.Decode("") + (span.Milliseconds != 1 ? "s" : ""));
		}

		// Drops the trailing separator that word mode leaves after the last part other than
		// milliseconds.
		if (result.EndsWith(separator, StringComparison.Ordinal)) {
			result = result.Substring(0, result.Length - separator.Length);
		}

		return result;
	}
}
