using System.Collections.Generic;
using System.Management;

using Elroto.Tools.SystemCheck.Query.WMI;

namespace Elroto.Tools.SystemCheck.Model.SystemRequirements
{
	/// <summary>
	/// Check the Bluetooth Service / Stack
	/// </summary>
	/// <remarks>
	/// https://msdn.microsoft.com/en-us/library/aa394588.aspx
	/// https://msdn.microsoft.com/en-us/library/aa394586.aspx
	/// </remarks>
	enum TBluetoothStackAttributes
	{
		ProductName,
		ProductVersion,
		CompanyName,
		IsActive,
	}

}
