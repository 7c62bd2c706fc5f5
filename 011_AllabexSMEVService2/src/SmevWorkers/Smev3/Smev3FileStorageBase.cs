/*
 * Declares the shared shape of an SMEV 3 file storage: it requires non-null settings at
 * construction, exposes them to subclasses, and leaves uploading, downloading and the storage kind
 * to the FTP and S3 implementations.
 */
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.WS.Smev3.Wrapper;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Allabex.SMEV.Service2.SmevWorkers.Smev3
{
    public abstract class Smev3FileStorageBase : ISmev3FileStorage
    {
        public Smev3FileStorageSettings Settings { get; }

        public abstract Smev3FileStorageType FileStorageType { get; }

        protected Smev3FileStorageBase(Smev3FileStorageSettings settings)
        {
            // A null argument fails here, so every subclass constructor can read Settings without
            // a null check.
            if (settings == null)
                throw new ArgumentNullException("settings");

            Settings = settings;
        }

        public abstract Task PutAttachmentsAsync(IEnumerable<Smev3SendAttachment> attachments, CancellationToken ct);
        public abstract Task<GetAttachmentResult> GetAttachmentAsync(int linkUp, Smev3FSAttachment fsAttachment, string destPath, CancellationToken ct);
    }    
}
