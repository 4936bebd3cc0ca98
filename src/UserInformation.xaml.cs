/*
 * User control whose XAML-defined content MainPage fills with welcome text, picture and location.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace FacebookMemoryPartIII
{
    public partial class UserInformation : UserControl
    {
        public UserInformation()
        {
            InitializeComponent();
        }
    }
}
