/*
 * Code-behind for a WPF page that edits a static site's menus, categories and pages, saves each
 * page's markdown and publishes the site through StatGen. The Loaded event fills the website and
 * template lists. The Load button then sets currentWebsite and currentTemplate, reads the
 * template's HTML files and lists the menus. Selecting a menu, then a category, then a page moves
 * the shared current* fields down that chain, and the editors read and write through those fields.
 * Every structural save mutates the loaded Website object and persists it with
 * Common.SaveWebsiteSettings. Saving content writes a .md file and renders just that page to HTML.
 */
#pragma warning disable CS8605
#pragma warning disable CS8600
#pragma warning disable CS8602
#pragma warning disable CS8618

using CoolStatGen.Models;
using CoolStatGen.Utils;
using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using Menu = CoolStatGen.Models.Menu;
using Page = CoolStatGen.Models.Page;

namespace CoolStatGen.Views
{
    public partial class Home : System.Windows.Controls.Page
    {
        /// <summary>
        /// Shared selection state: currentWebsite and currentTemplate are set only by
        /// LoadWebsiteAndTemplate, and the other three follow the list selections and the Add
        /// buttons, so menu, category and page handlers assume a website was loaded first.
        /// </summary>
        public Website currentWebsite;
        public Template currentTemplate;
        public Menu currentMenu;
        public Category currentCategory;
        public Page currentPage;

        /// <summary>
        /// Handlers are attached here in code, so every button and list listed below needs this
        /// constructor to run after InitializeComponent has created the named controls.
        /// </summary>
        public Home()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(Home_Loaded);
            uxWebsiteLoad.Click += new RoutedEventHandler(uxWebsiteLoad_Click);
            uxWebsitePublish.Click += new RoutedEventHandler(UxWebsitePublish_Click);
            uxMenuList.SelectionChanged += new SelectionChangedEventHandler(UxMenuList_SelectionChanged);
            uxMenuAdd.Click += new RoutedEventHandler(uxMenuAdd_Click);
            uxMenuSave.Click += new RoutedEventHandler(uxMenuSave_Click);
            uxMenuCancel.Click += new RoutedEventHandler(uxMenuCancel_Click);
            uxCategoryList.SelectionChanged += new SelectionChangedEventHandler(UxCategoryList_SelectionChanged);
            uxCategoryAdd.Click += new RoutedEventHandler(UxCategoryAdd_Click);
            uxCategorySave.Click += new RoutedEventHandler(UxCategorySave_Click);
            uxCategoryCancel.Click += new RoutedEventHandler(UxCategoryCancel_Click);
            uxPageList.SelectionChanged += new SelectionChangedEventHandler(UxPageList_SelectionChanged);
            uxPageAdd.Click += new RoutedEventHandler(UxPageAdd_Click);
            uxPageSave.Click += new RoutedEventHandler(UxPageSave_Click);
            uxPageCancel.Click += new RoutedEventHandler(UxPageCancel_Click);
            uxContentEdit.Click += new RoutedEventHandler(UxContentEdit_Click);
            uxContentSave.Click += new RoutedEventHandler(UxContentSave_Click);
            uxContentCancel.Click += new RoutedEventHandler(UxContentCancel_Click);
        }

        private void Home_Loaded(object sender, RoutedEventArgs e)
        {
            LoadData();
        }

        private void uxWebsiteLoad_Click(object sender, RoutedEventArgs e)
        {
            LoadWebsiteAndTemplate();
        }

