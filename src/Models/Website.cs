/*
 * Holds one site's settings and its menu tree, which Publish reads to generate the site.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace CoolStatGen.Models
{
    public class Website
    {

        public string Name { get; set; }        // id == name
        public string Description { get; set; }
        public string Author { get; set; }
        /// <summary>
        /// Source root; markdown is read from Site\menu under it.
        /// </summary>
        public string Path { get; set; }
        public Boolean IndexSiteMap { get; set; }
        /// <summary>
        /// When empty, output goes to an Html folder under Path.
        /// </summary>
        public string OutputFolder { get; set; }
        public string WelcomeCaption { get; set; }
        public string WelcomeText { get; set; }
        public string SideWideget1Caption { get; set; }
        public string SideWideget1Text { get; set; }
        public string SideWideget2Caption { get; set; }
        public string SideWideget2Text { get; set; }
        public string LastUpdatedDate { get; set; }
        public List<Menu> Menus { get; set; }

    }
}
