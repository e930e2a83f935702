/*
 * An ApplicationException carrying the fixed message "Data Error".
 */
using System;

namespace SevenZip
{
	class DataErrorException: ApplicationException
	{
		public DataErrorException(): base("Data Error") { }
	}
}
