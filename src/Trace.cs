/*
 * Forwards each message to System.Diagnostics.Trace.WriteLine, reaching every registered listener.
 */
using System;

namespace SelvatroCivil3DUtils
{
	public static class Trace
	{
		public static void Message(String message)
		{
			System.Diagnostics.Trace.WriteLine(message);
		}
	}
}
