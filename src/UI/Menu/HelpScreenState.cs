/*
 * Help screen levels: the category list, the item list, then a selected item.
 */
namespace UI.Menu
{
	public enum HelpScreenState
	{
		Categories,
		Items,
		SelectedItem
	}
}
