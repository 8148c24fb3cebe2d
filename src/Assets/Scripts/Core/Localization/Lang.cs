namespace Assets.Scripts.Core.Localization
{
    /// <summary>
    /// Translation by key; the keys are the English texts. The repository holds no translation
    /// data, so no key has an entry and each key is its own text.
    /// </summary>
    public static class Lang
    {
        public static string Transl(string key)
        {
            return key;
        }
    }
}
