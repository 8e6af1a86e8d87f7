/*
 * Picks the item template for an about list: header items get Header, other AboutItem instances
 * get Normal, and unknown items get null.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Views;
public class AboutItemListTemplateSelector : DataTemplateSelector
{
    public DataTemplate Normal { get; set; }
    public DataTemplate Header { get; set; }
    protected override DataTemplate SelectTemplateCore(object item)
    {
        // Tested first, so an item matching both types gets Header.
        if (item is AboutHeaderItem)
            return Header;
        if (item is AboutItem)
            return Normal;
        return null;
    }
}
