/*
 * Declares the serializable payload types for web signing. DataForSign carries the data, options
 * and certificate details of a request, and its nested CertificateInfo maps lower-case JSON keys
 * through Newtonsoft attributes. ListWithOpts wraps a typed list together with loosely typed
 * options.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Allabex.Core.DomainModels.Signature;
using Allabex.Core.DomainObjects;
using Allabex.Security.Signing;
using Allabex.Core.Serialization.Json;
namespace Allabex.WebNext.Crypto.WebSigner
{
	// Класс данных для подписи
	[JsonSerializable]
	[Serializable]
	public class DataForSign : BaseData {
		/// <summary>
		/// Stays Guid.Empty when the payload does not set it.
		/// </summary>
		public Guid Id;

		/// <summary>
		/// Nullable, so "not given" is kept apart from an explicit false.
		/// </summary>
		public bool? B64;

		public bool Enhance { get; set; }
		// По умолчанию False
		public bool CheckEnabled = false;

		// По умолчанию false
		public bool NeedSetCertInfo = false;

		// По умолчанию true
		public bool EnhanceRenew = true;

		public string Data;

		public string ViewData;

		public string Url;

		public string File;

		public string Serial;

		public Dictionary<string, string> SubjectX500;

		public CertificateInfo Certificate;

		public string TypeDoc;
		public bool IsOD = false;

		public string NotBefore;

		public string NotAfter;

		/// <summary>
		/// Starts as null, not as an empty list, so readers must check for null before iterating.
		/// </summary>
		public List<SignDataValues> DataValues = null;

		public string DocNote = null;

		public HtmlResult Protocol = null;

		public string SignatureLink = null;

		public int? DocMask = null;

		public string Hashalgoid = null;

		public string Cert = null;

		[Serializable]
		public class SignDataValues
		{
			public int Orders;

			public string Code;

			public string Value;
		}
		
		/// <summary>
		/// The JsonProperty names apply only under Newtonsoft. The fields of DataForSign itself
		/// have no attributes and serialize under their member names.
		/// </summary>
		public class CertificateInfo
		{
			[JsonProperty("subjectID")]
			public string SubjectId { get; set; }
			[JsonProperty("serial")]
			public string Serial { get; set; }
			[JsonProperty("signatureAlgOid")]
			public string SignatureAlgOid { get; set; }
			[JsonProperty("bytesB64")]
			public string BytesB64 { get; set; }
			[JsonProperty("subjectx500")]
			public Dictionary<string, string> SubjectX500 { get; set; }
			[JsonProperty("notbefore")]
			public string Notbefore { get; set; }
			[JsonProperty("notafter")]
			public string Notafter { get; set; }
			[JsonProperty("hashalgoid")]
			public string Hashalgoid { get; set; }
			[JsonProperty("pubkeyalgoid")]
			public string PubkeyAlgOid { get; set; }
			[JsonProperty("identity")]
			public string Identity { get; set; }
			[JsonProperty("mchdData")]
			public MchdData MchdData { get; set; }
			/// <summary>
			/// Typed as object, so Newtonsoft fills it with whatever JSON shape arrives, such as a
			/// JObject, a JArray or a primitive.
			/// </summary>
			[JsonProperty("cert")]
			public object Cert { get; set; }
		}
	}

	[Serializable]
	public class ListWithOpts<T>
	{
		/// <summary>
		/// Starts as an empty list so callers can add items at once, while Opts stays null until it
		/// is assigned.
		/// </summary>
		public List<T> Data = new List<T>();
		public List<object> Opts;
	}
}
