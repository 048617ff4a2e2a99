/*
 * Drives a WPF edit form. The caller adds its input controls to PageControls, then enables,
 * disables or clears them and sets the five action buttons for each PageMode. The buttons are
 * fixed at construction, while the control list and AddFlag are public and set by the caller.
 * EnableButtons has three patterns. Load offers only Add. Add and Edit offer only Save and Cancel.
 * Every other mode offers Add, Edit and Delete.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace CoolStatGen.Utils
{
    internal class PageSetup
    {
        private Button AddButton { get; set; }
        private Button EditButton { get; set; }
        private Button SaveButton { get; set; }
        private Button CancelButton { get; set; }
        private Button DeleteButton { get; set; }
        /// <summary>
        /// Filled by the caller after construction; EnableControls and ClearControls act on
        /// whatever the list holds when they are called.
        /// </summary>
        public List<Control> PageControls { get; set; }
        public Boolean AddFlag { get; set; }   // this flag will be used to determine whether page is in add mode or in edit mode
        public PageSetup(Button add, Button edit, Button save, Button cancel, Button delete)
        {
            AddButton = add;
            EditButton = edit;
            SaveButton = save;
            CancelButton = cancel;
            DeleteButton = delete;
            PageControls = new List<Control>();
        }

        /// <summary>
        /// Sets the same enabled state on every registered control, so the inputs are locked or
        /// unlocked as a group.
        /// </summary>
        public void EnableControls(Boolean flag)
        {
            foreach (Control c in PageControls)
            {
                c.IsEnabled = flag;
            }
        }
        /// <summary>
        /// Resets only TextBox and CheckBox entries; controls of any other type in the list keep
        /// their values.
        /// </summary>
        public void ClearControls()
        {
            foreach (Control c in PageControls)
            {
                if (c is TextBox)
                    ((TextBox)c).Text = "";
                else if (c is CheckBox)
                    ((CheckBox)c).IsChecked = false;
            }
        }

        /// <summary>
        /// Each case sets all five buttons, so the result does not depend on the previous mode; a
        /// value outside the enum leaves the buttons unchanged.
        /// </summary>
        public void EnableButtons(PageMode mode)
        {
            switch (mode)
            {
                // Nothing is selected yet, so only Add is usable.
                case PageMode.Load:
                    AddButton.IsEnabled = true;
                    EditButton.IsEnabled = false;
                    SaveButton.IsEnabled = false;
                    CancelButton.IsEnabled = false;
                    DeleteButton.IsEnabled = false;
                    break;
                case PageMode.Select:
                    AddButton.IsEnabled = true;
                    EditButton.IsEnabled = true;
                    SaveButton.IsEnabled = false;
                    CancelButton.IsEnabled = false;
                    DeleteButton.IsEnabled = true;
                    break;
                // While adding or editing, the only ways out are Save or Cancel.
                case PageMode.Add:
                    AddButton.IsEnabled = false;
                    EditButton.IsEnabled = false;
                    SaveButton.IsEnabled = true;
                    CancelButton.IsEnabled = true;
                    DeleteButton.IsEnabled = false;
                    break;

                case PageMode.Edit:
                    AddButton.IsEnabled = false;
                    EditButton.IsEnabled = false;
                    SaveButton.IsEnabled = true;
                    CancelButton.IsEnabled = true;
                    DeleteButton.IsEnabled = false;
                    break;
                // Save, Cancel and Delete all return the form to the same state as Select.
                case PageMode.Save:
                    AddButton.IsEnabled = true;
                    EditButton.IsEnabled = true;
                    SaveButton.IsEnabled = false;
                    CancelButton.IsEnabled = false;
                    DeleteButton.IsEnabled = true;
                    break;
                case PageMode.Cancel:
                    AddButton.IsEnabled = true;
                    EditButton.IsEnabled = true;
                    SaveButton.IsEnabled = false;
                    CancelButton.IsEnabled = false;
                    DeleteButton.IsEnabled = true;
                    break;
                case PageMode.Delete:
                    AddButton.IsEnabled = true;
                    EditButton.IsEnabled = true;
                    SaveButton.IsEnabled = false;
                    CancelButton.IsEnabled = false;
                    DeleteButton.IsEnabled = true;
                    break;
            }
        }
    }

}
