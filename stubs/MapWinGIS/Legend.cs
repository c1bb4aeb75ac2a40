// Stand-in for the MapWinGIS legend (LegendControl.Legend), which can't be had here. Written from
// Form1's calls alone, with only the members Form1 uses: it hands layers to its map and lists the
// map's layers.
namespace LegendControl
{
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class Legend : Control
    {
        private MapWinGIS.Map map;

        public Legend()
        {
            Layers = new LegendLayers(this);
        }

        public LegendLayers Layers { get; }
        public bool DisplayTilesGroup { get; set; }
        public Color SelectedColor { get; set; }
        public int SelectedLayer { get; set; }
        public bool ShowGroupFolders { get; set; }
        public bool ShowLabels { get; set; }

        public MapWinGIS.Map Map
        {
            get { return map; }
            set
            {
                if (map != null) map.Changed -= Invalidate;
                map = value;
                if (map != null) map.Changed += Invalidate;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (map == null) return;
            for (int i = 0; i < map.Layers.Count; i++)
            {
                string name = Path.GetFileNameWithoutExtension(map.Layers[i].Filename);
                e.Graphics.DrawString(name == "" ? "Layer " + i : name, Font, Brushes.Black, 4, 4 + i * (Font.Height + 4));
            }
        }
    }

    public class LegendLayers
    {
        private readonly Legend legend;

        internal LegendLayers(Legend legend)
        {
            this.legend = legend;
        }

        /// <summary>Hands the layer to the legend's map and returns its handle.</summary>
        public int Add(object newLayer, bool visible)
        {
            return legend.Map.AddLayer(newLayer, visible);
        }
    }
}
