/*
 * Checks how a copy's code is derived: the next free numbered suffix is chosen, skipping every
 * name the predicate reports as taken.
 */
using JalneTec.RalriTia.Common;

namespace RalriTia.Tests.Common;

public class CopyCodeHelperTests
{
    /// <summary>
    /// An eleven-digit suffix is not counted on; it stays part of the name and _2 is appended.
    /// </summary>
    [Theory]
    [InlineData("ABC", "ABC_2")]
    [InlineData("ABC_3", "ABC_4")]
    [InlineData("ABC_99999999999", "ABC_99999999999_2")]
    public void DerivesTheNextFreeCopyName(string source, string expected)
    {
        Assert.Equal(expected, CopyCodeHelper.Derive(source, _ => false));
    }

    [Fact]
    public void SkipsNamesThatAreTaken()
    {
        var taken = new HashSet<string> { "ABC_2", "ABC_3" };

        // Counting from 2 past the taken ABC_2 and ABC_3 lands on ABC_4.
        Assert.Equal("ABC_4", CopyCodeHelper.Derive("ABC", taken.Contains));
    }
}
