/*
 * Checks what each licence tier permits, through a DispatchProxy config whose IsBasicLicense comes
 * from LicenseTiers.IsBasic applied to a feature list. The theory shows that only "BASIC" alone
 * caps output at 8 universes: adding "FULL" lifts the cap, and lower-case "basic" does not count
 * as basic.
 */
using System.Reflection;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;

namespace RalriTia.Tests.BusinessObject;

public class LicenseTiersTests
{
    // A configuration whose Basic flag comes from the license features, as the unit reads them.
    public class LicensedConfig : DispatchProxy
    {
        /// <summary>
        /// Set once in For, from the feature list.
        /// </summary>
        public bool IsBasic;

        /// <summary>
        /// Only the IsBasicLicense getter is answered; calling any other member throws, so a test
        /// fails if the code under test needs more than that flag.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
            => targetMethod.Name == "get_IsBasicLicense" ? IsBasic : throw new NotSupportedException(targetMethod.Name);

        public static IConfigManager For(params string[] features)
        {
            var config = DispatchProxy.Create<IConfigManager, LicensedConfig>();
            ((LicensedConfig)(object)config).IsBasic = LicenseTiers.IsBasic(features);
            return config;
        }
    }

    [Theory]
    [InlineData(new[] { "BASIC" }, 8)]
    [InlineData(new[] { "FULL" }, null)]
    [InlineData(new[] { "BASIC", "FULL" }, null)]
    [InlineData(new[] { "basic" }, null)]
    public void TheUniverseCapFollowsTheTier(string[] features, int? expected)
    {
        // Null means the tier places no cap on output universes.
        Assert.Equal(expected, LicensedConfig.For(features).MaxOutputUniverses());
    }

    [Fact]
    public void BasicLocksTheMusicModeAndTimelineActions()
    {
        var basic = LicensedConfig.For("BASIC");
        var full = LicensedConfig.For("FULL");

        // Basic refuses the MusicMode and Timeline actions and the Plugin trigger, but still
        // allows the Cue action; Full allows MusicMode.
        Assert.False(basic.IsLicensed(TriggerActionTypes.MusicMode));
        Assert.False(basic.IsLicensed(TriggerActionTypes.Timeline));
        Assert.False(basic.IsLicensed(TriggerTypes.Plugin));
        Assert.True(basic.IsLicensed(TriggerActionTypes.Cue));
        Assert.True(full.IsLicensed(TriggerActionTypes.MusicMode));
    }
}
