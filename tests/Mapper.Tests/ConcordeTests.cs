/*
 * Drives the main form through FormRunner, clicks the button under test and checks what the solver
 * runs produced. Before the click, two extra copies of layer 2 are added, so the test can confirm
 * that the click still leaves exactly three layers. Each time a dialog appears, the second
 * callback sums the edge lengths in pito.sol, and those sums must equal the messages shown, in
 * order. The tour layer is then checked as one chain of segments over the start and the centroids
 * whose field 11 holds "9".
 */
namespace Mapper.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using AxMapWinGIS;
    using MapWinGIS;
    using Xunit;

    public class ConcordeTests
    {
        [Fact]
        public void FormulateByPositionsDrawsATourThroughTheFreeParcels()
        {
            CheckTours("button2", false);
        }

        [Fact]
        public void FormulateByEdgesDrawsATourThroughTheFreeParcels()
        {
            CheckTours("button3", false);
        }

        [Fact]
        public void PosUnderTwoHoursDrawsOneTourPerParcelLeftOut()
        {
            CheckTours("button4", true);
        }

        /// <summary>
        /// The tour layer joins the start (shape 0) and the class-9 centroids, one segment fewer than
        /// its nodes, and each message is the sum of the edge file the solver wrote for it.
        /// </summary>
        private static void CheckTours(string button, bool oneLeftOut)
        {
            var sums = new List<string>();
            Shapefile centroids = null, tour = null;
            List<string> messages = FormRunner.Run(form =>
            {
                var map = FormRunner.Get<AxMap>(form, "axMap1");
                centroids = map.get_Shapefile(1);
                // Two routes left from earlier runs: every old route goes, whatever their number.
                map.AddLayer(map.get_Shapefile(2), true);
                map.AddLayer(map.get_Shapefile(2), true);
                FormRunner.Get<Button>(form, button).PerformClick();
                Assert.Equal(3, map.NumLayers);
                tour = map.get_Shapefile(2);
            }, dialog => sums.Add(File.ReadLines(FormRunner.Home + "pito.sol").Skip(1).Sum(l => double.Parse(l.Split(' ')[2])).ToString()));

            // A set, so a class-9 centroid at the same position as the start counts only once.
            var nodes = new HashSet<(double, double)> { FormRunner.Point(centroids.get_Shape(0), 0) };
            for (int i = 0; i < centroids.NumShapes; i++)
                if (centroids.get_CellValue(11, i).ToString() == "9") nodes.Add(FormRunner.Point(centroids.get_Shape(i), 0));
            Assert.Equal(oneLeftOut ? nodes.Count - 1 : 1, messages.Count);
            Assert.Equal(sums, messages);
            // Example: the start plus four class-9 centroids makes five nodes; a full run gives
            // one message and four segments, while the leave-one-out run gives four messages and a
            // final tour of three segments.
            Assert.Equal(oneLeftOut ? nodes.Count - 2 : nodes.Count - 1, tour.NumShapes);
            for (int i = 0; i < tour.NumShapes; i++)
            {
                Assert.Contains(FormRunner.Point(tour.get_Shape(i), 0), nodes);
                Assert.Contains(FormRunner.Point(tour.get_Shape(i), 1), nodes);
                // Each segment must start where the previous one ended, so the segments form one
                // unbroken path.
                if (i > 0) Assert.Equal(FormRunner.Point(tour.get_Shape(i - 1), 1), FormRunner.Point(tour.get_Shape(i), 0));
            }
        }
    }
}
