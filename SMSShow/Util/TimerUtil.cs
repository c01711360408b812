/*
 * Calls an action once after a delay: a background worker sleeps for the given milliseconds, then
 * the action runs from the worker's completed event.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;

namespace SMSShow.Util
{
 
		public class TimerUtil
		{
			public static void Perform(Action myMethod, int delayInMilliseconds)
			{
				BackgroundWorker bw = new BackgroundWorker();
				bw.DoWork+=
					(s, e) =>
					{
						Thread.Sleep(delayInMilliseconds);
					};

				bw.RunWorkerCompleted += (s, e) =>
				{
					myMethod();
				};

				bw.RunWorkerAsync();
			}
		}
  
}
