/*
 * Holds one request as four readonly fields (data source, integer link, type string and status),
 * all set once in the constructor.
 */
using System;
using Allabex.Core.Data;

namespace Allabex.Smev.Sync.Service.V2
{
	public class Request
	{
		public readonly DataSource DataSource;
		public readonly Int32 Link;
		public readonly String Type;
		public readonly RequestStatus Status;

		public Request(DataSource dataSource, Int32 link, String type, RequestStatus status)
		{
			DataSource = dataSource;
			Link = link;
			Type = type;
			Status = status;
		}
	}
}
