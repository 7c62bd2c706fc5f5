// Stand-in for the S3-compatible file storage of the SMEV 3 exchange. Start:
//   dotnet run --project stubs/S3Storage -- --Urls http://127.0.0.1:8094 --Root /tmp/smev-s3 --Login smev
// Root: the folder that holds one subfolder per bucket (objects as files under it, keyed by path);
// Login: the only access key it accepts (any when not given).
S3StorageStub.S3StorageApp.Build(args).Run();
