/*
 * An ApplicationException carrying the fixed message "Invalid Parameter".
 */
using System;

namespace SevenZip
{
	class InvalidParamException: ApplicationException
	{
		public InvalidParamException(): base("Invalid Parameter") { }
	}
}
