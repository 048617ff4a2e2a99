/*
 * While the window is minimized it leaves the taskbar and a tray icon, the program's own, stands
 * for it; clicking the icon restores the window and hides the icon.
 */
using System;
using System.Drawing;
using System.Windows;
using Forms = System.Windows.Forms;

namespace CoolStatGen.Utils
{
    public static class MinimizeToTray
    {
        public static void Enable(Window window)
        {
            Forms.NotifyIcon notifyIcon = new Forms.NotifyIcon
            {
                Icon = Icon.ExtractAssociatedIcon(Environment.ProcessPath!),
                Text = window.Title
            };
            notifyIcon.Click += (sender, e) =>
            {
                window.Show();
                window.WindowState = WindowState.Normal;
                window.Activate();
                notifyIcon.Visible = false;
            };
            window.StateChanged += (sender, e) =>
            {
                if (window.WindowState == WindowState.Minimized)
                {
                    window.Hide();
                    notifyIcon.Visible = true;
                }
            };
        }
    }
}
