/// <summary>
/// 本地化数据类
/// </summary>
public class LocalizationData : ICSVData<LocalizationData>
{
    public LocalizationData()
    {
        InitData("LocalizationData");
    }

    /// <summary>
    /// 获取指定语言key的本地化数据
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetText(string key, LanguageType language)
    {
        // The language enum's name is the first lookup argument, so it must match the data's
        // language names.
        return GetProperty(language.ToString(), key);
    }
}
