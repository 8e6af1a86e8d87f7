/*
 * Describes control pages for the plugin settings and how they are written to JSON with
 * Newtonsoft. Settings holds the pages, each page holds titled sections, and each section holds
 * its controls. A page can also carry one hidden control for its knob button. Attributes leave
 * null optional values and default flags out of the output. Settings.Validate gives a code to each
 * page that lacks one, and GetAllUsedControlIds collects every control id that the enabled
 * controls refer to.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject.Plugin.ExtCtrl;

public class Control
{
    public ControlTypes ControlType { get; set; }
    
    public string Name { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Description { get; set; }
    
    public string ControlId { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int? SelectorValue { get; set; }
    
    /// <summary>
    /// Confirm is written only when it is true. A missing value reads back as false.
    /// </summary>
    [DefaultValue(false)]
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public bool Confirm { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Icon { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string StatusControlId { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int? SwitchTimeoutSeconds { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string Color { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string LevelMuteControlId { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public bool? UnmuteOnLevelChange { get; set; }
    
    /// <summary>
    /// Enabled is written only when it is false. The initializer matters: when the property is
    /// missing, the setter is never called, so the control reads back as enabled.
    /// </summary>
    [DefaultValue(true)]
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public bool Enabled { get; set; } = true;
}

public class HiddenControl
{
    public ControlTypes ControlType { get; set; }
    
    public string ControlId { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public int? SelectorValue { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string StatusControlId { get; set; }
    
    [DefaultValue(true)]
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public bool Enabled { get; set; } = true;
}

public class Page : IHasCode
{
    public string Code { get; set; }
    
    public string Title { get; set; }
    
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public HiddenControl KnobButtonControl { get; set; }
    
    public IList<Section> Sections { get; set; } = new List<Section>();
}

public class Section
{
    public string Title { get; set; }
    
    public IList<Control> Controls { get; set; } = new List<Control>();
    
    [DefaultValue(true)]
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public bool Enabled { get; set; } = true;
}

public class Settings : IPluginSettings
{
    public IList<Page> Pages { get; set; } = new List<Page>();

    /// <summary>
    /// Pages with no code get the next free "PAGE" number. The highest number is worked out again
    /// for each blank page, so two blank pages get different codes. For example, with PAGE3
    /// present, the first blank page becomes PAGE4 and the second PAGE5.
    /// </summary>
    public void Validate()
    {
        if (Pages != null)
        {
            foreach (var page in Pages)
            {
                if (string.IsNullOrEmpty(page.Code))
                {
                    int nextCodeNumber = GetHighestCodeNumber() + 1;
                    page.Code = $"PAGE{nextCodeNumber}";
                }
            }
        }
    }
    
    private int GetHighestCodeNumber()
    {
        int highest = 0;
        if (Pages != null)
        {
            foreach (var page in Pages)
            {
                // Only codes made of "PAGE" and a whole number count toward the highest number.
                // Codes such as "MAIN" or "PAGEX" are skipped, and a bare "PAGE" leaves an empty
                // string, which does not parse.
                if (page.Code?.StartsWith("PAGE") == true && int.TryParse(page.Code.Substring(4), out int num))
                {
                    if (num > highest)
                    {
                        highest = num;
                    }
                }
            }
        }
        return highest;
    }
    
    public HashSet<string> GetAllUsedControlIds()
    {
        var controlIds = new HashSet<string>();
        
        foreach (var page in Pages)
        {
            if (page.KnobButtonControl != null)
            {
                // StatusControlId takes precedence. ControlId is used only when no status id is
                // set.
                var id = page.KnobButtonControl.StatusControlId ?? page.KnobButtonControl.ControlId;
                if (!string.IsNullOrEmpty(id))
                {
                    controlIds.Add(id);
                }
            }
            
            // Controls from all sections are flattened and disabled ones are skipped. Each
            // remaining control adds its status id or control id and, separately, its level-mute
            // id. The HashSet drops duplicates.
            foreach (var control in page.Sections.SelectMany(x => x.Controls).Where(x => x.Enabled))
            {
                var controlId = control.StatusControlId ?? control.ControlId;
                if (!string.IsNullOrEmpty(controlId))
                {
                    controlIds.Add(controlId);
                }
                
                if (!string.IsNullOrEmpty(control.LevelMuteControlId))
                {
                    controlIds.Add(control.LevelMuteControlId);
                }
            }
        }
        
        return controlIds;
    }
}
