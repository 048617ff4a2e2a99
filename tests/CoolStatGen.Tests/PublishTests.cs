// Sites are laid out in temporary folders the way the program lays them out: the markdown of page
// Intro in menu Docs is read from Path.Combine(site, "Site") + "\\docs\\intro.md", and the page is
// written to output + "\\docs\\intro.html" (on Linux a backslash is part of a file name).
using CoolStatGen.Models;
using CoolStatGen.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CoolStatGen.Tests
{
    public class PublishTests : IDisposable
    {
        private readonly string siteFolder = Directory.CreateTempSubdirectory("coolstatgen").FullName;

        public void Dispose()
        {
            Directory.Delete(siteFolder, true);
        }

        private string MenuFolder(string root, string menu)
        {
            return root + "\\" + menu.ToLower() + "\\";
        }

        private Menu AddMenu(Website site, string name, params string[] pageNames)
        {
            Menu menu = new Menu { Name = name, Categories = new List<Category> { new Category { Name = name + " pages", Pages = new List<Page>() } } };
            Directory.CreateDirectory(MenuFolder(Path.Combine(site.Path, "Site"), name));
            foreach (string pageName in pageNames)
            {
                menu.Categories[0].Pages.Add(new Page { Name = pageName, Title = pageName + " title", Featured = true });
                File.WriteAllText(Path.Combine(MenuFolder(Path.Combine(site.Path, "Site"), name), pageName.ToLower() + ".md"), "Text of " + pageName + ".");
            }
            site.Menus.Add(menu);
            return menu;
        }

        private Website NewSite()
        {
            return new Website { Name = "Demo", Path = siteFolder, OutputFolder = Path.Combine(siteFolder, "out"), WelcomeCaption = "Hello!", WelcomeText = "Welcome to the demo.", Menus = new List<Menu>() };
        }

        // Reads the shipped template the way Home.LoadTemplateSettings does.
        private static Template ShippedTemplate()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Templates", "Basic");
            return new Template
            {
                Name = "Basic",
                Path = path,
                Text = File.ReadAllText(Path.Combine(path, Constants.TemplateMainFileName)),
                Home = File.ReadAllText(Path.Combine(path, Constants.TemplateHomeFileName)),
                Post = File.ReadAllText(Path.Combine(path, Constants.TemplatePostFileName)),
                TopMenu = File.ReadAllText(Path.Combine(path, Constants.TemplateTopMenuFileName))
            };
        }

        private static void AssertNoPlaceholderLeft(string html)
        {
            Assert.Empty(Regex.Matches(html, @"@(?!ActiveTag|SideWideget)[A-Z]\w*"));
        }

        [Fact]
        public void Publish_RendersTheSiteThroughTheShippedTemplate()
        {
            Website site = NewSite();
            AddMenu(site, "Docs", "Intro", "Setup", "Usage", "Faq");
            AddMenu(site, "Blog", "Post1", "Post2", "Post3", "Post4");

            Assert.Equal("", StatGen.Publish(site, ShippedTemplate()));

            string index = File.ReadAllText(Path.Combine(site.OutputFolder, "index.html"));
            Assert.Contains("Welcome to the demo.", index);
            Assert.Contains("<a href=\"docs\\faq.html\">Faq title</a>", index);
            Assert.Contains("<a href=\"blog\\post4.html\">Post4 title</a>", index);
            Assert.Contains("href=\"style.css\"", index);
            AssertNoPlaceholderLeft(index);
            Assert.True(File.Exists(Path.Combine(site.OutputFolder, "style.css")));

            string page = File.ReadAllText(Path.Combine(MenuFolder(site.OutputFolder, "Blog"), "post2.html"));
            Assert.Contains("<title>Demo - Post2 title</title>", page);
            Assert.Contains("<p>Text of Post2.</p>", page);
            Assert.Contains("<a href=\"post3.html\">Post3 title</a>", page);
            Assert.Contains("<li class=\"active\"><a href=\"..\\blog\\post1.html\">Blog</a></li>", page);
            Assert.Contains("<a href=\"..\\docs\\intro.html\">Docs</a>", page);
            Assert.DoesNotContain("Welcome to the demo.", page);
            AssertNoPlaceholderLeft(page);
        }

        [Fact]
        public void Publish_SkipsMenusAndCategoriesWithoutPagesAndReportsWhatItCannotDo()
        {
            Website site = NewSite();
            site.IndexSiteMap = true;
            Menu docs = AddMenu(site, "Docs", "Intro");
            docs.Categories.Add(new Category { Name = "Later" });
            site.Menus.Add(new Menu { Name = "News" });
            string templateFolder = Path.Combine(siteFolder, "template");
            Directory.CreateDirectory(Path.Combine(templateFolder, "css"));
            File.WriteAllText(Path.Combine(templateFolder, "css", "site.css"), "body {}");
            Template template = new Template { Path = templateFolder, Text = "@TopMenu|@SideMenu|@MainBody", Home = "", Post = "@Body", TopMenu = "[@MenuName]" };

            Assert.Equal("", StatGen.Publish(site, template));

            Assert.True(File.Exists(Path.Combine(site.OutputFolder, "css", "site.css")));
            string index = File.ReadAllText(Path.Combine(site.OutputFolder, "index.html"));
            Assert.Equal("[Docs]|<b>Docs pages</b><ul><li>Intro title</li></ul><b>Later</b><ul></ul>|"
                + "<ol><li>Docs<ol><li>Docs pages<ol><li><a href=\"docs\\intro.html\">Intro title</a></li></ol></li><li>Later<ol></ol></li></ol></li><li>News<ol></ol></li></ol>", index);

            docs.Categories[0].Pages.Add(new Page { Name = "Missing", Title = "Missing" });
            Assert.StartsWith("Docs>Docs pages>Missing : Could not find file", StatGen.Publish(site, template));

            site.Menus = null;
            Assert.Equal("Creating index file : No menus available!", StatGen.Publish(site, template));
        }

        [Fact]
        public void ProcessFile_SavesAPageTheWayTheContentEditorDoes()
        {
            Website site = NewSite();
            Menu docs = AddMenu(site, "Docs", "Intro");
            Page page = docs.Categories[0].Pages[0];
            File.WriteAllText(Path.Combine(MenuFolder(Path.Combine(site.Path, "Site"), "Docs"), "intro.md"), "# Getting started\r\nSee *this*.\r\n");
            Template template = ShippedTemplate();
            string text = Common.ClearWelcomeSection(template.Text.Replace("@MainBody", template.Post));

            StatGen.ProcessFile(site, false, docs, page, MenuFolder(Path.Combine(site.Path, "Site"), "Docs"), MenuFolder(site.OutputFolder, "Docs"), "intro.md", text, template.TopMenu);

            string html = File.ReadAllText(Path.Combine(MenuFolder(site.OutputFolder, "Docs"), "intro.html"));
            Assert.Contains("<h1>Getting started</h1>", html);
            Assert.Contains("<em>this</em>", html);
            Assert.Contains("<h2>Intro title</h2>", html);
            Assert.DoesNotContain("jumbotron", html);
        }

        [Fact]
        public void ProcessFile_ExpandsPageMarkersAndSkipsDashFiles()
        {
            Website site = NewSite();
            Menu docs = AddMenu(site, "Docs", "Intro");
            string source = MenuFolder(Path.Combine(site.Path, "Site"), "Docs");
            File.WriteAllText(Path.Combine(source, "intro.md"), "[E:scores.csv]\n\n[I:assets/a.png] ✔ ✘ ![flag](../assets/flags/x.png) ![pic](p.png)");
            File.WriteAllText(Path.Combine(source, "scores.csv"), "Name,Score\r\nAnn,\"1,5\"\r\n");
            File.WriteAllText(Path.Combine(source, "-draft.md"), "draft");
            string output = MenuFolder(site.OutputFolder, "Docs");

            StatGen.ProcessFile(site, false, docs, docs.Categories[0].Pages[0], source, output, "intro.md", "@Body", "");
            StatGen.ProcessFile(site, false, docs, docs.Categories[0].Pages[0], source, output, "-draft.md", "@Body", "");

            string html = File.ReadAllText(Path.Combine(output, "intro.html"));
            Assert.Contains("<table><tr><th>Name</th><th>Score</th></tr><tr><td>Ann</td><td>1,5</td></tr></table>", html);
            Assert.Contains("<img src=\"../assets/a.png\"/>", html);
            Assert.Contains("<span style=\"color: green\">✔</span> <span style=\"color: red\">✘</span>", html);
            Assert.Contains("<img src=\"../assets/flags/x.png\"", html);
            Assert.Contains("<img class=\"card-img-top\" src=\"p.png\"", html);
            Assert.False(File.Exists(Path.Combine(output, "-draft.html")));

            StatGen.ProcessFile(site, true, docs, docs.Categories[0].Pages[0], source, site.OutputFolder, "intro.md", "@Body", "");
            Assert.Contains("<img src=\"assets/a.png\"/>", File.ReadAllText(Path.Combine(site.OutputFolder, "index.html")));
        }
    }
}
