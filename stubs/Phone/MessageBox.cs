// Stand-in for Silverlight's System.Windows.MessageBox off the phone: it shows nothing and keeps
// the last text it was given, so a test can read what the user would have seen.
namespace System.Windows
{
    public static class MessageBox
    {
        public static string LastText;

        public static void Show(string messageBoxText)
        {
            LastText = messageBoxText;
        }
    }
}
