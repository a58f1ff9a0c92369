/*
 * Numbered query output styles: flat data, field count or total.
 */
namespace WelraVan
{
	public enum QueryStyle
	{
		FlatData = 0,
		FieldCount = 1,
		Total = 2
	}
}
