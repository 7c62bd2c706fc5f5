/*
 * Extends the base web app setup for GZ. Init runs the base pipeline setup first, then adds the
 * ProviderCorrect middleware and maps a "/health" endpoint. That endpoint writes a custom JSON
 * health report with an overall status plus, for each check, its status, description and data
 * values.
 */
using Allabex.WebNext.GZ.Middleware;
using Allabex.WebNext.Core.WebStartup;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics.HealthChecks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Allabex.WebNext.GZ.WebStartup
{
    public class WebAppBuilderGz : WebAppBuilder
    {
        private readonly WebApplication m_app;

        public WebAppBuilderGz(WebApplication app, ConfigurationManager configuration)
            : base(app, configuration)
        {
            m_app = app;
        }


        /// <summary>
        /// Because this uses 'new' rather than override, a call through a WebAppBuilder reference
        /// runs only the base Init and skips the GZ setup.
        /// </summary>
        public new void Init(string defaultActionControllerPattern = null)
        {
            base.Init(defaultActionControllerPattern);
            InitBuilderGz(defaultActionControllerPattern);
        }

        /// <summary>
        /// Writes a report shaped like
        /// {"status":"Healthy","results":{"db":{"status":"Healthy","description":null,"data":{}}}}.
        /// </summary>
        private static Task WriteResponse(HttpContext context, HealthReport healthReport)
        {
            context.Response.ContentType = "application/json; charset=utf-8";

            var options = new JsonWriterOptions { Indented = true };

            using var memoryStream = new MemoryStream();
            // The writer is disposed before the stream is read, which flushes its buffered bytes;
            // reading inside this block could yield incomplete JSON.
            using (var jsonWriter = new Utf8JsonWriter(memoryStream, options))
            {
                jsonWriter.WriteStartObject();
                jsonWriter.WriteString("status", healthReport.Status.ToString());
                jsonWriter.WriteStartObject("results");

                foreach (var healthReportEntry in healthReport.Entries)
                {
                    jsonWriter.WriteStartObject(healthReportEntry.Key);
                    jsonWriter.WriteString("status", healthReportEntry.Value.Status.ToString());
                    // A null description is written as JSON null.
                    jsonWriter.WriteString("description", healthReportEntry.Value.Description);

                    jsonWriter.WriteStartObject("data");

                    foreach (var item in healthReportEntry.Value.Data)
                    {
                        jsonWriter.WritePropertyName(item.Key);

                        // Each value is serialized by its runtime type so properties of derived
                        // types appear; a null value uses typeof(object) and comes out as null.
                        JsonSerializer.Serialize(
                            jsonWriter, item.Value,
                            item.Value?.GetType() ?? typeof(object));
                    }

                    // The first call closes "data" and the second closes this entry.
                    jsonWriter.WriteEndObject();
                    jsonWriter.WriteEndObject();
                }

                jsonWriter.WriteEndObject();
                jsonWriter.WriteEndObject();
            }

            // The UTF-8 bytes are decoded to a string and WriteAsync encodes them as UTF-8 again,
            // which matches the charset set above.
            return context.Response.WriteAsync(Encoding.UTF8.GetString(memoryStream.ToArray()));

        }

        protected virtual void InitBuilderGz(string? defaultActionControllerPattern)
        {
            // Added after everything base.Init configured, so this middleware runs later in the
            // pipeline than those.
            m_app.UseMiddleware<ProviderCorrect>();

            // Configure the HTTP request pipeline.

            m_app.MapHealthChecks("/health", new HealthCheckOptions
            {
                ResponseWriter = WriteResponse
            });
        }
    }
}
