/// <summary>
/// Reads the people part of a DOCX package into person records on the document. ReadPeople walks
/// each person element. ReadPerson takes the author attribute, then reads presenceInfo children,
/// whose providerId and userId attributes ReadPresenceInfo stores. Unexpected tags and attributes
/// produce an UnexpectedContent warning, and unexpected elements are skipped.
/// </summary>
internal sealed class PeopleReader
{
	private PeopleReader()
	{
	}

	internal static void ReadPeople(DocxReaderContext context)
	{
		AttributeReader reader = context.CreateReader(context.GetParts().GetPeoplePart());
		// With no people part, this returns before HasPeople is set and before EndPart is called.
		if (reader == null)
		{
			return;
		}
		// The flag is set even if the part holds no person elements.
		context.GetDocumentSettings().SetHasPeople(true);
		while (reader.ReadChild("people"))
		{
			string localName;
			if ((localName = reader.GetLocalName()) != null && localName == "person")
			{
				PeopleReader.ReadPerson(context);
			}
			else
			{
				PeopleReader.WarnUnexpected(reader);
				reader.Skip();
			}
		}
		context.EndPart();
	}

	private static void ReadPerson(DocxReaderContext context)
	{
		AttributeReader reader = context.GetCurrentReader();
		PersonRecord person = new PersonRecord();
		while (reader.MoveToNextAttribute())
		{
			string localName;
			if ((localName = reader.GetLocalName()) != null && localName == "author")
			{
				person.SetAuthor(reader.GetValue());
			}
			else
			{
				PeopleReader.WarnUnexpected(reader);
			}
		}
		// Returns from the attributes to the person element so ReadChild can walk its children.
		reader.MoveToElement();
		while (reader.ReadChild("person"))
		{
			string localName;
			if ((localName = reader.GetLocalName()) != null && localName == "presenceInfo")
			{
				PeopleReader.ReadPresenceInfo(person, reader);
			}
			else
			{
				PeopleReader.WarnUnexpected(reader);
				reader.Skip();
			}
		}
		// The record is added only after all its children are read, even when no author attribute
		// was present.
		context.GetDocument().GetPeople().Add(person);
	}

	private static void ReadPresenceInfo(PersonRecord person, AttributeReader reader)
	{
		while (reader.MoveToNextAttribute())
		{
			string localName;
			if ((localName = reader.GetLocalName()) != null)
			{
				if (localName == "providerId")
				{
					person.SetProviderId(ProviderIdParser.Parse(reader.GetValue()));
					continue;
				}
				if (localName == "userId")
				{
					person.SetUserId(reader.GetValue());
					continue;
				}
			}
			// Attributes carry no content, so they get a warning but are not skipped.
			PeopleReader.WarnUnexpected(reader);
		}
	}

	private static void WarnUnexpected(AttributeReader reader)
	{
		reader.Warn(Aspose.Words.WarningType.UnexpectedContent, Aspose.Words.WarningSource.Docx, string.Format("Tag or attribute with name '{0}' is unexpected.", reader.GetLocalName()));
	}
}
