// Stands in for the outside legal-entity register (EGRUL) SOAP service: see EgrulServer.
// dotnet run --project stubs/EgrulService -- --urls http://127.0.0.1:8060 [--Data egrul.json]
EgrulServiceStub.EgrulServer.Create(args).Run();
