/*
 * Exception type for tax data errors, such as an invalid tax file found by Tax.Read.
 */
using System;

public class TaxControlException : System.ApplicationException
{
	public TaxControlException()
	{
	}

	public TaxControlException(string s):base(s)
	{
	}
}
