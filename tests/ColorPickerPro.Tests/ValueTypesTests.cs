using Xunit;

public class ValueTypesTests
{
    [Fact]
    public void TriBoolRoundTripsNullableBoolAndSortsUnknownLast()
    {
        foreach (bool? value in new bool?[] { true, false, null })
            Assert.Equal(value, TriBool.ToNullableBool(TriBool.FromNullableBool(value)));
        Assert.True(TriBool.FalseValue.CompareTo(TriBool.TrueValue) < 0);
        Assert.True(TriBool.Unknown.CompareTo(TriBool.TrueValue) > 0);
        Assert.False(TriBool.Unknown.Equals(false));
        Assert.True(TriBool.NotEqualsBool(TriBool.Unknown, true));
    }

    [Fact]
    public void ByteSizeAndBitRateFormatInTheirUnits()
    {
        var size = (ByteSize)1536L;
        var inv = System.Globalization.CultureInfo.InvariantCulture;
        Assert.Equal("1.5 KiB", size.Format(SizeUnit.Kibibyte, 1, Option3.IncludeSeparator, inv));
        Assert.Equal("1536", size.Format(SizeUnit.Byte, 1, Option3.OmitUnit, inv));
        var rate = (ByteSize)2000L / TimeSpan.FromSeconds(2);
        Assert.Equal(8000L, BitRate.ToLong(rate));
        Assert.Equal("1kB", rate.Format(SizeUnit.KiloByte, 1, default, inv));
        Assert.Equal("100B", new BitRate(800L).Format(SizeUnit.Byte, 1, default, inv));
    }

    [Fact]
    public void VersionsParseAndOrder()
    {
        Assert.Equal("2.10", new MajorMinor(2, 10).ToString());
        Assert.Equal(new MajorMinor(2, 10), MajorMinor.Parse(new MajorMinor(2, 10).ToString()));
        Assert.True(new MajorMinor(2, 9).CompareTo(MajorMinor.Parse("2.10")) < 0);
        Assert.Equal(MajorMinor.Empty, MajorMinor.Parse("x"));
        var day = new DateOnly(2024, 1, 1);
        Assert.True(ReleaseVersion.LessThan(new ReleaseVersion(1, 2, day, build: 3), new ReleaseVersion(1, 2, day, build: 4)));
        Assert.True(ReleaseVersion.GreaterThan(new ReleaseVersion(1, 10, day), new ReleaseVersion(1, 9, day.AddDays(1))));
        Assert.True(new ReleaseVersion(1, 2, day, build: 3).CompareTo(new ReleaseVersion(1, 2, day)) > 0);
        Assert.Equal(new ReleaseVersion(1, 2, day).GetHashCode(), new ReleaseVersion(new Version(1, 2, 0, 0), day).GetHashCode());
    }

    [Fact]
    public void WrappersEqualThemselvesAndHashTheirDetail()
    {
        var utf8 = new TextEncoding(System.Text.Encoding.UTF8);
        Assert.True(utf8.Equals((object)utf8));
        Assert.Equal(new ErrorDetail("E1", "x").GetHashCode(), new TaggedValue<int>(1, "E1", "x").GetHashCode());
    }

    [Fact]
    public void SortedPairsSortAndOverlap()
    {
        var a = new SortedPair<int>(5, 1);
        Assert.Equal((1, 5), (a.Min, a.Max));
        Assert.True(SortedPair<int>.Overlap(a, new SortedPair<int>(3, 8)).TryGetValue(out var shared));
        Assert.Equal((3, 5), (shared.Min, shared.Max));
        Assert.False(SortedPair<int>.Overlap(a, new SortedPair<int>(6, 8)).TryGetValue(out _));
        var after = new SortedPair<int>(6, 8);
        Assert.True(after > a);
        Assert.False(after <= a);
        Assert.True(new FloatPair<float>(6, 8) > new FloatPair<float>(1, 5));
        Assert.False(new FloatPair<float>(6, 8) < new FloatPair<float>(1, 5));
    }

