using Xunit;

public class LicenceTests
{
    [Fact]
    public void LinkUrlIsBuiltWithItsParameters()
    {
        Assert.Equal("http://localhost/buy?plan=pro&src=app", QueryStrings.MergeQueryString("http://localhost/buy", StringSegment.FromString("plan=pro&src=app"), []));
        Assert.Equal("http://localhost/buy?plan=pro&src=app#top", QueryStrings.MergeQueryString("http://localhost/buy?plan=pro#top", StringSegment.FromString("plan=base&src=app"), []));
        Assert.Equal("http://localhost/buy?q=1", QueryStrings.AppendQuery("http://localhost/buy", "q=1"));
    }
}
