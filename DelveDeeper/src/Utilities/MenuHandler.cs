/*
 * Declares a callback type that takes one object argument and returns nothing.
 */
namespace DelveDeeper.Utilities
{
	public delegate void MenuHandler(object cbArg);
}
