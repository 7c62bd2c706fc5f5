/*
 * Routes update-storage operations to one of three back ends, chosen by UpdateSourceType and
 * addressed by ConnectionParams. The three back ends are an update server (reached either over FTP
 * or through a WCF client), a database, or a directory. Each public method switches on the source
 * type, casts ConnectionParams to what that back end needs, builds a fresh service inside a using
 * block, makes one call and lets the block dispose it, so no connection outlives a call. Version
 * strings are mostly passed unchanged to the FTP service and converted to Version for the other
 * back ends. Progress events from the inner services are re-raised from this object until Dispose
 * clears its subscribers.
 */
using Allabex.WCF.UpdateService.Client;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.ApplicationUpdate.Mono.DataServices
{
    /// <summary>
    /// Класс, предоставляющий доступ к различным источникам хранения обновлений приложений.
    /// </summary>
    public class UpdateDataService : IDisposable
    {
        #region Events

        /// <summary>
        /// Событие, возникающее в процессе загрузки файла формата обновлений.
        /// </summary>
        public event EventHandler<DownloadFileProgressEventArgs> DownloadFileProgress;

        /// <summary>
        /// Событие, возникающее в процессе выгрузки файла формата обновлений.
        /// </summary>
        public event EventHandler<UploadFileProgressEventArgs> UploadFileProgress;

        #endregion Events

        #region Constructor

        /// <summary>
        /// Контструктор класса. Рекомендуется использовать одиночный экземпляр класса UpdateDataService. 
        /// </summary>
        /// <param name="updateSourceType">Тип источника обновлений.</param>
        /// <param name="connParams">Строка подписчика или путь на источник обновлений.</param>
        public UpdateDataService(UpdateSourceType updateSourceType, object connParams)
        {
            // Both properties are set before TryConnect runs, because TryConnect reads them to
            // pick a branch. Changing them later through the public setters redirects every
            // following call without any new check.
            UpdateSourceType = updateSourceType;
            ConnectionParams = connParams;

            // Runs the source-type check at construction, so an UpdateSourceType value outside the
            // three handled cases fails here with NotImplementedException rather than on the first
            // data call.
            TryConnect();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Тип источника обновлений.
        /// </summary>
        public UpdateSourceType UpdateSourceType
        {
            // Read afresh by every method rather than cached, so assigning a new value switches
            // all later calls to another back end.
            get;
            set;
        }

        /// <summary>
        /// Строка подписчика или путь на источник обновлений.
        /// </summary>
        public object ConnectionParams
        {
            // Typed as object because the expected runtime type depends on UpdateSourceType:
            // DbConnectionStringBuilder for DbServer, DirectoryInfo for FileServer, and the
            // ConnectionParams type for UpdateServer. A mismatched object throws
            // InvalidCastException at the first method that casts it.
            get;
            set;
        }

        #endregion Properties

        #region Safe methods

        /// <summary>
        /// Метод, предоставляющий проверку соединения с источниками обновлений.
        /// </summary>
        public void TryConnect()
        {
            // An enum value outside the three named members, such as one produced by casting an
            // arbitrary integer to UpdateSourceType, falls through to the default branch and
            // throws.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    // IsFtp calls ToString on ConnectionParams, so a null value for an
                    // update-server source throws NullReferenceException here, already inside the
                    // constructor.
                    if (IsFtp(ConnectionParams))
                    {
                    }
                    else
                    {
                    }

                    break;
                case UpdateSourceType.DbServer:
                    break;
                case UpdateSourceType.FileServer:
                    break;
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий информацию о наличии версии приложения.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        /// <param name="result">В случае успешного результата содержит идентификатор версии или путь на версию, иначе msg ошибки.</param>
        public bool FindAppVersion(string appName, Version version, out object result)
        {
            // Starts false and is replaced by the back end's own success flag in both supported
            // branches.
            bool ret = false;
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    // Update servers, whether FTP or WCF, cannot look up versions here. The throw
                    // happens before result is assigned, which the compiler accepts because the
                    // method never returns on this path.
                    throw new NotSupportedException("Для сервиса обновлений метод недоступен.");
                case UpdateSourceType.DbServer:
                    // This cast requires ConnectionParams to be a DbConnectionStringBuilder; any
                    // other object throws InvalidCastException before a service is created.
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        // The database reports the version as an int, which is boxed into result,
                        // while the directory back end reports a string. Callers must know the
                        // source type before casting result.
                        int returnResult;
                        ret = service.FindAppVersion(appName, version, out returnResult);
                        result = returnResult;
                    }
                    break;
                case UpdateSourceType.FileServer:
                    using (UpdateFileService service = new UpdateFileService((DirectoryInfo)ConnectionParams))
                    {
                        string returnResult;
                        ret = service.FindAppVersion(appName, version, out returnResult);
                        result = returnResult;
                    }
                    break;
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }

            // ret is the back end's answer passed on unchanged; this method adds no checks of its
            // own.
            return ret;
        }

        /// <summary>
        /// Метод, предоставляющий возможность создания версии приложения.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        public object CreateAppVersion(string appName, string version)
        {
            // Returns whatever the back end's CreateAppVersion returns, typed as object, so the
            // value's type depends on the source. Returning from inside using still disposes the
            // service after the call completes.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    throw new NotSupportedException("Для сервиса обновлений метод недоступен.");
                case UpdateSourceType.DbServer:
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        return service.CreateAppVersion(appName, version);
                    }
                case UpdateSourceType.FileServer:
                    using (UpdateFileService service = new UpdateFileService((DirectoryInfo)ConnectionParams))
                    {
                        return service.CreateAppVersion(appName, version);

                    }
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий возможность обновления информации о версии.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        public void UpdateAppVersionInfo(string appName, string version)
        {
            // Only the database back end supports this. Both update servers and directories throw
            // NotSupportedException, so writing version information needs a DbServer source.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    throw new NotSupportedException("Для сервиса обновлений метод недоступен.");
                case UpdateSourceType.DbServer:
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        service.UpdateAppVersionInfo(appName, version);
                    }
                    break;
                case UpdateSourceType.FileServer:
                    // The directory source is rejected explicitly here, while the default branch
                    // below is kept for values outside the enum.
                    throw new NotSupportedException("Для каталога метод недоступен.");
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий имена версий приложения.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        public List<string> GetAvailableUpdateVersions(string appName)
        {
            // Every source type can list versions. For update servers, the choice between FTP and
            // WCF is made again on each call from the text of ConnectionParams.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (IsFtp(ConnectionParams))
                    {
                        // The FTP service and the WCF client take the same ConnectionParams
                        // object; only IsFtp's prefix test decides which of them is built.
                        using (UpdateFtpService service = new UpdateFtpService((ConnectionParams)ConnectionParams))
                        {
                            return service.GetAvailableUpdateVersions(appName);
                        }
                    }
                    else
                    {
                        // The WCF client is named through the global:: alias with its full
                        // namespace, which binds the name to the type in
                        // Allabex.WCF.UpdateService.Client regardless of other names in scope.
                        using (global::Allabex.WCF.UpdateService.Client.UpdateService service = new global::Allabex.WCF.UpdateService.Client.UpdateService((ConnectionParams)ConnectionParams))
                        {

                            return service.GetAvailableUpdateVersions(appName);
                        }
                    }
                case UpdateSourceType.DbServer:
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        return service.GetAvailableUpdateVersions(appName);
                    }
                case UpdateSourceType.FileServer:
                    using (UpdateFileService service = new UpdateFileService((DirectoryInfo)ConnectionParams))
                    {
                        return service.GetAvailableUpdateVersions(appName);
                    }
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий описание обновления.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        /// <param name="updateDescriptionMetadataFileName">Имя файла  описания версии.</param>
        public string GetUpdateDescriptionMetadata(string appName, string version, string updateDescriptionMetadataFileName)
        {
            // Holds the raw file bytes from whichever back end is called. It stays null when
            // nothing is fetched, and that leads to a null return rather than an empty string.
            byte[] result = null;
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (IsFtp(ConnectionParams))
                    {
                        using (UpdateFtpService service = new UpdateFtpService((ConnectionParams)ConnectionParams))
                        {
                            // Here the FTP call gets the version converted by ConvertToVersion.
                            // The other FTP calls in this class pass the version string as it is.
                            result = service.GetFileContent(appName, version.ConvertToVersion(), updateDescriptionMetadataFileName);
                        }
                    }
                    else
                    {
                        using (global::Allabex.WCF.UpdateService.Client.UpdateService service = new global::Allabex.WCF.UpdateService.Client.UpdateService((ConnectionParams)ConnectionParams))
                        {
                            // The WCF client's GetFileContent takes one more boolean argument than
                            // the FTP and directory versions, and it is passed as true.
                            result = service.GetFileContent(appName, version.ConvertToVersion(), updateDescriptionMetadataFileName, true);
                        }
                    }
                    break;
                case UpdateSourceType.DbServer:
                    break;
                case UpdateSourceType.FileServer:
                    using (UpdateFileService service = new UpdateFileService((DirectoryInfo)ConnectionParams))
                    {
                        result = service.GetFileContent(appName, version.ConvertToVersion(), updateDescriptionMetadataFileName);
                    }
                    break;
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
            // Decodes as UTF-8 with Encoding.UTF8.GetString. That method does not strip a
            // byte-order mark, so a file starting with one yields a string whose first character
            // is U+FEFF.
            if (result != null)
                return System.Text.Encoding.UTF8.GetString(result);

            return null;
        }

        /// <summary>
        /// Метод, предоставляющий информацию об истории изменений версии.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        public VersionHistory GetVersionHistory(string appName, string version)
        {
            // The FTP service gets the version string unchanged, while the WCF, database and
            // directory services get it converted by ConvertToVersion.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (IsFtp(ConnectionParams))
                    {
                        using (UpdateFtpService service = new UpdateFtpService((ConnectionParams)ConnectionParams))
                        {
                            return service.GetVersionHistory(appName, version);
                        }
                    }
                    else
                    {
                        using (global::Allabex.WCF.UpdateService.Client.UpdateService service = new global::Allabex.WCF.UpdateService.Client.UpdateService((ConnectionParams)ConnectionParams))
                        {
                            // The same string the FTP branch would pass as is goes through
                            // ConvertToVersion before reaching the WCF client.
                            return service.GetVersionHistory(appName, version.ConvertToVersion());
                        }
                    }
                case UpdateSourceType.DbServer:
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        return service.GetVersionHistory(appName, version.ConvertToVersion());
                    }
                case UpdateSourceType.FileServer:
                    using (UpdateFileService service = new UpdateFileService((DirectoryInfo)ConnectionParams))
                    {
                        return service.GetVersionHistory(appName, version.ConvertToVersion());
                    }
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий информацию объектах обновления.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        public List<UpdateItemInfo> GetUpdateItems(string appName, string version)
        {
            // Uses the same dispatch as GetVersionHistory: raw string for FTP, converted Version
            // for the rest. Each list comes straight from the back end without filtering.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (IsFtp(ConnectionParams))
                    {
                        using (UpdateFtpService service = new UpdateFtpService((ConnectionParams)ConnectionParams))
                        {
                            return service.GetUpdateItems(appName, version);
                        }
                    }
                    else
                    {
                        using (global::Allabex.WCF.UpdateService.Client.UpdateService service = new global::Allabex.WCF.UpdateService.Client.UpdateService((ConnectionParams)ConnectionParams))
                        {
                            return service.GetUpdateItems(appName, version.ConvertToVersion());
                        }
                    }
                case UpdateSourceType.DbServer:
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        return service.GetUpdateItems(appName, version.ConvertToVersion());
                    }
                case UpdateSourceType.FileServer:
                    using (UpdateFileService service = new UpdateFileService((DirectoryInfo)ConnectionParams))
                    {
                        return service.GetUpdateItems(appName, version.ConvertToVersion());
                    }
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий возможность начала скачивания обновления.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        public void UpdateDownloadingBegin(string appName, string version)
        {
            // Marks the start of a download, paired with UpdateDownloadingEnd. Each call builds
            // its own service, so this class keeps no state linking Begin to End and checks
            // neither pairing nor order.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (IsFtp(ConnectionParams))
                    {
                        using (UpdateFtpService service = new UpdateFtpService((ConnectionParams)ConnectionParams))
                        {
                            service.UpdateDownloadingBegin(appName, version);
                        }
                    }
                    else
                    {
                        using (global::Allabex.WCF.UpdateService.Client.UpdateService service = new global::Allabex.WCF.UpdateService.Client.UpdateService((ConnectionParams)ConnectionParams))
                        {
                            service.UpdateDownloadingBegin(appName, version.ConvertToVersion());
                        }
                    }
                    break;
                case UpdateSourceType.DbServer:
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        service.UpdateDownloadingBegin(appName, version.ConvertToVersion());
                    }
                    break;
                case UpdateSourceType.FileServer:
                    using (UpdateFileService service = new UpdateFileService((DirectoryInfo)ConnectionParams))
                    {
                        service.UpdateDownloadingBegin(appName, version.ConvertToVersion());
                    }
                    break;
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий возможность оповещения об окончании скачивания обновления.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        public void UpdateDownloadingEnd(string appName, string version)
        {
            // Mirrors UpdateDownloadingBegin branch for branch, including the raw string for FTP
            // and the converted Version for the others.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (IsFtp(ConnectionParams))
                    {
                        using (UpdateFtpService service = new UpdateFtpService((ConnectionParams)ConnectionParams))
                        {
                            service.UpdateDownloadingEnd(appName, version);
                        }
                    }
                    else
                    {
                        using (global::Allabex.WCF.UpdateService.Client.UpdateService service = new global::Allabex.WCF.UpdateService.Client.UpdateService((ConnectionParams)ConnectionParams))
                        {
                            service.UpdateDownloadingEnd(appName, version.ConvertToVersion());
                        }
                    }
                    break;
                case UpdateSourceType.DbServer:
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        service.UpdateDownloadingEnd(appName, version.ConvertToVersion());
                    }
                    break;
                case UpdateSourceType.FileServer:
                    using (UpdateFileService service = new UpdateFileService((DirectoryInfo)ConnectionParams))
                    {
                        service.UpdateDownloadingEnd(appName, version.ConvertToVersion());
                    }
                    break;
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий возможность скачивания объекта обновления с источника обновлений.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        /// <param name="updateItem">Объект обновления.</param>
        /// <param name="downloadDir">Дирректория сохранения.</param>
        /// <param name="zip">Признак сжатия.</param>
        public void DownloadUpdateItem(string appName, string version, UpdateItemInfo updateItem, string downloadDir, ref bool zip)
        {
            // zip is passed by reference so the call can report whether the downloaded item is
            // compressed. The WCF client receives it by reference and may change it. The database
            // and directory branches set it to false. The FTP branch leaves the caller's value as
            // it was.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (IsFtp(ConnectionParams))
                    {
                        using (UpdateFtpService service = new UpdateFtpService((ConnectionParams)ConnectionParams))
                        {
                            // Subscribing before GetUpdateItem lets every progress report during
                            // the transfer reach this object's DownloadFileProgress. The service
                            // is not used after this call, so the handler serves only this one
                            // transfer.
                            service.DownloadFileProgress += this.service_DownloadFileProgress;
                            service.GetUpdateItem(appName, version, updateItem, downloadDir);
                        }
                    }
                    else
                    {
                        using (global::Allabex.WCF.UpdateService.Client.UpdateService service = new global::Allabex.WCF.UpdateService.Client.UpdateService((ConnectionParams)ConnectionParams))
                        {
                            service.DownloadFileProgress += this.service_DownloadFileProgress;
                            service.GetUpdateItem(appName, version.ConvertToVersion(), updateItem, downloadDir, ref zip);
                        }
                    }
                    break;
                case UpdateSourceType.DbServer:
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        // Assigned before the transfer starts, so the caller's variable already
                        // reads false even if GetUpdateItem then throws.
                        zip = false;
                        service.DownloadFileProgress += this.service_DownloadFileProgress;
                        service.GetUpdateItem(appName, version.ConvertToVersion(), updateItem, downloadDir);
                    }
                    break;
                case UpdateSourceType.FileServer:
                    using (UpdateFileService service = new UpdateFileService((DirectoryInfo)ConnectionParams))
                    {
                        zip = false;
                        service.DownloadFileProgress += this.service_DownloadFileProgress;
                        service.GetUpdateItem(appName, version.ConvertToVersion(), updateItem, downloadDir);
                    }
                    break;
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий возможность начала выгрузки обновления.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        public void UpdateUploadingBegin(string appName, Version version)
        {
            // Upload bracketing exists only for the database source. Update servers and
            // directories throw NotSupportedException here, even though UploadUpdateItem accepts
            // directory and FTP sources.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    throw new NotSupportedException("Для сервиса обновлений метод недоступен.");
                case UpdateSourceType.DbServer:
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        service.UpdateUploadingBegin(appName, version);
                    }
                    break;
                case UpdateSourceType.FileServer:
                    throw new NotSupportedException("Для каталога метод недоступен.");
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий возможность оповещения о завершении выгрузки обновления.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        public void UpdateUploadingEnd(string appName, Version version)
        {
            // Closes an upload started by UpdateUploadingBegin on the same database. As with the
            // download pair, this class does not track whether Begin was called first.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    throw new NotSupportedException("Для сервиса обновлений метод недоступен.");
                case UpdateSourceType.DbServer:
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        service.UpdateUploadingEnd(appName, version);
                    }
                    break;
                case UpdateSourceType.FileServer:
                    throw new NotSupportedException("Для каталога метод недоступен.");
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий возможность выгрузки объекта обновления на источник обновлений.
        /// </summary>
        /// <param name="appName">Имя приложения.</param>
        /// <param name="version">Версия приложения.</param>
        /// <param name="updateItem">Объект обновления.</param>
        /// <param name="zip">Признак сжатия.</param>
        /// <param name="rewrite">Признак перезаписи.</param>
        public void UploadUpdateItem(string appName, string version, UpdateItemInfo updateItem, bool zip, bool rewrite)
        {
            // Each supported branch attaches the upload progress handler before saving, so
            // progress is re-raised through UploadFileProgress while the item is written.
            switch (UpdateSourceType)
            {
                case UpdateSourceType.UpdateServer:
                    if (IsFtp(ConnectionParams))
                    {
                        using (UpdateFtpService service = new UpdateFtpService((ConnectionParams)ConnectionParams))
                        {
                            service.UploadFileProgress += this.service_UploadFileProgress;
                            service.SaveUpdateItem(appName, version, updateItem, false, true);
                        }
                    }
                    else
                    {
                        // Among update servers only the FTP form accepts uploads. The WCF form
                        // throws before any service is created or data is sent.
                        throw new NotSupportedException("Для сервиса обновлений метод недоступен.");
                    }
                    break;
                case UpdateSourceType.DbServer:
                    using (UpdateDbService service = new UpdateDbService((DbConnectionStringBuilder)ConnectionParams))
                    {
                        zip = false;
                        service.UploadFileProgress += this.service_UploadFileProgress;
                        // rewrite reaches the database service exactly as the caller passed it.
                        service.SaveUpdateItem(appName, version, updateItem, zip, rewrite);
                    }
                    break;
                case UpdateSourceType.FileServer:
                    using (UpdateFileService service = new UpdateFileService((DirectoryInfo)ConnectionParams))
                    {
                        zip = false;
                        service.UploadFileProgress += this.service_UploadFileProgress;
                        service.SaveUpdateItem(appName, version, updateItem, false, rewrite);
                    }
                    break;
                default:
                    throw new NotImplementedException("Неизвестный источник обновлений.");
            }
        }

        /// <summary>
        /// Метод, предоставляющий возможность освобождения ресурсов.
        /// </summary>
        public void Dispose()
        {
            // Only the subscriber lists are dropped. Each method disposes the service it creates,
            // so no back-end connection remains to release. A progress event forwarded after this
            // point reaches no handler.
            this.DownloadFileProgress = null;
            this.UploadFileProgress = null;
        }

        #endregion Safe methods

        #region Private methods

        private bool IsFtp(object connParams)
        {
            // The invariant-culture, case-insensitive comparison keeps the result independent of
            // the current thread culture. A null connParams throws NullReferenceException at
            // ToString.
            return connParams.ToString().StartsWith("ftp://", StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion Private methods

        #region Events handlers

        /// <summary>
        /// Re-raises a back-end download progress event with this object as sender, so subscribers
        /// never see the short-lived inner service. The event arguments pass through unchanged, and
        /// nothing happens when there are no subscribers.
        /// </summary>
        private void service_DownloadFileProgress(object sender, DownloadFileProgressEventArgs e)
        {
            if (this.DownloadFileProgress != null)
                this.DownloadFileProgress(this, e);
        }

        /// <summary>
        /// Upload counterpart of service_DownloadFileProgress, with the same sender replacement and
        /// the same check for an empty subscriber list.
        /// </summary>
        private void service_UploadFileProgress(object sender, UploadFileProgressEventArgs e)
        {
            if (this.UploadFileProgress != null)
                this.UploadFileProgress(this, e);
        }

        #endregion Events handlers
    }
}
