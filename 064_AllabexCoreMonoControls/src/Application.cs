/*
 * Wraps GTK# start-up and shutdown behind a WinForms-like static Application API and reports
 * product metadata for the entry assembly. Init initialises GTK and routes GLib unhandled
 * exceptions to an error dialog. Run shows a MonoForm, ties its Closed event to quitting the loop,
 * and blocks in the GTK main loop. ProductName, ProductVersion and the file-version and main-type
 * helpers compute their values once and cache them in static fields under one shared lock. The
 * product lookups fall back on the file version info, which reads the main type's module or else
 * ExecutablePath.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using Gtk;
using GLib;
using Allabex.Core.MonoControls.Threading;

namespace Allabex.Core.MonoControls
{
    public static class Application
    {
        #region Private Vars

        // Private shared members
        
        private static object internalSyncObject = new object();
        
        private static MonoFormCollection forms;

        private static string productName;
        private static string productVersion;
        private static Type mainType;
        /// <summary>
        /// Holds a FileVersionInfo once it has been read; it is typed as object and cast back in
        /// GetAppFileVersionInfo.
        /// </summary>
        private static object appFileVersion;

        private static string executablePath;
        private static string startupPath;

        /// <summary>
        /// Delegate instances are kept so the same object is reused each time it is subscribed.
        /// </summary>
        private static UnhandledExceptionHandler unhandledExceptionHandler;
        private static EventHandler applicationMainWindowEventHandler;
        #endregion // Private Vars
        
        #region OpenForms

        public static MonoFormCollection OpenForms => OpenFormsInternal;

        #endregion
        /// <summary>
        /// Created on first access, without locking.
        /// </summary>
        internal static MonoFormCollection OpenFormsInternal => forms ?? (forms = new MonoFormCollection());

        #region ProductName
        /// <summary>
        /// Resolved once, in this order: the entry assembly's AssemblyProduct attribute, then the
        /// trimmed file version ProductName, then the main type's namespace. For the namespace
        /// "Allabex.Demo.Viewer" the last segment gives "Viewer". A namespace with no dot is used
        /// whole, and a type in the global namespace gives its type name. If every source yields
        /// null, the field stays null and the lookup runs again on the next call.
        /// </summary>
        public static string ProductName
        {
            get
            {
                object syncObj = internalSyncObject;
                lock (syncObj)
                {
                    if (productName == null)
                    {
                        Assembly assembly = Assembly.GetEntryAssembly();
                        if (assembly != null)
                        {
                            object[] attribs = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                            if (attribs != null && attribs.Length > 0)
                            {
                                productName = ((AssemblyProductAttribute)attribs[0]).Product;
                            }
                        }
                        if (string.IsNullOrEmpty(productName))
                        {
                            productName = GetAppFileVersionInfo().ProductName;
                            if (productName != null)
                            {
                                productName = productName.Trim();
                            }
                        }
                        if (string.IsNullOrEmpty(productName))
                        {
                            Type t = GetAppMainType();
                            if (t != null)
                            {
                                string namespaceName = t.Namespace;
                                if (!string.IsNullOrEmpty(namespaceName))
                                {
                                    // transform Microsoft.Samples.Test.BareWinForm into BareWinForm if possible
                                    int lastDotImdex = namespaceName.LastIndexOf(".");
                                    // The second condition rejects a trailing dot, which would
                                    // otherwise leave an empty substring.
                                    if ((lastDotImdex != -1) && (lastDotImdex < namespaceName.Length - 1))
                                    {
                                        productName = namespaceName.Substring(lastDotImdex + 1);
                                    }
                                    else
                                    {
                                        productName = namespaceName;
                                    }
                                }
                                else
                                {
                                    productName = t.Name;
                                }
                            }
                        }
                    }
                }
                return productName;
            }
        }
        #endregion //ProductName
        
        #region ProductVersion

        public static string ProductVersion
        {
            get
            {
                object syncObj = internalSyncObject;
                lock (syncObj)
                {
                    if (productVersion == null)
                    {
                        Assembly assembly = Assembly.GetEntryAssembly();
                        if (assembly != null)
                        {
                            object[] attribs = assembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
                            if (attribs != null && attribs.Length > 0)
                            {
                                productVersion = ((AssemblyInformationalVersionAttribute)attribs[0]).InformationalVersion;
                            }
                        }
                        if (string.IsNullOrEmpty(productVersion))
                        {
                            productVersion = GetAppFileVersionInfo().ProductVersion;
                            if (productVersion != null)
                            {
                                productVersion = productVersion.Trim();
                            }
                        }
                        if (string.IsNullOrEmpty(productVersion))
                        {
                            productVersion = "1.0.0.0";
                        }
                    }
                }
                return productVersion;
            }
        }
        #endregion //ProductVersion

        #region ExecutablePath

        /// <summary>
        /// Built from the entry assembly's escaped code base URI and cached without locking. For a
        /// file URI the local path is used with the fragment appended, so text the Uri parsed as a
        /// fragment stays in the path. Other schemes keep the full URI text. The PathDiscovery
        /// demand runs on every call, not only the first.
        /// </summary>
        public static string ExecutablePath
        {
            get
            {
                if (executablePath == null)
                {
                    Assembly assembly = Assembly.GetEntryAssembly();
                    if (assembly != null)
                    {
                        string path = assembly.EscapedCodeBase;
                        Uri uri = new Uri(path);
                        if (uri.Scheme == "file")
                        {
                            executablePath = uri.LocalPath + uri.Fragment;
                        }
                        else
                        {
                            executablePath = uri.ToString();
                        }
                    }
                }
                Uri executableUri = new Uri(executablePath);
                if (executableUri.Scheme == "file")
                {
                    new FileIOPermission(FileIOPermissionAccess.PathDiscovery, executablePath).Demand();
                }
                return executablePath;
            }
        }

        #endregion //ExecutablePath
        
        #region StartupPath

        /// <summary>
        /// The directory of ExecutablePath, cached after the first call; FileInfo only parses the
        /// path here. The path discovery demand repeats on each call.
        /// </summary>
        public static string StartupPath
        {
            get
            {
                if (startupPath == null)
                {
                    System.IO.FileInfo exe = new System.IO.FileInfo(Application.ExecutablePath);
                    startupPath = exe.Directory.FullName;
                }
                new FileIOPermission(FileIOPermissionAccess.PathDiscovery, startupPath).Demand();
                return startupPath;
            }
        }
        #endregion //StartupPath

        #region CurrentCulture

        /// <summary>
        /// Reads and writes the culture of the calling thread only; other threads are unaffected.
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get => System.Threading.Thread.CurrentThread.CurrentCulture;
            set => System.Threading.Thread.CurrentThread.CurrentCulture = value;
        }

        #endregion
 
        /// <summary>
        /// Must run before any GTK widget is created. The handler delegate is created once and then
        /// attached to GLib's ExceptionManager, so unhandled exceptions raised in GTK callbacks
        /// reach HandleException.
        /// </summary>
        public static void Init()
        {
            Gtk.Application.Init();
            unhandledExceptionHandler = unhandledExceptionHandler ?? HandleException;

            ExceptionManager.UnhandledException += unhandledExceptionHandler;
        }

        /// <summary>
        /// Reports the innermost exception: a wrapper around a NullReferenceException is shown as
        /// the NullReferenceException. The stack trace becomes the dialog text and the message
        /// becomes its title. Run blocks until OK is pressed, then the dialog is destroyed and the
        /// exception is written to the console. ExitApplication is set to false in every case,
        /// including non-Exception objects that skip the dialog, so the process keeps running.
        /// </summary>
        private static void HandleException (UnhandledExceptionArgs args)
        {
            if(args.ExceptionObject is Exception e)
            {
                while (e.InnerException != null)
                    e = e.InnerException;

                string stackTrace = e.StackTrace;

                var md = new MessageDialog (null, DialogFlags.Modal, MessageType.Error, ButtonsType.Ok, stackTrace)
                {
                    MessageType = MessageType.Error,
                    Title = e.Message
                };

                md.Run ();
                md.Destroy ();

                Console.WriteLine(e);
            }

            args.ExitApplication = false;
        }
        
        #region GetAppFileVersionInfo

        /// <summary>
        /// Read once and cached. When the entry point's type is known, the version resource of its
        /// module file is read inside a Read and PathDiscovery assert; the finally block reverts
        /// the assert even if GetVersionInfo throws. Otherwise ExecutablePath is read instead.
        /// </summary>
        private static FileVersionInfo GetAppFileVersionInfo()
        {
            object syncObj = internalSyncObject;
            lock (syncObj)
            {
                if (appFileVersion == null)
                {
                    Type mMainType = GetAppMainType();
                    if (mMainType != null)
                    {
                        FileIOPermission fiop = new FileIOPermission(PermissionState.None);
                        fiop.AllFiles = FileIOPermissionAccess.Read | FileIOPermissionAccess.PathDiscovery;
                        fiop.Assert();
                        try
                        {
                            appFileVersion = FileVersionInfo.GetVersionInfo(mMainType.Module.FullyQualifiedName);
                        }
                        finally
                        {
                            CodeAccessPermission.RevertAssert();
                        }
                    }
                    else
                    {
                        appFileVersion = FileVersionInfo.GetVersionInfo(ExecutablePath);
                    }
                }
            }
            return (FileVersionInfo)appFileVersion;
        }


        #endregion //GetAppFileVersionInfo
        
        #region GetAppMainType
        /// <summary>
        /// Returns the type that declares the entry assembly's Main method. A null result is not
        /// cached, so the lookup repeats while there is no entry assembly.
        /// </summary>
        private static Type GetAppMainType()
        {
            object syncObj = internalSyncObject;
            lock (syncObj)
            {
                if (mainType == null)
                {
                    Assembly assembly = Assembly.GetEntryAssembly();
                    if (assembly != null)
                    {
                        mainType = assembly.EntryPoint.ReflectedType;
                    }
                }
            }
            return mainType;
        }

        #endregion // GetAppMainType

        /// <summary>
        /// Installs a GtkSynchronizationContext on the calling thread and records it as the
        /// main-thread context. Call it from the thread that runs the GTK loop so that
        /// continuations posted through the context return there.
        /// </summary>
        public static void InitSynchronizationContext()
        {
            var sync_ctx = new GtkSynchronizationContext ();
            System.Threading.SynchronizationContext.SetSynchronizationContext(sync_ctx);
            GtkSynchronizationContext.MainThreadSynchronizationContext = sync_ctx;
        }

        /// <summary>
        /// Blocks until Gtk.Application.Quit is called. The Closed handler is attached before Show,
        /// so closing the main form ends the loop through MainFormClosed and Run returns. Init has
        /// to have been called first.
        /// </summary>
        public static void Run(MonoForm form)
        {
            MonoForm frm = form;

            applicationMainWindowEventHandler = applicationMainWindowEventHandler ?? MainFormClosed;
            frm.Closed += applicationMainWindowEventHandler;

            form.Show();
            
            Gtk.Application.Run();
        }
        
        private static void MainFormClosed(object sender, EventArgs e)
        {
            Gtk.Application.Quit();
        }
        
        /// <summary>
        /// Processes pending GLib events, repeating while an iteration reports that it dispatched
        /// something, so queued redraws and input are handled before the method returns.
        /// </summary>
        public static void DoEvents()
        {
            while (MainContext.Iteration())
            {
            }
        }

        public static void EnableVisualStyles()
        {
            //Its just for compatibility and does nothing
        }

        public static void SetCompatibleTextRenderingDefault(bool defaultValue)
        {
            //Its just for compatibility and does nothing
        }



        public static void Restart()
        {
            //Its just for compatibility and does nothing
        }

    }
}
