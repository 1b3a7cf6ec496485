using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace Agilent.BELDEREX.Analysis.Operation
{
    /// <summary>
    /// Wraps the spreadsheet application, found by its ProgId "Excel.Application" and driven
    /// through late binding, as the other wrappers drive its workbooks, sheets and charts.
    /// </summary>
    public class ExcelWrapper : IDisposable
    {
        private const string progId = "Excel.Application";

        /// <summary>
        /// The application parses and formats numbers for late-bound calls in the US culture, so
        /// every call passes it.
        /// </summary>
        private static readonly CultureInfo culture = new CultureInfo("en-US");

        private object application;
        private Workbooks workbooks;

        /// <summary>
        /// Starts a new instance of the application.
        /// </summary>
        public ExcelWrapper()
            : this(Interaction.CreateObject(progId, string.Empty))
        {
        }

        /// <summary>
        /// Wraps a running instance of the application.
        /// </summary>
        public ExcelWrapper(object application)
        {
            this.application = application;
            this.workbooks = new Workbooks(GetProperty("Workbooks"));
        }

        public static CultureInfo Culture
        {
            get { return culture; }
        }

        /// <summary>
        /// Releases a late-bound object taken from the application; objects that are not COM
        /// objects need no release.
        /// </summary>
        public static void DisposeObject(object target)
        {
            if (target != null && Marshal.IsComObject(target))
            {
                Marshal.ReleaseComObject(target);
            }
        }

        public Workbooks Workbooks
        {
            get { return this.workbooks; }
            set { this.workbooks = value; }
        }

        public bool Visible
        {
            get { return (bool)GetProperty("Visible"); }
            set { SetProperty("Visible", value); }
        }

        public bool Interactive
        {
            get { return (bool)GetProperty("Interactive"); }
            set { SetProperty("Interactive", value); }
        }

        public bool ScreenUpdating
        {
            get { return (bool)GetProperty("ScreenUpdating"); }
            set { SetProperty("ScreenUpdating", value); }
        }

        public string StatusBar
        {
            get { return Convert.ToString(GetProperty("StatusBar"), culture); }
            set { SetProperty("StatusBar", value); }
        }

        public string Version
        {
            get { return Convert.ToString(GetProperty("Version"), culture); }
        }

        public void Quit()
        {
            this.application.GetType().InvokeMember("Quit", BindingFlags.InvokeMethod, null, this.application, null, culture);
        }

        public void Dispose()
        {
            if (this.workbooks != null)
            {
                this.workbooks.Dispose();
                this.workbooks = null;
            }
            DisposeObject(this.application);
            this.application = null;
        }

        private object GetProperty(string name)
        {
            return this.application.GetType().InvokeMember(name, BindingFlags.GetProperty, null, this.application, null, culture);
        }

        private void SetProperty(string name, object value)
        {
            this.application.GetType().InvokeMember(name, BindingFlags.SetProperty, null, this.application, new object[] { value }, culture);
        }
    }
}
