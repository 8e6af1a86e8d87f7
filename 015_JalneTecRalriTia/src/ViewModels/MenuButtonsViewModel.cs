/*
 * Holds a section heading and its menu items for binding. MenuItems starts as an empty list and
 * cannot be reassigned from outside.
 */
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using JalneTec.RalriTia.Models;
using Microsoft.UI.Xaml.Data;

namespace JalneTec.RalriTia.ViewModels;

[Bindable]
public class MenuButtonsViewModel: ObservableObject
{
    public string? SectionTitle { get; set; }
    public List<MenuItem> MenuItems { get; private set; } = [];
}
