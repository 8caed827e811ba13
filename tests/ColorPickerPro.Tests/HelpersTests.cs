using Xunit;

public class HelpersTests
{
    [Fact]
    public void FirstMismatchGivesTheDifferingIndexOrTheLengthMismatch()
    {
        int[] left = [1, 2, 3], same = [1, 2, 3], other = [1, 5, 3], shorter = [1, 2];
        var comparer = EqualityComparer<int>.Default;

        Assert.True(CompareHelper.FindFirstMismatch(comparer, ref left[0], 3, ref same[0], 3).IsNonPositiveKind);
        var item = CompareHelper.FindFirstMismatch(comparer, ref left[0], 3, ref other[0], 3);
        Assert.Equal((StepState2.ItemMismatch, 1), (item.Kind, item.Column));
        Assert.Equal(StepState2.LengthMismatch, CompareHelper.FindFirstMismatch(comparer, ref left[0], 3, ref shorter[0], 2).Kind);
    }

    [Fact]
    public void ValueEntryCountsItsUsesAndKnowsWhenItIsTouched()
    {
        var entry = new ValueEntry<int>();
        Assert.True(((Checkable)entry).IsEmpty);

        entry.Set(7, toucheed: true);
        entry.IsSet = true;
        Assert.Equal((7, 2), (entry.Value, entry.Count));
        Assert.False(entry.IsPermanent);
        Assert.False(entry.IsRemovable);

        entry.IsSet = false;
        Assert.True(((Checkable)entry).IsEmpty);
        Assert.True(entry.IsRemovable);
    }

    [Fact]
    public void SeededXorShiftRepeatsItsSequence()
    {
        var first = new XorShiftRandom(42);
        var second = new XorShiftRandom(42);
        var a = Enumerable.Range(0, 8).Select(_ => first.Next(1000)).ToArray();
        var b = Enumerable.Range(0, 8).Select(_ => second.Next(1000)).ToArray();
        Assert.Equal(a, b);
        Assert.All(a, value => Assert.InRange(value, 0, 999));
        Assert.NotEqual(a, Enumerable.Range(0, 8).Select(_ => new XorShiftRandom(43).Next(1000)).ToArray());
    }

    [Fact]
    public void BoundedDrawsCheckTheirBounds()
    {
        var random = new XorShiftRandom(7);
        Assert.Equal(5, random.Next(5, 5));
        Assert.InRange(random.Next(-3, 3), -3, 2);
        Assert.Throws<ArgumentOutOfRangeException>(() => random.Next(-1));
        Assert.Throws<ArgumentOutOfRangeException>(() => random.Next(4, 2));
    }

    [Fact]
    public void ShuffleKeepsEveryItemAndRandomStringUsesTheAlphabet()
    {
        Assert.Equal(Enumerable.Range(0, 256).Select(value => (byte)value), Randoms.AllBytes.OrderBy(value => value));
        var text = Randoms.RandomString(12, "ab".ToCharArray());
        Assert.Equal(12, text.Length);
        Assert.All(text, c => Assert.Contains(c, "ab"));
        Assert.Equal("", Randoms.RandomString(0));
    }

    [Fact]
    public void StringHelpersSplitAndGroupRealText()
    {
        Assert.Equal("Color Picker Pro", "ColorPickerPro".SplitCamelCase());
        Assert.Equal("ABCD-EFGH-IJ", "ABCDEFGHIJ".InsertEvery("-", 4));
        Assert.Equal("-ABCD-EFGH-", "ABCDEFGH".InsertEvery("-", 4, ValidationLevel.Start | ValidationLevel.End));
        Assert.Equal("abc", "abc".InsertEvery("-", 0));
        var (language, rest) = StringSplitHelpers.SplitFirstString(CharUtil.WrapString("zh-Hant-TW"), "-");
        Assert.Equal(("zh", "Hant-TW"), (language.ToString(), rest.ToString()));
        Assert.True(StringSegment.Empty.CompareTo(StringSegment.FromString("a")) < 0);
        Assert.False(StringSegment.Empty.Equals("a".AsSpan()));
        var first = new StringSegment("abab", 0, 1);
        Assert.True(((object)first).Equals(new StringSegment("abab", 0, 1)));
        Assert.False(((object)first).Equals(new StringSegment("abab", 2, 3)));
        Func<ReadOnlySpan<char>, int, ReadOnlySpan<char>> failing = (_, _) => throw new FormatException();
        Assert.Throws<FormatException>(() => RegexHelper.ReplacePatternWithState("a1", "[0-9]", failing, 0));
        Assert.Equal("a1", RegexHelper.ReplacePatternWithState("a1", "[0-9]", failing, 0, System.Text.RegularExpressions.RegexOptions.None, ChannelKind.ActionOnException));
    }

    [Fact]
    public void CollectionsAndRetriesKeepTheirMeaning()
    {
        Assert.False(SmallList<int>.Of(1).Equals(SmallList<int>.Of(2)));

        var names = BidirectionalDictionary<string, int>.Create(new Dictionary<string, int> { ["a"] = 1 });
        names["a"] = 2;
        Assert.Equal("a", names.GetKeyByValue(2));
        Assert.Throws<KeyNotFoundException>(() => names.GetKeyByValue(1));
        // A pair whose key holds another value is not removed.
        Assert.False(names.Remove(new KeyValuePair<string, int>("a", 3)));
        Assert.Equal(2, names["a"]);

        Assert.True(RetryHelper.TryRetry(() => { }, 3, TimeSpan.Zero, out int attempts));
        Assert.Equal(1, attempts);
        Assert.False(RetryHelper.TryRetry(() => throw new IOException(), 2, TimeSpan.Zero, out attempts));
        Assert.Equal(2, attempts);

        Assert.Equal('4', CoreHelpers.GuidFromBytes(new byte[16], 4).ToString()[14]);

        // Removing an item before the cursor keeps the cursor on its item.
        var history = new NavigableList<int>(1, 0);
        history.Add(2);
        history.Add(3);
        history.Index2 = 1;
        history.RemoveAt(0);
        Assert.Equal(2, history.Current);
    }

}
