/*
 * Builds a tree of titled error lists, where each node reports errors from itself or from any
 * nested protocol.
 */
using System.Collections.Generic;
using System.Linq;

namespace Allabex.SMEV.DomainModels.Tools
{
	public class Protocol
	{
		public Protocol()
		{	
		}

		public Protocol(string title)
		{			
			Title = title;
		}

		public Protocol(Protocol parentProtocol, string title)
			: this(title)
		{	
			// Attaches the new node as a child of the parent. A null parent leaves it as a
			// standalone root.
			parentProtocol?.InnerProtocols.Add(this);
		}

	    public string Title { get; set; }

	    public List<string> Errors { get; } = new List<string>();

		/// <summary>
		/// Recurses through every nesting level via HasInnerErrors.
		/// </summary>
		public bool HasErrors => HasThisErrors || HasInnerErrors;
		
		public bool HasInnerErrors => InnerProtocols.Any(protocol => protocol.HasErrors);
		
		public bool HasThisErrors => Errors.Count > 0;

		public List<Protocol> InnerProtocols { get; } = new List<Protocol>();

		public bool HasInnerProtocols => InnerProtocols.Count > 0;
		
	}
}
