/*
 * Application object that, besides the standard phone frame setup, keeps state shared across pages
 * in static fields: the ad-service helper built from fixed credentials, a hand-off slot for page
 * arguments, the skin number and the favourites collection. The constructor restores the saved
 * skin and favourites from settings before the first page is shown, so pages can read these
 * statics on load. Unhandled exceptions are swallowed with an apology message box unless a
 * debugger is attached.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using SMSShow.Pages;
using System.Collections.ObjectModel;
using Ads;

namespace SMSShow
{
    public partial class App : Application
    {
        //final ads

        public static readonly string Appid = "YOUR_APP_ID";
        public static readonly string softvs = "1";
        public static readonly string channelkey = "YOUR_CHANNEL_KEY";
        public static readonly string keyvalue = "YOUR_KEY_VALUE";
        public static readonly string softid = "YOUR_SOFT_ID";

        public static System.Nullable<Boolean> isListBtnADS = null;

        /// <summary>
        /// Untyped hand-off between pages; for example, SoftDetail stores an Arg here just before
        /// opening the screenshot page.
        /// </summary>
        public static object obj = null;
        /// <summary>
        /// Shared ad-service client created once in the constructor; because it outlives pages, a
        /// handler a page adds to its events stays attached until that page removes it.
        /// </summary>
        public static AdsHelper ads;

        /// <summary>
        /// 1 for the default skin; it becomes 2 when the saved skin setting holds anything other
        /// than 1.
        /// </summary>
        public static int skinTag = 1;
        /// <summary>
        /// 收藏的信息
        /// </summary>
        public static ObservableCollection<SMSs> collects = new ObservableCollection<SMSs>();
        
        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Constructor for the Application object.
        /// </summary>
        public App()
        {
            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;

            // Standard Silverlight initialization
            InitializeComponent();

            // Phone-specific initialization
            InitializePhoneApplication();

            // Show graphics profiling information while debugging.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // Display the current frame rate counters.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;

                // Prevent the screen from turning off while under the debugger by disabling
                // the application's idle detection.
                // Caution:- Use this under debug mode only. Application that disables user idle detection will continue to run
                // and consume battery power when the user is not using the phone.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }

            // The credentials are passed in a different order from their declarations: id, channel
            // key, soft id, version, then key value.
            ads = new AdsHelper(Appid, channelkey, softid, softvs, keyvalue);

            //初始化设置

            object skin = Com.GetSetting("skin"); 
            // A missing setting and the value 1 both select skin 1; any other stored value selects
            // the second image set, calls Setting.SetSkin2 and records 2 in skinTag.
            if (skin == null || skin.ToString() == "1")
            {
                DataCom.img = DataCom.img1;
            }
            else {
                DataCom.img = DataCom.img2;
                SMSShow.Pages.Setting.SetSkin2();
                skinTag = 2;
            }

            // Favourites are saved under the collect key as one whole collection object.
            object colle = Com.GetSetting("collect");
            if (colle != null)
            {
                // The as cast yields null when the stored object is not an
                // ObservableCollection<SMSs>, and that null replaces the empty default; with no
                // saved setting the empty collection stays.
                collects = colle as ObservableCollection<SMSs>;
            }
        }

        // Code to execute when the application is launching (eg, from Start)
        // This code will not execute when the application is reactivated
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // Code to execute when the application is activated (brought to foreground)
        // This code will not execute when the application is first launched
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // Code to execute when the application is deactivated (sent to background)
        // This code will not execute when the application is closing
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Code to execute when the application is closing (eg, user hit Back)
        // This code will not execute when the application is deactivated
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Code to execute if a navigation fails
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // A navigation has failed; break into the debugger
                System.Diagnostics.Debugger.Break();
            }
        }

        // Code to execute on Unhandled Exceptions
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                System.Diagnostics.Debugger.Break();
            }
            else
            {
                // Marking the exception handled keeps the app running instead of ending it, and
                // the user sees only a generic apology message.
                e.Handled = true;
                MessageBox.Show("万分抱歉，发生一些小问题。\n可能网络引起的，请稍后重试。");
            }
        }

        #region Phone application initialization

        // Avoid double-initialization
        private bool phoneApplicationInitialized = false;

        // Do not add any additional code to this method
        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;

            // Create the frame but don't set it as RootVisual yet; this allows the splash
            // screen to remain active until the application is ready to render.
            RootFrame = new TransitionFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        // Do not add any additional code to this method
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Set the root visual to allow the application to render
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Remove this handler since it is no longer needed
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
        #endregion
    }
}
