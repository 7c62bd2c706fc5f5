/*
 * Blocks window messages while a query runs: codes in the list pass through normally, and any
 * other code is written to the console and discarded.
 */
using System;
using System.Windows.Forms;

namespace Allabex.SQLAdmin.Connection
{
	public class ConnectionMessageFilter : IMessageFilter
	{
		public bool PreFilterMessage(ref System.Windows.Forms.Message m)
		{
			int[] msgsToIgnore = { 0x000F , 0x0113 , 0x0202 ,0x0205 ,0x0208 , 0x0400 }; 
			for(int i = 0; i < msgsToIgnore.GetLength(0); i++)
			{
				if (m.Msg == msgsToIgnore[i])
				{
					return false;
				}
			}
			Console.WriteLine(m.Msg);
			return true;
		}
	}
}
