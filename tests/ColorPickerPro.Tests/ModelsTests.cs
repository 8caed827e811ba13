using System.ComponentModel.DataAnnotations;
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
    public void ALanguageIsFoundByNameAndCodeAndBecomesACulture()
    {
        Assert.Equal(CodeKind.French, LanguageCatalog.ParseLanguage("fr"));
        Assert.Equal(CodeKind.None, LanguageCatalog.ParseLanguage("xx"));
        Assert.Equal("de", new Locale(CodeKind.German).ToString());
        Assert.Equal(CodeKind.German, new Locale("de-AT").Language);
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

    [Fact]
    public void ValidationResultsCarryTheirMessageAndCompareByIt()
    {
        var refused = new Result2<string>(false, "too long");
        Assert.False(refused.IsOk);
        Assert.Equal("too long", refused.ToString());
        Assert.True(Result2<string>.AreEqual(refused, new Result2<string>(false, "too long")));
        Assert.True(Result2<string>.AreNotEqual(refused, Result2<string>.OkResult));
        Assert.Equal("Ok", Result2<string>.OkResult.ToString());

        var invalid = new Result2<ValidationResult>(false, "empty", ["Name"]);
        Assert.True(invalid.Equals(new ValidationResult("empty")));
        Assert.Throws<ArgumentException>(() => new Result2<Uri>(false, "no message type"));
    }

    [Fact]
    public void PropertyMapFindsEntriesByIdAndByKeyAndForgetsRemovedOnes()
    {
        var map = new BiDictionary2<int, string, double>([(1, "width", 2.5), (2, "height", 4.0)]);
        Assert.Equal(2.5, map[1]);
        Assert.Equal(4.0, map["height"]);
        Assert.True(map.TryGetValue("width", out var width) && width == 2.5);

        Assert.True(map.Remove((1, "width", 2.5)));
        Assert.False(map.ContainsKey("width"));
        Assert.False(map.TryGetValue("width", out _));
        Assert.Single(map);
        map.Clear();
        Assert.True(map.IsEmpty);
    }
}

public class CommandTests
{
    [Fact]
    public async Task AnAsyncCommandRunsAndRefusesASecondRunWhileTheFirstIsUnderway()
    {
        var gate = new TaskCompletionSource();
        int runs = 0;
        var command = new AsyncRelayCommand(async () => { runs++; await gate.Task; });
        Assert.True(command.CanExecute(null));
        Task first = command.ExecuteAsync(null);
        Assert.False(command.CanExecute(null));
        gate.SetResult();
        await first;
        Assert.True(command.CanExecute(null));
        Assert.Equal(1, runs);
        Assert.False(new ActionCommand(() => runs++, () => false).CanExecute(null));
    }
}
