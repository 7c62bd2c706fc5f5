/*
 * Manages local IIS through the ADSI metabase provider and the registry, behind one shared
 * instance reached through Current. Installed and Version read the InetStp registry key. Each
 * method opens its own DirectoryEntry against localhost, walks that entry's children, filters them
 * by SchemaClassName, and disposes the entry before returning. Listing methods copy names and
 * selected properties into SiteInfo, AppPoolInfo and AppInfo arrays, while create and delete
 * methods add or remove child entries and commit them. Site IDs from GetWebsiteInfos feed
 * GetAppInfos, AppExists, CreateApp and DeleteApp, and pool names feed CreateApp and
 * EnumAppsInPool.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using Allabex.UpdateService.Installers.Iis.Adsi;
using Microsoft.Win32;

namespace Allabex.UpdateService.Installers.Iis
{
    public class IIS
    {
        /// <summary>
        /// Version thresholds that can be compared with Version. CreateApp uses v60 to pick the
        /// isolation mode.
        /// </summary>
        public static readonly Version v51 = new Version(5, 1);
        public static readonly Version v60 = new Version(6, 0);
        public static readonly Version v70 = new Version(7, 0);
        public static readonly Version v75 = new Version(7, 5);
        public static readonly Version v80 = new Version(8, 0);

        /// <summary>
        /// Set on the first read of Current and reused afterwards. IIS holds no instance state, so
        /// every caller shares the same stateless object.
        /// </summary>
        static IIS current = null;

        public static IIS Current
        {
            get
            {
                if (current == null)
                    current = new IIS();
                return current;
            }
        }

        /// <summary>
        /// Being private, the constructor leaves Current as the only way to get an instance.
        /// </summary>
        private IIS()
        {
        }

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/ms525687(v=vs.90).aspx
        /// </summary>
        public bool Installed
        {
            get
            {
                // The key exists only when IIS is installed; it is disposed once checked.
                using (RegistryKey iisKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp"))
                    return iisKey != null;
            }
        }

        /// <summary>
        /// Builds the version from the MajorVersion and MinorVersion DWORD values, so 7 and 5 give
        /// 7.5, which is at least v60. When the key is absent, iisKey is null and the read throws,
        /// so check Installed first. CreateApp reads this property.
        /// </summary>
        public Version Version
        {
            get
            {
                using (RegistryKey iisKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp"))
                {
                    int major = (int)iisKey.GetValue("MajorVersion");
                    int minor = (int)iisKey.GetValue("MinorVersion");
                    return new Version(major, minor);
                }
            }
        }

        /// <summary>
        /// http://support.microsoft.com/kb/928380
        /// http://forums.asp.net/t/1551865.aspx/1
        /// </summary>
        public void EnableAspnetIsapiDlls()
        {
            // Collects the registered extension files whose path contains the v4.0.30319
            // aspnet_isapi.dll segment. The match is a case-sensitive Contains.
            using (IIsWebService w3svc = new IIsWebService("localhost"))
            {
                var files = w3svc.ListExtensionFiles().Where(file => file.Contains(@"\v4.0.30319\aspnet_isapi.dll"))
                    .ToList();

                // When no such file is registered, it falls back to the 32-bit Framework path
                // under SystemRoot. If SystemRoot is unset, Path.Combine gets null and throws.
                if (files.Count == 0)
                {
                    string systemRoot = Environment.GetEnvironmentVariable("SystemRoot");;
                    files.Add(Path.Combine(systemRoot, @"Microsoft.NET\Framework\v4.0.30319\aspnet_isapi.dll"));
                }

                // All removals run before any add. Each file then comes back as an allowed,
                // deletable entry in the "ASP.NET v4.0.30319" group, whatever state it had before.
                files.ForEach(file => w3svc.DeleteExtensionFileRecord(file));
                files.ForEach(file => w3svc.AddExtensionFile(file, true, "ASP.NET v4.0.30319", true, "ASP.NET v4.0.30319"));
            }
        }

        /// <summary>
        /// Returns one SiteInfo for each child of W3SVC whose schema class is IIsWebServer. SiteID
        /// is the child's entry name, the same value the IIsRoot-based methods take. Other
        /// children, such as pool or filter nodes, are skipped.
        /// </summary>
        public SiteInfo[] GetWebsiteInfos()
        {
            List<SiteInfo> siteInfos = new List<SiteInfo>();

            using (IIsWebService webService = new IIsWebService("localhost"))
            {
                //http://msdn.microsoft.com/en-us/library/system.directoryentry.aspx
                foreach (DirectoryEntry dirEntry in webService.Children)
                {
                    if (dirEntry.SchemaClassName == IIsWebServer.ClassName)
                    {
                        SiteInfo siteInfo = new SiteInfo();
                        siteInfo.SiteID = dirEntry.Name;

                        // Scans the property collection instead of indexing it, so a site without
                        // ServerComment keeps Comment unset. The loop stops at the first match.
                        foreach (PropertyValueCollection value in dirEntry.Properties)
                        {
                            if (value.PropertyName == "ServerComment")
                            {
                                siteInfo.Comment = (string)value.Value;
                                break;
                            }
                        }

                        siteInfos.Add(siteInfo);
                    }
                }
            }

            return siteInfos.ToArray();
        }

        /// <summary>
        /// Returns one AppPoolInfo for each IIsApplicationPool child. Each of the six properties is
        /// copied only when present, so absent ones stay unset. The casts expect the metabase types
        /// bool, string and int and throw on anything else.
        /// </summary>
        public AppPoolInfo[] GetAppPoolInfos()
        {
            List<AppPoolInfo> appPoolInfos = new List<AppPoolInfo>();

            using (IIsApplicationPools appPoolEntry = new IIsApplicationPools("localhost"))
            {
                //http://msdn.microsoft.com/en-us/library/system.directoryentry.aspx
                foreach (DirectoryEntry dirEntry in appPoolEntry.Children)
                {
                    if (dirEntry.SchemaClassName == "IIsApplicationPool")
                    {
                        AppPoolInfo appPoolInfo = new AppPoolInfo();

                        appPoolInfo.Name = dirEntry.Name;

                        foreach (PropertyValueCollection value in dirEntry.Properties)
                        {
                            if (value.PropertyName == "AppPoolAutoStart")
                                appPoolInfo.AutoStart = (bool)value.Value;

                            if (value.PropertyName == "ManagedRuntimeVersion")
                                appPoolInfo.DotNetVersion = (string)value.Value;

                            if (value.PropertyName == "AppPoolState")
                                appPoolInfo.State = (int)value.Value;

                            if (value.PropertyName == "AppPoolIdentityType")
                                appPoolInfo.IdentityType = (int)value.Value;

                            if (value.PropertyName == "ManagedPipelineMode")
                                appPoolInfo.PipelineMode = (int)value.Value;

                            if (value.PropertyName == "Enable32BitAppOnWin64")
                                appPoolInfo.Is32BitApp = (bool)value.Value;
                        }

                        appPoolInfos.Add(appPoolInfo);
                    }
                }
            }

            return appPoolInfos.ToArray();
        }

        /// <summary>
        /// Pool names are compared case-insensitively under the current culture, so
        /// "DefaultAppPool" matches "defaultapppool". The method returns on the first match and
        /// returns false when there are no pools.
        /// </summary>
        public bool AppPoolExists(string appPoolName)
        {
            using (IIsApplicationPools appPoolEntry = new IIsApplicationPools("localhost"))
            {
                foreach (DirectoryEntry dirEntry in appPoolEntry.Children)
                {
                    if (dirEntry.SchemaClassName == "IIsApplicationPool")
                    {
                        if (dirEntry.Name.Equals(appPoolName, StringComparison.CurrentCultureIgnoreCase))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adds a child of class IIsApplicationPool named after appPool.Name. Auto-start, runtime
        /// version (for example ManagedRuntimeVersion.v40) and identity type are always written.
        /// Nothing is stored until CommitChanges runs.
        /// </summary>
        public void CreateAppPool(AppPoolInfo appPool)
        {
            using (IIsApplicationPools appPoolEntry = new IIsApplicationPools("localhost"))
            {
                using (DirectoryEntry newAppPool = appPoolEntry.Children.Add(appPool.Name, "IIsApplicationPool"))
                {
                    newAppPool.Properties["AppPoolAutoStart"].Value = appPool.AutoStart;
                    newAppPool.Properties["ManagedRuntimeVersion"].Value = appPool.DotNetVersion;
                    newAppPool.Properties["AppPoolIdentityType"].Value = appPool.IdentityType;

                    // PipelineMode and Is32BitApp are nullable. A null value skips the write, so
                    // the new pool keeps the metabase's own setting.
                    if (appPool.PipelineMode.HasValue)
                        newAppPool.Properties["ManagedPipelineMode"].Value = appPool.PipelineMode;

                    if (appPool.Is32BitApp.HasValue)
                        newAppPool.Properties["Enable32BitAppOnWin64"].Value = appPool.Is32BitApp;

                    newAppPool.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Removes the first pool whose name matches case-insensitively; when nothing matches,
        /// nothing changes.
        /// </summary>
        public void DeleteAppPool(string appPoolName)
        {
            using (IIsApplicationPools appPoolEntry = new IIsApplicationPools("localhost"))
            {
                foreach (DirectoryEntry dirEntry in appPoolEntry.Children)
                {
                    if (dirEntry.SchemaClassName == "IIsApplicationPool")
                    {
                        if (dirEntry.Name.Equals(appPoolName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            appPoolEntry.Children.Remove(dirEntry);
                            // Enumeration ends right after Remove, so the loop never continues
                            // over the collection it just changed.
                            break;
                        }
                    }
                }
            }
        }

        //available applications in a given Application Pool
        public string[] EnumAppsInPool(string appPoolName)
        {
            //http://msdn.microsoft.com/en-us/library/ms525673.aspx
            using (IIsApplicationPool appPool = new IIsApplicationPool("localhost", appPoolName))
            {
                // Delegates to the ADSI EnumAppsInPool method on the named pool, and the pool
                // entry is disposed after the call.
                return appPool.EnumAppsInPool();
            }
        }

        /// <summary>
        /// Lists only direct IIsWebVirtualDir children of the site root, so nested virtual
        /// directories are not returned. AppName is the entry name, and Comment comes from
        /// AppFriendlyName, which CreateApp sets to the app name.
        /// </summary>
        public AppInfo[] GetAppInfos(string siteID)
        {
            List<AppInfo> appInfos = new List<AppInfo>();

            using (IIsRoot root = new IIsRoot("localhost", siteID))
            {
                foreach (DirectoryEntry childDirEntry in root.Children)
                {
                    if (childDirEntry.SchemaClassName == "IIsWebVirtualDir")
                    {
                        AppInfo appInfo = new AppInfo();
                        appInfo.AppName = childDirEntry.Name;

                        foreach (PropertyValueCollection value in childDirEntry.Properties)
                        {
                            if (value.PropertyName == "AppFriendlyName")
                            {
                                appInfo.Comment = value.Value.ToString();
                                break;
                            }
                        }

                        appInfos.Add(appInfo);
                    }
                }
            }

            return appInfos.ToArray();
        }

        /// <summary>
        /// Uses the same case-insensitive, direct-children-only match as DeleteApp, so it reports
        /// exactly the apps DeleteApp could remove.
        /// </summary>
        public bool AppExists(string siteID, string appName)
        {
            using (IIsRoot root = new IIsRoot("localhost", siteID))
            {
                foreach (DirectoryEntry childDirEntry in root.Children)
                {
                    if (childDirEntry.SchemaClassName == "IIsWebVirtualDir")
                    {
                        if (childDirEntry.Name.Equals(appName, StringComparison.CurrentCultureIgnoreCase))
                            return true;
                    }
                }
            }

            return false;
        }

        public void CreateApp(string siteID, string appName, string physicalPath, string appPoolName)
        {
            using (IIsRoot root = new IIsRoot("localhost", siteID))
            {
                // IIS 6.0 or later gives 2 (pooled); older versions such as 5.1 give 1, the
                // out-of-process value. Reading Version requires IIS to be installed.
                int appIsolated = (Version >= v60) ? AppIsolated.POOLED_PROCESS : 1;

                using (DirectoryEntry childAppEntry = root.Children.Add(appName, "IIsWebVirtualDir"))
                {
                    // Path is set before AppCreate3, which registers the entry as an application
                    // in the named pool. Its last argument, false, asks ADSI not to create the
                    // pool, so the pool should already exist (see CreateAppPool).
                    childAppEntry.Properties["Path"].Value = physicalPath;
                    childAppEntry.Invoke("AppCreate3", new object[] { appIsolated, appPoolName, false });
                    childAppEntry.Properties["AppFriendlyName"].Value = appName;
                    childAppEntry.CommitChanges();
                }
            }
        }

        /// <summary>
        /// The inner CreateApp commits the new virtual directory first. Only after that does
        /// IIsWebVirtualDir bind to it by site ID and name to set DefaultDoc, so the order of the
        /// two steps matters.
        /// </summary>
        public void CreateApp(string siteID, string appName, string physicalPath, string appPoolName, string defaultDoc)
        {
            CreateApp(siteID, appName, physicalPath, appPoolName);
            using (IIsWebVirtualDir iisWebVirtualDir = new IIsWebVirtualDir("localhost", siteID, appName))
            {
                iisWebVirtualDir.Properties["DefaultDoc"].Value = defaultDoc;
                iisWebVirtualDir.CommitChanges();
            }
        }

        /// <summary>
        /// Removes the first direct child virtual directory whose name matches case-insensitively.
        /// The break right after Remove ends the enumeration over the changed collection, and an
        /// unmatched name changes nothing.
        /// </summary>
        public void DeleteApp(string siteID, string appName)
        {
            using (IIsRoot root = new IIsRoot("localhost", siteID))
            {
                foreach (DirectoryEntry childDirEntry in root.Children)
                {
                    if (childDirEntry.SchemaClassName == "IIsWebVirtualDir")
                    {
                        if (childDirEntry.Name.Equals(appName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            root.Children.Remove(childDirEntry);
                            break; //foreach (DirectoryEntry childDirEntry in root.Children)
                        }
                    }
                }
            }
        }
    }
}
