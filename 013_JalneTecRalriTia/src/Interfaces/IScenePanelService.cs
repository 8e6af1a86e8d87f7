/*
 * Scene panel operations: read the panel and its status, and toggle, adjust, revert or save
 * presets by integer id.
 */
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Scene Panel backend. See <c>docs/current/architecture/scene-panel.md</c>.
/// </summary>
public interface IScenePanelService
{
    Task<ScenePanelModel> GetPanelAsync(bool excludeOnlyAdminItems, bool canSave);
    ScenePanelStatusModel GetStatus();
    Task ToggleAsync(int presetId);
    Task AdjustAsync(ScenePanelAdjustRequest request);
    Task RevertAsync(int presetId);
    Task SaveAsync(int presetId);
    /// <summary>
    /// Unlike SaveAsync, this takes a name and returns a result model.
    /// </summary>
    Task<ScenePanelSaveAsResult> SaveAsAsync(int presetId, string name);
}
