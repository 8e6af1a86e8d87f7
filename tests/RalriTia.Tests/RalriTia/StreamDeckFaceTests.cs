/*
 * Checks that a Stream Deck key whose action sets a control value to "Night" counts as active
 * while a selector's status reports that same choice.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services.StreamDeckNetwork;

namespace RalriTia.Tests.RalriTia;

public class StreamDeckFaceTests
{
    [Fact]
    public void KeyThatSetsAControlValueIsLitWhileTheValueIsTheOneItSets()
    {
        var action = new TriggerActionBase { Type = TriggerActionTypes.ControlValue, ControlValueOperation = ControlValueOperation.Set, ControlValueSetValue = "Night" };
        var status = new ControlValueStatus { Kind = "SELECTOR", HasValue = true, ChoiceName = "Night" };
        Assert.True(StreamDeckControlValueFaces.IsActive(action, status));
    }
}
