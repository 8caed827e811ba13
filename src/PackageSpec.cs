// The product package: its name, copyright years, publisher, home page and notice.
public class PackageSpec
{
    public PackageSpec(string packageName, NumberPair<int> years, string publisher, UriValue homePage, string notice)
    {
        PackageName = packageName;
        Years = years;
        Notice = notice;
    }

    public string PackageName { get; }

    public NumberPair<int> Years { get; }

    public string Notice { get; }
}
