/*
 * Exception type with a single parameterless constructor and the default Exception message.
 */
using System;

public class NotEnoughCoinsException : Exception
{

	public NotEnoughCoinsException ()
	{
	}
}
