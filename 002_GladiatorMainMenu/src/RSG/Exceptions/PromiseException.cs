/*
 * Base exception of the promise library; each constructor passes its arguments to Exception
 * unchanged.
 */
using System;

namespace RSG.Exceptions
{
	public class PromiseException : Exception
	{
		public PromiseException()
		{
		}

		public PromiseException(string message)
			: base(message)
		{
		}

		public PromiseException(string message, Exception inner)
			: base(message, inner)
		{
		}
	}
}
