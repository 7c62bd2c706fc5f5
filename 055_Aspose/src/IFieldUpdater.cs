/// <summary>
/// Field updating: BeginUpdate sets a mode, Update handles one field with a force flag, and Notify
/// reports group stages.
/// </summary>
internal interface IFieldUpdater
{
	[AbstractMarker(true)]
	void BeginUpdate(FieldUpdateMode mode);

	[AbstractMarker(true)]
	FieldResult Update(Aspose.Words.Fields.Field field, bool force);

	void Notify(FieldGroup group, FieldUpdateStage stage);
}
