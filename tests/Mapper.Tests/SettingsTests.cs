/*
 * Checks that accepting the settings dialog stores the Gurobi path and core count.
 */
namespace Mapper.Tests
{
    using System.Windows.Forms;
    using Xunit;

    public class SettingsTests
    {
        [Fact]
        public void SettingsDialogSavesGurobiAndCores()
        {
            FormRunner.Run(form => FormRunner.Get<ToolStripMenuItem>(form, "settingsToolStripMenuItem").PerformClick(),
                dialog => FormRunner.FillSettings(dialog, "/opt/gurobi/bin/gurobi_cl", 3));
            // Rereads the stored settings, so the asserts see what the dialog saved.
            Properties.Settings.Default.Reload();
            Assert.Equal("/opt/gurobi/bin/gurobi_cl", Properties.Settings.Default.Gurobi);
            Assert.Equal(3, Properties.Settings.Default.Cores);
        }
    }
}
