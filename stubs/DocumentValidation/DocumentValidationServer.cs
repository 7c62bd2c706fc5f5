// Stands in for the outside document validation service that 049's DocValidationService calls.
//   POST Document/validate (bearer token of the setting Token; multipart: File, FieldsData (JSON object),
//   rules[i].type, rules[i].value) -> {success, status, data:[{description, ruleValue, ruleType:{key,name}, status}]}
// It checks the posted file and fields against each rule:
//   type 1 "Расширение файла"     value: allowed extensions, comma-separated (".pdf,.docx")
//   type 2 "Размер файла, КБ"     value: largest size in KB
//   type 3 "Поле заполнено"       value: a field of FieldsData that must be non-empty
//   other types: status Warning (the rule is unknown to the service).
// The document's status is Failed when a rule failed, else Warning when a rule warned, else Passed.
// Status values: 0 Failed, 1 Passed, 2 Warning.
using System.Text.Json.Nodes;

namespace DocumentValidationStub;

public static class DocumentValidationServer
{
    private const int FAILED = 0, PASSED = 1, WARNING = 2;

    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var app = builder.Build();
        var token = app.Configuration["Token"];

        app.MapPost("/Document/validate", async (HttpContext context) =>
        {
            if (context.Request.Headers.Authorization != $"Bearer {token}")
                return Results.Unauthorized();
            var form = await context.Request.ReadFormAsync(context.RequestAborted);
            var file = form.Files["File"];
            if (file == null)
                return Results.Json(new { success = false, error = "Файл не передан" });
            var fields = JsonNode.Parse(string.IsNullOrEmpty(form["FieldsData"]) ? "{}" : form["FieldsData"].ToString()) as JsonObject ?? new JsonObject();

            var results = new List<object>();
            var statuses = new List<int>();
            for (var i = 0; form.ContainsKey($"rules[{i}].type"); i++)
            {
                int.TryParse(form[$"rules[{i}].type"], out var type);
                string value = form[$"rules[{i}].value"];
                (string name, int status, string description) = type switch
                {
                    1 => Check("Расширение файла", value.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries)
                            .Contains(Path.GetExtension(file.FileName), StringComparer.OrdinalIgnoreCase),
                        $"Расширение {Path.GetExtension(file.FileName)}, допустимы: {value}"),
                    2 => Check("Размер файла, КБ", long.TryParse(value, out var kb) && file.Length <= kb * 1024,
                        $"Размер {(file.Length + 1023) / 1024} КБ, допустимо: {value} КБ"),
                    3 => Check("Поле заполнено", !string.IsNullOrWhiteSpace(fields[value]?.ToString()), $"Поле {value}"),
                    _ => ("Неизвестное правило", WARNING, $"Правило {type} сервису неизвестно")
                };
                statuses.Add(status);
                results.Add(new { description, ruleValue = value, ruleType = new { key = type, name }, status });
            }

            var overall = statuses.Contains(FAILED) ? FAILED : statuses.Contains(WARNING) ? WARNING : PASSED;
            return Results.Json(new { success = true, status = overall, data = results });
        });

        return app;
    }

    private static (string, int, string) Check(string name, bool passed, string description) =>
        (name, passed ? PASSED : FAILED, description);
}
