/*
 * Checks Form1's start-up map, zoom-all view and box selection, each inside FormRunner.Run without
 * a dialog handler. Selection is simulated by converting map coordinates to pixels and invoking
 * Control's protected mouse handlers by reflection.
 */
namespace Mapper.Tests
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using AxMapWinGIS;
    using MapWinGIS;
    using Xunit;

    public class StartTests
    {
        [Fact]
        public void StartShowsParcelsCentroidsByClassAndSampleLines()
        {
            FormRunner.Run(form =>
            {
                var map = FormRunner.Get<AxMap>(form, "axMap1");
                // Layer 0 holds the parcels, 1 their centroids and 2 the sample lines.
                Assert.Equal(3, map.NumLayers);
                Assert.Equal(58, map.get_Shapefile(0).NumShapes);
                Shapefile centroids = map.get_Shapefile(1);
                Assert.Equal(58, centroids.NumShapes);
                // The distinct values of centroid column 11, sorted, must equal the category
                // names, so there is one category per value.
                var classes = Enumerable.Range(0, 58).Select(i => centroids.get_CellValue(11, i).ToString()).Distinct().OrderBy(c => c);
                var categories = Enumerable.Range(0, centroids.Categories.Count).Select(k => centroids.Categories[k]).ToList();
                Assert.Equal(classes, categories.Select(c => c.Name).OrderBy(c => c));
                // FillColor is unsigned, so the ARGB int of DarkGreen is cast before comparing.
                Assert.Equal((uint)Color.DarkGreen.ToArgb(), categories.Single(c => c.Name == "9").DrawingOptions.FillColor);
                Assert.Equal(3, map.get_Shapefile(2).NumShapes);
            });
        }

        [Fact]
        public void ZoomAllFitsTheParcels()
        {
            FormRunner.Run(form =>
            {
                var map = FormRunner.Get<AxMap>(form, "axMap1");
                FormRunner.Get<Button>(form, "button1").PerformClick();
                double left = 0, top = 0, right = 0, bottom = 0;
                map.PixelToProj(0, 0, ref left, ref top);
                map.PixelToProj(map.ClientSize.Width, map.ClientSize.Height, ref right, ref bottom);
                // The parcels span x 17000 to 17720 and y -139400 to -138840; the sample lines reach
                // x 18000, so a view that still holds them is centred elsewhere.
                Assert.Equal(17360, (left + right) / 2, 6);
                Assert.Equal(-139120, (top + bottom) / 2, 6);
                // One axis fits the parcels exactly; the next check lets the other be wider when
                // the window's shape differs from the extent's.
                Assert.True(Math.Abs(right - left - 720) < 1e-6 || Math.Abs(top - bottom - 560) < 1e-6);
                Assert.True(right - left >= 720 - 1e-6 && top - bottom >= 560 - 1e-6);
            });
        }

        [Fact]
        public void BoxSelectsTheParcelsItTouchesAndABoxBesideThemClears()
        {
            FormRunner.Run(form =>
            {
                var map = FormRunner.Get<AxMap>(form, "axMap1");
                Shapefile parcels = map.get_Shapefile(0);
                // From inside parcel 207 (column 1, row 1) to inside 216 (column 2, row 2).
                Drag(map, 17100, -139300, 17220, -139180);
                // Exactly these four parcel indices, in ascending order, end up selected.
                Assert.Equal(new[] { 9, 10, 17, 18 }, Enumerable.Range(0, 58).Where(i => parcels.Records[i].Selected));
                // This box lies right of the parcels' 17720 edge, so it touches none and clears
                // the earlier selection.
                Drag(map, 17750, -138900, 17790, -138860);
                Assert.DoesNotContain(parcels.Records, r => r.Selected);
            });
        }

        private static void Drag(AxMap map, double x1, double y1, double x2, double y2)
        {
            double originX = 0, originY = 0, unitX = 0, unitY = 0;
            map.PixelToProj(0, 0, ref originX, ref originY);
            // Pixel (1,1) gives the map size of one pixel, and a pixel is (coordinate - origin) /
            // step; for example origin 16900 and step 1 put x 17100 at pixel 200.
            map.PixelToProj(1, 1, ref unitX, ref unitY);
            Func<double, double, MouseEventArgs> at = (x, y) => new MouseEventArgs(MouseButtons.Left, 1,
                (int)Math.Round((x - originX) / (unitX - originX)), (int)Math.Round((y - originY) / (unitY - originY)), 0);
            // Down at one corner, then a move and release at the other, so the map sees a drag.
            Mouse(map, "OnMouseDown", at(x1, y1));
            Mouse(map, "OnMouseMove", at(x2, y2));
            Mouse(map, "OnMouseUp", at(x2, y2));
        }

        private static void Mouse(Control control, string handler, MouseEventArgs e)
        {
            // Invokes Control's protected On-handler by name, which raises the matching event on
            // the control as real input would.
            typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(control, new object[] { e });
        }
    }
}
