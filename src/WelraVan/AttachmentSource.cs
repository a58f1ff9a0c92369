using System.Runtime.InteropServices;

namespace WelraVan
{
	/// <summary>
	/// Holds the enum values for attachment source.
	/// 0 - Linked
	/// 1 - Uploaded
	/// 2 - Alfresco
	/// 3 - Sharepoint
	/// </summary>
	[GuidAttribute("7DE0139C-5C44-492E-8AA9-7842CCC5C605")]
	public enum AttachmentSource
	{
		/// <summary>
		/// The numeric values are stored and exposed through COM, so they must not be renumbered.
		/// </summary>
		Linked = 0,
		Uploaded = 1,
		Alfresco = 2,
		Sharepoint = 3
	}
}
