/*
 * Drives the site editor page. On load it fills the list from the Sites folder, and picking an
 * entry copies that site's settings into the form fields. The buttons move the page between modes
 * through a shared PageSetup, whose AddFlag tells Save and Cancel whether the form holds a new
 * site or edits to the selected one. Save writes the settings file and then reloads the list from
 * disk. currentWebsite is the site shown in the form, and it is the site that Edit, Save, Cancel
 * and Delete act on.
 */
using CoolStatGen.Models;
using CoolStatGen.Utils;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace CoolStatGen.Views
{
    /// <summary>
    /// Interaction logic for Sites.xaml
    /// </summary>
    public partial class Sites : System.Windows.Controls.Page
    {
        /// <summary>
        /// The site shown in the form. It is null until a selection is made and again after a
        /// delete. LoadData reselects it when it is set.
        /// </summary>
        private Models.Website currentWebsite;
        /// <summary>
        /// Replaced by every LoadData call, so each reload starts from a fresh mode object with its
        /// controls registered again.
        /// </summary>
        private PageSetup pageSetup;

        public Sites()
        {
            InitializeComponent();
            this.Loaded += Sites_Loaded;
            this.uxWebsiteList.SelectionChanged += UxWebsiteList_SelectionChanged;
            this.uxAdd.Click += UxAdd_Click;
            this.uxEdit.Click += UxEdit_Click;
            this.uxDelete.Click += UxDelete_Click;
            this.uxSave.Click += UxSave_Click;
            this.uxCancel.Click += UxCancel_Click;
        }
        private void Sites_Loaded(object sender, RoutedEventArgs e)
        {
            LoadData();
        }

        private void UxWebsiteList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Replacing ItemsSource in LoadData can raise this event with nothing selected.
            // Returning here keeps the form from reading a null site.
            if (this.uxWebsiteList.SelectedItem == null)
            {
                return;
            }
            currentWebsite = (Models.Website)this.uxWebsiteList.SelectedItem;
            LoadCurrentWebsite();
            pageSetup.EnableButtons(Utils.PageMode.Select);
        }

        private void UxAdd_Click(object sender, RoutedEventArgs e)
        {
            // Switches to add mode with blank, enabled fields. AddFlag tells Save to create a new
            // folder and settings file instead of updating currentWebsite.
            pageSetup.EnableButtons(Utils.PageMode.Add);
            pageSetup.EnableControls(true);
            pageSetup.AddFlag = true;
            pageSetup.ClearControls();
            this.uxWebsiteName.Focus();
        }

        private void UxEdit_Click(object sender, RoutedEventArgs e)
        {
            pageSetup.EnableControls(true);
            pageSetup.EnableButtons(Utils.PageMode.Edit);
            pageSetup.AddFlag = false;
            // The name stays locked while editing because edit-mode Save never writes Name back,
            // and the site's folder path was built from the name when the site was created.
            this.uxWebsiteName.IsEnabled = false;
        }

        private void UxSave_Click(object sender, RoutedEventArgs e)
        {
            // A new site needs a name of its own: a blank one would make the Sites folder itself
            // the site, and a taken one would overwrite that site's settings.
            if (pageSetup.AddFlag && (string.IsNullOrWhiteSpace(this.uxWebsiteName.Text) || Directory.Exists(Path.Combine("Sites", this.uxWebsiteName.Text.Trim()))))
            {
                Utils.Common.DisplayStatusMessage("Please enter a new Website name!", true);
                return;
            }
            pageSetup.EnableControls(false);
            pageSetup.EnableButtons(Utils.PageMode.Save);
            if (pageSetup.AddFlag)
            {
                // New sites live under a Sites folder relative to the working directory. A name
                // typed as " Blog " is trimmed to give the folder Sites\Blog and, if the output
                // field is blank, an output folder of Sites\Blog\Html.
                string websitePath = "Sites";
                if (!Directory.Exists(websitePath))
                {
                    Directory.CreateDirectory("Sites");
                }
                websitePath = Path.Combine(websitePath, this.uxWebsiteName.Text.Trim());
                if (!Directory.Exists(websitePath))
                {
                    Directory.CreateDirectory(websitePath);
                }
                Models.Website website = new Models.Website();
                website.Path = websitePath;
                website.Name = this.uxWebsiteName.Text.Trim();
                website.IndexSiteMap = this.uxIndexSiteMap.IsChecked.Value;
                // Each empty field falls back to a default text. The test runs on the untrimmed
                // text, so a field holding only spaces is stored as an empty string, not the
                // default.
                website.Description = string.IsNullOrEmpty(this.uxDescription.Text) ? "Website created using CoolStatGen" : this.uxDescription.Text.Trim();
                website.Author = string.IsNullOrEmpty(this.uxAuthor.Text) ? "CoolStatGen" : this.uxAuthor.Text.Trim();
                website.OutputFolder = string.IsNullOrEmpty(this.uxOutputFolder.Text) ? websitePath + @"\Html" : this.uxOutputFolder.Text.Trim();
                website.WelcomeCaption = string.IsNullOrEmpty(this.uxWelcomeCaption.Text) ? "Welcome!" : this.uxWelcomeCaption.Text.Trim();
                website.WelcomeText = string.IsNullOrEmpty(this.uxWelcomeText.Text) ? "Welcome text goes here..." : this.uxWelcomeText.Text.Trim();
                website.SideWideget1Caption = string.IsNullOrEmpty(this.uxSideWideget1Caption.Text) ? "Widget 1" : this.uxSideWideget1Caption.Text.Trim();
                website.SideWideget1Text = string.IsNullOrEmpty(this.uxSideWideget1Text.Text) ? "Widget 1 text goes here..." : this.uxSideWideget1Text.Text.Trim();
                website.SideWideget2Caption = string.IsNullOrEmpty(this.uxSideWideget2Caption.Text) ? "Widget 2" : this.uxSideWideget2Caption.Text.Trim();
                website.SideWideget2Text = string.IsNullOrEmpty(this.uxSideWideget2Text.Text) ? "Widget 2 text goes here..." : this.uxSideWideget2Text.Text.Trim();
                // Making the new site current lets LoadData select it after the reload.
                this.currentWebsite = website;
            }
            else
            {
                // Edit mode writes onto the existing object. Name and Path stay as they were, and
                // the output folder is stored as typed with no default.
                currentWebsite.IndexSiteMap = this.uxIndexSiteMap.IsChecked.Value;
                currentWebsite.Description = string.IsNullOrEmpty(this.uxDescription.Text) ? "Website created using CoolStatGen" : this.uxDescription.Text.Trim();
                currentWebsite.Author = string.IsNullOrEmpty(this.uxAuthor.Text) ? "CoolStatGen" : this.uxAuthor.Text.Trim();
                currentWebsite.OutputFolder = this.uxOutputFolder.Text.Trim();
                currentWebsite.WelcomeCaption = string.IsNullOrEmpty(this.uxWelcomeCaption.Text) ? "Welcome!" : this.uxWelcomeCaption.Text.Trim();
                currentWebsite.WelcomeText = string.IsNullOrEmpty(this.uxWelcomeText.Text) ? "Welcome text goes here..." : this.uxWelcomeText.Text.Trim();
                currentWebsite.SideWideget1Caption = string.IsNullOrEmpty(this.uxSideWideget1Caption.Text) ? "Widget 1" : this.uxSideWideget1Caption.Text.Trim();
                currentWebsite.SideWideget1Text = string.IsNullOrEmpty(this.uxSideWideget1Text.Text) ? "Widget 1 text goes here..." : this.uxSideWideget1Text.Text.Trim();
                currentWebsite.SideWideget2Caption = string.IsNullOrEmpty(this.uxSideWideget2Caption.Text) ? "Widget 2" : this.uxSideWideget2Caption.Text.Trim();
                currentWebsite.SideWideget2Text = string.IsNullOrEmpty(this.uxSideWideget2Text.Text) ? "Widget 2 text goes here..." : this.uxSideWideget2Text.Text.Trim();
            }
            // SaveWebsiteSettings stamps LastUpdatedDate before writing SiteSettings.xml into the
            // site's folder. LoadData then rebuilds the list from disk and resets the buttons to
            // load mode.
            Utils.Common.SaveWebsiteSettings(this.currentWebsite);
            LoadData();
            // Cleared after the reload, so a later Save or Cancel is treated as an edit unless Add
            // is pressed again.
            pageSetup.AddFlag = false;
        }

        private void UxCancel_Click(object sender, RoutedEventArgs e)
        {
            pageSetup.EnableControls(false);
            pageSetup.EnableButtons(Utils.PageMode.Cancel);
            // A cancelled add blanks the form. A cancelled edit restores the fields from
            // currentWebsite, which drops any typed changes because the object only changes on
            // Save.
            if (pageSetup.AddFlag)
            {
                pageSetup.ClearControls();
            }
            else
            {
                LoadCurrentWebsite();
            }
            pageSetup.AddFlag = false;
        }

        private void UxDelete_Click(object sender, RoutedEventArgs e)
        {
            if ((MessageBox.Show("Do you really want to delete this website? It cannot be recovered after that!",
                "Confirm Deletion", MessageBoxButton.YesNo) == MessageBoxResult.Yes))
            {
                pageSetup.EnableControls(false);
                pageSetup.EnableButtons(Utils.PageMode.Delete);
                pageSetup.AddFlag = false;
                // Removes the site's folder recursively, including SiteSettings.xml and everything
                // else stored under it.
                Directory.Delete(currentWebsite.Path, true);
                // Once this is null, LoadData falls back to selecting the first remaining site.
                this.currentWebsite = null;
                LoadData();
            }
        }

        /// <summary>
        /// Rebuilds the mode helper and registers every editable control so EnableControls and
        /// ClearControls reach all of them. It then locks the form and re-reads the site list. When
        /// sites exist, it selects currentWebsite if one is set and otherwise the first entry,
        /// which fills the form through the selection handler. The status bar shows the count.
        /// </summary>
        private void LoadData()
        {
            pageSetup = new PageSetup(this.uxAdd, this.uxEdit, this.uxSave, this.uxCancel, this.uxDelete);
            pageSetup.PageControls.Add(this.uxWebsiteName);
            pageSetup.PageControls.Add(this.uxDescription);
            pageSetup.PageControls.Add(this.uxAuthor);
            pageSetup.PageControls.Add(this.uxPath);
            pageSetup.PageControls.Add(this.uxIndexSiteMap);
            pageSetup.PageControls.Add(this.uxOutputFolder);
            pageSetup.PageControls.Add(this.uxWelcomeCaption);
            pageSetup.PageControls.Add(this.uxWelcomeText);
            pageSetup.PageControls.Add(this.uxSideWideget1Caption);
            pageSetup.PageControls.Add(this.uxSideWideget1Text);
            pageSetup.PageControls.Add(this.uxSideWideget2Caption);
            pageSetup.PageControls.Add(this.uxSideWideget2Text);
            pageSetup.EnableControls(false);
            pageSetup.EnableButtons(Utils.PageMode.Load);
            this.uxWebsiteList.ItemsSource = Utils.Common.GetWebsites();
            int counter = uxWebsiteList.Items.Count;
            if (counter > 0)
            {
                if (currentWebsite == null)
                {
                    this.uxWebsiteList.SelectedItem = this.uxWebsiteList.Items.GetItemAt(0);
                }
                else
                {
                    this.uxWebsiteList.SelectedValue = currentWebsite.Name;
                }
            }
            Utils.Common.DisplayStatusMessage("Total Websites: " + counter.ToString());
        }

        /// <summary>
        /// Copies every field of currentWebsite into the form, so callers must make sure
        /// currentWebsite is not null. LastUpdatedDate holds the text written by SaveWebsiteSettings
        /// and is shown as saved.
        /// </summary>
        private void LoadCurrentWebsite()
        {
            uxWebsiteName.Text = currentWebsite.Name;
            uxDescription.Text = currentWebsite.Description;
            uxAuthor.Text = currentWebsite.Author;
            uxPath.Text = currentWebsite.Path;
            uxIndexSiteMap.IsChecked = currentWebsite.IndexSiteMap;
            uxOutputFolder.Text = currentWebsite.OutputFolder;
            uxWelcomeCaption.Text = currentWebsite.WelcomeCaption;
            uxWelcomeText.Text = currentWebsite.WelcomeText;
            uxSideWideget1Caption.Text = currentWebsite.SideWideget1Caption;
            uxSideWideget1Text.Text = currentWebsite.SideWideget1Text;
            uxSideWideget2Caption.Text = currentWebsite.SideWideget2Caption;
            uxSideWideget2Text.Text = currentWebsite.SideWideget2Text;
            uxLastUpdatedDate.Content = currentWebsite.LastUpdatedDate.ToString();
            Utils.Common.DisplayStatusMessage("Current Website: " + currentWebsite.Name);
        }
    }
}
