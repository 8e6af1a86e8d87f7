/*
 * Describes one custom menu item and one row of a custom menu list. An item can nest a
 * CustomMenuWebModel as SubMenu, so items can form a tree. It also carries a trigger action, a
 * continuous action, value and choice display, state lookup, and colors for normal and active
 * states.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CustomMenuItemWebModel
  {
    public string Name { get; set; }
    public string Description { get; set; }
    public string SubTitle { get; set; }
    public CustomMenuWebModel SubMenu { get; set; }

    public string Icon { get; set; }

    public string Type { get; set; }

    public TriggerActionModel Action { get; set; }

    public ContinuousActionModel Continuous { get; set; }

    public double? Value { get; set; }

    public string ControlValueCode { get; set; }

    public string PanelCode { get; set; }

    public string ValueFormat { get; set; }

    public string ValueText { get; set; }

    public List<string> Choices { get; set; }
    public string SelectedChoice { get; set; }

    public string StateControlValueCode { get; set; }

    public string StateValue { get; set; }

    /// <summary>
    /// These nullable bools give null as a third state beside true and false, for state, confirm
    /// and player control alike.
    /// </summary>
    public bool? StateActive { get; set; }

    public bool? Confirm { get; set; }

    public bool? DisplayPlayerControl { get; set; }

    /// <summary>
    /// The three normal colors are set to null explicitly, and the active colors are null by
    /// default.
    /// </summary>
    public string BackgroundColor { get; set; } = null;

    public string ForegroundTitleColor { get; set; } = null;

    public string ForegroundDescriptionColor { get; set; } = null;

    public string BackgroundColorActive { get; set; }

    public string ForegroundTitleColorActive { get; set; }

    public string ForegroundDescriptionColorActive { get; set; }
  }

  /// <summary>
  /// Name and Type default to empty strings; Enabled defaults to false here, while
  /// CustomMenuEditWebModel defaults it to true.
  /// </summary>
  public class CustomMenuListItemWebModel : DataEntityModel
  {
    public int CustomMenuId { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Code { get; set; }
    public string Type { get; set; } = string.Empty;
    public string SubTitle { get; set; }
    public int ItemCount { get; set; }
    public bool Enabled { get; set; }
    public bool OnlyAdmin { get; set; }
    public bool AvailableToGuests { get; set; }
    public List<int> SatelliteUnitApiIds { get; set; }
  }
}
