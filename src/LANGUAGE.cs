/// <summary>
/// Languages of the text sheet; each name is its XML element name.
/// </summary>
public enum LANGUAGE
{
    English,
    Korean,
    Japanese,
    French,
    German,
    ChineseSimple,
    ChineseTraditional,
    Russian,
    Spanish,
    Portuguese,
    Dutch,
    Italian
}
