/*
 * Loads a WSDL service description and rewrites it for publishing: it can replace the namespace
 * prefixes, strip SOAP 1.2 port types, bindings and ports, and point every SOAP address at a given
 * URL. All constructors go through the private one, so Settings exists before the description is
 * read, and ServiceDescription.Read runs with validation on. GetServiceDescription edits the held
 * description in place and returns that same object, so changes persist across calls; ToString
 * serializes the result to UTF-8 text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Services.Description;
using System.Xml;
using System.Xml.Serialization;
using System;

namespace Allabex.UploadService.SOA
{
    public class Wsdl
    {
        #region Fields

        private ServiceDescription serviceDescription;
        private WsdlSettings settings;

        /// <summary>
        /// Prefixes used when Settings.UseDefaultNamespaces is set; "tns" is added separately from
        /// the description's target namespace.
        /// </summary>
        public static readonly XmlSerializerNamespaces DefaultNamespaces = new XmlSerializerNamespaces(
            new XmlQualifiedName[]
                {
                    new XmlQualifiedName("xsd", "http://www.w3.org/2001/XMLSchema"),                
                    new XmlQualifiedName("wsdl", "http://schemas.xmlsoap.org/wsdl/"),
                    new XmlQualifiedName("soap", "http://schemas.xmlsoap.org/wsdl/soap/"),
                    new XmlQualifiedName("wsa", "http://schemas.xmlsoap.org/ws/2004/08/addressing"),
                });

        #endregion

        #region Ctors

        private Wsdl()
        {
            Settings = new WsdlSettings();
        }

        public Wsdl(Stream stream)
            : this()
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            // The second argument turns on schema validation, so an invalid document fails here in
            // the constructor.
            serviceDescription = ServiceDescription.Read(stream, true);
        }

        public Wsdl(FileInfo file)
            : this()
        {
            if (file == null)
                throw new ArgumentNullException("file");

            serviceDescription = ServiceDescription.Read(file.FullName, true);
        }

        public Wsdl(string xml)
            : this()
        {
            if (xml == null)
                throw new ArgumentNullException("xml");

            using (var reader = new StringReader(xml))
            {
                serviceDescription = ServiceDescription.Read(reader, true);
            }
        }

        public Wsdl(ServiceDescription serviceDescription)
            : this()
        {
            if (serviceDescription == null)
                throw new ArgumentNullException("serviceDescription");

            this.serviceDescription = serviceDescription;
        }

        #endregion

        #region Properties

        public WsdlSettings Settings
        {
            get
            {
                return settings;
            }
            // Assigning null installs fresh default settings, so Settings is never null.
            set
            {
                settings = value ?? new WsdlSettings();
            }
        }

        #endregion

        #region Methods

        public virtual System.Web.Services.Description.ServiceDescription GetServiceDescription()
        {
            return GetServiceDescription("");
        }

        /// <summary>
        /// The edits go to the held description, not to a copy. A null, empty or whitespace
        /// serviceUrl leaves every address as loaded.
        /// </summary>
        public virtual System.Web.Services.Description.ServiceDescription GetServiceDescription(string serviceUrl)
        {
            if (Settings.CorrectNamespaces)
                CorrectNamespacesInternal(serviceDescription);

            if (Settings.RemoveSoap12)
                RemoveSoap12Internal(serviceDescription);

            foreach (Service service in serviceDescription.Services)
            {
                foreach (Port port in service.Ports)
                {
                    foreach (ServiceDescriptionFormatExtension tagName in port.Extensions)
                    {
                        // Soap12AddressBinding derives from SoapAddressBinding, so SOAP 1.2 ports
                        // that remain also get the new location.
                        var address = tagName as SoapAddressBinding;
                        if (address != null && !string.IsNullOrWhiteSpace(serviceUrl))
                            address.Location = serviceUrl;
                    }
                }
            }

            return serviceDescription;
        }

        public override string ToString()
        {
            return ToString("");
        }

        /// <summary>
        /// The description is written into a memory buffer, and those bytes are decoded as UTF-8.
        /// </summary>
        public virtual string ToString(string serviceUrl)
        {
            var sd = GetServiceDescription(serviceUrl);
            using (var stream = new MemoryStream())
            {
                sd.Write(stream);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        #endregion

        #region Internal

        /// <summary>
        /// The existing namespace set is thrown away and rebuilt from either the defaults or
        /// Settings.Namespaces, plus "tns" mapped to the target namespace read from the held
        /// description.
        /// </summary>
        private void CorrectNamespacesInternal(ServiceDescription wsdl)
        {
            List<XmlQualifiedName> namespaces;
            if (Settings.UseDefaultNamespaces)
                namespaces = DefaultNamespaces.ToArray().ToList();
            else
                namespaces = Settings.Namespaces.ToArray().ToList();
            namespaces.Add(new XmlQualifiedName("tns", serviceDescription.TargetNamespace));
            wsdl.Namespaces = new XmlSerializerNamespaces();
            namespaces.ForEach(qn => wsdl.Namespaces.Add(qn.Name, qn.Namespace));
        }

        /// <summary>
        /// Matching uses only the name suffix: a binding named UploadServiceSoap12 is removed and
        /// UploadServiceSoap stays. Matches are collected first, because removing items while a
        /// foreach walks the same collection would break the enumeration. Messages and types are
        /// not touched.
        /// </summary>
        private void RemoveSoap12Internal(ServiceDescription wsdl)
        {
            List<PortType> portTypes = new List<PortType>();
            foreach (PortType portType in wsdl.PortTypes)
            {
                if (portType.Name.EndsWith("Soap12"))
                    portTypes.Add(portType);
            }
            portTypes.ForEach(portType => wsdl.PortTypes.Remove(portType));
            List<Binding> bindings = new List<Binding>();
            foreach (Binding binding in wsdl.Bindings)
            {
                if (binding.Name.EndsWith("Soap12"))
                    bindings.Add(binding);
            }
            bindings.ForEach(binding => wsdl.Bindings.Remove(binding));

            foreach (Service service in wsdl.Services)
            {
                var ports = new List<Port>();
                foreach (Port port in service.Ports)
                {
                    if (port.Name.EndsWith("Soap12"))
                        ports.Add(port);
                }
                ports.ForEach(port => service.Ports.Remove(port));
            }
        }

        #endregion
    }
}
