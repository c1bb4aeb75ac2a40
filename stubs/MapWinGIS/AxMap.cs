// Stand-in for the MapWinGIS ActiveX map control (AxMapWinGIS.AxMap), which can't be had here.
// Written from Form1's calls alone, with only the members Form1 uses. It keeps its layers in a
// list, a layer's handle being its position, paints them plainly and raises SelectBoxFinal for a
// box dragged with the left button.
namespace AxMapWinGIS
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using MapWinGIS;
    using NetTopologySuite.Geometries;

    public class _DMapEvents_SelectBoxFinalEvent
    {
        public int left;
        public int right;
        public int bottom;
        public int top;

        public _DMapEvents_SelectBoxFinalEvent(int left, int right, int bottom, int top)
        {
            this.left = left;
            this.right = right;
            this.bottom = bottom;
            this.top = top;
        }
    }

    public delegate void _DMapEvents_SelectBoxFinalEventHandler(object sender, _DMapEvents_SelectBoxFinalEvent e);

    public class AxMap : Control, ISupportInitialize
    {
        private readonly Map map = new Map();
        private Envelope zoom;
        private System.Drawing.Point? dragStart;
        private Rectangle dragBox;

        public AxMap()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            map.Changed += Invalidate;
        }

        public event _DMapEvents_SelectBoxFinalEventHandler SelectBoxFinal;

        public AxHost.State OcxState { get; set; }
        public bool SendSelectBoxFinal { get; set; }
        /// <summary>
        /// Kept but never read in this stub, while MapWinGIS uses the map units for scale and
        /// measurement.
        /// </summary>
        public tkUnitsOfMeasure MapUnits { get; set; }
        public int NumLayers => map.Layers.Count;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public object GetOcx()
        {
            return map;
        }

        public int AddLayer(object layer, bool visible)
        {
            return map.AddLayer(layer, visible);
        }

        public void RemoveLayer(int layerHandle)
        {
            map.Layers.RemoveAt(layerHandle);
            map.OnChanged();
        }

        /// <summary>
        /// Handles are positions here, so RemoveLayer shifts the handle of every later layer; in
        /// MapWinGIS a layer's handle stays fixed while its position can change.
        /// </summary>
        public int get_LayerHandle(int layerPosition)
        {
            return layerPosition;
        }

        public Shapefile get_Shapefile(int layerHandle)
        {
            return layerHandle >= 0 && layerHandle < NumLayers ? map.Layers[layerHandle] : null;
        }

        public void Redraw()
        {
            Invalidate();
        }

        public void ZoomToLayer(int layerHandle)
        {
            zoom = map.Layers[layerHandle].Extent();
            Invalidate();
        }

        public void PixelToProj(double pixelX, double pixelY, ref double projX, ref double projY)
        {
            double scale = Transform(out Envelope view, out double offsetX, out double offsetY);
            projX = view.MinX + (pixelX - offsetX) / scale;
            projY = view.MaxY - (pixelY - offsetY) / scale;
        }

        /// <summary>
        /// Pixels per map unit of the view, which shows all layers until ZoomToLayer sets it to one
        /// layer's extents, centred in the control. Map y grows upward.
        /// </summary>
        private double Transform(out Envelope view, out double offsetX, out double offsetY)
        {
            view = zoom;
            if (view == null)
            {
                view = new Envelope();
                foreach (Shapefile layer in map.Layers)
                    view.ExpandToInclude(layer.Extent());
            }
            double scale = view.IsNull ? 1 : Math.Min(ClientSize.Width / view.Width, ClientSize.Height / view.Height);
            offsetX = (ClientSize.Width - view.Width * scale) / 2;
            offsetY = (ClientSize.Height - view.Height * scale) / 2;
            return scale;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            double scale = Transform(out Envelope view, out double offsetX, out double offsetY);
            if (view.IsNull) return;
            Func<MapWinGIS.Point, PointF> pixel = p => new PointF(
                (float)((p.x - view.MinX) * scale + offsetX), (float)((view.MaxY - p.y) * scale + offsetY));
            foreach (Shapefile layer in map.Layers)
            {
                foreach (Shapefile.Record record in layer.Records)
                {
                    ShapeDrawingOptions options = layer.OptionsOf(record);
                    Color color = record.Selected ? Color.Yellow : Color.FromArgb((int)options.FillColor);
                    PointF[] points = record.Shape.Points.Select(pixel).ToArray();
                    if (points.Length == 0) continue;
                    if (record.Shape.Type == ShpfileType.SHP_POLYGON)
                    {
                        using (var brush = new SolidBrush(color))
                            e.Graphics.FillPolygon(brush, points);
                        e.Graphics.DrawPolygon(Pens.DimGray, points);
                    }
                    else if (record.Shape.Type == ShpfileType.SHP_POINT)
                    {
                        using (var brush = new SolidBrush(color))
                            e.Graphics.FillRectangle(brush, points[0].X - 4, points[0].Y - 4, 8, 8);
                        e.Graphics.DrawRectangle(Pens.Black, points[0].X - 4, points[0].Y - 4, 8, 8);
                    }
                    else if (points.Length > 1)
                    {
                        // Only the first non-marker segment of a line pattern is drawn, solid and
                        // without markers; MapWinGIS draws every segment of the pattern, markers
                        // included.
                        MapWinGIS.LineSegment line = options.UseLinePattern && options.LinePattern != null
                            ? options.LinePattern.Segments.FirstOrDefault(s => !s.IsMarker) : null;
                        using (var pen = line == null ? new Pen(Color.Black)
                            : new Pen(Color.FromArgb((int)line.Color), line.LineWidth))
                            e.Graphics.DrawLines(pen, points);
                    }
                }
            }
            if (dragStart != null)
                e.Graphics.DrawRectangle(Pens.Red, dragBox);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) return;
            dragStart = e.Location;
            dragBox = new Rectangle(e.Location, Size.Empty);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragStart == null) return;
            StretchBox(e.Location);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragStart == null || e.Button != MouseButtons.Left) return;
            StretchBox(e.Location);
            dragStart = null;
            Invalidate();
            // Raised after any left-button drag, a bare click included, whenever
            // SendSelectBoxFinal is set; MapWinGIS raises it only in its selection cursor mode,
            // which this stub lacks.
            if (SendSelectBoxFinal)
                SelectBoxFinal?.Invoke(this, new _DMapEvents_SelectBoxFinalEvent(dragBox.Left, dragBox.Right, dragBox.Bottom, dragBox.Top));
        }

        private void StretchBox(System.Drawing.Point to)
        {
            System.Drawing.Point start = dragStart.Value;
            dragBox = Rectangle.FromLTRB(Math.Min(start.X, to.X), Math.Min(start.Y, to.Y), Math.Max(start.X, to.X), Math.Max(start.Y, to.Y));
        }
    }
}
