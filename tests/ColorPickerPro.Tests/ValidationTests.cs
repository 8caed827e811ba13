using Xunit;

public class ValidationTests
{
    [Fact]
    public void ValidatedPropertyRefusesABadValueAndReportsItsError()
    {
        var property = new ValidatedProperty<int>(1, value => value < 0 ? Result2<string>.FromValue("negative") : Result2<string>.OkResult);
        var changed = new List<string?>();
        int errorEvents = 0;
        property.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
        property.ErrorsChanged += (_, _) => errorEvents++;

        property.OnNext(5);
        property.OnNext(-1);
        Assert.Equal(5, ValueSubject<int>.GetCurrentValue(property));
        Assert.True(property.HasErrors);
        Assert.Equal(new[] { "negative" }, property.GetErrors(null).Cast<string>());

        property.OnNext(2);
        Assert.Equal(2, ValueSubject<int>.GetCurrentValue(property));
        Assert.False(property.HasErrors);
        Assert.Equal(2, errorEvents);
        Assert.Equal(new[] { "value", "HasErrors", "HasErrors", "value" }, changed);
    }
}

public class ValidatedModelTests
{
    private sealed class Swatch : ObservableModel2
    {
        private int size;

        public int Size
        {
            get => size;
            set => SetField(ref size, value, v => v < 0 ? Result2<string>.FromValue("negative") : Result2<string>.OkResult, ChangeFlags.None, nameof(Size));
        }
    }

    [Fact]
    public void ModelRaisesChangedOnceForANewValueRefusesABadOneAndStaysQuietWhileWritten()
    {
        var swatch = new Swatch();
        var changed = new List<string?>();
        swatch.PropertyChanged += (_, e) => changed.Add(e.PropertyName);

        swatch.Size = 3;
        swatch.Size = 3;
        swatch.Size = -1;
        Assert.Equal(3, swatch.Size);

        swatch.BeginWrite(false);
        swatch.Size = 4;
        Assert.True(swatch.HasWriters);
        Assert.True(swatch.TryEndWrite());
        Assert.Equal(4, swatch.Size);
        Assert.Equal(new[] { "Size" }, changed);
    }
}
