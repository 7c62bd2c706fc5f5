using Allabex.SMEV.DomainObjects.Smev3;
using System;
using System.Collections.Generic;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{    
    public class Smev3FileStorageManager
    {
        public static ISmev3FileStorage GetFileStorage(Smev3FileStorageSettings settings)
        {            
            // A type value of zero or less falls back to FTP; an unknown positive value throws.
            var fileStorageType = GetFileStorageType(settings.ConnectionSettings.FileStorageType);
            // Depends on each backend having a public constructor that takes a single
            // Smev3FileStorageSettings argument.
            var fileStorage = Activator.CreateInstance(fileStorageType, settings);

            return (ISmev3FileStorage)fileStorage;
        }

        private static Type GetFileStorageType(int type)
        {
            // По умолчанию FTP
            if (type <= 0)
                type = (int)Smev3FileStorageType.FTP;

            Dictionary<int, Type> typeDict = new Dictionary<int, Type>()
            {
                { (int)Smev3FileStorageType.FTP, typeof(Smev3FileStorageFtp) },
                { (int)Smev3FileStorageType.S3, typeof(Smev3FileStorageS3) }
            };

            if (typeDict.ContainsKey(type))
                return typeDict[type];

            throw new Exception($"Некорректный тип файлового хранилища СМЭВ 3: {type}.");
        }
    }
}
