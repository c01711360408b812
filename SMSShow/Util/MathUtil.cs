/*
 * Clamps value into [min, max]; range(12, 0, 10) returns 10.
 */
using System;

using System.Linq;
using System.Windows;

namespace SMSShow.Util {
  public class MathUtil {
    public static double range(double value, double min, double max) {
      return Math.Max(Math.Min(value, max), min);
    }
  }
}