    [Fact]
    public void UnixTimestampRoundTrips()
    {
        var when = new DateTime(2024, 2, 29, 12, 30, 15, 250, DateTimeKind.Utc);
        var stamp = UnixTimestamp.FromDateTime(when);
        Assert.Equal(1709209815250L, stamp.Milliseconds);
        Assert.Equal(when, stamp.DateTime);
        Assert.Equal(stamp, UnixTimestamp.FromBytes(UnixTimestamp.ToBytes(stamp)));
    }

    [Fact]
    public void ScalingEdgesAndEditorModelsGiveHandWorkedValues()
    {
        var second = UnixTimestamp.FromMilliseconds(1000L);
        Assert.Equal(2500L, UnixTimestamp.Multiply(second, 2.5).Milliseconds);
        Assert.Equal(2500L, UnixTimestamp.Multiply(2.5, second).Milliseconds);

        var rect = new RectangleValue<int>(10, 20, 30, 40);
        Assert.Equal((10, 20), (rect.Left, rect.Top));
        Assert.False(rect.IsEmpty);
        Assert.True(new RectangleValue<int>(0, 0, 0, 0).IsEmpty);
        Assert.Equal(rect, IntRect.ToXywh(IntRect.FromXywh(rect)));

        // An editor rebuilds its colour from its model's components under the model its descriptor names.
        var colour = new RgbColor((byte)200, (byte)50, (byte)100);
        var fromRgb2 = ColorConversions.ToColorValue(RgbColor2.GetDescriptor().Model, RgbColor2.FromHwb(colour).Components);
        var fromLab = ColorConversions.ToColorValue(ColorLab.GetDescriptor().Model, ColorLab.FromXyz(colour).Components);
        foreach (var back in new[] { fromRgb2, fromLab })
            Assert.Equal((200, 50, 100), ((int)MathF.Round(back.RedChannel * 255), (int)MathF.Round(back.GreenChannel * 255), (int)MathF.Round(back.BlueChannel * 255)));

        var strided = new StridedLayout(4, 2, 10, 2);
        Assert.True(((PackedLayout<Rgb24>)strided).Equals(strided));
    }
}

public class PathUriTemplateTests
{
    [Fact]
    public void ATemplateIsFilledAndAnUnknownNameIsRefused()
    {
        Template.RegisterFormatter("who", (builder, format, args, fallback, provider) => builder.Append(args.Value));
        Assert.Equal("log-app.txt", new Template("log-<who>.txt").FormatWith("app").ToString());
        Assert.Equal("log-?.txt", new Template("log-<nobody>.txt").FormatWith("app", "?").ToString());
        Assert.Throws<TemplateException>(() => new Template("log-<nobody>.txt").FormatWith("app", null));
    }

    [Fact]
    public void AUriIsResolvedAgainstItsBase()
    {
        var site = UriValue.FromString("https://example.invalid/help/");
        Assert.Equal("https://example.invalid/help/page.html", UriValue.Resolve(site, "page.html").ToString());
        Assert.Equal(site.ToString(), UriValue.Resolve(site, null).ToString());
    }

    [Fact]
    public void AnExpirationSpanRoundTripsItsDuration()
    {
        var span = ExpirationSpan.FromTimeSpan(TimeSpan.FromMinutes(90));
        Assert.Equal(TimeSpan.FromMinutes(90), ExpirationSpan.ToTimeSpan(span));
        Assert.True(ExpirationSpan.Equal(span, ExpirationSpan.FromTimeSpan(TimeSpan.FromMinutes(90))));
        // A daily rolling interval is not "forever".
        Assert.False(ExpirationSpan.FromBound(Tier5.Day).Equals(ExpirationSpan.Forever));
        Assert.True(ExpirationSpan.FromBound(Tier5.Day).Equals(ExpirationSpan.FromBound(Tier5.Day)));
    }
}
