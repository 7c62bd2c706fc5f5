// Stands in for the outside document validation service: see DocumentValidationServer.
// dotnet run --project stubs/DocumentValidation -- --urls http://127.0.0.1:8050 --Token validation-token
DocumentValidationStub.DocumentValidationServer.Create(args).Run();
