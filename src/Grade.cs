public enum Grade : byte
{
    Zero = 0,
    One = 1,
    Two = 2,
    Four = 4,
    Quartet = 4,
    Three = 3,
    Six = 6,
    Eight = 8,
    Ten = 10,
    Fifteen = 15,
    Overwrite = 1,
    PreventOverwrite = 2,
    Read = 1,
    ReadWrite = 3,
}
