/*
 * Reports changed download settings: a zip flag and the WCF TransferMode for file transfer; they
 * default to false and to TransferMode's zero value, Buffered.
 */
namespace Allabex.ApplicationUpdate.Mono
{
    using System;
    using System.ServiceModel;

    [Serializable]
    public class DownloadParamsChangedEventArgs : EventArgs
    {
        bool _zip;
        TransferMode _fileDownloadMode;

        public DownloadParamsChangedEventArgs()
        { }

        public bool Zip
        {
            get { return _zip; }
            set { _zip = value; }
        }
        public TransferMode FileDownloadMode 
        {
            get { return _fileDownloadMode; }
            set { _fileDownloadMode = value; }
        }
    }
}
