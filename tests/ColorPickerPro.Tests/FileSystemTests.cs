using Xunit;

public class FileSystemTests : IDisposable
{
    private readonly string root = Path.Combine(Path.GetTempPath(), "cpp-fs-" + Guid.NewGuid().ToString("N"));

    public FileSystemTests()
    {
        Directory.CreateDirectory(Path.Combine(root, "sub", "deep"));
        foreach (var file in new[] { "c.txt", Path.Combine("sub", "a.txt"), Path.Combine("sub", "b.log"), Path.Combine("sub", "deep", "d.txt") })
            File.WriteAllText(Path.Combine(root, file), "x");
    }

    public void Dispose() => Directory.Delete(root, true);

    private string[] Relative(IEnumerable<string> paths) => paths.Select(p => Path.GetRelativePath(root, p)).Order().ToArray();

    [Fact]
    public void TreeIsListedAndSearchedWithAPattern()
    {
        var directory = new DirectoryEntry(root);
        Assert.Equal(new[] { "sub" }, directory.Subdirectories.Select(d => d.EntryName));
        Assert.Equal(new[] { "c.txt" }, directory.Files.Select(f => f.EntryName));
        Assert.Equal(new[] { "sub" }, ((IEnumerable<DirectoryEntry>)directory).Select(d => d.EntryName));

        var gateway = FileSystemGateway.Instance;
        var rootPath = FilePath.FromString(root);
        Assert.Equal(new[] { "c.txt" }, Relative(gateway.EnumerateEntries(rootPath, new NodeKey(GlobPattern.Create("*.txt")))));
        Assert.Equal(new[] { "c.txt", Path.Combine("sub", "a.txt"), Path.Combine("sub", "deep", "d.txt") },
            Relative(gateway.EnumerateEntries(rootPath, new NodeKey(GlobPattern.Create("**/*.txt"), Capabilities2.MatchFullPath))));
        Assert.Equal(new[] { Path.Combine("sub", "a.txt") }, Relative(gateway.EnumerateEntries(rootPath, new NodeKey(GlobPattern.Create("sub/a*")))));
        Assert.Equal(new[] { "c.txt" }, Relative(FileSystemProvider.Instance.EnumerateEntries(rootPath, new NodeKey(GlobPattern.Create("*.txt")))));
        Assert.Equal(new[] { "c.txt" }, ((IEnumerable<Microsoft.Extensions.FileProviders.IFileInfo>)directory).Select(f => f.Name));
        Assert.Equal(new[] { "a.txt", "b.log" }, ((IEnumerable<Microsoft.Extensions.FileProviders.IFileInfo>)new DirectoryNode(Path.Combine(root, "sub"))).Select(f => f.Name).Order());

        // Paths that differ only in their separators are one key.
        Assert.Single(new HashSet<FilePath> { FilePath.FromString("sub/a.txt"), FilePath.FromString("sub\\a.txt") });

        // A link to a file is read as a link.
        var link = Path.Combine(root, "link.txt");
        File.CreateSymbolicLink(link, Path.Combine(root, "c.txt"));
        Assert.True(FileSystemProvider.Instance.__ncbe8920e023c6716ded61855(link, AccessMode.Links, out TagValue info));
        Assert.Equal((PathStyle?)PathStyle.Link, info.Weight);
    }

    [Fact]
    public void MissingFolderListsNothingAndAFileIsNoDirectory()
    {
        var missing = Path.Combine(root, "missing");
        Assert.False(new DirectoryEntry(missing).Exists);
        Assert.Empty(new DirectoryEntry(missing).Files);
        Assert.Empty(FileSystemGateway.Instance.EnumerateEntries(FilePath.FromString(missing), new NodeKey(GlobPattern.Create("*.txt"))));

        var file = Path.Combine(root, "c.txt");
        var strict = new DirectoryEnumerator(FilePath.FromString(file), GlobPattern.Create("*"), Capabilities2.None, true);
        Assert.Throws<ErrorInfo>(() => strict.Enumerate(Priority3.Directories).ToList());
    }
}
