// Stands in for the outside cloud signing server CryptoPro DSS: see DssServer. Bound to 127.0.0.1 on the
// setting Port (default 8060):
//   dotnet run --project stubs/DssServer -- --Port 8060 --Users ivanov:secret [--Confirm ivanov] [--ConfirmCode 0000] [--Client webnext:secret]
var app = DssServerStub.DssServer.Create(args);
app.Urls.Add($"http://127.0.0.1:{app.Configuration["Port"] ?? "8060"}");
app.Run();
