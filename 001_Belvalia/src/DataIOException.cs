/*
 * Declares an exception type that carries no message or data of its own.
 */
using System;

namespace Belvalia
{
	public class DataIOException : Exception
	{
		public DataIOException()
		{
		}
	}
}
