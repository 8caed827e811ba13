/// <summary>
/// The languages of the catalog (src/LanguageCatalog.cs), numbered by their Windows primary language id. Each member
/// carries its ISO 639-1 name (the culture name <see cref="Locale"/> builds on) and its three-letter alias.
/// </summary>
public enum CodeKind : byte
{
    [TitledRecord("", "", "", "", 0)]
    None = 0,
    [TitledRecord("ar", "ara", "Arabic", "", 1)]
    Arabic = 1,
    [TitledRecord("bg", "bul", "Bulgarian", "", 2)]
    Bulgarian = 2,
    [TitledRecord("ca", "cat", "Catalan", "", 3)]
    Catalan = 3,
    [TitledRecord("zh", "zho", "Chinese", "", 4)]
    Chinese = 4,
    [TitledRecord("cs", "ces", "Czech", "", 5)]
    Czech = 5,
    [TitledRecord("da", "dan", "Danish", "", 6)]
    Danish = 6,
    [TitledRecord("de", "deu", "German", "", 7)]
    German = 7,
    [TitledRecord("el", "ell", "Greek", "", 8)]
    Greek = 8,
    [TitledRecord("en", "eng", "English", "", 9)]
    English = 9,
    [TitledRecord("es", "spa", "Spanish", "", 10)]
    Spanish = 10,
    [TitledRecord("fi", "fin", "Finnish", "", 11)]
    Finnish = 11,
    [TitledRecord("fr", "fra", "French", "", 12)]
    French = 12,
    [TitledRecord("he", "heb", "Hebrew", "", 13)]
    Hebrew = 13,
    [TitledRecord("hu", "hun", "Hungarian", "", 14)]
    Hungarian = 14,
    [TitledRecord("is", "isl", "Icelandic", "", 15)]
    Icelandic = 15,
    [TitledRecord("it", "ita", "Italian", "", 16)]
    Italian = 16,
    [TitledRecord("ja", "jpn", "Japanese", "", 17)]
    Japanese = 17,
    [TitledRecord("ko", "kor", "Korean", "", 18)]
    Korean = 18,
    [TitledRecord("nl", "nld", "Dutch", "", 19)]
    Dutch = 19,
    [TitledRecord("nb", "nob", "Norwegian", "", 20)]
    Norwegian = 20,
    [TitledRecord("pl", "pol", "Polish", "", 21)]
    Polish = 21,
    [TitledRecord("pt", "por", "Portuguese", "", 22)]
    Portuguese = 22,
    [TitledRecord("ro", "ron", "Romanian", "", 24)]
    Romanian = 24,
    [TitledRecord("ru", "rus", "Russian", "", 25)]
    Russian = 25,
    [TitledRecord("hr", "hrv", "Croatian", "", 26)]
    Croatian = 26,
    [TitledRecord("sk", "slk", "Slovak", "", 27)]
    Slovak = 27,
    [TitledRecord("sq", "sqi", "Albanian", "", 28)]
    Albanian = 28,
    [TitledRecord("sv", "swe", "Swedish", "", 29)]
    Swedish = 29,
    [TitledRecord("th", "tha", "Thai", "", 30)]
    Thai = 30,
    [TitledRecord("tr", "tur", "Turkish", "", 31)]
    Turkish = 31,
    [TitledRecord("ur", "urd", "Urdu", "", 32)]
    Urdu = 32,
    [TitledRecord("id", "ind", "Indonesian", "", 33)]
    Indonesian = 33,
    [TitledRecord("uk", "ukr", "Ukrainian", "", 34)]
    Ukrainian = 34,
    [TitledRecord("be", "bel", "Belarusian", "", 35)]
    Belarusian = 35,
    [TitledRecord("sl", "slv", "Slovenian", "", 36)]
    Slovenian = 36,
    [TitledRecord("et", "est", "Estonian", "", 37)]
    Estonian = 37,
    [TitledRecord("lv", "lav", "Latvian", "", 38)]
    Latvian = 38,
    [TitledRecord("lt", "lit", "Lithuanian", "", 39)]
    Lithuanian = 39,
    [TitledRecord("vi", "vie", "Vietnamese", "", 42)]
    Vietnamese = 42,
    [TitledRecord("mk", "mkd", "Macedonian", "", 47)]
    Macedonian = 47,
    [TitledRecord("af", "afr", "Afrikaans", "", 54)]
    Afrikaans = 54,
    [TitledRecord("hi", "hin", "Hindi", "", 57)]
    Hindi = 57,
    [TitledRecord("mt", "mlt", "Maltese", "", 58)]
    Maltese = 58,
    [TitledRecord("ga", "gle", "Irish", "", 60)]
    Irish = 60,
    [TitledRecord("ms", "msa", "Malay", "", 62)]
    Malay = 62,
    [TitledRecord("sw", "swa", "Swahili", "", 65)]
    Swahili = 65,
    [TitledRecord("bn", "ben", "Bengali", "", 69)]
    Bengali = 69,
    [TitledRecord("lb", "ltz", "Luxembourgish", "", 110)]
    Luxembourgish = 110
}
