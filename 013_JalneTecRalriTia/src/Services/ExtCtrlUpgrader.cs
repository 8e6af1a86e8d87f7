/*
 * Turns a settings tree of pages, sections and controls into custom menus for one plugin, plus the
 * control values (CVs) those menus point at. Upgrade walks each page and its enabled sections and
 * controls, and hands each control to BuildItem. BuildItem reaches CVs through the GetOrAdd
 * closure, which shares the code, name and ControlId lookup state built from the existing CVs.
 * MakeUniqueCode gives each new CV a code that no known CV uses. The result holds only the CVs
 * referenced during the walk, in first-use order, together with one menu per page.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Plugin.ExtCtrl;

namespace JalneTec.RalriTia.Services;

public static class ExtCtrlUpgrader
{
    public static UpgradeResult Upgrade(Settings settings, string pluginName, IEnumerable<ControlValue>? existingValues = null)
    {
        // Materialised once so the sets and the lookup below enumerate the same snapshot; a null
        // input behaves as no existing CVs.
        List<ControlValue> allValues = existingValues?.ToList() ?? new List<ControlValue>();

        // Adopt pre-existing CVs by ControlId; CVs without a ControlId are ignored.
        HashSet<string> usedCodes = new HashSet<string>(allValues.Select(x => x.Code), StringComparer.OrdinalIgnoreCase);
        // Only CVs of this plugin (case-insensitive) with a ControlId can be reused; when several
        // share a ControlId, the first in input order wins.
        Dictionary<string, ControlValue> byControlId = allValues
            .Where(x => string.Equals(x.PluginName, pluginName, StringComparison.OrdinalIgnoreCase)
                     && !string.IsNullOrEmpty(x.ControlId))
            .GroupBy(x => x.ControlId!, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
        // Filled in first-reference order, and returned as the result's CV list.
        List<ControlValue> controlValues = new List<ControlValue>();

        // De-duplicate names so CV lists / devices etc. show something distinguishable.
        HashSet<string> usedNames = new HashSet<string>(
            allValues.Select(x => x.Name ?? string.Empty), StringComparer.OrdinalIgnoreCase);

        // A CV requested with kind Level upgrades an adopted CV to Level, but no other kind change
        // is applied. The effective kind therefore decides which branch BuildItem later takes for
        // selectors.
        ControlValue GetOrAdd(string controlId, string name, ControlValueKinds kind)
        {
            if (byControlId.TryGetValue(controlId, out ControlValue? existing))
            {
                if (kind == ControlValueKinds.Level && existing.Kind != ControlValueKinds.Level)
                {
                    existing.Kind = ControlValueKinds.Level;
                }

                // Adopted CVs are appended only the first time they are referenced, so a control
                // shared by several menu items appears once.
                if (!controlValues.Contains(existing))
                {
                    controlValues.Add(existing);
                }
                return existing;
            }

            // List CVs are named after the ControlId because each selector control's own name
            // becomes a choice name.
            string baseName = kind == ControlValueKinds.List || string.IsNullOrWhiteSpace(name) ? controlId : name;
            // A clash such as a second "Volume" with ControlId "mix2" becomes "Volume (mix2)".
            if (!usedNames.Add(baseName))
            {
                baseName = baseName + " (" + controlId + ")";
                usedNames.Add(baseName);
            }

            ControlValue newValue = new ControlValue
            {
                Code = MakeUniqueCode(controlId, usedCodes),
                Name = baseName,
                PluginName = pluginName.ToUpperInvariant(),
                ControlId = controlId,
                Kind = kind,
                Enabled = true
            };
            // Registered so later controls with the same ControlId reuse this CV instead of
            // creating another.
            byControlId[controlId] = newValue;
            controlValues.Add(newValue);
            return newValue;
        }

        List<CustomMenu> menus = new List<CustomMenu>();

        foreach (Page page in settings.Pages ?? new List<Page>())
        {
            // Every page yields a menu even if none of its sections produce items; an empty or
            // blank title falls back to the page code.
            CustomMenu parent = new CustomMenu
            {
                Name = string.IsNullOrWhiteSpace(page.Title) ? page.Code : page.Title,
                Type = CustomMenuTypes.ExtCtrlPage,
                DestinationCode = page.Code,
                Enabled = true
            };

            foreach (Section section in page.Sections ?? new List<Section>())
            {
                if (!section.Enabled)
                {
                    continue;
                }

                CustomMenu subMenu = new CustomMenu
                {
                    Name = section.Title ?? string.Empty,
                    Type = CustomMenuTypes.Custom
                };
                foreach (Control control in section.Controls ?? new List<Control>())
                {
                    // Controls without a ControlId are skipped because GetOrAdd keys everything on
                    // it.
                    if (!control.Enabled || string.IsNullOrWhiteSpace(control.ControlId))
                    {
                        continue;
                    }
                    CustomMenuItem? item = BuildItem(control, GetOrAdd);
                    if (item != null)
                    {
                        subMenu.Items.Add(item);
                    }
                }
                // Sections whose controls produced no items are left out rather than shown as
                // empty submenus.
                if (subMenu.Items.Count > 0)
                {
                    parent.Items.Add(new CustomMenuItem
                    {
                        Name = section.Title ?? string.Empty,
                        Type = CustomMenuItemTypes.SubMenu,
                        SubMenu = subMenu
                    });
                }
            }

            // Page-level knob control, if any.
            HiddenControl? pageKnob = page.KnobButtonControl;
            if (pageKnob != null && pageKnob.Enabled && !string.IsNullOrWhiteSpace(pageKnob.ControlId))
            {
                // The knob toggles a CV; its ControlId doubles as the name when one is created.
                ControlValue cv = GetOrAdd(pageKnob.ControlId, pageKnob.ControlId, ControlValueKinds.Toggle);
                parent.KnobAction = new TriggerActionBase
                {
                    Type = TriggerActionTypes.ControlValue,
                    PlayCode = cv.Code,
                    ControlValueOperation = ControlValueOperation.Toggle
                };
            }

            menus.Add(parent);
        }

        return new UpgradeResult(controlValues, menus);
    }

    /// <summary>
    /// Returns null for control types it does not map, and the caller then skips the control.
    /// </summary>
    private static CustomMenuItem? BuildItem(Control control, Func<string, string, ControlValueKinds, ControlValue> getOrAdd)
    {
        switch (control.ControlType)
        {
            case ControlTypes.Level:
            {
                ControlValue cv = getOrAdd(control.ControlId, control.Name, ControlValueKinds.Level);
                if (!string.IsNullOrWhiteSpace(control.LevelMuteControlId))
                {
                    cv.MuteControlId = control.LevelMuteControlId;
                    // UnmuteOnLevelChange defaults to true when the control leaves it unset, but
                    // only when a mute ControlId is present.
                    cv.UnmuteOnLevelChange = control.UnmuteOnLevelChange ?? true;
                }
                return new CustomMenuItem
                {
                    Name = control.Name,
                    Description = control.Description,
                    Type = CustomMenuItemTypes.ControlValueSlider,
                    Background = control.Color,
                    SwitchTimeoutSeconds = control.SwitchTimeoutSeconds,
                    Continuous = new ContinuousAction
                    {
                        Target = ContinuousActionTarget.ControlValue,
                        TargetCode = cv.Code
                    }
                };
            }

            case ControlTypes.Selector:
            case ControlTypes.Button:
            case ControlTypes.ToggleButton:
            {
                // Selector, Button and ToggleButton are told apart by whether SelectorValue is
                // set, not by ControlType.
                bool isSelector = control.SelectorValue.HasValue;
                ControlValue cv = getOrAdd(control.ControlId, control.Name,
                    isSelector ? ControlValueKinds.List : ControlValueKinds.Toggle);

                string menuText;
                // A selector whose ControlId resolved to a non-List CV, for example an adopted
                // Toggle, drops to the toggle handling below.
                if (isSelector && cv.Kind == ControlValueKinds.List)
                {
                    // Choices are matched by numeric value, so the first control with a given
                    // value fixes the choice name and later ones reuse it.
                    ControlValueChoice? choice = cv.Choices.FirstOrDefault(c => c.Value == control.SelectorValue!.Value);
                    if (choice == null)
                    {
                        choice = new ControlValueChoice
                        {
                            Name = string.IsNullOrWhiteSpace(control.Name) ? control.SelectorValue!.Value.ToString() : control.Name,
                            Value = control.SelectorValue!.Value
                        };
                        cv.Choices.Add(choice);
                    }
                    menuText = choice.Name;
                }
                else
                {
                    // Buttons flip the CV with a Toggle operation, while the other non-list cases
                    // set it explicitly.
                    if (control.ControlType == ControlTypes.Button)
                    {
                        return new CustomMenuItem
                        {
                            Name = control.Name,
                            Description = control.Description,
                            Icon = control.Icon,
                            Type = CustomMenuItemTypes.Action,
                            Confirm = control.Confirm ? true : null,
                            Action = new TriggerActionBase
                            {
                                Type = TriggerActionTypes.ControlValue,
                                PlayCode = cv.Code,
                                ControlValueOperation = ControlValueOperation.Toggle
                            }
                        };
                    }
                    // The text that non-button toggles set the CV to.
                    menuText = "on";
                }

                return new CustomMenuItem
                {
                    Name = control.Name,
                    Description = control.Description,
                    Icon = control.Icon,
                    Type = CustomMenuItemTypes.Action,
                    Confirm = control.Confirm ? true : null,
                    Action = new TriggerActionBase
                    {
                        Type = TriggerActionTypes.ControlValue,
                        PlayCode = cv.Code,
                        ControlValueOperation = ControlValueOperation.Set,
                        ControlValueSetValue = menuText
                    }
                };
            }

            default:
                return null;
        }
    }

    private static string MakeUniqueCode(string controlId, HashSet<string> usedCodes)
    {
        // Keeps letters and digits and upper-cases them, so "mix.main-1" becomes "MIXMAIN1"; an id
        // with none of these falls back to "CV".
        string baseCode = new string(controlId.Where(char.IsLetterOrDigit).ToArray()).ToUpperInvariant();
        if (string.IsNullOrEmpty(baseCode))
        {
            baseCode = "CV";
        }
        if (baseCode.Length > 20)
        {
            // The truncation applies to the base only, so a numeric suffix can push the code past
            // 20 characters.
            baseCode = baseCode.Substring(0, 20);
        }
        string code = baseCode;
        int suffix = 2;
        // Add both tests and reserves the code. If "MIXMAIN1" is taken, the loop tries
        // "MIXMAIN12", then "MIXMAIN13", and so on until one is free.
        while (!usedCodes.Add(code))
        {
            code = $"{baseCode}{suffix++}";
        }
        return code;
    }

    /// <summary>
    /// The CVs and menus produced by one Upgrade call.
    /// </summary>
    public sealed record UpgradeResult(List<ControlValue> ControlValues, List<CustomMenu> Menus);
}
