/*
 * Holds an editable custom menu and inherits DataEntityModel. Defaults are an empty Name, Type
 * "ITEMS", Enabled true and ItemsJson "[]", an empty JSON array held as text; SatelliteUnitApiIds
 * stays null unless set.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class CustomMenuEditWebModel : DataEntityModel
  {
    public int CustomMenuId { get; set; }

    public string Name { get; set; } = string.Empty;

    public string SubTitle { get; set; }

    public string Type { get; set; } = "ITEMS";

    public string Code { get; set; }
    public string DestinationCode { get; set; }

    public string Icon { get; set; }
    public string Logo { get; set; }
    public int? LogoHeight { get; set; }
    public string Background { get; set; }

    public bool Enabled { get; set; } = true;
    public bool OnlyAdmin { get; set; }
    public bool AvailableToGuests { get; set; }
    public List<int> SatelliteUnitApiIds { get; set; }

    public string ItemsJson { get; set; } = "[]";
  }
}
