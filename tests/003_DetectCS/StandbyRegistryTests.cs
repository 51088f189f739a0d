/*
 * Checks that CheckIfStandbyEnabled treats the CSEnabled value under the Power key as on unless
 * that value is exactly 0.
 */
using Microsoft.Win32;
using Xunit;

namespace Tests.DetectCSTests
{
    // Runs on Mono's registry; only the reading side: EnableStandbyState starts powercfg.
    public class StandbyRegistryTests
    {
        [Fact]
        public void CSEnabledIsOnlyDisabledByExactZero()
        {
            var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            using (var power = hklm.CreateSubKey(@"System\CurrentControlSet\Control\Power"))
            {
                // DeleteValue with false does not throw when the value is absent. A missing value
                // counts as enabled, 0 as disabled and 1 as enabled again, and the value is
                // removed at the end.
                power.DeleteValue("CSEnabled", false);
                Assert.True(DetectCS.Program.CheckIfStandbyEnabled());

                power.SetValue("CSEnabled", 0, RegistryValueKind.DWord);
                Assert.False(DetectCS.Program.CheckIfStandbyEnabled());

                power.SetValue("CSEnabled", 1, RegistryValueKind.DWord);
                Assert.True(DetectCS.Program.CheckIfStandbyEnabled());
                power.DeleteValue("CSEnabled", false);
            }
        }
    }
}
