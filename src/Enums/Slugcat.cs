namespace Desiccation.Enums
{
    /// <summary>
    /// The mod's slugcats. SlugBase registers the names when it reads their files.
    /// </summary>
    public static class Slugcat
    {
        public static readonly SlugcatStats.Name Trailblazer = new SlugcatStats.Name("Trailblazer", false);
        public static readonly SlugcatStats.Name Dreamer = new SlugcatStats.Name("Dreamer", false);
        public static readonly SlugcatStats.Name Viper = new SlugcatStats.Name("Viper", false);
        public static readonly SlugcatStats.Name Oracle = new SlugcatStats.Name("Oracle", false);
        public static readonly SlugcatStats.Name Embalmer = new SlugcatStats.Name("Embalmer", false);
    }
}
