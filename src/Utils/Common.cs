/*
 * Shared helpers that map folders under Sites and Templates, relative to the working directory, to
 * Website and Template objects. GetWebsites reads each site's SiteSettings.xml. When that file is
 * missing, it creates and saves default settings through GetWebsiteNew and SaveWebsiteSettings, so
 * listing sites can write files. The class also forwards status text to the main window and strips
 * the welcome block from template text.
 */
using CoolStatGen.Models;
using CoolStatGen.Views;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace CoolStatGen.Utils
{
    static class Common
    {
        /// <summary>
        /// Get all available websites.
        /// </summary>
        /// <returns></returns>
        public static List<Website> GetWebsites()
        {
            List<Models.Website> websiteList = new List<Models.Website>();
            if (!Directory.Exists("Sites"))
            {
                Directory.CreateDirectory("Sites");
            }
            // Subfolders come back in no guaranteed order, and the returned list keeps that order.
            string[] websiteFolders = Directory.GetDirectories("Sites");
            foreach (var folder in websiteFolders)
            {
                Models.Website website = null;
                if (File.Exists(Path.Combine(folder, "SiteSettings.xml")))
                {
                    website = Utils.FileHelper.DeSerializeObject<Models.Website>(Path.Combine(folder, "SiteSettings.xml"));
                }
                else
                {
                    // A folder without a settings file gets default settings written at once, so
                    // later reads find the file.
                    website = GetWebsiteNew(folder);
                    SaveWebsiteSettings(website);
                }
                websiteList.Add(website);
            }
            return websiteList;
        }

        /// <summary>
        /// Create a basic website settings object.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static Models.Website GetWebsiteNew(string path)
        {
            // Name drops the Sites\ prefix, so Sites\Blog gives the name Blog and an output folder
            // of Sites\Blog\Html. Fields not set here keep the Website type's own defaults.
            return new Models.Website()
            {
                Path = path,
                Name = path.Replace(@"Sites\", ""),
                OutputFolder = path + @"\Html",
                WelcomeText = "Welcome text goes here...",
                SideWideget1Text = "Widget 1 text goes here...",
                SideWideget2Text = "Widget 2 text goes here..."
            };
        }

        /// <summary>
        /// Get the list of template stored under the Templates folder.
        /// </summary>
        /// <returns></returns>
        public static List<Models.Template> GetTemplates()
        {
            if (!Directory.Exists("Templates"))
            {
                Directory.CreateDirectory("Templates");
            }
            string[] templateFolders = Directory.GetDirectories("Templates");
            List<Models.Template> templates = new List<Models.Template>();
            foreach (string path in templateFolders)
            {
                Models.Template template = new Models.Template();
                template.Path = path;
                // Uses the same prefix stripping as site names, so Templates\Basic becomes Basic.
                template.Name = path.Replace(@"Templates\", "");
                templates.Add(template);
            }
            return templates;
        }

        /// <summary>
        /// Save the given website details.
        /// </summary>
        /// <param name="webSite"></param>
        public static void SaveWebsiteSettings(Models.Website webSite)
        {
            // Stamps the local time as text in dd-MMM-yyyy hh:mm tt form, then overwrites
            // SiteSettings.xml in the site's folder, which must already exist.
            webSite.LastUpdatedDate = DateTime.Now.ToString("dd-MMM-yyyy hh:mm tt");
            Utils.FileHelper.SerializeObject(webSite, Path.Combine(webSite.Path, "SiteSettings.xml"));
        }

        /// <summary>
        /// Display the given status message in the window's status bar.
        /// </summary>
        /// <param name="messageText"></param>
        /// <param name="alertFlag"></param>
        public static void DisplayStatusMessage(string messageText, bool alertFlag = false)
        {
            // Assumes the application's main window is a MainWindow, because the cast throws
            // otherwise.
            MainWindow main = (MainWindow)System.Windows.Application.Current.MainWindow;
            main.DisplayStatusMessage(messageText, alertFlag);
        }

        /// <summary>
        /// Clear the welcome section from the given template content.
        /// </summary>
        /// <param name="templateText"></param>
        /// <returns></returns>
        public static string ClearWelcomeSection(string templateText)
        {
            // Blanks both placeholders and removes the jumbotron header's tags. Every </header> in
            // the text is removed, not only the one that closes that header.
            templateText = templateText.Replace("@WelcomeCaption", "");
            templateText = templateText.Replace("@WelcomeText", "");
            templateText = templateText.Replace("<header class=\"jumbotron my-4\">", "");
            templateText = templateText.Replace("</header>", "");
            return templateText;
        }
    }
}
