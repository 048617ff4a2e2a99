/*
 * Names the settings and template files and the root folder names, and lists the form states that
 * PageSetup.EnableButtons maps to button states.
 */
namespace CoolStatGen.Utils
{
    static class Constants
    {
        public const string SettingsFileName = "SiteSettings.xml";
        public const string TemplateMainFileName = "template.html";
        public const string TemplateHomeFileName = "home.html";
        public const string TemplatePostFileName = "post.html";
        public const string TemplateTopMenuFileName = "topmenu.html";
        public const string RootWebsitesFolderName = "Sites";
        public const string RootTemplatesFolderName = "Templates";
    }

    /// <summary>
    /// Load enables only Add, while Add and Edit enable only Save and Cancel.
    /// </summary>
    public enum PageMode
    {
        Load = 0,
        Select,
        Add,
        Edit,
        Save,
        Cancel,
        Delete
    }


}
