namespace JalneTec.RalriTia.BusinessObject;

// A locator over a tree of custom menus.
//
// A menu is referenced by its Code, but a button in CustomMenu.Items has no code
// of its own. A CustomMenuAddress names the button by POSITION instead: its owner's
// Code, then the index of each step down (item → submenu → submenu → item). The
// indices are only meaningful against the menus the address was built from.
//
// Paths run through SubMenu items only.
public sealed class CustomMenuAddress
{
    // null MenuCode + no path = the menu list itself.
    public static CustomMenuAddress MenuList { get; } = new(null, []);

    public CustomMenuAddress(string? menuCode, IReadOnlyList<int> path)
    {
        MenuCode = menuCode;
        Path = path;
    }

    public string? MenuCode { get; }
    public IReadOnlyList<int> Path { get; }

    public static CustomMenuAddress ForMenu(string menuCode) => new(menuCode, []);
    /// <summary>
    /// Builds a new path, so addresses stay immutable. Example: menu "MENU1" child 2 then 0 prints
    /// "MENU1 / 2 / 0".
    /// </summary>
    public CustomMenuAddress Child(int itemIndex) => new(MenuCode, [.. Path, itemIndex]);

    public override string ToString() => Path.Count == 0
        ? MenuCode ?? "(menu list)"
        : $"{MenuCode} / {string.Join(" / ", Path)}";

    // The menu this address names: its root, walked down the submenu path. A stale
    // index or a step that is no longer a sub-menu resolves to null.
    public static CustomMenu? ResolveMenu(IEnumerable<CustomMenu> menus, CustomMenuAddress address)
    {
        var menu = FindRoot(menus, address.MenuCode);
        foreach (var step in address.Path)
        {
            if (menu == null) return null;
            var entry = GetItem(menu, step);
            // A stale index or a non-submenu step yields null rather than walking into a button.
            if (entry?.Type != CustomMenuItemTypes.SubMenu) return null;
            menu = entry.SubMenu;
        }
        return menu;
    }

    // The final Path step is the button's own index: this walks to its containing menu
    // and reads that index. expectedType = null accepts whatever is there; passing a type
    // refuses a shape mismatch.
    public static CustomMenuItem? ResolveItem(IEnumerable<CustomMenu> menus, CustomMenuAddress address, CustomMenuItemTypes? expectedType = null)
    {
        // An address with no path names a menu, not a button, so it resolves to no item.
        if (address.Path.Count == 0) return null;
        var container = ResolveMenu(menus, new CustomMenuAddress(address.MenuCode, [.. address.Path.Take(address.Path.Count - 1)]));
        if (container == null) return null;
        var entry = GetItem(container, address.Path[^1]);
        return entry != null && (expectedType == null || entry.Type == expectedType) ? entry : null;
    }

    private static CustomMenu? FindRoot(IEnumerable<CustomMenu> menus, string? menuCode)
        => string.IsNullOrEmpty(menuCode) ? null
            : menus.FirstOrDefault(x => string.Equals(x.Code, menuCode, StringComparison.OrdinalIgnoreCase));

    private static CustomMenuItem? GetItem(CustomMenu menu, int index)
        => menu.Items is { } items && index >= 0 && index < items.Count ? items[index] : null;
}
