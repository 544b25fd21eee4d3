/// <summary>
/// 本地化管理: texts of the current language, Chinese by default.
/// </summary>
public class LocalizationManager : SingletonBase<LocalizationManager>
{
    public LanguageType language = LanguageType.Chinese;

    public string GetText(string key)
    {
        return LocalizationData.Instance.GetText(key, language);
    }
}
