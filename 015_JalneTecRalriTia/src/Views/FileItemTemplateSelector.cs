/*
 * Chooses the XAML template for each file explorer item: items of type File get the File template,
 * and every other item type gets the Directory template.
 */
using JalneTec.RalriTia.Models;
using Microsoft.UI.Xaml.Controls;

namespace JalneTec.RalriTia.Views;

public class FileItemTemplateSelector : DataTemplateSelector
{
    public Microsoft.UI.Xaml.DataTemplate File { get; set; } = null;

    public Microsoft.UI.Xaml.DataTemplate Directory { get; set; } = null;

    protected override Microsoft.UI.Xaml.DataTemplate SelectTemplateCore(object item)
    {
        if ((item as FileExplorerItem).Type == FileExplorerItem.ItemTypes.File)
        {
            return File;
        }
        else
        {
            // Any type other than File lands here, not just directories.
            return Directory;
        }
    }
}
