// What Silverlight's build generates from UserInformation.xaml.
using System;
using System.Windows.Controls;

namespace FacebookMemoryPartIII
{
    public partial class UserInformation
    {
        internal Grid LayoutRoot;
        internal TextBlock txtWelcome;
        internal Image imgProfile;
        internal TextBlock txtCity;
        internal TextBlock txtState;
        internal TextBlock txtZip;
        internal TextBlock txtCountry;

        private void InitializeComponent()
        {
            System.Windows.Application.LoadComponent(this, new Uri("/FacebookMemoryPartIII;component/UserInformation.xaml", UriKind.Relative));
        }
    }
}
