using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Mvc;
using Newtonsoft.Json;

namespace Allabex.UpdateService.MVC
{
	/// <summary>
	/// MVC action result that serializes Data with Json.NET directly into the response output.
	/// </summary>
	public sealed class JsonNetResult : ActionResult
	{
		///
		/// <summary>
		/// Gets or sets the content type.
		/// </summary>
		///
		/// <value>The type of the content.</value>
		public string ContentType { get; set; }

		///
		/// <summary>
		/// Gets or sets the content encoding.
		/// </summary>
		///
		/// <value>The content encoding.</value>
		public Encoding ContentEncoding { get; set; }

		///
		/// <summary>
		/// Gets or sets the HTTP status code.
		/// </summary>
		///
		/// <value>The HTTP status code.</value>
		public int StatusCode { get; set; }

		///
		/// <summary>
		/// Gets or sets the HTTP status description.
		/// </summary>
		///
		/// <value>The HTTP status description.</value>
		public string StatusDescription { get; set; }

		///
		/// <summary>
		/// Gets or sets the data.
		/// </summary>
		///
		/// <value>The data.</value>
		public Object Data { get; set; }

		public JsonRequestBehavior JsonRequestBehavior { get; set; }

		///
		/// <summary>
		/// Gets or sets the JSON converters.
		/// </summary>
		///
		/// <value>The JSON converters.</value>
		public List<JsonConverter> Converters { get; private set; }

		///
		/// <summary>
		/// Gets or sets the serializer settings.
		/// </summary>
		///
		/// <value>The serializer settings.</value>
		public JsonSerializerSettings SerializerSettings { get; private set; }

		private Formatting _formatting;

		///
		/// <summary>
		/// Gets or sets formatting.
		/// </summary>
		///
		/// <value>The formatting.</value>
		public Formatting Formatting
		{
			get { return _formatting; }
			set { _formatting = value; }
		}


	#region Constructors

	/// <summary>
	/// Defaults are UTF-8 JSON, status 200 OK and no serializer settings. Passing null as the
	/// converters array makes the List constructor throw.
	/// </summary>
	public JsonNetResult(Object data, params JsonConverter[] converters)
	{
	    ContentType = "application/json; charset=utf-8";
	    ContentEncoding = Encoding.UTF8;
	    StatusCode = 200;
	    StatusDescription = "OK";
	    Data = data;
	    Converters = new List<JsonConverter>(converters);
	}

	/// <summary>
	/// Only this path requires settings; the other overloads leave SerializerSettings null, and
	/// fresh settings are made on each execution.
	/// </summary>
	public JsonNetResult(Object data, JsonSerializerSettings settings, params JsonConverter[] converters)
	    : this(data, converters)
	{
	    if (settings == null) throw new ArgumentNullException("settings");
	    SerializerSettings = settings;
	}

	public JsonNetResult(Object data, Formatting formatting, params JsonConverter[] converters)
	    : this(data, converters)
	{
	    Formatting = formatting;
	}

	public JsonNetResult(Object data, JsonSerializerSettings settings, Formatting formatting, params JsonConverter[] converters)
		: this(data, settings, converters)
	{
		Formatting = formatting;
	}

	#endregion


		///
		/// <summary>
		/// Функция обратного вызова при выполнении операции.
		/// </summary>
		///
		/// <param name="context">Объект ControllerContext, обеспечивает ссылки на объекты HttpContext, HttpRequest, HttpResponse, RouteData и Controller, описывающих используемый маршрут, контроллер и HTTP-контекст.</param>
		///
		/// <exception cref="ArgumentNullException">Thrown when one or more required arguments are null.</exception>
		public override void ExecuteResult(ControllerContext context)
		{
			if (context == null) 
				throw new ArgumentNullException("context");

			HttpResponseBase response = context.HttpContext.Response;

			// An empty ContentType keeps the content type the response already has.
			if (!string.IsNullOrEmpty(ContentType))
				response.ContentType = ContentType;

			response.ContentEncoding = ContentEncoding;
			response.StatusCode = StatusCode;
			// A null description keeps the response's own status text.
			if (StatusDescription != null)
				response.StatusDescription = StatusDescription;

			// Json.NET closes the wrapped writer on dispose by default, so response.Output is
			// closed as well.
			using (var writer = new JsonTextWriter(response.Output))
			{
				writer.Formatting = Formatting;

				var settings = SerializerSettings ?? new JsonSerializerSettings();
				// The Converters list replaces any converters on the supplied settings, and it
				// changes that settings object in place.
				settings.Converters = Converters;

				var serializer = JsonSerializer.Create(settings);
				serializer.Serialize(writer, Data);

				// Pushes the buffered JSON into response.Output.
				writer.Flush();
			}
		}
	}
}
