/*
 * Contract for a named macro that is initialized with an application object and checks macro
 * names.
 */
using System;
using System.Runtime.InteropServices;

namespace WelraVan
{	
	[GuidAttribute("1613e8ae-e9ea-4ead-81da-01a3a9218103")]
	public interface IBuiltInMacro
	{
		void Init(Object oCenApp);
		bool IsBuiltInMacro(string sMacroName);
		string Name {get; set;}
	}
}
