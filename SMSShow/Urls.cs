/*
 * Base service endpoints, each ending in '?' so Com.MarkUrl can append its query pairs directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SMSShow
{
    public class Urls
    {
        public static string TypeList = "http://service.example/csymptom/sms/types.aspx?";
        public static string ContentList = "http://service.example/csymptom/sms/content.aspx?";
        public static string Search = "http://service.example/csymptom/sms/search.aspx?";
    }
}
