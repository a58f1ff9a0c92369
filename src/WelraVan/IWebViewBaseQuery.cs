/*
 * Contract returning condition collections for a base query in a given session and mode, or for
 * the accessible context.
 */
using System;
using System.Runtime.InteropServices;
using MqCenInt;

namespace WelraVan
{
	[GuidAttribute("d67dd240-070b-46b8-9477-ec33e5305cdf")]
	public interface IWebViewBaseQuery
	{
		IMqCondExpressionCol GetConditions(int BaseQueryID, Object oCenApp, int SessionID, int Mode);
		IMqCondExpressionCol GetConditions_AccessibleContext(Object oCenApp);
	}
}
