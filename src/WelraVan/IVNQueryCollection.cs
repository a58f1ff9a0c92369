/*
 * Contract for queries loaded from a definition data store and then fetched or tested by ID.
 */
using System.Runtime.InteropServices;
using MqDBTools404;

namespace WelraVan
{
	[GuidAttribute("78386952-F651-4647-8B2F-FF519021DA20")]
	public interface IVNQueryCollection
	{
		bool Load(CMqDataStore dsDef);

		VNQuery Item(int ID);

		bool Exists(int ID);
	}
}
