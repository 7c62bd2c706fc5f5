// Stands in for the outside POIB profile service: see PoibServer.
// dotnet run --project stubs/Poib -- --urls http://127.0.0.1:8075 --AuthId gz --SecurityKey secret
PoibStub.PoibServer.Create(args).Run();
