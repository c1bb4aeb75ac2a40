/*
 * Drives Form1 through solving, a batch run and solution import, with the settings dialog pointed
 * at the gurobi_cl stub, and checks the route layer, the output file and the message-box texts.
 * Each test runs its steps inside FormRunner.Run, keeps map layers in outer variables and asserts
 * after Run returns, except where a check needs the form still open.
 */
namespace Mapper.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using AxMapWinGIS;
    using MapWinGIS;
    using Xunit;

    public class GurobiTests
    {
        /// <summary>
        /// Stub path and one core; other dialogs are ignored, so message boxes still reach Run's
        /// reader.
        /// </summary>
        private static readonly Action<Form> SetGurobi = dialog => FormRunner.FillSettings(dialog, FormRunner.Gurobi, 1);

        [Fact]
        public void MipFormulationDrawsATourFrom221AndReportsItsTimeAndPleasure()
        {
            Shapefile centroids = null, tour = null;
            List<string> messages = FormRunner.Run(form =>
            {
                var map = FormRunner.Get<AxMap>(form, "axMap1");
                centroids = map.get_Shapefile(1);
                // The modal settings dialog is filled and accepted by SetGurobi before
                // PerformClick returns.
                FormRunner.Get<ToolStripMenuItem>(form, "settingsToolStripMenuItem").PerformClick();
                FormRunner.Get<NumericUpDown>(form, "numericUpDown1").Value = 3;
                FormRunner.Get<CheckBox>(form, "checkBox1").Checked = true;
                FormRunner.Get<Button>(form, "button5").PerformClick();
                tour = map.get_Shapefile(2);
            }, SetGurobi);

            // The start is the one centroid whose column 2 reads 221; Single throws if none or
            // several match.
            int start = Enumerable.Range(0, centroids.NumShapes).Single(i => centroids.get_CellValue(2, i).ToString() == "221");
            Assert.Equal(2, tour.NumShapes);
            Assert.Equal(FormRunner.Point(centroids.get_Shape(start), 0), FormRunner.Point(tour.get_Shape(0), 0));
            // The second segment starts where the first ends, so the two form one path.
            Assert.Equal(FormRunner.Point(tour.get_Shape(0), 1), FormRunner.Point(tour.get_Shape(1), 0));
            // Neighbouring centres lie 80 or 89 to 113 m apart, as in Distances.prn; the weighted
            // optimum takes three class-9 parcels of 0.64 ha, of which the two after 221 count.
            double[] metres = Enumerable.Range(0, 2).Select(i => Length(tour.get_Shape(i))).ToArray();
            Assert.All(metres, m => Assert.InRange(m, 80, 114));
            // Time rounds each segment to whole metres, sums them and divides by 5000; for example
            // 80 and 113 m give 193 / 5000 = 0.0386, shown as 0.04.
            Assert.Equal(new[] { "Time: " + (metres.Sum(m => Math.Round(m)) / 5000).ToString("0.00") + ", pleasure: 11.52" }, messages);
        }

        [Fact]
        public void BatchRunWritesOneLinePerAmount()
        {
            List<string> messages = FormRunner.Run(form =>
            {
                var map = FormRunner.Get<AxMap>(form, "axMap1");
                // One route left from an earlier run; the batch leaves only its last amount's route.
                map.AddLayer(map.get_Shapefile(2), true);
                FormRunner.Get<ToolStripMenuItem>(form, "settingsToolStripMenuItem").PerformClick();
                form.RunAshiFromTo(3, 5, false, false);
                // The form starts with three layers, the extra route makes four, and the batch
                // must end with three again.
                Assert.Equal(3, map.NumLayers);
            }, SetGurobi);
            Assert.Empty(messages);
            // First tab-separated field of each line, trimmed; equality on the whole sequence
            // means the file holds only these three lines.
            Assert.Equal(new[] { "3", "4", "5" }, File.ReadLines(FormRunner.Home + "outputTotal.txt").Select(l => l.Split('\t')[0].Trim()));
        }

        [Fact]
        public void ImportSolutionDrawsTheTourAndReportsIt()
        {
            string file = Path.Combine(Path.GetTempPath(), "import.sol");
            // Selects 221, 229 and 254; the expected tour below visits them in the order of their
            // ascending U_ values.
            File.WriteAllLines(file, new[] { "# Objective value = 17.28", "x221 1", "x229 1", "x254 1", "U_198 0", "U_254 3", "U_221 1", "U_229 2" });
            Shapefile centroids = null, tour = null;
            List<string> messages = FormRunner.Run(form =>
            {
                var map = FormRunner.Get<AxMap>(form, "axMap1");
                centroids = map.get_Shapefile(1);
                FormRunner.Get<ToolStripMenuItem>(form, "importSolutionToolStripMenuItem").PerformClick();
                tour = map.get_Shapefile(2);
            }, dialog => Choose(dialog, file));

            // 221 to 229 is 80 m, 229 to 254 is 89 m: 169 / 5000. Pleasure counts 229 and 254.
            Assert.Equal(new[] { "Time: 0.03, pleasure: 11.52" }, messages);
            // Centroid index is id minus 198, so 221 is shape 23.
            Func<int, (double, double)> centre = id => FormRunner.Point(centroids.get_Shape(id - 198), 0);
            Assert.Equal(2, tour.NumShapes);
            // Both vertices of each segment in order: 221 to 229, then 229 to 254.
            Assert.Equal(new[] { centre(221), centre(229), centre(229), centre(254) },
                new[] { 0, 1 }.SelectMany(i => new[] { FormRunner.Point(tour.get_Shape(i), 0), FormRunner.Point(tour.get_Shape(i), 1) }));
        }

        [Fact]
        public void ImportSolutionCancelledLeavesTheMap()
        {
            Shapefile lines = null, after = null;
            List<string> messages = FormRunner.Run(form =>
            {
                var map = FormRunner.Get<AxMap>(form, "axMap1");
                // Held before the import so Assert.Same can show the cancelled dialog left layer 2
                // as the same object.
                lines = map.get_Shapefile(2);
                FormRunner.Get<ToolStripMenuItem>(form, "importSolutionToolStripMenuItem").PerformClick();
                after = map.get_Shapefile(2);
            }, dialog => Choose(dialog, null));
            Assert.Empty(messages);
            Assert.Same(lines, after);
        }

        private static double Length(Shape segment)
        {
            (double x, double y) from = FormRunner.Point(segment, 0), to = FormRunner.Point(segment, 1);
            // Straight-line length between a segment's first two vertices, in map units.
            return Math.Sqrt(Math.Pow(to.x - from.x, 2) + Math.Pow(to.y - from.y, 2));
        }

        /// <summary>Types the file name into the open-file dialog and opens it, or cancels it.</summary>
        private static void Choose(Form dialog, string file)
        {
            // Message boxes are matched by type name and left for Run to read and close.
            if (dialog.GetType().Name.StartsWith("MessageBox")) return;
            if (file != null)
                FormRunner.All(dialog).OfType<ComboBox>().Single(c => c.Text == "openFileDialog1").Text = file;
            FormRunner.All(dialog).OfType<Button>().Single(b => b.Text == (file == null ? "Cancel" : "Open")).PerformClick();
        }
    }
}
