// Stands in for the two outside address (GAR) services that 067 Allabex.GarKs.Connector passes requests to.
// Settings: Token (what both services expect), ConnectionString (PostgreSQL GAR database as 001 loads it,
// see GarStore and gar.sql).
// GarService, under /gar, header "master-token: <Token>"; answers with the bare JSON:
//   POST GetAddressHint {searchString, addressType}          -> [item, ...]
//   GET  GetAddressItemById?object_id=&address_type=         -> item (404 when not found)
//   GET  GetAddressItemByGuid?object_guid=&address_type=     -> item (404 when not found)
// GarKsService, under /garks, header "Authorization: Bearer <Token>"; answers with {success, message, version, data}:
//   POST addresshint {searchString, addressType}             -> data [item, ...]
//   POST getaddressitems {addressLevel, addressType, namePart, path}
//                                                            -> data [item, ...]: objects of the level under the
//                                                               last object of the path whose name holds namePart
//   GET  GetAddressItemById?address_type=&object_id=         -> data item
//   GET  address?address_type=&guid=                         -> data item
//   GET  levels?object_id=&address_type=                     -> data [level, ...] of the objects under the object
// An unknown object, an unknown address type or an id/guid/path that does not parse: success false with the
// reason (GarService: 404 or 400). A wrong or missing token: 401.
using Microsoft.AspNetCore.Mvc;

namespace GarServiceStub;

public static class GarServer
{
    public record HintRequest(string SearchString, int AddressType);

    public record ItemsRequest(int AddressLevel, int AddressType, string NamePart, string Path);

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        var token = app.Configuration["Token"];
        var store = new GarStore(app.Configuration["ConnectionString"]);

        var gar = app.MapGroup("/gar").AddEndpointFilter(async (context, next) =>
            context.HttpContext.Request.Headers["master-token"] == token ? await next(context) : Results.Unauthorized());
        gar.MapPost("/GetAddressHint", async (HintRequest request) =>
            GarStore.Hierarchy(request.AddressType) == null ? UnknownType(request.AddressType)
                : Results.Json(await store.HintsAsync(request.SearchString, request.AddressType)));
        gar.MapGet("/GetAddressItemById", async ([FromQuery(Name = "object_id")] string objectId, [FromQuery(Name = "address_type")] int addressType) =>
            GarStore.Hierarchy(addressType) == null ? UnknownType(addressType)
                : !long.TryParse(objectId, out var id) ? Results.BadRequest("Неверный идентификатор объекта: " + objectId)
                : Item(await store.ByIdAsync(id, addressType)));
        gar.MapGet("/GetAddressItemByGuid", async ([FromQuery(Name = "object_guid")] string objectGuid, [FromQuery(Name = "address_type")] int addressType) =>
            GarStore.Hierarchy(addressType) == null ? UnknownType(addressType)
                : !Guid.TryParse(objectGuid, out var guid) ? Results.BadRequest("Неверный GUID объекта: " + objectGuid)
                : Item(await store.ByGuidAsync(guid, addressType)));

        var ks = app.MapGroup("/garks").AddEndpointFilter(async (context, next) =>
            context.HttpContext.Request.Headers.Authorization == "Bearer " + token ? await next(context) : Results.Unauthorized());
        ks.MapPost("/addresshint", (HintRequest request) =>
            Outcome(request.AddressType, null, async () => await store.HintsAsync(request.SearchString, request.AddressType)));
        ks.MapPost("/getaddressitems", (ItemsRequest request) =>
        {
            var last = (request.Path ?? "").Split('.', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).LastOrDefault();
            long parent = 0;
            return Outcome(request.AddressType, last == null || long.TryParse(last, out parent) ? null : "Неверный путь: " + request.Path,
                async () => await store.ItemsUnderAsync(request.AddressLevel, request.AddressType, request.NamePart, last == null ? null : parent));
        });
        ks.MapGet("/GetAddressItemById", ([FromQuery(Name = "object_id")] string objectId, [FromQuery(Name = "address_type")] int addressType) =>
            Outcome(addressType, long.TryParse(objectId, out var id) ? null : "Неверный идентификатор объекта: " + objectId,
                async () => await store.ByIdAsync(id, addressType)));
        ks.MapGet("/address", ([FromQuery(Name = "guid")] string objectGuid, [FromQuery(Name = "address_type")] int addressType) =>
            Outcome(addressType, Guid.TryParse(objectGuid, out var guid) ? null : "Неверный GUID объекта: " + objectGuid,
                async () => await store.ByGuidAsync(guid, addressType)));
        ks.MapGet("/levels", ([FromQuery(Name = "object_id")] long objectId, [FromQuery(Name = "address_type")] int addressType) =>
            Outcome(addressType, null, async () => await store.LevelsAsync(objectId, addressType)));

        async Task<IResult> Outcome(int addressType, string error, Func<Task<object>> data)
        {
            error ??= GarStore.Hierarchy(addressType) == null ? "Неизвестный тип адреса: " + addressType : null;
            var result = error == null ? await data() : null;
            var message = error ?? (result == null ? "Адресный объект не найден" : "");
            return Results.Json(new { success = result != null, message, version = await store.VersionAsync(), data = result });
        }

        return app;
    }

    private static IResult UnknownType(int addressType) => Results.BadRequest("Неизвестный тип адреса: " + addressType);

    private static IResult Item(Dictionary<string, object> item) =>
        item == null ? Results.NotFound("Адресный объект не найден") : Results.Json(item);
}
