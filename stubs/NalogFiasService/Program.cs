// Stands in for the tax service's registry update service; see StubServer.
NalogFiasServiceStub.StubServer.Create(args).Run();
