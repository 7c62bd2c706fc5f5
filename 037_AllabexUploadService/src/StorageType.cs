/*
 * Serializable enum of storage backends with fixed numeric values, zero being FileSystem.
 */
using System;

namespace Allabex.UploadService
{
    [Serializable]
    public enum StorageType
    {
        FileSystem = 0,
        Database = 1,
        UploadService = 2,
        ShareService = 3
    }
}
