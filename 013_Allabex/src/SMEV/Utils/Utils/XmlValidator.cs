/*
 * Checks an XML string against XML schemas using a schema-validating XmlReader. The constructor
 * builds the reader settings, adds a bundled SOAP 1.1 envelope schema and then each given schema
 * (a URL or schema text) to the settings' schema set, and opens a reader over the XML. Validate
 * reads the document to its end and returns false on any exception or on any schema read problem
 * counted for this instance. AddWsdl adds the schemas embedded in a WSDL. Schema load failures are
 * wrapped in SchemaReadException with the source text and line position, and Dispose or the
 * finalizer closes the reader.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Schema;

namespace Allabex.Smev.Utils.Utils
{
    public class XmlValidator : IDisposable
    {
        /// <summary>
        /// Namespace under which the bundled envelope schema is registered.
        /// </summary>
        private const string SOAP_SCHEMA_URI = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// SOAP 1.1 envelope schema text that AddSoapSchema parses, so every validator knows
        /// Envelope, Header, Body and Fault.
        /// </summary>
        private const string SOAP_SCHEMA_XML = @"<?xml version='1.0' encoding='UTF-8' ?>

<!-- Schema for the SOAP/1.1 envelope

Portions © 2001 DevelopMentor. 
© 2001 W3C (Massachusetts Institute of Technology, Institut National de Recherche en Informatique et en Automatique, Keio University). All Rights Reserved.  
 
This document is governed by the W3C Software License [1] as described in the FAQ [2].
[1] http://www.w3.org/Consortium/Legal/copyright-software-19980720
[2] http://www.w3.org/Consortium/Legal/IPR-FAQ-20000620.html#DTD 
By obtaining, using and/or copying this work, you (the licensee) agree that you have read, understood, and will comply with the following terms and conditions:

Permission to use, copy, modify, and distribute this software and its documentation, with or without modification,  for any purpose and without fee or royalty is hereby granted, provided that you include the following on ALL copies of the software and documentation or portions thereof, including modifications, that you make:

1.  The full text of this NOTICE in a location viewable to users of the redistributed or derivative work. 

2.  Any pre-existing intellectual property disclaimers, notices, or terms and conditions. If none exist, a short notice of the following form (hypertext is preferred, text is permitted) should be used within the body of any redistributed or derivative code: 'Copyright © 2001 World Wide Web Consortium, (Massachusetts Institute of Technology, Institut National de Recherche en Informatique et en Automatique, Keio University). All Rights Reserved. http://www.w3.org/Consortium/Legal/' 

3.  Notice of any changes or modifications to the W3C files, including the date changes were made. (We recommend you provide URIs to the location from which the code is derived.)   

Original W3C files; http://www.w3.org/2001/06/soap-envelope
Changes made: 
     - reverted namespace to http://schemas.xmlsoap.org/soap/envelope/
     - reverted mustUnderstand to only allow 0 and 1 as lexical values
	 - made encodingStyle a global attribute 20020825
	 - removed default value from mustUnderstand attribute declaration

THIS SOFTWARE AND DOCUMENTATION IS PROVIDED 'AS IS,' AND COPYRIGHT HOLDERS MAKE NO REPRESENTATIONS OR WARRANTIES, EXPRESS OR IMPLIED, INCLUDING BUT NOT LIMITED TO, WARRANTIES OF MERCHANTABILITY OR FITNESS FOR ANY PARTICULAR PURPOSE OR THAT THE USE OF THE SOFTWARE OR DOCUMENTATION WILL NOT INFRINGE ANY THIRD PARTY PATENTS, COPYRIGHTS, TRADEMARKS OR OTHER RIGHTS.

COPYRIGHT HOLDERS WILL NOT BE LIABLE FOR ANY DIRECT, INDIRECT, SPECIAL OR CONSEQUENTIAL DAMAGES ARISING OUT OF ANY USE OF THE SOFTWARE OR DOCUMENTATION.

The name and trademarks of copyright holders may NOT be used in advertising or publicity pertaining to the software without specific, written prior permission. Title to copyright in this software and any associated documentation will at all times remain with copyright holders.

-->
<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'
           xmlns:tns='http://schemas.xmlsoap.org/soap/envelope/'
           targetNamespace='http://schemas.xmlsoap.org/soap/envelope/' >

     
  <!-- Envelope, header and body -->
  <xs:element name='Envelope' type='tns:Envelope' />
  <xs:complexType name='Envelope' >
    <xs:sequence>
      <xs:element ref='tns:Header' minOccurs='0' />
      <xs:element ref='tns:Body' minOccurs='1' />
      <xs:any namespace='##other' minOccurs='0' maxOccurs='unbounded' processContents='lax' />
    </xs:sequence>
    <xs:anyAttribute namespace='##other' processContents='lax' />
  </xs:complexType>

  <xs:element name='Header' type='tns:Header' />
  <xs:complexType name='Header' >
    <xs:sequence>
      <xs:any namespace='##other' minOccurs='0' maxOccurs='unbounded' processContents='lax' />
    </xs:sequence>
    <xs:anyAttribute namespace='##other' processContents='lax' />
  </xs:complexType>
  
  <xs:element name='Body' type='tns:Body' />
  <xs:complexType name='Body' >
    <xs:sequence>
      <xs:any namespace='##any' minOccurs='0' maxOccurs='unbounded' processContents='lax' />
    </xs:sequence>
    <xs:anyAttribute namespace='##any' processContents='lax' >
	  <xs:annotation>
	    <xs:documentation>
		  Prose in the spec does not specify that attributes are allowed on the Body element
		</xs:documentation>
	  </xs:annotation>
	</xs:anyAttribute>
  </xs:complexType>

       
  <!-- Global Attributes.  The following attributes are intended to be usable via qualified attribute names on any complex type referencing them.  -->
  <xs:attribute name='mustUnderstand' >	
     <xs:simpleType>
     <xs:restriction base='xs:boolean'>
	   <xs:pattern value='0|1' />
	 </xs:restriction>
   </xs:simpleType>
  </xs:attribute>
  <xs:attribute name='actor' type='xs:anyURI' />

  <xs:simpleType name='encodingStyle' >
    <xs:annotation>
	  <xs:documentation>
	    'encodingStyle' indicates any canonicalization conventions followed in the contents of the containing element.  For example, the value 'http://schemas.xmlsoap.org/soap/encoding/' indicates the pattern described in SOAP specification
	  </xs:documentation>
	</xs:annotation>
    <xs:list itemType='xs:anyURI' />
  </xs:simpleType>

  <xs:attribute name='encodingStyle' type='tns:encodingStyle' />
  <xs:attributeGroup name='encodingStyle' >
    <xs:attribute ref='tns:encodingStyle' />
  </xs:attributeGroup>

  <xs:element name='Fault' type='tns:Fault' />
  <xs:complexType name='Fault' final='extension' >
    <xs:annotation>
	  <xs:documentation>
	    Fault reporting structure
	  </xs:documentation>
	</xs:annotation>
    <xs:sequence>
      <xs:element name='faultcode' type='xs:QName' />
      <xs:element name='faultstring' type='xs:string' />
      <xs:element name='faultactor' type='xs:anyURI' minOccurs='0' />
      <xs:element name='detail' type='tns:detail' minOccurs='0' />      
    </xs:sequence>
  </xs:complexType>

  <xs:complexType name='detail'>
    <xs:sequence>
      <xs:any namespace='##any' minOccurs='0' maxOccurs='unbounded' processContents='lax' />
    </xs:sequence>
    <xs:anyAttribute namespace='##any' processContents='lax' /> 
  </xs:complexType>

</xs:schema>";

        /// <summary>
        /// Created by the constructor, consumed by Validate, and closed and set to null by Dispose
        /// or the finalizer; while it is null, Validate returns true.
        /// </summary>
        private XmlReader m_xmlReader;

        /// <summary>
        /// The counter is static and shared by every instance; it counts calls to ValidationHandler.
        /// </summary>
        private static int m_errorsCount;

        /// <summary>
        /// Schema read warnings and errors of this instance. Any count makes Validate return false.
        /// </summary>
        private int m_schemaErrorsCount;

        /// <summary>
        /// Schema-validating reader settings built by InitializeSettings. The Schemas property
        /// reads and replaces their schema set and returns null while they are unset.
        /// </summary>
        private XmlReaderSettings m_settings;

        public XmlSchemaSet Schemas
        {
            get
            {
                if (m_settings != null)
                {
                    return m_settings.Schemas;
                }
                return null;
            }
            set
            {
                if (m_settings != null)
                {
                    m_settings.Schemas = value;
                }
            }
        }

        /// <summary>
        /// Schemas are loaded before the reader is created, so a schema that fails to load throws
        /// from here, wrapped in SchemaReadException where GetSchema reads it. Each entry of
        /// schemas is a URL or the schema's XML text.
        /// </summary>
        public XmlValidator(string xml, params string[] schemas)
        {
            InitializeSettings(schemas);
            m_xmlReader = XmlReader.Create(new StringReader(xml), m_settings);
        }

        /// <summary>
        /// The reader is forward-only, so only the first call really validates. A later call finds
        /// the reader at its end and returns true unless schema read problems were counted.
        /// </summary>
        public bool Validate()
        {
            if (m_xmlReader == null) return true;

            try
            {
                // Any warning or error counted while reading this instance's schemas fails
                // validation before the XML is read.
                if (m_schemaErrorsCount > 0) return false;
                // The settings have no ValidationEventHandler, so schema validation errors surface
                // as exceptions from Read and are caught below, as are XmlExceptions from
                // malformed XML.
                while(m_xmlReader.Read()) { }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Repeats Dispose's cleanup when the object is collected without Dispose being called.
        /// </summary>
        ~XmlValidator()
        {
            if (m_xmlReader != null)
            {
                m_xmlReader.Close();
                m_xmlReader = null;
            }
        }

        public void Dispose()
        {
            if (m_xmlReader != null)
            {
                m_xmlReader.Close();
                m_xmlReader = null;
            }
        }

        /// <summary>
        /// Interlocked keeps the shared counter consistent when validators on several threads call
        /// this at the same time.
        /// </summary>
        public static void ValidationHandler(object sender, ValidationEventArgs args)
        {
            Interlocked.Increment(ref m_errorsCount);
        }

        /// <summary>
        /// Increments this instance's counter, which Validate checks before reading.
        /// </summary>
        private void OnSchemaReadProblem(object sender, ValidationEventArgs args)
        {
            m_schemaErrorsCount++;
        }

        /// <summary>
        /// ReportValidationWarnings is set along with schema validation. The SOAP schema is added
        /// first, then the caller's schemas.
        /// </summary>
        private void InitializeSettings(params string[] schemas)
        {
            m_settings = new XmlReaderSettings
                             {
                                 ValidationType = ValidationType.Schema,
                                 ValidationFlags =
                                     XmlSchemaValidationFlags.ReportValidationWarnings
                             };

            AddSchemas(schemas);
        }

        public static bool IsUrl(string location)
        {
            if (location.StartsWith("http://") || location.StartsWith("https://"))
                return true;
            return false;
        }

        private void AddSchemas(params string[] schemas)
        {
            AddSoapSchema();

            // With no extra schemas, only the SOAP envelope schema is registered.
            if (schemas == null) return;

            foreach (var schema in schemas)
            {
                AddSchema(schema);
            }
        }
        
        /// <summary>
        /// A URL is added with a null target namespace, so XmlSchemaSet takes the namespace from
        /// the loaded schema. Any other string is parsed as schema text by GetSchema.
        /// </summary>
        public void AddSchema(string schema)
        {
            if (IsUrl(schema))
            {
                Schemas.Add(null, schema);
            }
            else
            {
                Schemas.Add(GetSchema(schema));
            }
        }

        private void AddSoapSchema()
        {
            var schemaDoc = new XmlDocument();
            schemaDoc.LoadXml(SOAP_SCHEMA_XML);
            // XmlNodeReader lets the parsed document feed XmlSchemaSet directly.
            Schemas.Add(SOAP_SCHEMA_URI, new XmlNodeReader(schemaDoc));
        }

        /// <summary>
        /// A null XmlResolver stops the WSDL load from fetching external resources. Each xs:schema
        /// element, matched by namespace URI, is read as a separate schema. Read problems go to
        /// this instance's counter, while exceptions become SchemaReadException carrying the whole
        /// WSDL text.
        /// </summary>
        public void AddWsdl(string wsdl)
        {
            var schemaDoc = new XmlDocument();
            schemaDoc.XmlResolver = null;
            schemaDoc.LoadXml(wsdl);
            var manager = new XmlNamespaceManager(schemaDoc.NameTable);
            manager.AddNamespace("xsd", "http://www.w3.org/2001/XMLSchema");
            var schemas = schemaDoc.GetElementsByTagName("schema", "http://www.w3.org/2001/XMLSchema");
            foreach (XmlNode schemaNode in schemas)
            {
                var reader = new XmlNodeReader(schemaNode);
                try
                {
                    Schemas.Add(XmlSchema.Read(reader, OnSchemaReadProblem));
                }
                catch (Exception ex)
                {
                    throw new SchemaReadException(reader, wsdl, ex);
                }
                finally
                {
                    if (reader != null) reader.Close();
                }
            }
        }

        /// <summary>
        /// Parses schema text, not a path, and returns the schema for AddSchema to add; the reader
        /// is closed in finally whether Read returns or throws.
        /// </summary>
        private XmlSchema GetSchema(string schema)
        {
            XmlReader xmlReader = XmlReader.Create(new StringReader(schema));
            try
            {
                // Schema read problems increase this validator's error counter instead of throwing,
                // so a faulty schema makes its later validations fail.
                return XmlSchema.Read(xmlReader, (o, args) => OnSchemaReadProblem(schema, args));
            }
            catch (Exception ex)
            {
                // Wrapping keeps the original exception as InnerException and adds the reader's
                // position to the message.
                throw new SchemaReadException(xmlReader, schema, ex);
            }
            finally
            {
                if(xmlReader != null) xmlReader.Close();
            }
        }

        public class SchemaReadException : ApplicationException
        {
            public SchemaReadException(XmlReader reader, string path, Exception inner) :
                base(GetXmlErrorMessage(reader, path, inner), inner)
            {
            }
        }

        private static string GetXmlErrorMessage(XmlReader xmlReader, string filePath, Exception ex)
        {
            return string.Format("{0}{1}: {2}: {3}", filePath, GetLineInfo(xmlReader as IXmlLineInfo), ex.GetType().Name, ex.Message);
        }

        private static string GetLineInfo(IXmlLineInfo info)
        {
            // Readers without IXmlLineInfo, or without line data, add nothing to the message.
            if (info == null) return string.Empty;
            if (!info.HasLineInfo()) return string.Empty;

            return string.Format("({0},{1})", info.LineNumber, info.LinePosition);
        } 
    }
}
