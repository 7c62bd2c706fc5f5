/*
 * Holds the services that SMEV3 XML formats use: transports and adapters resolved per connection
 * settings or object code, a database client factory, service paths, and factories for EOD XML
 * files and XML verifiers. All members are readonly fields set once by the constructor.
 */
using Allabex.DbClient;
using Allabex.EOD.Core.Models.Files;
using Allabex.SMEV.DomainModels.Smev3;
using Allabex.SMEV.DomainModels.Tools;
using Allabex.SMEV.DomainObjects.Data;
using Allabex.SMEV.DomainObjects.Smev3;
using Allabex.SMEV.Service2.Platform;
using System;

namespace Allabex.SMEV.Service2.XmlFormatManager.XmlFormat.Smev3Content
{
    public class Smev3XmlFormatDeps : XmlFormatDeps
    {
        public readonly Func<EodFileXml> FileFactory;
        public readonly GetSmev3Adapter GetSmev3Adapter;
        public readonly KsDbClientFactory DbClientFactory;
        public readonly SmevServicePath SmevServicePath;
        public readonly GetSmev3Transport GetSmev3Transport;
        /// <summary>
        /// Smev3XmlFormat calls XmlVerifyFactory once per verification rather than keeping a
        /// verifier.
        /// </summary>
        public readonly Func<XmlVerify> XmlVerifyFactory;

        public Smev3XmlFormatDeps(GetSmev3Adapter getSmev3Adapter, KsDbClientFactory dbClientFactory, SmevServicePath smevServicePath, GetSmev3Transport getSmev3Transport, Func<EodFileXml> fileFactory, Func<XmlVerify> xmlVerifyFactory)
        {
            FileFactory = fileFactory;
            GetSmev3Adapter = getSmev3Adapter;
            DbClientFactory = dbClientFactory;
            SmevServicePath = smevServicePath;
            GetSmev3Transport = getSmev3Transport;
            XmlVerifyFactory = xmlVerifyFactory;
        }
    }
}
