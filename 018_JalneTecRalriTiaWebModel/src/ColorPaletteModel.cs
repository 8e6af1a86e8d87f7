using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

public class ColorPaletteModel : DataEntityModel
{
	public int ColorPaletteId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public List<ColorPaletteStopModel> Stops { get; set; }
}

/// <summary>
/// A named set of palettes, referred to by code.
/// </summary>
public class ColorPaletteGroupModel : DataEntityModel
{
	public int ColorPaletteGroupId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public List<string> PaletteCodes { get; set; }
}
