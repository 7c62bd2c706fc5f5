/// <summary>
/// Gives a signature base class the package-specific pieces it asks for: the origin part name,
/// numbered names for signature and certificate parts, the signature XML writer and the rule for
/// excluded parts. WriteSignatureRelationships builds a relationships part whose relationship
/// transform lists the relationships of the package when part is null, or of the given part.
/// Excluded targets are skipped, and XPS fixed documents and pages get extra entries. The part is
/// written only if some relationship was listed. The static excludedParts table is filled once by
/// the static constructor and is only read after that.
/// </summary>
internal sealed class DigitalSignatureOriginPart : DigitalSignaturePartBase
{
	private static readonly RelationshipTable excludedParts;

	internal DigitalSignatureOriginPart(OpcPackage package) : base(package, false)
	{
	}

	static DigitalSignatureOriginPart()
	{
		excludedParts = new RelationshipTable();
		excludedParts.Add("/[Content_Types].xml", null);
		excludedParts.Add("/docProps/app.xml", null);
		excludedParts.Add("/docProps/core.xml", null);
		excludedParts.Add("/Annotations.xml", null);
	}

	protected override void WriteSignatureRelationships(OpcPackage package, OpcPart part, PackageWriter writer)
	{
		string text = PartUriHelper.smethod_1((part == null) ? string.Empty : part.method_4());
		RelationshipsPart relationshipsPart = new RelationshipsPart(text, "application/vnd.openxmlformats-package.relationships+xml");
		// This transform gathers the relationships to be listed, and it goes into the transform
		// list before the empty-URI transform added further down.
		RelationshipTransform relationship = (RelationshipTransform)(object)TransformFactory2.smethod_0("http://schemas.openxmlformats.org/package/2006/RelationshipTransform");
		relationshipsPart.method_9().method_0(relationship);
		RelationshipCollection relationships = ((part == null) ? package.method_2() : part.method_11());
		int num = 0;
		foreach (Relationship item in (System.Collections.IEnumerable)relationships)
		{
			// Relationships for which method_3 returns true are not listed and are not counted.
			if (item.method_3())
			{
				continue;
			}
			// With no part, the target name is "/" plus the relationship's method_2 value; a null
			// lookup result counts as excluded.
			OpcPart targetPart = ((part == null) ? package.method_3(string.Format("/{0}", item.method_2())) : package.method_3(part.method_2(item)));
			if (!IsExcludedPart(targetPart))
			{
				// num counts only the relationships added in this loop, so the XPS entries below
				// never cause the part to be written.
				relationship.method_1(item.method_1());
				num++;
			}
		}
		XpsSignatureReferences signatureReferences = XpsSignatureReferences.smethod_0(false);
		XpsPageTransforms pageTransforms = new XpsPageTransforms(false);
		// A fixed document gets two entries from the signature references, a fixed page gets one
		// from the page transforms, and other content types get none.
		if (part != null)
		{
			if (part.method_6() == "application/vnd.ms-package.xps-fixeddocument+xml")
			{
				relationship.method_1(signatureReferences.vmethod_1());
				relationship.method_1(signatureReferences.vmethod_6());
			}
			else if (part.method_6() == "application/vnd.ms-package.xps-fixedpage+xml")
			{
				relationship.method_1(pageTransforms.method_5());
			}
		}
		relationshipsPart.method_9().method_0(TransformFactory2.smethod_0(""));
		// When every relationship was skipped or excluded, nothing is written and the built part
		// is discarded.
		if (num > 0)
		{
			writer.method_0(relationshipsPart);
		}
	}

	protected override string GetOriginPartName()
	{
		return "/package/services/digital-signature/origin.psdsor";
	}

	protected override string GenerateSignaturePartName(OpcPackage package)
	{
		// The loop tries sig1, sig2 and so on until a name is free. If sig1 and sig2 exist it
		// returns sig3, and a gap is reused, so if only sig2 exists it returns sig1.
		int num = 1;
		while (package.method_3($"/package/services/digital-signature/xml-signature/sig{num}.psdsxs") != null)
		{
			num++;
		}
		return $"/package/services/digital-signature/xml-signature/sig{num}.psdsxs";
	}

	protected override System.IO.MemoryStream CreateSignatureXml(PackageWriter writer, Aspose.Words.DigitalSignature signature)
	{
		SignatureXmlWriter signatureWriter = new SignatureXmlWriter();
		return signatureWriter.vmethod_0(writer, signature);
	}

	protected override string GenerateCertificatePartName(OpcPackage package)
	{
		// Certificate numbers are counted apart from signature numbers, so the two can differ.
		int num = 1;
		while (package.method_3($"/package/services/digital-signature/certificate/sig{num}.cer") != null)
		{
			num++;
		}
		return $"/package/services/digital-signature/certificate/sig{num}.cer";
	}

	protected override bool IsExcludedPart(OpcPart part)
	{
		if (part == null)
		{
			return true;
		}
		if (excludedParts.Contains(part.method_4()))
		{
			return true;
		}
		// Parts holding signature XML, the signature origin or certificates are excluded, so
		// signature parts are never listed among the relationships.
		if (part.method_6() != "application/vnd.openxmlformats-package.digital-signature-xmlsignature+xml" && part.method_6() != "application/vnd.openxmlformats-package.digital-signature-origin" && part.method_6() != "application/vnd.openxmlformats-package.digital-signature-certificate")
		{
			return false;
		}
		return true;
	}
}
