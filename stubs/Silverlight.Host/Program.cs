// Stand-in for the Silverlight plug-in on its web page: the program's start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using FacebookMemoryPartIII;

namespace Silverlight.Host
{
    /// <summary>
    /// Starts the application, then for each input line queues a click on every enabled button with
    /// that caption, drains the dispatcher and prints each leaf element.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Run(new App(), Console.In);
        }

        public static void Run(Application application, TextReader input)
        {
            application.OnStartup();
            string caption = null;
            do
            {
                foreach (Button button in Elements(application.RootVisual).OfType<Button>().Where(b => b.IsEnabled && Equals(b.Content, caption)))
                {
                    button.Dispatcher.BeginInvoke(button.OnClick);
                }
                application.Dispatch();
                foreach (UIElement element in Elements(application.RootVisual))
                {
                    Console.WriteLine(element is Button button ? "[" + button.Content + "]" + (button.IsEnabled ? "" : " (disabled)")
                        : element is Image image ? "image: " + (image.Source as BitmapImage)?.UriSource
                        : ((TextBlock)element).Text);
                }
            }
            while ((caption = input.ReadLine()) != null);
        }

        private static IEnumerable<UIElement> Elements(UIElement element)
        {
            return element is Panel panel ? panel.Children.SelectMany(Elements)
                : element is UserControl control ? Elements(control.Content)
                : new[] { element };
        }
    }
}