        /// <summary>
        /// Reloading first means a publish always uses the current list selections and freshly read
        /// template files, not whatever was loaded earlier.
        /// </summary>
        private void UxWebsitePublish_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadWebsiteAndTemplate();
                // The selection check has already shown its prompt; nothing is published then.
                if (uxWebsiteList.SelectedItem == null || uxTemplateList.SelectedItem == null) return;
                // A null or empty return means success; any other string is error text that gets
                // prefixed to the failure message below.
                string ret = StatGen.Publish(currentWebsite, currentTemplate);
                if (string.IsNullOrEmpty(ret))
                {
                    // Same fallback as SavePageContent: with Path "C:\Sites\Blog" and no
                    // OutputFolder, the file opened is "C:\Sites\Blog\Html\index.html".
                    string outputFolder = currentWebsite.OutputFolder;
                    if (string.IsNullOrEmpty(outputFolder))
                    {
                        outputFolder = Path.Combine(currentWebsite.Path, "Html");
                    }
                    string htmlFile = outputFolder + "\\index.html";

                    using Process p = new Process();
                    // UseShellExecute hands the .html path to the shell, which opens it with the
                    // default handler for that file type instead of running it as a program.
                    p.StartInfo = new ProcessStartInfo(htmlFile)
                    {
                        UseShellExecute = true
                    };
                    p.Start();
                    Common.DisplayStatusMessage("Published Website: "+currentWebsite.Name, false);
                }
                else
                {
                    Common.DisplayStatusMessage(ret + " - Error while publishing Website: " + currentWebsite.Name, true);
                }
            }
            catch (Exception ex)
            {
                Common.DisplayStatusMessage(ex.Message, true);
            }
        }

        /// <summary>
        /// Choosing a menu makes its first category and that category's first page current and
        /// loads the page's markdown, though those items are not highlighted in their lists and the
        /// page name and title boxes are not filled.
        /// </summary>
        private void UxMenuList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (uxMenuList.SelectedItem == null) return;

            currentMenu = (Menu)uxMenuList.SelectedItem;
            // The previous menu's category and page stop being current, so nothing is saved
            // under them when this menu has no categories or pages.
            currentCategory = null;
            currentPage = null;
            // RefreshPage does nothing when there is no current category, so the page list is
            // emptied here to keep the previous menu's pages from lingering.
            uxPageList.ItemsSource = null;
            RefreshCategory();

            if (uxCategoryList.Items.Count > 0)
            {
                currentCategory = (Category)uxCategoryList.Items[0];
                RefreshPage();

                if (uxPageList.Items.Count > 0)
                {
                    currentPage = (Page)uxPageList.Items[0];
                    RefreshPageContent();
                }
            }
            uxCategoryAdd.IsEnabled = true;
            // The &= can only turn these buttons off: they keep their state when a category or
            // page exists and are disabled when none does.
            uxPageAdd.IsEnabled &= currentCategory != null;
            uxPageSave.IsEnabled &= currentPage != null;
            Common.DisplayStatusMessage("Current Menu: " + currentMenu.Name, false);
        }

        /// <summary>
        /// Only the page list is rebuilt; currentPage is not cleared, so a page from another
        /// category stays current until a page is picked here.
        /// </summary>
        private void UxCategoryList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (uxCategoryList.SelectedItem == null) return;

            currentCategory = (Category)uxCategoryList.SelectedItem;
            RefreshPage();
            uxPageAdd.IsEnabled = true;
            Common.DisplayStatusMessage("Current Category: " + currentCategory.Name, false);
        }

        /// <summary>
        /// Enters add mode; nothing changes in the data until Save, which always creates a new menu
        /// from the name box.
        /// </summary>
        private void uxMenuAdd_Click(object sender, RoutedEventArgs e)
        {
            uxMenuName.Text = "";
            uxMenuName.IsEnabled = true;
            uxMenuAdd.IsEnabled = false;
            uxMenuSave.IsEnabled = true;
            uxMenuCancel.IsEnabled = true;
            uxMenuName.Focus();
        }

        /// <summary>
        /// SaveMenu appends unconditionally, so saving a name that already exists adds a second
        /// menu with the same name.
        /// </summary>
        private void uxMenuSave_Click(object sender, RoutedEventArgs e)
        {
            SaveMenu();
            uxMenuName.IsEnabled = false;
            uxMenuAdd.IsEnabled = true;
            uxMenuEdit.IsEnabled = true;
            uxMenuSave.IsEnabled = false;
            uxMenuCancel.IsEnabled = false;
            uxMenuDelete.IsEnabled = true;
        }

        /// <summary>
        /// Leaves add mode without touching data; Edit and Delete are switched off as well.
        /// </summary>
        private void uxMenuCancel_Click(object sender, RoutedEventArgs e)
        {
            uxMenuName.Text = "";
            uxMenuName.IsEnabled = false;
            uxMenuAdd.IsEnabled = true;
            uxMenuEdit.IsEnabled = false;
            uxMenuSave.IsEnabled = false;
            uxMenuCancel.IsEnabled = false;
            uxMenuDelete.IsEnabled = false;
        }

        /// <summary>
        /// Mirrors the menu add flow; the new category goes under the menu selected in uxMenuList.
        /// </summary>
        private void UxCategoryAdd_Click(object sender, RoutedEventArgs e)
        {
            uxCategoryName.Text = "";
            uxCategoryName.IsEnabled = true;
            uxCategoryAdd.IsEnabled = false;
            uxCategorySave.IsEnabled = true;
            uxCategoryCancel.IsEnabled = true;
            uxCategoryName.Focus();
        }

        private void UxCategorySave_Click(object sender, RoutedEventArgs e)
        {
            SaveCategory();
            uxCategoryName.IsEnabled = false;
            uxCategoryAdd.IsEnabled = true;
            uxCategoryEdit.IsEnabled = true;
            uxCategorySave.IsEnabled = false;
            uxCategoryCancel.IsEnabled = false;
            uxCategoryDelete.IsEnabled = true;
        }

        private void UxCategoryCancel_Click(object sender, RoutedEventArgs e)
        {
            uxCategoryName.Text = "";
            uxCategoryName.IsEnabled = false;
            uxCategoryAdd.IsEnabled = true;
            uxCategoryEdit.IsEnabled = false;
            uxCategorySave.IsEnabled = false;
            uxCategoryCancel.IsEnabled = false;
            uxCategoryDelete.IsEnabled = false;
        }

        /// <summary>
        /// Fills the page fields from the selected page and loads its markdown file into the
        /// editor.
        /// </summary>
        private void UxPageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (uxPageList.SelectedItem == null) return;

            currentPage = (Page)uxPageList.SelectedItem;
            uxPageName.Text = currentPage.Name;
            uxPageTitle.Text = currentPage.Title;
            uxPageFeatured.IsChecked = currentPage.Featured;
            RefreshPageContent();
            uxContentEdit.IsEnabled = true;
            uxPageSave.IsEnabled = true;
            Common.DisplayStatusMessage("Current Page: " + currentPage.Name, false);
        }

        /// <summary>
        /// Clearing currentPage is what makes SavePage create a new page instead of updating the
        /// selected one.
        /// </summary>
        private void UxPageAdd_Click(object sender, RoutedEventArgs e)
        {
            currentPage = null;
            uxPageName.Text = "";
            uxPageTitle.Text = "";
            uxPageFeatured.IsChecked = false;
            uxPageName.IsEnabled = true;
            uxPageAdd.IsEnabled = false;
            uxPageSave.IsEnabled = true;
            uxPageCancel.IsEnabled = true;
            uxPageName.Focus();
        }

        /// <summary>
        /// SavePage either adds a page or updates the current one, depending on currentPage.
        /// </summary>
        private void UxPageSave_Click(object sender, RoutedEventArgs e)
        {
            SavePage();
            uxPageName.IsEnabled = false;
            uxPageAdd.IsEnabled = true;
            uxPageEdit.IsEnabled = true;
            uxPageSave.IsEnabled = false;
            uxPageCancel.IsEnabled = false;
            uxPageDelete.IsEnabled = true;

        }

        private void UxPageCancel_Click(object sender, RoutedEventArgs e)
        {
            uxPageName.Text = "";
            uxPageTitle.Text = "";
            uxPageName.IsEnabled = false;
            uxPageAdd.IsEnabled = true;
            uxPageEdit.IsEnabled = false;
            uxPageSave.IsEnabled = false;
            uxPageCancel.IsEnabled = false;
            uxPageDelete.IsEnabled = false;
        }

        /// <summary>
        /// The content editor stays read-only until this is clicked.
        /// </summary>
        private void UxContentEdit_Click(object sender, RoutedEventArgs e)
        {
            uxContent.IsEnabled = true;
            uxContentEdit.IsEnabled = false;
            uxContentSave.IsEnabled = true;
            uxContentCancel.IsEnabled = true;
            uxContent.Focus();
        }

        /// <summary>
        /// Because the button states change only after SavePageContent returns, a failure leaves
        /// the editor in edit mode with the unsaved text still in place.
        /// </summary>
        private void UxContentSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SavePageContent();
                uxContent.IsEnabled = false;
                uxContentEdit.IsEnabled = true;
                uxContentSave.IsEnabled = false;
                uxContentCancel.IsEnabled = false;
                Common.DisplayStatusMessage("Saved and Published Page: " + currentPage.Name, false);
            }
            catch (Exception ex)
            {
                Common.DisplayStatusMessage(ex.Message, true);
            }
        }

        /// <summary>
        /// Re-reading the file from disk discards any unsaved edits in the editor.
        /// </summary>
        private void UxContentCancel_Click(object sender, RoutedEventArgs e)
        {
            RefreshPageContent();
            uxContent.IsEnabled = false;
            uxContentEdit.IsEnabled = true;
            uxContentSave.IsEnabled = false;
            uxContentCancel.IsEnabled = false;
        }

        /// <summary>
        /// Editing controls start disabled and are turned on step by step as a website, menu and
        /// page are chosen.
        /// </summary>
        private void LoadData()
        {
            uxMenuName.IsEnabled = false;
            uxMenuAdd.IsEnabled = false;
            uxMenuEdit.IsEnabled = false;
            uxMenuSave.IsEnabled = false;
            uxMenuCancel.IsEnabled = false;
            uxMenuDelete.IsEnabled = false;

            uxPageName.IsEnabled = false;
            uxPageAdd.IsEnabled = false;
            uxPageEdit.IsEnabled = false;
            uxPageSave.IsEnabled = false;
            uxPageCancel.IsEnabled = false;
            uxPageDelete.IsEnabled = false;

            uxContent.IsEnabled = false;
            uxContentEdit.IsEnabled = false;
            uxContentSave.IsEnabled = false;
            uxContentCancel.IsEnabled = false;

            uxWebsiteList.ItemsSource = Common.GetWebsites();
            uxTemplateList.ItemsSource = Common.GetTemplates();
            Common.DisplayStatusMessage("Total Websites: " + uxWebsiteList.Items.Count.ToString(), false);
        }

        /// <summary>
        /// Both list selections are required; on a missing one the user is prompted and the
        /// current* fields keep their old values.
        /// </summary>
        private void LoadWebsiteAndTemplate()
        {
            if (uxWebsiteList.SelectedItem == null)
            {
                Common.DisplayStatusMessage("Please select a Site!", true);
                return;
            }

            if (uxTemplateList.SelectedItem == null)
            {
                Common.DisplayStatusMessage("Please select a Template!", true);
                return;
            }

            currentWebsite = (Website)uxWebsiteList.SelectedItem;
            currentTemplate = (Template)uxTemplateList.SelectedItem;

            // currentMenu is not reset, so RefreshMenu reselects the previously current menu if it
            // appears in the new website's menu list.
            RefreshMenu();
            LoadTemplateSettings(currentWebsite);
            uxMenuAdd.IsEnabled = true;
            Common.DisplayStatusMessage("Loaded Website: " + currentWebsite.Name, false);
        }

        /// <summary>
        /// Reads template.html, home.html, post.html and topmenu.html from the template folder; if
        /// that folder does not exist, every template field keeps its previous value.
        /// </summary>
        private void LoadTemplateSettings(Website site)
        {
            if(Directory.Exists(currentTemplate.Path))
            {
                currentTemplate.Text = File.ReadAllText(Path.Combine(currentTemplate.Path, "template.html"));
                currentTemplate.Home = File.ReadAllText(Path.Combine(currentTemplate.Path, "home.html"));
                currentTemplate.Post = File.ReadAllText(Path.Combine(currentTemplate.Path, "post.html"));
                currentTemplate.TopMenu = File.ReadAllText(Path.Combine(currentTemplate.Path, "topmenu.html"));
                currentTemplate.Welcome = currentWebsite.WelcomeText;

                // Side widget placeholders are filled once, at load time, so later renders from
                // currentTemplate.Text already carry this website's widget caption and text.
                currentTemplate.Text = currentTemplate.Text.Replace("@SideWideget1Caption", currentWebsite.SideWideget1Caption);
                currentTemplate.Text = currentTemplate.Text.Replace("@SideWideget1Text", currentWebsite.SideWideget1Text);
                currentTemplate.Text = currentTemplate.Text.Replace("@SideWideget2Caption", currentWebsite.SideWideget2Caption);
                currentTemplate.Text = currentTemplate.Text.Replace("@SideWideget2Text", currentWebsite.SideWideget2Text);
            }
        }

        /// <summary>
        /// Items.Refresh makes the list re-read its source, so menus added to the same collection
        /// instance after it was first assigned also appear.
        /// </summary>
        private void RefreshMenu()
        {
            uxMenuList.DisplayMemberPath = "Name";
            uxMenuList.ItemsSource = currentWebsite.Menus;
            uxMenuList.Items.Refresh();
            uxMenuList.SelectedItem = currentMenu;
            uxMenuList.Focus();
        }

        private void RefreshCategory()
        {
            uxCategoryList.DisplayMemberPath = "Name";
            uxCategoryList.ItemsSource = currentMenu.Categories;
            uxCategoryList.Items.Refresh();
            uxCategoryList.SelectedItem = currentCategory;
            uxCategoryList.Focus();
        }

        private void RefreshPage()
        {
            uxPageList.DisplayMemberPath = "Name";
            if (currentCategory != null)
            {
                uxPageList.ItemsSource = currentCategory.Pages;
                uxPageList.Items.Refresh();
                uxPageList.SelectedItem = currentPage;
                uxPageList.Focus();
            }
        }

        /// <summary>
        /// The file path comes from the menu and page names, lower-cased: Path "C:\Sites\Blog",
        /// menu "News" and page "Intro" give "C:\Sites\Blog\Site\news\intro.md". The category does
        /// not appear in the path.
        /// </summary>
        private void RefreshPageContent()
        {
            string pageContainerDir = Path.Combine(currentWebsite.Path + "\\Site", currentMenu.Name.ToLower() + "\\");
            string pageFile = currentPage.Name.ToLower() + ".md";
            string rawContentData = string.Empty;
            // A missing file is not an error; the editor just shows one empty paragraph.
            if (File.Exists(Path.Combine(pageContainerDir, pageFile)))
            {
                rawContentData = File.ReadAllText(Path.Combine(pageContainerDir, pageFile));
            }
            uxContent.Document.Blocks.Clear();
            // The whole file goes into a single Run, so the markdown is shown as plain text
            // without any formatting.
            uxContent.Document.Blocks.Add(new Paragraph(new Run(rawContentData)));
        }

        private void SaveMenu()
        {
            string menuName = uxMenuName.Text.Trim();
            Menu m = new()
            {
                Name = menuName
            };

            // Websites with no menus yet get their collection created on the first save.
            if (currentWebsite.Menus == null)
                currentWebsite.Menus = new();

            currentWebsite.Menus.Add(m);
            currentMenu = m;
            RefreshMenu();
            Common.SaveWebsiteSettings(currentWebsite);
        }

        /// <summary>
        /// The category is added to the first website menu whose name matches the menu selected in
        /// the list; the collection created above is on that selected menu object itself.
        /// </summary>
        private void SaveCategory()
        {
            string catName = uxCategoryName.Text.Trim();
            Category c = new()
            {
                Name = catName
            };
            Menu m = (Menu)uxMenuList.SelectedItem;
            if (m.Categories == null)
                m.Categories = new();

            currentWebsite.Menus.Where(a => a.Name == m.Name).FirstOrDefault().Categories.Add(c);
            // RefreshCategory lists currentMenu's categories, which is the same menu when the
            // selection came from the list's SelectionChanged handler.
            RefreshCategory();
            Common.SaveWebsiteSettings(currentWebsite);           
        }

        private void SavePage()
        {
            string pageName = uxPageName.Text.Trim();
            string pageTitle = uxPageTitle.Text.Trim();
            // An empty title falls back to the name: name "About" with a blank title is stored
            // with Title "About".
            pageTitle = string.IsNullOrEmpty(pageTitle) ? pageName : pageTitle;
            // An indeterminate checkbox (null) is stored as false.
            var featured = uxPageFeatured.IsChecked ?? default;

            if (currentPage == null)
            {
                Page p = new()
                {
                    Name = pageName,
                    Title = pageTitle,
                    Featured = featured
                };
                if (currentCategory.Pages == null)
                    currentCategory.Pages = new();

                currentCategory.Pages.Add(p);
                currentPage = p;
            }
            else
            {
                // Only title and featured flag change on an existing page; the name is left as it
                // was, so the page keeps the same .md file name.
                currentPage.Title = pageTitle;
                currentPage.Featured = featured;
            }
            RefreshPage();
            Common.SaveWebsiteSettings(currentWebsite);            
        }

        /// <summary>
        /// Saves the editor text as the page's markdown, then renders only this page into the
        /// website's HTML output.
        /// </summary>
        private void SavePageContent()
        {
            // TextRange.Text over the whole document gives plain text, so any formatting in the
            // rich text box is dropped and only the characters are saved.
            TextRange sourceMarkdownData = new(uxContent.Document.ContentStart, uxContent.Document.ContentEnd);
            string content = sourceMarkdownData.Text;
            string pageContainerDir = Path.Combine(currentWebsite.Path + "\\Site", currentMenu.Name.ToLower() + "\\");
            string pageFile = currentPage.Name.ToLower() + ".md";

            // The menu folder under Site is created on the first save of a page in that menu.
            if (!Directory.Exists(pageContainerDir)) Directory.CreateDirectory(pageContainerDir);
            
            File.WriteAllText(Path.Combine(pageContainerDir, pageFile), content);
            string outputFolder = currentWebsite.OutputFolder;
            if (string.IsNullOrEmpty(outputFolder))
            {
                outputFolder = Path.Combine(currentWebsite.Path, "Html");
            }
            // With Path "C:\Sites\Blog", no OutputFolder and menu "News", the page is rendered
            // into "C:\Sites\Blog\Html\news\".
            string htmlOutputPath = outputFolder + "\\" + currentMenu.Name.ToLower() + "\\";
            // This builds the same folder string as pageContainerDir, "C:\Sites\Blog\Site\news\"
            // in that example, and is the folder ProcessFile receives for reading the markdown.
            string rootPageContainer = Path.Combine(currentWebsite.Path, "Site") + "\\" + currentMenu.Name.ToLower() + "\\";

            // Relies on currentTemplate.Text having been filled by LoadTemplateSettings; the post
            // layout replaces @MainBody so content pages use post.html instead of home.html.
            string setTemplateText = currentTemplate.Text;
            setTemplateText = setTemplateText.Replace("@MainBody", currentTemplate.Post);

            // Ignore welcome section for content pages
            setTemplateText = Common.ClearWelcomeSection(setTemplateText);

            string topMenu = currentTemplate.TopMenu;
            StatGen.ProcessFile(currentWebsite, false, currentMenu, currentPage, rootPageContainer, htmlOutputPath, pageFile, setTemplateText, topMenu);
        }
    }
}
