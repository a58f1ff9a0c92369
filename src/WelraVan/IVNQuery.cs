using System.Runtime.InteropServices;

namespace WelraVan
{
	/// <summary>
	/// Holds the properties of a query
	/// </summary>
	[GuidAttribute("2184050B-0CB1-462B-AA26-97129A845BFB")]
	public interface IVNQuery
	{
		int ID
		{
			set;
			get;
		}

		string Caption
		{
			get;
			set;
		}

		int DefaultLayoutID
		{
			get;
			set;
		}

		int DefaultSortID
		{
			get;
			set;
		}

		/// <summary>
		/// Typed as object so it can cross COM, and it holds the condition expressions.
		/// </summary>
		object Expressions
		{
			get;
		}
	}
}
