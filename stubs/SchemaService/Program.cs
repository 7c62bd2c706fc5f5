// Stands in for the schema-description service of the web core: see SchemaServiceServer. Listens on the settings'
// urls, e.g.
//   dotnet run --project stubs/SchemaService -- --urls http://127.0.0.1:5097 --Login postgres --Password postgres
SchemaServiceStub.SchemaServiceServer.Create(args).Run();
