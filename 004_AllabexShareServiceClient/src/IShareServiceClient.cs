/*
 * Entry point to a share service. UseShare selects a share, Directory and File expose its
 * operations, and every request is built through BeginRequest.
 */
using System;
using System.Collections.Specialized;
using System.IO;

namespace Allabex.ShareService.Client
{
    public interface IShareServiceClient
    {
        ConnectionParams ConnectionParams { get; }

        string CurrentShare { get; }

        IRemoteDirectory Directory { get; }

        IRemoteFile File { get; }

        string[] GetShareNames();

        void UseShare(string shareName, string login, string password);

        void UnuseShare();

        HttpClient BeginRequest(string controller, string action, NameValueCollection queryParams, out Uri address);
    }
}
