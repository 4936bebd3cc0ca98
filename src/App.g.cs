// What Silverlight's build generates from App.xaml.
using System;

namespace FacebookMemoryPartIII
{
    public partial class App
    {
        private void InitializeComponent()
        {
            LoadComponent(this, new Uri("/FacebookMemoryPartIII;component/App.xaml", UriKind.Relative));
        }
    }
}
