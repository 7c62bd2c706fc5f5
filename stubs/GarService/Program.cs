// Stands in for the outside address (GAR) services that 067 calls: see GarServer.
// dotnet run --project stubs/GarService -- --urls http://127.0.0.1:8090 --Token gar-token
//   --ConnectionString "Host=127.0.0.1;Database=gar;Username=fias;Password=fias"
GarServiceStub.GarServer.Create(args).Run();
