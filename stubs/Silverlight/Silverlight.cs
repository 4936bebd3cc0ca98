// Stand-in for Silverlight's plug-in runtime: only what the application and its XAML use.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// A host raises startup through OnStartup and runs queued dispatcher actions with Dispatch,
    /// which offers each failure to UnhandledException and rethrows it if not handled.
    /// LoadComponent builds the control tree from the embedded XAML by reflection, setting Name
    /// fields, bindings and simple properties.
    /// </summary>
    public class Application
    {
        public UIElement RootVisual { get; set; }
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public void OnStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        public void Dispatch()
        {
            while (Deployment.Current.Dispatcher.Queue.TryDequeue(out Action action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    var args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = e };
                    UnhandledException?.Invoke(this, args);
                    if (!args.Handled)
                    {
                        throw;
                    }
                }
            }
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string name = resourceLocator.OriginalString.Split('/').Last();
            Build(component, XElement.Load(component.GetType().Assembly.GetManifestResourceStream(name)), component);
        }

        private static void Build(object target, XElement xaml, object component)
        {
            foreach (XAttribute attribute in xaml.Attributes())
            {
                PropertyInfo property = target.GetType().GetProperty(attribute.Name.LocalName);
                if (attribute.Name.LocalName == "Name")
                {
                    component.GetType().GetField(attribute.Value, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, target);
                }
                else if (attribute.Value.StartsWith("{Binding "))
                {
                    ((FrameworkElement)target).Binding = attribute.Value.Substring(9).TrimEnd('}');
                }
                else if (property != null)
                {
                    property.SetValue(target, Convert.ChangeType(attribute.Value, property.PropertyType));
                }
            }
            foreach (XElement childXaml in xaml.Elements().Where(e => !e.Name.LocalName.Contains('.')))
            {
                string space = childXaml.Name.NamespaceName;
                Type type = space.StartsWith("clr-namespace:")
                    ? component.GetType().Assembly.GetType(space.Substring(14) + "." + childXaml.Name.LocalName)
                    : typeof(Panel).Assembly.GetType("System.Windows.Controls." + childXaml.Name.LocalName);
                var child = (FrameworkElement)Activator.CreateInstance(type);
                child.Parent = (FrameworkElement)target;
                Build(child, childXaml, component);
                (target as Panel)?.Children.Add(child);
                if (target is UserControl control)
                {
                    control.Content = child;
                }
            }
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            // Writes the text to the console instead of showing a modal dialog.
            Console.WriteLine("[MessageBox] " + messageBoxText);
        }
    }

    public class DependencyObject
    {
        internal readonly int ThreadId = Environment.CurrentManagedThreadId;
        public Dispatcher Dispatcher => Deployment.Current.Dispatcher;
    }

    public class UIElement : DependencyObject
    {
    }

    public class FrameworkElement : UIElement
    {
        internal string Binding;
        internal FrameworkElement Parent;
        private object _dataContext;

        public object DataContext
        {
            get { return _dataContext ?? Parent?.DataContext; }
            set { _dataContext = value; }
        }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        internal readonly Queue<Action> Queue = new Queue<Action>();

        public void BeginInvoke(Action action)
        {
            // Only queues the action, which runs when the host calls Application.Dispatch;
            // Silverlight instead runs it on the UI thread's message loop.
            Queue.Enqueue(action);
        }
    }
}

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public class Button : FrameworkElement
    {
        public object Content { get; set; }
        /// <summary>
        /// Can be set from any thread here, whereas Silverlight throws UnauthorizedAccessException
        /// on cross-thread access.
        /// </summary>
        public bool IsEnabled { get; set; } = true;
        public event EventHandler<RoutedEventArgs> Click;

        public void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class TextBlock : FrameworkElement
    {
        private string _text;

        public string Text
        {
            get { return Binding == null ? _text : (string)DataContext?.GetType().GetProperty(Binding).GetValue(DataContext); }
            set { _text = ThreadId == Environment.CurrentManagedThreadId ? value : throw new UnauthorizedAccessException(); }
        }
    }

    public class Image : FrameworkElement
    {
        public Media.ImageSource Source { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }
}

namespace System.Windows.Media
{
    public class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public class HtmlWindow
    {
        public void Eval(string code)
        {
            // Writes the script to standard error instead of running it in the page.
            Console.Error.WriteLine(code);
        }
    }
}

// Named in the application's `using` lines, with nothing used.
namespace System.Windows.Ink
{
    internal class Placeholder
    {
    }
}

namespace System.Windows.Media.Animation
{
    internal class Placeholder
    {
    }
}

namespace System.Windows.Documents
{
    internal class Placeholder
    {
    }
}
