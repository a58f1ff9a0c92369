/*
 * Contract for wrapping a COM condition collection, inserting another collection in parentheses
 * under a parent row, and printing it.
 */
using System.Runtime.InteropServices;
using MqDBTools404;
using MqCenInt;

namespace WelraVan
{
	[GuidAttribute("d4fae452-d98c-40a1-9e02-bc9a24c8a09e")]
	public interface IConditionExpressionCollection
	{
		void Init(IMqCondExpressionCol oExprCol);
		void InsertAndInParentheses(IMqCondExpressionCol oExprColToInsert, int iParentRow);
		string Print();
	}
}
