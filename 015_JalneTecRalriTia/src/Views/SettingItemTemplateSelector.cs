/*
 * Chooses a data template for each settings entry from the entry's type. The six template
 * properties have public setters so they can be assigned before use. SelectTemplateCore maps each
 * listed SettingItemTypes value to one of those properties.
 */
using System;
using JalneTec.RalriTia.Models;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using UnitsNet;

namespace JalneTec.RalriTia.Views;

public class SettingItemTemplateSelector : DataTemplateSelector
{
    public DataTemplate Normal
    {
        get; set;
    }

    public DataTemplate Text
    {
        get; set;
    }

    public DataTemplate Info
    {
        get; set;
    }

    public DataTemplate Header
    {
        get; set;
    }

    public DataTemplate Action
    {
        get; set;
    }

    public DataTemplate ActionDanger
    {
        get; set;
    }

    protected override DataTemplate SelectTemplateCore(object item)
    {
        // Objects that are not SettingItem get a null template instead of an exception.
        if (item is not SettingItem settingItem)
            return null;

        // A template property that was never set yields null here, and a type value outside the
        // six cases throws ArgumentException.
        return settingItem.Type switch
        {
            SettingItem.SettingItemTypes.Action => Action,
            SettingItem.SettingItemTypes.ActionDanger => ActionDanger,
            SettingItem.SettingItemTypes.Normal => Normal,
            SettingItem.SettingItemTypes.Text => Text,
            SettingItem.SettingItemTypes.Info => Info,
            SettingItem.SettingItemTypes.Header => Header,
            _ => throw new ArgumentException()
        };
    }
}
