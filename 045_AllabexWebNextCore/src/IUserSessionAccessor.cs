/*
 * Extends the base session accessor with settable user session, HTTP context and source document
 * values.
 */
using Allabex.Middlewares;
using Microsoft.AspNetCore.Http;

namespace Allabex.WebNext.Core;

public interface IUserSessionAccessor : IBaseUserSessionAccessor
{
    UserSession UserSession { get; set; }
    HttpContext HttpContext { get; set; }
    string SourceDocument { get; set; }
}
