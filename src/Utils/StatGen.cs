/*
 * Generates the static site. Publish copies the template folder into the output folder and checks
 * that the first menu's first category has pages. It then builds the home body from either a site
 * map or Home fragments with featured-page cards, and writes it by processing the first menu's
 * first page as index.html in the output root. Every page is then rendered with the Post fragment
 * into a subfolder named after its lowercased menu. ProcessFile turns one markdown file into HTML.
 * Publish returns an empty string on success, otherwise the current step text plus the reason.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using CoolStatGen.Models;
using HeyRed.MarkdownSharp;

namespace CoolStatGen.Utils
{
    public  class StatGen
    {
        /// <summary>
        /// Creates the static site and returns any error strings or stores success flag in a success string
        /// </summary>
        /// <param name="website"></param>
        /// <param name="template"></param>
        /// <returns>String</returns>
        public static string Publish(Website website, Template template)
        {
            // Holds the current step; on an early return or an exception it becomes the message
            // returned to the caller.
            string ret = "";

            try
            {
                // Ouput Folder
                string outputFolder = website.OutputFolder;
                // With no output folder set, pages go to an Html folder under the website path.
                if (string.IsNullOrEmpty(outputFolder))
                {
                    outputFolder = Path.Combine(website.Path, "Html");
                }

                // Copy all files from template folder to output folder
                FileHelper.CopyDir(template.Path, outputFolder);

                // Specify output folder for all sites
                string siteFolder = Path.Combine(website.Path, "Site");

                // Get top menu for all sites
                string topMenu = template.TopMenu;


                // Create Index file
                 ret = "Creating index file";
                string mainTemplate = template.Text;

                // Get Body of Home Page index.html
                string mainBody = string.Empty;

                // The home page is built from the first menu's first category's first page, so
                // each link in that chain must exist; each failed check returns the step text plus
                // a reason.
                if (website.Menus == null || website.Menus.Count == 0)
                {
                    ret += " : No menus available!";
                    return ret;
                }
                if (website.Menus.First().Categories == null)
                {
                    ret += " : No categories available under first menu!";
                    return ret;
                }
                if (website.Menus.First().Categories.Count == 0)
                {
                    ret += " : No categories available under first menu!";
                    return ret;
                }
                if (website.Menus.First().Categories.First().Pages == null)
                {
                    ret += " : No categories available under first menu's first category!";
                    return ret;
                }
                if (website.Menus.First().Categories.First().Pages.Count == 0)
                {
                    ret += " : No categories available under first menu's first category!";
                    return ret;
                }

                // Feature cards 1 - 4
                foreach (var menu in website.Menus)
                {
                    // Each menu appends its own copy of the Home fragment, and the replacements
                    // run over the whole accumulated body, so they only touch placeholders still
                    // left, which are those in the copy just appended.
                    mainBody += template.Home;
                    mainBody = mainBody.Replace("@Header", menu.Name);

                    // The card counter restarts per menu, so each menu's fragment fills
                    // @FeatureImage1, @FeatureTitle1 and so on from its own featured pages in
                    // category and page order.
                    int featureCards = 0;
                    foreach (var category in menu.Categories ?? Enumerable.Empty<Category>())
                    {
                        foreach (var file in category.Pages ?? Enumerable.Empty<Page>())
                        {
                            if (file.Featured)
                            {
                                featureCards++;
                                // A featured page named Intro gets the card image
                                // assets\intro.jpg.
                                string imgLink = $@"assets\{file.Name.ToLower()}.jpg";
                                mainBody = mainBody.Replace("@FeatureImage" + featureCards.ToString(), imgLink);
                                mainBody = mainBody.Replace("@FeatureTitle" + featureCards.ToString(), file.Title);
                                mainBody = mainBody.Replace("@FeatureText" + featureCards.ToString(), "");
                                // Links are relative to the output root, where the home page is
                                // written; menu Docs and page Intro give docs\intro.html.
                                string fileLink = menu.Name.ToLower() + "\\" + file.Name.ToLower() + ".html";
                                mainBody = mainBody.Replace("@FeatureFile" + featureCards.ToString(), fileLink);
                            }
                            // Leaves only the current category's page loop once the fourth card is
                            // filled.
                            if (featureCards == 4)
                            {
                                break;
                            }
                        }
                    }
                }

                // With IndexSiteMap set, the card body is not used and the site map becomes the
                // home body.
                if (website.IndexSiteMap)
                {
                    mainTemplate = mainTemplate.Replace("@MainBody", GetSiteMap(website.Menus));
                }
                else
                {
                    mainTemplate = mainTemplate.Replace("@MainBody", mainBody);
                }

                // Welcome Section
                mainTemplate = mainTemplate.Replace("@WelcomeCaption", website.WelcomeCaption);
                mainTemplate = mainTemplate.Replace("@WelcomeText", website.WelcomeText);
               

                // Get First Menu
                string firstMenuDir = siteFolder + "\\" + website.Menus.First().Name.ToLower() + "\\";

                // Get First Menu's First Page
                Page firstPage = website.Menus.First().Categories.First().Pages.First();

                // Home Page contains a special file- /menu/first_page.md
                // Process the first page, it has to be placed in root 
                ProcessFile(website, true, website.Menus.First(), firstPage,
                            firstMenuDir, outputFolder, firstPage.Name.ToLower() + ".md",
                            mainTemplate, topMenu);

                // The home page has now been written as index.html in the output root; from here
                // ret names each page, so a failure points at it.
                ret = "Creating other files";
                // Restarts from the raw main template, because the copy used for the index already
                // had its placeholders replaced.
                mainTemplate = template.Text;
                mainTemplate = mainTemplate.Replace("@MainBody", template.Post);

                // Reset Welcome Section - Only Index Page has welcome section, the rest should not
                mainTemplate = Common.ClearWelcomeSection(mainTemplate);

                // Every page is processed here, including the first one, which is written again
                // into its menu folder under its own name.
                foreach (var menu in website.Menus)
                {
                    foreach (var category in menu.Categories ?? Enumerable.Empty<Category>())
                    {
                        foreach (var file in category.Pages ?? Enumerable.Empty<Page>())
                        {
                            // Loop for each url and create its folder and URL for it.
                            siteFolder = Path.Combine(website.Path, "Site") + "\\" + menu.Name.ToLower() + "\\";
                            // Source and target are the menu's subfolders under Site and under the
                            // output folder, which match the folder-relative links ProcessFile
                            // writes for non-first pages.
                            string outputURLDir = outputFolder + "\\" + menu.Name.ToLower() + "\\";
                              // For menu Docs, category Basics and page Intro, a failure returns
                              // "Docs>Basics>Intro : " followed by the exception message.
                              ret = menu.Name + ">" + category.Name + ">" + file.Name;
                            ProcessFile(website, false,
                                       menu, file,
                                       siteFolder, outputURLDir, file.Name.ToLower() + ".md",
                                        mainTemplate, topMenu);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                 ret = ret  + " : " + e.Message;
                return ret;
            }
            // Reaching here means every page was written; the empty string signals success to the
            // caller.
            return "";
        }

        /// <summary>
        /// Builds one page from side navigation for the menu's categories, top navigation across
        /// all menus, site-wide placeholders and the converted markdown with its custom markers
        /// expanded. The result is written to dstDir with an .html extension. firstPage switches
        /// links to root-relative form and renames the output to index.html. File names starting
        /// with a dash produce no output.
        /// </summary>
        public static void ProcessFile(Website website, bool firstPage,
                                        Menu menu, Page page,
                                        string srcDir, string dstDir, string fileName,
                                        string mainTemplate, string topMenuTemplate)
        {
            // Skip files starting with - //
            if (fileName.StartsWith("-"))
                return;

            // Left Nav Bar
            string leftNav = string.Empty;
            // Each category becomes a bold heading over a list of its pages; a category with no
            // pages yet gets an empty list.
            foreach (var category in menu.Categories)
            {
                leftNav = leftNav + "<b>" + category.Name + "</b>" + "<ul>";
                foreach (var f in category.Pages ?? Enumerable.Empty<Page>())
                {
                    string link = "";
                    // The home page sits in the output root, so its links need the menu folder;
                    // other pages share a folder with their sibling pages.
                    if (firstPage)
                    {
                        link = menu.Name.ToLower() + "\\" + f.Name.ToLower() + ".html";
                    }
                    else
                    {
                        link = f.Name.ToLower() + ".html";
                    }
                    // Reference comparison shows the current page as plain text instead of a link.
                    if (f == page)
                    {
                        leftNav = leftNav + "<li>" + f.Title + "</li>";
                    }
                    else
                    {
                        leftNav = leftNav + "<li>" + "<a href=\"" + link + "\">" + f.Title + "</a>" + "</li>";
                    }
                }
                leftNav += "</ul>";
            }

            // Top Menu 
            string topMenus = string.Empty;
            string topMenu = string.Empty;

            // Each menu links to its first category's first page; menus with no category, or whose
            // first category has no pages, get no entry.
            foreach (var siteMenu in website.Menus)
            {
                // some of the menus may not have any pages yet, need to ignore menu's with no pages

                string siteMenuFileName = "";
                if (siteMenu.Categories?.FirstOrDefault()?.Pages == null)
                {
                    continue;
                }
                if (siteMenu.Categories.First().Pages.Count == 0)
                {
                    continue;
                }
                if (firstPage)
                {
                    siteMenuFileName = siteMenu.Name.ToLower() + "\\" + siteMenu.Categories.First().Pages.First().Name.ToLower() + ".html";
                }
                else
                {
                    // Non-first pages sit one folder below the root, so they go up a level before
                    // entering the target menu folder.
                    siteMenuFileName = @"..\" + siteMenu.Name.ToLower() + "\\" + siteMenu.Categories.First().Pages.First().Name.ToLower() + ".html";
                }
                topMenu = topMenuTemplate.Replace("@FileName", siteMenuFileName);
                topMenu = topMenu.Replace("@MenuName", siteMenu.Name);
                // Only the current menu's entry has @ActiveTag replaced with active; the others
                // have it removed.
                if (siteMenu == menu)
                {
                    topMenu = topMenu.Replace("@ActiveTag", "active");
                }
                topMenu = topMenu.Replace("@ActiveTag", "");
                topMenus += topMenu;
            }

            // Template
            string template = mainTemplate;

            // Top menu
            template = template.Replace("@TopMenu", topMenus);

            // Side Menu
            template = template.Replace("@SideMenu", leftNav);

            // Main Body
            template = template.Replace("@Header", page.Title);
            
            // Site dynamic info
            template = template.Replace("@SiteName", website.Name);
            template = template.Replace("@Description", website.Description);
            template = template.Replace("@Author", website.Author + " - Powered By: CoolStatGen");
            
            template = template.Replace("@Title", website.Name + " - " + page.Title);
            
            // Footer
            template = template.Replace("@Footer", "© All rights reserved <br/> Last updated: " + DateTime.Now.ToString("dd-MMM-yyyy hh:mm tt"));


            // The markdown is read under its original name, before the first page's name is
            // changed to index.
            string fileContents = File.ReadAllText(Path.Combine(srcDir, fileName));

            // First page
            if (firstPage)
            {
                // The index lives in the output root, so parent-relative paths in the template are
                // stripped; the name replacement turns intro.md into index.md, which is saved as
                // index.html.
                template = template.Replace(@"../", "");
                fileName = fileName.Replace(page.Name.ToLower(), "index");
            }


            // Markdown
            var mdConverter = new Markdown
            {
                AutoHyperlink = true,
                AutoNewLines = true,
            };
            string html = mdConverter.Transform(fileContents);
            // Every image produced by the markdown gets the card-img-top class, except images
            // under ../assets/flags/, which the next line restores.
            html = html.Replace("<img src=", "<img class=\"card-img-top\" src=");

            // Not all images in every page need to have card leave them as normal
            html = html.Replace("<img class=\"card-img-top\" src=\"../assets/flags/", "<img src=\"../assets/flags/");

            // Embed csv file as HTML Table
            Regex EmbedRegEx = new Regex(@"\[E:([^\]]*)\]");
            // [E:name] markers are matched after markdown conversion and replaced by an HTML table
            // built from that CSV file in srcDir; [E:scores.csv] reads scores.csv.
            MatchCollection EmbedMatches = EmbedRegEx.Matches(html);
            foreach (Match m in EmbedMatches)
            {
                string csvFileName = GetCSVFileName(m.Value);
                html = html.Replace(m.Value, FileHelper.GetHtmlTableFromCSVFile(srcDir, csvFileName));
            }

            // Correct and Wrong
            html = html.Replace("✔", "<span style=\"color: green\">✔</span>");
            // Check and cross marks are wrapped in green and red spans.
            html = html.Replace("✘", "<span style=\"color: red\">✘</span>");

            // Embed an image
            Regex ImageRegEx = new Regex(@"\[I:([^\]]*)\]");
            // [I:path] markers are expanded after the class rewrite, so these images get no card
            // class; [I:assets/a.png] becomes an img tag with src ../assets/a.png, or assets/a.png
            // on the index in the output root.
            MatchCollection ImageMatches = ImageRegEx.Matches(html);
            foreach (Match m in ImageMatches)
            {
                string x = m.Value.Replace("[I:", "");
                x = x.Replace("]", "");
                x = "<img src=\"" + (firstPage ? "" : "../") + x + "\"/>";
                html = html.Replace(m.Value, x);
            }

            // Page Text, which came from md file
            html = template.Replace("@Body", html);

            // Create Directory
            if (!Directory.Exists(dstDir)) { Directory.CreateDirectory(dstDir); }

            // Save Html File For Page
            File.WriteAllText(Path.Combine(dstDir, fileName.Replace(".md", ".html")), html);
        }

        private static string GetCSVFileName(string fileNameBlock)
        {
            // Strips the marker syntax, so [E:data.csv] yields data.csv.
            return fileNameBlock.Replace("[E:", "").Replace("]", "");
        }


        /// <param name="menus"></param>
        /// <returns>Returns html string for Site Map</returns>
        private static string GetSiteMap(List<Menu> menus)
        {
            // Builds nested ordered lists of menus, categories and linked page titles, with links
            // relative to the output root; only an empty menu list returns this notice.
            string ret = "<p>No menus are added to the site. Please add menus, categories and pages!</p>";
            if (menus.Count == 0)
            {
                return ret;
            }

            ret = "<ol>";
            foreach (Menu menu in menus)
            {
                ret += $@"<li>{menu.Name}";
                ret += "<ol>";
                foreach (Category category in menu.Categories ?? Enumerable.Empty<Category>())
                {
                    ret += $@"<li>{category.Name}<ol>";
                    foreach (Page f in category.Pages ?? Enumerable.Empty<Page>())
                    {
                        string link = menu.Name.ToLower() + "\\" + f.Name.ToLower() + ".html";
                        ret += $@"<li><a href=""{link}"">{f.Title}</a></li>";

                    }
                    ret += "</ol></li>";
                }
                ret += "</ol></li>";   
            }
            ret += "</ol>";

            return ret;
        }

        private static string GetFeatureCards(List<Menu> menus)
        {
            string ret ="";

            return ret;
        }
    }
}
