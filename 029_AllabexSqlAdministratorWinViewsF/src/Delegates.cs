/*
 * Declares the callback signature for notifying that a query has finished.
 */
using System;

namespace Allabex.SqlAdministrator.WinViews.Forms
{
	public delegate void QueryDoneHandler(object sender, EventArgs e);
}
