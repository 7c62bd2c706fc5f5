// Stands in for the outside trading platform's SOAP web service: see TradingPlatformServer.
// dotnet run --project stubs/TradingPlatform -- --urls http://127.0.0.1:8049 --ClientId gz --ClientSecret s1 --Users:ivanov secret
TradingPlatformStub.TradingPlatformServer.Create(args).Run();
