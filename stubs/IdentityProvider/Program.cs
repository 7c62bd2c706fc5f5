// Stands in for the identity provider (OpenID Connect authentication service): see IdentityProviderServer.
// Listens on the settings' urls, e.g.
//   dotnet run --project stubs/IdentityProvider -- --urls http://127.0.0.1:5095 --Users:ivanov secret --Clients:webnext s1
//     --Claims:profile_name main
IdentityProviderStub.IdentityProviderServer.Create(args).Run();
