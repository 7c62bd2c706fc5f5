/*
 * Plain data carriers for update-package exchanges. A package list pairs the packages with
 * database files and works out one combined backup requirement from the checked packages. There is
 * also a generic result with a code and message, and a file name with a comment.
 */
using System.Collections.Generic;

namespace Allabex.SetupSrv.DbUpdate.Lib.Objects
{
    [System.Serializable]
    public class PackageListResponse
    {
        public List<PackageResponse> Packages { get; set; }
        public List<DatabaseFile> DatabaseFiles { get; set; }

        /// <summary>
        /// Starts at Disabled and moves up to the highest BackupNeed among checked packages, by
        /// comparing enum values. Unchecked packages are ignored, so an empty list or one with
        /// nothing checked yields Disabled. A null Packages list throws in the foreach.
        /// </summary>
        public UpdatePackage.BackupNeedEnum BackupNeed
        {
            get
            {
                UpdatePackage.BackupNeedEnum mean = UpdatePackage.BackupNeedEnum.Disabled;

                foreach (var item in Packages)
                {
                    if (item.Checked && mean < item.BackupNeed)
                    {
                        mean = item.BackupNeed;
                    }
                }
                return mean;
            }
        }
    }

    public class PackageResponse
	{
        public string Guid { get; set; }
        public string Title { get; set; }
        public string Httplink { get; set; }
        public string DocumentLink { get; set; }
        public string ErrorMessage { get; set; }
        public bool Error { get; set; }
        public bool Checked { get; set; }
        public bool IsInstall { get; set; }
        public UpdatePackage.BackupNeedEnum BackupNeed { get; set; }
    }

    [System.Serializable]
    public class ResultResponse
    {
        public bool Result { get; set; }

        public int Code { get; set; }//0 - ok

        public string Message { get; set; }

        /// <summary>
        /// All three constructors chain to the last one. The parameterless form gives Result false
        /// and Message null. None of them set Code, so it stays 0.
        /// </summary>
        public ResultResponse() : this(false) { }
        public ResultResponse(bool result) : this(result, null) { }
        public ResultResponse(bool result, string message)
        {
            Result = result;
            Message = message;
        }
    }

    public struct DescriptionFile
    {
        public string FileName { get; set; }

        public string Comment { get; set; }
    }
}
