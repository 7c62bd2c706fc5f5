/*
 * Defines an exception for requests whose fields fail the initial format and logic checks, with a
 * fixed default message used when no other text is given.
 */
namespace Allabex.Smev.Exceptions
{
	using System;

	public class RequestStructureException : Exception
	{
		public RequestStructureException() : base("Реквизитный состав запроса не проходит первичный форматно-логический контроль.") { }
		public RequestStructureException(string message) : base(message) {}
		public RequestStructureException(Exception e) : base(e.Message, e) { }
		public RequestStructureException(string message, Exception e) : base(message, e) { }

		/// <summary>
		/// Substitutes the default text when the base message comes back empty, such as when an
		/// empty string is passed to a message constructor.
		/// </summary>
		public override string Message
		{
            get { return string.IsNullOrEmpty(base.Message) ? "Реквизитный состав запроса не проходит первичный форматно-логический контроль." : base.Message; }
		}
	}
}
