/*
 * Form1.WebImportAndAutoSave.cs has `using ShogiGUI.RecentFile;` but uses no type from it: the namespace only has to exist.
 */
namespace ShogiGUI.RecentFile
{
}
