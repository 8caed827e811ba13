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
}
