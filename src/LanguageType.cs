/// <summary>
/// 语言类型; each name is a column of the LocalizationData table.
/// </summary>
public enum LanguageType
{
    Chinese,
    English
}
