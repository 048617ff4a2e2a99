using System.Windows;

namespace CoolStatGen
{
    public partial class App : Application
    {
    }
}
