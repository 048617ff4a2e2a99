/*
 * Code-behind for a page that only loads its XAML-defined content.
 */
using System.Windows.Controls;

namespace CoolStatGen.Views
{
    public partial class About : Page
    {
        public About()
        {
            InitializeComponent();
        }
    }
}
