using System.Threading.Tasks;

namespace JalneTec.RalriTia.Models;

/// <summary>
/// One control surface, either for a single instance or for a group of selected instances.
/// </summary>
public class FixtureControlModel
{
    /// <summary>
    /// Instance the control surface is bound to. Group controls have no single
    /// owner and keep this unset; the group knows its members through
    /// <see cref="GroupMembers"/>.
    /// </summary>
    public int? InstanceId { get; set; }

    /// <summary>
    /// Stays null until set; the builder always sets it.
    /// </summary>
    public BusinessObject.FixtureModifier Modifier { get; set; } = null!;

    public List<BusinessObject.MultiFixtureFunction> MultiFunctions { get; set; } = null!;

    public List<BusinessObject.SingleFixtureFunction> SingleFunctions { get; set; } = null!;

    public bool HasColor { get; set; }

    public bool CanBeDimmed { get; set; }

    public string? Title { get; set; }

    public string? SubTitle { get; set; }

    /// <summary>
    /// Stays null until set; the builder does not set it.
    /// </summary>
    public TaskCompletionSource CompletionSource { get; set; } = null!;

    /// <summary>The selected instances behind one group control. Null on single controls.</summary>
    public IReadOnlyList<FixtureControlGroupMember>? GroupMembers { get; set; }

    /// <summary>
    /// True when some members' functions are not on this board because their
    /// profiles or personalities differ.
    /// </summary>
    public bool HiddenControls { get; set; }

    /// <summary>Function ids the board has no button for.</summary>
    public IReadOnlyList<string> GroupOtherIds { get; set; } = Array.Empty<string>();
}
