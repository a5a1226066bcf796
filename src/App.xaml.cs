using System;
using System.Windows;
using System.Windows.Browser;

namespace TreeView_1_worker
{
    public partial class App : Application
    {
        public App()
        {
            
            // Handlers are attached before InitializeComponent so that no startup or error event
            // is missed.
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.UnhandledException += this.Application_UnhandledException;

            InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new MyProposition();
        }

        private void Application_Exit(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Outside the debugger the exception is marked handled and passed to the page as a script
        /// error; under the debugger it stays unhandled.
        /// </summary>
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e) 
        { 
            // If the app is running outside of the debugger then report the exception using 
            // the browser's exception mechanism. On IE this will display it a yellow alert     
            // icon in the status bar and Firefox will display a script error.          
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                // NOTE: This will allow the application to continue running after an exception has been thrown
                // but not handled. For production applications, this error handling should be replaced 
                // with something that will report the error to the website and stop the application. 
                e.Handled = true;
                // Reporting runs later on the dispatcher, so the handler returns at once.
                Deployment.Current.Dispatcher.BeginInvoke(delegate { ReportErrorToDOM(e); });
            }
        }

        private void ReportErrorToDOM(ApplicationUnhandledExceptionEventArgs e)
        {
            try
            {
                string errorMsg = e.ExceptionObject.Message + e.ExceptionObject.StackTrace;
                // Double quotes become single quotes and line breaks become escaped \n, because
                // the text is pasted inside a double-quoted script string.
                errorMsg = errorMsg.Replace('"', '\'').Replace("\r\n", "\\n").Replace("\n", "\\n");

                // Send the exception information to the javascript method         
                HtmlPage.Window.Eval("throw new Error(\"Unhandled Error in Silverlight Application " + errorMsg + "\");");
            }
            catch (Exception)
            {
            }
        }
    }
}
