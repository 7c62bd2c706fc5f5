// Stands in for the outside SMEV 3 message exchange server. Start:
//   dotnet run --project stubs/Smev3Server -- --Urls http://127.0.0.1:8093 --Version 1.2 --FtpRoot /tmp/smev-ftp
// Settings (command line or environment): Urls (127.0.0.1 only), Version (1.1, 1.2 or 1.3: the exchange
// version its WSDL announces), FtpRoot (the folder of the SMEV file storage, shared with the FTP stand-in
// stubs/BytesRoadFtp), FtpUser and FtpPassword (the login it hands out for files in the storage),
// RedeliverySeconds (how long a message taken but not acknowledged stays hidden).
var app = Smev3ServerStub.Smev3ServerApp.Build(args);
app.Run();
