namespace Renvivan.BDD.TaskAction.common
{
    /// <summary>
    /// UI languages, named by the two-letter culture names that the pages' layout code compares.
    /// </summary>
    public enum LanguageSupport
    {
        en,
        de,
        es,
        fr,
        ja,
        zh,
        ko
    }
}
