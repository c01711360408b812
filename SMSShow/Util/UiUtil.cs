/*
 * Provides a breadth-first visual-tree search identical to Com.FindChildOfType.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SMSShow.Util {
  public class UiUtil {

    public static T FindChildOfType<T>(DependencyObject root) where T : class {
      var queue = new Queue<DependencyObject>();
      queue.Enqueue(root);
      while (queue.Count > 0) {
        DependencyObject current = queue.Dequeue();
        // Children are tested last to first; the shallowest match wins, the root is never tested,
        // and null means none found.
        for (int i = VisualTreeHelper.GetChildrenCount(current) - 1; 0 <= i; i--) {
          var child = VisualTreeHelper.GetChild(current, i);
          var typedChild = child as T;
          if (typedChild != null) {
            return typedChild;
          }
          queue.Enqueue(child);
        }
      }
      return null;
    }
  }
}
