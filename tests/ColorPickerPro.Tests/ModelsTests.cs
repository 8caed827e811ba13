using System.Globalization;
using System.Reflection;
using R3;
using Xunit;

public class ModelsTests
{
    private sealed record Note(string Text);

    [Fact]
    public void EveryLanguageNamesItsCulture()
    {
        foreach (var field in typeof(CodeKind).GetFields(BindingFlags.Public | BindingFlags.Static))
        {
            var entry = new LanguageEntry(field.GetCustomAttribute<TitledRecord>()!);
            if ((CodeKind)field.GetValue(null)! == CodeKind.None) continue;
            Assert.Equal(entry.Alias, new CultureInfo(entry.Name).ThreeLetterISOLanguageName);
        }
    }

    [Fact]
    public void BusDeliversOnTheChannelUntilTheReceiverIsDropped()
    {
        var bus = HostServices.Default;
        var received = new List<string>();
        bus.Publish<List<string>, Note, int>(received, 1, static (list, note) => list.Add(note.Text));
        Assert.True(bus.Contains<Note, int>(received, 1));
        Assert.Throws<InvalidOperationException>(() => bus.Publish<List<string>, Note, int>(received, 1, static (list, note) => { }));

        bus.Send(new Note("one"), 1);
        bus.Send(new Note("other channel"), 2);
        bus.Notify(received);
        bus.Send(new Note("dropped"), 1);

        Assert.Equal(new[] { "one" }, received);
        Assert.False(bus.Contains<Note, int>(received, 1));
    }

    [Fact]
    public void ValueSubjectHandsEachNewValueToItsSubscribers()
    {
        var subject = new ValueSubject<int>(1);
        var seen = new List<int>();
        using var subscription = subject.Subscribe(seen.Add);
        subject.OnNext(2);
        Assert.Equal(new[] { 2 }, seen);
        Assert.Equal(2, ValueSubject<int>.GetCurrentValue(subject));
    }
}
