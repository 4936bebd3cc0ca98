// What Silverlight's build generates from MainPage.xaml.
using System;
using System.Windows.Controls;

namespace FacebookMemoryPartIII
{
    public partial class MainPage
    {
        internal Grid LayoutRoot;
        internal Button btnLogin;
        internal TextBlock txtStatus;
        internal UserInformation ucUserInformation;
        internal Button btnStream;
        internal Button btnStatus;

        private void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new Uri("/FacebookMemoryPartIII;component/MainPage.xaml", UriKind.Relative));
        }
    }
}
