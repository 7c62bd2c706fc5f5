/*
 * A DirectoryEntry bound to the W3SVC node of a machine. Its methods call ADSI methods and
 * properties on that node by name through Invoke and InvokeGet: querying the current mode, reading
 * the extension restriction list, creating a site, and listing, enabling, disabling, removing and
 * adding web service extension files. List results come back as object arrays and are converted to
 * string arrays.
 */
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;

namespace Allabex.UpdateService.Installers.Iis.Adsi
{
    public class IIsWebService : DirectoryEntry
    {
        public IIsWebService(string machineName) :
                    base(string.Format("IIS://{0}/W3SVC", machineName))
        {

        }

        public IIsWebService(string machineName, string userName,
            string password, AuthenticationTypes authType) :
                base(string.Format("IIS://{0}/W3SVC", machineName),
                                    userName, password, authType)
        {

        }

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/ms688102(v=vs.90).aspx
        /// </summary>
        public int GetCurrentMode()
        {
            // Calls the method with no arguments and unboxes the returned value to int, so a
            // non-int result throws InvalidCastException.
            int result = (int)Invoke("GetCurrentMode", new object[] { });
            return result;
        }


        public string[] WebSvcExtRestrictionList()
        {
            // The property must come back as an object array. Cast<string> throws as soon as it
            // meets an element that is not a string.
            object[] values = (object[])this.InvokeGet("WebSvcExtRestrictionList");
            return values.Cast<string>().ToArray();
        }

        /// <summary>
        /// Each binding is turned into text through ServerBinding.ToString, so Schema is dropped.
        /// The list is passed to CreateNewSite as an object array, together with the name, path and
        /// site ID. The invoked method's result is returned as text.
        /// </summary>
        public string CreateNewSite(string siteName,
                                    ServerBinding[] serverBindings,
                                    string dirPath,
                                    object siteID)
        {
            List<object> bindings = new List<object>();

            foreach (var binding in serverBindings)
                bindings.Add(binding.ToString());

            return Invoke("CreateNewSite", new object[] { siteName, bindings.ToArray(), dirPath, siteID }).ToString();
        }

        public string[] ListExtensionFiles()
        {
            //IISWebExtension
            object[] values = (object[])this.Invoke("ListExtensionFiles", new object[] { });
            return values.Cast<string>().ToArray();
        }

        public void EnableExtensionFile(string extPath)
        {
            // new[] { extPath } is a string array. Through array covariance it is passed as the
            // whole params argument array, so the path becomes the single argument.
            this.Invoke("EnableExtensionFile", new[] { extPath });
        }

        public void DisableExtensionFile(string extPath)
        {
            this.Invoke("DisableExtensionFile", new[] { extPath });
        }

        public void DeleteExtensionFileRecord(string extPath)
        {
            this.Invoke("DeleteExtensionFileRecord", new[] { extPath });
        }

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/ms524752(v=vs.90).aspx
        /// </summary>
        public void AddExtensionFile(string extPath, bool access, string groupID, bool canDelete, string description)
        {
            // The arguments follow the ADSI order: path, whether the file is allowed, group ID,
            // whether it can be deleted, and description.
            this.Invoke("AddExtensionFile", new object[] { extPath, access, groupID, canDelete, description });
        }

        public void EnableWebServiceExtension(string extGroupID)
        {
            this.Invoke("EnableWebServiceExtension", new object[] { extGroupID });
        }

        public const string ClassName = "IIsWebService";



    }
}
