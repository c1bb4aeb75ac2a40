// Stand-in for the MapWinGIS object library (MapWinGIS.*), which can't be had here. Written from
// Form1's calls alone, with only the members Form1 uses. Shapefiles are read through the package
// NetTopologySuite.IO.Esri.Shapefile.
namespace MapWinGIS
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using NetTopologySuite.Geometries;

    public enum ShpfileType { SHP_POINT, SHP_POLYLINE, SHP_POLYGON }
    public enum tkFillType { ftStandard }
    public enum tkClassificationType { ctUniqueValues }
    public enum tkMapColor { Black, DarkGreen, Gray, Green, GreenYellow, Orange, Red, White, Yellow, YellowGreen }
    public enum tkDashStyle { dsSolid }
    public enum tkUnitsOfMeasure { umMeters }
    public enum SelectMode { INTERSECTION }
    public enum tkDefaultPointSymbol { dpsArrowDown }

    /// <summary>
    /// The map the control and the legend share: its layers in a list, a layer's handle being its
    /// position.
    /// </summary>
    public class Map
    {
        internal readonly List<Shapefile> Layers = new List<Shapefile>();

        internal event Action Changed;

        internal int AddLayer(object layer, bool visible)
        {
            // Only shapefiles can be layers here, since any other object fails the cast; MapWinGIS
            // also takes images as layers.
            Layers.Add((Shapefile)layer);
            OnChanged();
            return Layers.Count - 1;
        }

        internal void OnChanged()
        {
            Changed?.Invoke();
        }
    }

    public class Point
    {
        public double x { get; set; }
        public double y { get; set; }
    }

    public class Shape
    {
        internal readonly List<Point> Points = new List<Point>();
        internal ShpfileType Type;

        public int numPoints => Points.Count;

        public bool Create(ShpfileType type)
        {
            Type = type;
            Points.Clear();
            return true;
        }

        public bool InsertPoint(Point point, ref int pointIndex)
        {
            Points.Insert(pointIndex, point);
            return true;
        }

        public bool get_XY(int pointIndex, ref double x, ref double y)
        {
            x = Points[pointIndex].x;
            y = Points[pointIndex].y;
            return true;
        }

        /// <summary>The box around the shape's points.</summary>
        internal Envelope Bounds()
        {
            var bounds = new Envelope();
            foreach (Point p in Points)
                bounds.ExpandToInclude(p.x, p.y);
            return bounds;
        }
    }

    public class Extents
    {
        internal Envelope Box = new Envelope();

        public void SetBounds(double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
        {
            Box = new Envelope(xMin, xMax, yMin, yMax);
        }
    }

    public class Utils
    {
        public uint ColorByName(tkMapColor name)
        {
            // Gives a System.Drawing ARGB value, which AxMap reads back with Color.FromArgb;
            // MapWinGIS colours are OLE_COLOR values in BGR order, so the raw numbers differ.
            return (uint)Color.FromName(name.ToString()).ToArgb();
        }
    }

    public class LineSegment
    {
        public uint Color { get; set; }
        public float MarkerSize { get; set; }
        public float MarkerInterval { get; set; }
        internal float LineWidth;
        internal bool IsMarker;
    }

    public class LinePattern
    {
        internal readonly List<LineSegment> Segments = new List<LineSegment>();

        public void AddLine(uint color, float width, tkDashStyle style)
        {
            // The dash style is ignored here, and AddMarker ignores its symbol; MapWinGIS honours
            // both.
            Segments.Add(new LineSegment { Color = color, LineWidth = width });
        }

        public LineSegment AddMarker(tkDefaultPointSymbol marker)
        {
            var segment = new LineSegment { IsMarker = true };
            Segments.Add(segment);
            return segment;
        }
    }

    public class ShapeDrawingOptions
    {
        public tkFillType FillType { get; set; }
        public uint FillColor { get; set; } = (uint)Color.SteelBlue.ToArgb();
        public LinePattern LinePattern { get; set; }
        public bool UseLinePattern { get; set; }
    }

    public class ShapefileCategory
    {
        public string Name { get; set; }
        public ShapeDrawingOptions DrawingOptions { get; } = new ShapeDrawingOptions();
    }

    public class ShapefileCategories
    {
        private readonly Shapefile shapefile;
        private readonly List<ShapefileCategory> categories = new List<ShapefileCategory>();
        private int field = -1;

        internal ShapefileCategories(Shapefile shapefile)
        {
            this.shapefile = shapefile;
        }

        public int Count => categories.Count;

        public ShapefileCategory this[int index] => categories[index];

        public ShapefileCategory Add(string name)
        {
            var category = new ShapefileCategory { Name = name };
            categories.Add(category);
            return category;
        }

        /// <summary>One category per distinct value of the field, named by the value.</summary>
        public bool Generate(int fieldIndex, tkClassificationType classificationType, int numClasses)
        {
            // The classification type and class count are ignored, so this stub always makes
            // unique-value categories.
            field = fieldIndex;
            categories.Clear();
            var values = shapefile.Records.Select(r => r.Values[field]).Distinct().OrderBy(v => v);
            foreach (object value in values)
                Add(Convert.ToString(value));
            return true;
        }

        /// <summary>Puts each shape into the category named by its value of the generated field.</summary>
        public void ApplyExpressions()
        {
            if (field < 0) return;
            // Matches a shape to a category by comparing the category's name with the field value;
            // MapWinGIS instead evaluates each category's Expression, which this stub lacks.
            foreach (Shapefile.Record record in shapefile.Records)
                record.Category = categories.FindIndex(c => c.Name == Convert.ToString(record.Values[field]));
        }
    }

    public class Shapefile
    {
        internal class Record
        {
            public Shape Shape;
            public object[] Values = new object[0];
            public int Category = -1;
            public bool Selected;
        }

        internal readonly List<Record> Records = new List<Record>();
        internal string Filename = "";

        public Shapefile()
        {
            Categories = new ShapefileCategories(this);
        }

        public ShapeDrawingOptions DefaultDrawingOptions { get; } = new ShapeDrawingOptions();
        public ShapefileCategories Categories { get; }
        public int NumShapes => Records.Count;

        /// <summary>Reads the .shp and its .dbf: points, polygons and lines, fields in file order.</summary>
        public bool Open(string shapefileName)
        {
            Records.Clear();
            Filename = shapefileName;
            using (var reader = NetTopologySuite.IO.Esri.Shapefile.OpenRead(shapefileName))
            {
                while (reader.Read(out bool deleted))
                {
                    Geometry geometry = reader.Geometry;
                    var shape = new Shape();
                    shape.Create(geometry is IPolygonal ? ShpfileType.SHP_POLYGON
                        : geometry is ILineal ? ShpfileType.SHP_POLYLINE : ShpfileType.SHP_POINT);
                    // Every part of a multi-part geometry, and a polygon's holes, run into one
                    // list of points; MapWinGIS keeps the parts apart.
                    foreach (Coordinate c in geometry.Coordinates)
                        shape.Points.Add(new Point { x = c.X, y = c.Y });
                    Records.Add(new Record { Shape = shape, Values = reader.Fields.Select(f => f.Value).ToArray() });
                }
            }
            return true;
        }

        /// <summary>An empty shapefile in memory.</summary>
        public bool CreateNew(string shapefileName, ShpfileType shapefileType)
        {
            Records.Clear();
            Filename = shapefileName;
            return true;
        }

        public Shape get_Shape(int shapeIndex)
        {
            return Records[shapeIndex].Shape;
        }

        public object get_CellValue(int fieldIndex, int shapeIndex)
        {
            return Records[shapeIndex].Values[fieldIndex];
        }

        public bool EditInsertShape(Shape shape, ref int shapeIndex)
        {
            Records.Insert(shapeIndex, new Record { Shape = shape });
            return true;
        }

        public void set_ShapeCategory(int shapeIndex, int category)
        {
            Records[shapeIndex].Category = category;
        }

        public void set_ShapeSelected(int shapeIndex, bool selected)
        {
            Records[shapeIndex].Selected = selected;
        }

        public void SelectNone()
        {
            foreach (Record record in Records)
                record.Selected = false;
        }

        /// <summary>
        /// Sets result to an int[] of the shapes whose extents meet the box; false when none do.
        /// </summary>
        public bool SelectShapes(Extents boundBox, double tolerance, SelectMode selectMode, ref object result)
        {
            Envelope box = boundBox.Box.Copy();
            box.ExpandBy(tolerance);
            int[] hits = Enumerable.Range(0, Records.Count)
                .Where(i => box.Intersects(Records[i].Shape.Bounds())).ToArray();
            if (hits.Length == 0) return false;
            result = hits;
            return true;
        }

        internal Envelope Extent()
        {
            var extent = new Envelope();
            foreach (Record record in Records)
                extent.ExpandToInclude(record.Shape.Bounds());
            return extent;
        }

        /// <summary>The drawing options of the shape's category, else the default ones.</summary>
        internal ShapeDrawingOptions OptionsOf(Record record)
        {
            return record.Category >= 0 && record.Category < Categories.Count
                ? Categories[record.Category].DrawingOptions : DefaultDrawingOptions;
        }
    }
}
