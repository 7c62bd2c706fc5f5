// Stands in for ESIA, the state identity provider (outside sign-in service): see EsiaServer.
//   dotnet run --project stubs/Esia -- --urls http://127.0.0.1:5096 --Users:ivanov secret --Names:ivanov "Иванов Иван" --Clients:webnext s1
EsiaStub.EsiaServer.Create(args).Run();
