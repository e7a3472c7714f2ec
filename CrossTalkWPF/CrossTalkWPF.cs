/*
 * Runs a subscriber's Run handler on a new single-threaded-apartment thread, which WPF needs for
 * creating and using its UI objects, and offers static wrappers that build UI trees by setting
 * content, adding stack panel children, sizing readers and parsing XAML. Callers subscribe to Run,
 * call Start, then may Join to wait for the handler to finish.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Documents;
using System.Threading;
namespace CrossTalkWPF
{
    public class STAThread
    {
        /// <summary>
        /// Set only by Start, so Join needs a prior Start.
        /// </summary>
        Thread mThread;
        public event EventHandler Run;
        public void Start(bool background)
        {
            mThread = new Thread(new ThreadStart(ThreadStart));
            // A background thread does not keep the process alive once foreground threads end.
            mThread.IsBackground = background;
            // The apartment state must be set before the thread starts.
            mThread.SetApartmentState(ApartmentState.STA);
            mThread.Start();
        }
        void ThreadStart()
        {
            // With no subscribers the thread ends at once without doing anything.
            if (this.Run != null)
                Run(this, new EventArgs());
        }
        public void Join()
        {
            mThread.Join();
        }
    }
    public class Utils
    {
        public static void SetButtonStringContent(Button b, string content)
        {
            b.Content = content;
        }
        public static void SetWindowButtonContent(Window w, Button b)
        {
            w.Content = b;
        }
        public static void SetWindowStackPanelContent(Window w, StackPanel p)
        {
            w.Content = p;
        }
        public static void AddButtonToStackPanel(StackPanel p, Button b)
        {
            p.Children.Add(b);
        }
        public static void AddFlowDocumentReaderToStackPanel(StackPanel p, FlowDocumentReader d)
        {
            p.Children.Add(d);
        }
        public static void AddStackPanelToStackPanel(StackPanel parent, StackPanel child)
        {
            parent.Children.Add(child);
        }
        public static FlowDocument ParseFlowDocument(string xaml)
        {
            // Throws InvalidCastException when the XAML root element is not a FlowDocument.
            return (FlowDocument)XamlReader.Parse(xaml);
        }
        public static void SetFlowDocumentReaderHeight(FlowDocumentReader r, int height)
        {
            r.Height = height;           
        }
        public static void SetFlowDocumentReaderWidth(FlowDocumentReader r, int width)
        {
            r.Width = width;
        }
    }
}
