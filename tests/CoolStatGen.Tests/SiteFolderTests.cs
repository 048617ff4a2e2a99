// Common reads and writes Sites\ and Templates\ relative to the working directory, so every test
// that changes it stays in this one class and none of them runs beside another.
using CoolStatGen.Models;
using CoolStatGen.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace CoolStatGen.Tests
{
    public class SiteFolderTests : IDisposable
    {
        private readonly string originalFolder = Directory.GetCurrentDirectory();
        private readonly string workFolder = Directory.CreateTempSubdirectory("coolstatgen").FullName;

        public SiteFolderTests()
        {
            Directory.SetCurrentDirectory(workFolder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(originalFolder);
            Directory.Delete(workFolder, true);
        }

        [Fact]
        public void GetWebsites_WritesDefaultSettingsForAFolderWithoutThem()
        {
            string folder = Path.Combine("Sites", "Blog");
            Directory.CreateDirectory(folder);

            Website site = Assert.Single(Common.GetWebsites());

            Assert.Equal(folder, site.Path);
            Assert.Equal("Welcome text goes here...", site.WelcomeText);
            Assert.True(File.Exists(Path.Combine(folder, Constants.SettingsFileName)));
            Assert.Equal("Welcome text goes here...", Assert.Single(Common.GetWebsites()).WelcomeText);
        }

        [Fact]
        public void SavedSettings_AreReadBackWithMenusCategoriesAndPages()
        {
            Website site = Common.GetWebsiteNew(Path.Combine("Sites", "Shop"));
            Directory.CreateDirectory(site.Path);
            site.IndexSiteMap = true;
            Page page = new Page { Name = "Intro", Title = "Introduction", Featured = true };
            site.Menus = new List<Menu> { new Menu { Name = "Docs", Categories = new List<Category> { new Category { Name = "Basics", Pages = new List<Page> { page } } } } };

            Common.SaveWebsiteSettings(site);
            Website read = Assert.Single(Common.GetWebsites());

            Assert.True(read.IndexSiteMap);
            Assert.False(string.IsNullOrEmpty(read.LastUpdatedDate));
            Category category = Assert.Single(Assert.Single(read.Menus).Categories);
            Assert.Equal("Basics", category.Name);
            Page readPage = Assert.Single(category.Pages);
            Assert.Equal(("Intro", "Introduction", true), (readPage.Name, readPage.Title, readPage.Featured));
        }

        [Fact]
        public void GetTemplates_ListsEveryTemplateFolder()
        {
            Directory.CreateDirectory(Path.Combine("Templates", "Basic"));
            Directory.CreateDirectory(Path.Combine("Templates", "Dark"));

            List<Template> templates = Common.GetTemplates();

            Assert.Equal(new[] { "Basic", "Dark" }, templates.Select(t => Path.GetFileName(t.Path)).OrderBy(n => n));
        }
    }
}
