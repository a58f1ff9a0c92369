using System.Runtime.InteropServices;

namespace WelraVan
{
	[GuidAttribute("034bfa07-8912-4e82-bcf5-b96ff9ffb5e8")]
	public interface IWorkflow
	{
		/// <summary>
		/// Query string for identifying output format to be rendered
		/// </summary>
		string QRY_STR_OUTPUT {get;}

		/// <summary>
		/// Query string for identifying source mode (whether from sql or a collection of Ids
		/// </summary>
		string QRY_STR_MODE {get;}
		/// <summary>
		/// Query string for identifying the source SQL Statement
		/// </summary>
		string QRY_STR_FROM {get;}
		/// <summary>
		/// Query string for identifying the conditions string
		/// </summary>
		string QRY_STR_COND {get;}
		/// <summary>
		/// Query string for identifying the commands target (currently set to ajax)
		/// </summary>
		string QRY_STR_TGT {get;}

		/// <summary>
		/// Gives COM callers the same values as CenCoreConstants.
		/// </summary>
		string SRC_MODE_SQL {get;}
		string OUTPUT_MODE_XML {get;}

	}
}
