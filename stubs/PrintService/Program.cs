// Stands in for the background print task service: see PrintServiceServer. Listens on the settings'
// urls (e.g. --urls http://127.0.0.1:5090).
PrintServiceStub.PrintServiceServer.Create(args).Run();
