/*
 * Shows a map of pasture polygons with a legend, and builds visiting routes over the polygon
 * centroids by handing problems to external solvers and drawing what they return. Three buttons
 * write a TSP problem to a RouteMapper folder under the user's documents, run concorde.exe, read
 * back its edge lines and draw the tour as a polyline layer. A fourth path writes a mixed-integer
 * LP model and runs the Gurobi executable named in settings. The import menu reads a solution file
 * of the same kind. Both read per-polygon visit orders, draw the route in that order and report a
 * time and a pleasure score. The handlers share the polyglist field, the map's layer layout (0
 * polygons, 1 centroids, 2 and above drawings that each run removes first) and the data files
 * AdjList.prn, Distances.prn and Values.prn in the working directory, so Form1_Load must have run
 * first.
 */
namespace Mapper
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.SplitContainer splitContainer1;

        private System.Windows.Forms.Button button1;

        private System.Windows.Forms.SplitContainer splitContainer2;
        /// <summary>
        /// Bound to the map in the constructor; layers added through legend1.Layers.Add land on
        /// axMap1 too, which is how the centroid layer becomes layer 1.
        /// </summary>
        private LegendControl.Legend legend1;
        private AxMapWinGIS.AxMap axMap1;
        private Button button2;
        private Button button3;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem actionToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private Button button4;
        private Button button5;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        /// <summary>
        /// Number of polygons the LP model must select; button5 passes it as both ends of the
        /// range, and the designer default is 20.
        /// </summary>
        private NumericUpDown numericUpDown1;
        private Label label1;
        private ToolStripMenuItem goFrom3To33ToolStripMenuItem;
        /// <summary>
        /// When checked, each objective coefficient is the product of the two Values.prn number
        /// columns instead of the first one alone; checked by default.
        /// </summary>
        private CheckBox checkBox1;
        private ToolStripMenuItem importSolutionToolStripMenuItem;
        private OpenFileDialog openFileDialog1;

        /// <summary>
        /// One centroid as the route code uses it. HUG_ID comes from attribute field 2 and x, y
        /// from the first vertex of the shape. ORDER_ID is either a node position in a TSP file or
        /// a visit order read from an LP solution. paisagem (field 11) and area (field 6) are
        /// filled only on the LP and import paths.
        /// </summary>
        public class Poly
        {
            public int HUG_ID { get; set; }
            public double x { get; set; }
            public double y { get; set; }

            public int ORDER_ID { get; set; }
            public int paisagem { get; set; }
            public double area { get; set; }
        }

        /// <summary>
        /// Shared by every route handler. Each one clears and refills it before use, and
        /// RunAshiFromTo and the import handler clear it again after copying its data, so they
        /// leave it empty.
        /// </summary>
        private List<Poly> polyglist = new List<Poly>();

        /// <summary>
        /// Working record for the shortest-distance search in button3_Click. visited marks a node
        /// as reached, NeighborOrder is the round in which it is expanded next (1 for the source),
        /// Route is the comma-joined HUG_IDs of the best path so far and Distance is that path's
        /// length.
        /// </summary>
        public class CCenters
        {
            public int HUG_ID { get; set; }
            public Boolean visited { get; set; }
            public int NeighborOrder { get; set; }
            public string Route { get; set; }
            public double Distance { get; set; }
        }

        /// <summary>
        /// A directed arc built from one AdjList.prn line: Current is the line's first id, Adjacent
        /// is one of the ids after it, and Distance is the value at the same position on the
        /// matching Distances.prn line.
        /// </summary>
        public class AAdjacency
        {
            public int Current { get; set; }
            public int Adjacent { get; set; }
            public double Distance { get; set; }
        }

        /// <summary>
        /// Loads a delimited text file into a DataSet with one table whose columns are always V1,
        /// V2 and V3, holding every value as text.
        /// </summary>
        public class TextToDataSet
        {
            public TextToDataSet()
            {
            }

            /// <summary>
            /// Fields are taken by position, so a caller reads them as row[0], row[1] and row[2]
            /// whatever the file's header says.
            /// </summary>
            public static System.Data.DataSet Convert(string File, string TableName, string delimiter)
            {
                System.Data.DataSet ds = new System.Data.DataSet();

                // The whole file is read into memory and the reader closed before any parsing, so
                // the file is not held open while rows are built.
                StreamReader reader = new StreamReader(File);
                ds.Tables.Add(TableName);
                //adding columns

                for (int i = 1; i <= 3; i++)
                {
                    // The three columns are fixed; RunAshiFromTo reads column 0 as the polygon id
                    // and columns 1 and 2 as numbers.
                    string col = "V" + System.Convert.ToString(i);
                    ds.Tables[TableName].Columns.Add(col);
                }

                string text = reader.ReadToEnd();
                reader.Close();
                // Splitting on \n alone leaves a \r at the end of each line's last field in a CRLF
                // file. A blank line, including the empty piece after a final newline, has temp[0]
                // == "" and is skipped below.
                string[] lines = text.Split("\n".ToCharArray());
                // delimiter.ToCharArray() makes each character of the delimiter string a separator
                // of its own, so "," splits on commas only.
                foreach (string line in lines)
                {
                    //creates arrya from each line by spliting to with delimiter
                    string[] temp = line.Split(delimiter.ToCharArray());
                    //add new row to dataset
                    if (temp[0] != "")
                        ds.Tables[TableName].Rows.Add(temp);
                }

                return ds;
            }
        }

        public Form1()
        {
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();
            // The legend can be bound only after InitializeComponent has created axMap1. It must
            // be bound before Form1_Load adds the centroid layer through legend1.
            legend1.Map = (MapWinGIS.Map)axMap1.GetOcx();
        }

        /// <summary>
        /// Builds the layer stack that the handlers address by number: the polygons first, then the
        /// colored centroids through the legend, then a small layer of fixed sample lines.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            // Every solver input and output goes to this folder, so it is created here before any
            // handler writes to it; an existing folder is left as it is.
            string targetFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper";
            Boolean folderExists = Directory.Exists(targetFolder);
            if (!folderExists) Directory.CreateDirectory(targetFolder);
            MapWinGIS.Shapefile shpfile = new MapWinGIS.Shapefile();
            // Relative data paths resolve against the process's current directory, so the program
            // must start with the data folder beside that directory.
            shpfile.Open("data/TorreDeCoelheiros_58polygons.shp");
            shpfile.DefaultDrawingOptions.FillType = MapWinGIS.tkFillType.ftStandard;
            shpfile.DefaultDrawingOptions.FillColor = (uint)(Color.FromArgb(220, 220, 220)).ToArgb();
            axMap1.AddLayer(shpfile, true);
            MapWinGIS.Shapefile cent = new MapWinGIS.Shapefile();
            cent.Open("data/TorreDeCoelheiros_58Centroidsnew.shp");
            cent.DefaultDrawingOptions.FillType = MapWinGIS.tkFillType.ftStandard;
            // Groups the centroids by the unique values of attribute field 11, the same field the
            // TSP handlers compare with "9" and the LP path reads as paisagem; 10 is the requested
            // class count.
            cent.Categories.Generate(11, MapWinGIS.tkClassificationType.ctUniqueValues, 10);
            // Assigns each shape to the category whose expression it matches, so the fill colors
            // set below take effect on the drawing.
            cent.Categories.ApplyExpressions();

            MapWinGIS.Utils util1 = new MapWinGIS.Utils();
            int k, l;

            for (k = 0; k < cent.Categories.Count; k++)
            {
                // Each category's name is read as the integer field value it groups; only values 0
                // to 9 get a color in the switch below.
                l = Convert.ToInt32(cent.Categories[k].Name);

                // Color mapping: 0 white, 1 to 3 red, 4 and 5 yellow, 6 yellow-green, 7
                // green-yellow, 8 green and 9 dark green. Value 9 also marks the centroids the TSP
                // handlers pick.
                switch (l)
                {
                    case 0:
                        cent.Categories[k].DrawingOptions.FillColor = util1.ColorByName(MapWinGIS.tkMapColor.White);
                        break;

                    case 1:
                        cent.Categories[k].DrawingOptions.FillColor = util1.ColorByName(MapWinGIS.tkMapColor.Red);
                        break;

                    case 2:
                        cent.Categories[k].DrawingOptions.FillColor = util1.ColorByName(MapWinGIS.tkMapColor.Red);
                        break;

                    case 3:
                        cent.Categories[k].DrawingOptions.FillColor = util1.ColorByName(MapWinGIS.tkMapColor.Red);
                        break;

                    case 4:
                        cent.Categories[k].DrawingOptions.FillColor = util1.ColorByName(MapWinGIS.tkMapColor.Yellow);
                        break;

                    case 5:
                        cent.Categories[k].DrawingOptions.FillColor = util1.ColorByName(MapWinGIS.tkMapColor.Yellow);
                        break;

                    case 6:
                        cent.Categories[k].DrawingOptions.FillColor = util1.ColorByName(MapWinGIS.tkMapColor.YellowGreen);
                        break;

                    case 7:
                        cent.Categories[k].DrawingOptions.FillColor = util1.ColorByName(MapWinGIS.tkMapColor.GreenYellow);
                        break;

                    case 8:
                        cent.Categories[k].DrawingOptions.FillColor = util1.ColorByName(MapWinGIS.tkMapColor.Green);
                        break;

                    case 9:
                        cent.Categories[k].DrawingOptions.FillColor = util1.ColorByName(MapWinGIS.tkMapColor.DarkGreen);
                        break;
                }
            }

            // Added through the legend, this layer ends up as map layer 1, which every route
            // handler opens with get_Shapefile(1).
            legend1.Layers.Add(cent, true);
            // An unsaved in-memory polyline layer with three fixed shapes follows. It is added
            // above the two base layers, so it falls within the range of layers the route handlers
            // remove.
            MapWinGIS.Shapefile shpfile1 = new MapWinGIS.Shapefile();
            //Create a new empty shapefile in memory
            shpfile1.CreateNew("", MapWinGIS.ShpfileType.SHP_POLYLINE);
            //Create a new shape to hold the geometry
            MapWinGIS.Shape shp = new MapWinGIS.Shape();
            //Create an empty polyline shape
            shp.Create(MapWinGIS.ShpfileType.SHP_POLYLINE);

            MapWinGIS.Point pnt = new MapWinGIS.Point();

            //first line pt 1
            pnt.x = 17000;
            pnt.y = -139020;
            // Passing numPoints as the index appends each point at the end of the shape; the index
            // goes by ref so the library can report the position it used.
            int idx = shp.numPoints;
            shp.InsertPoint(pnt, ref idx);

            pnt = new MapWinGIS.Point();
            //first line pt 2
            pnt.x = 18000;
            pnt.y = -139020;
            int idx2 = shp.numPoints;
            shp.InsertPoint(pnt, ref idx2);

            // This point repeats the previous one. The first line therefore has four vertices but
            // three distinct positions: a stretch along y -139020 from x 17000 to 18000, then a
            // drop of 60 units at x 18000.
            pnt = new MapWinGIS.Point();
            pnt.x = 18000;
            pnt.y = -139020;
            int idx3 = shp.numPoints;
            shp.InsertPoint(pnt, ref idx3);

            pnt = new MapWinGIS.Point();
            pnt.x = 18000;
            pnt.y = -139080;
            int idx4 = shp.numPoints;
            shp.InsertPoint(pnt, ref idx4);

            //Add it to the shapefile in edit mode
            int shpAddedIdx = shpfile1.NumShapes;
            // EditInsertShape also takes its target index by ref; starting from NumShapes appends
            // each shape in turn.
            shpfile1.EditInsertShape(shp, ref shpAddedIdx);

            MapWinGIS.Shape shp2 = new MapWinGIS.Shape();

            shp2.Create(MapWinGIS.ShpfileType.SHP_POLYLINE);

            pnt = new MapWinGIS.Point();
            pnt.x = 17500;
            pnt.y = -139020;
            int idx5 = shp2.numPoints;
            shp2.InsertPoint(pnt, ref idx5);

            pnt = new MapWinGIS.Point();
            pnt.x = 17500;
            pnt.y = -139050;
            int idx6 = shp2.numPoints;
            shp2.InsertPoint(pnt, ref idx6);

            int shpAddedIdx2 = shpfile1.NumShapes;
            shpfile1.EditInsertShape(shp2, ref shpAddedIdx2);

            MapWinGIS.Shape shp3 = new MapWinGIS.Shape();

            shp3.Create(MapWinGIS.ShpfileType.SHP_POLYLINE);

            pnt = new MapWinGIS.Point();
            pnt.x = 17000;
            pnt.y = -139020;
            int idx7 = shp3.numPoints;
            shp3.InsertPoint(pnt, ref idx7);

            pnt = new MapWinGIS.Point();
            pnt.x = 17000;
            pnt.y = -139080;
            int idx8 = shp3.numPoints;
            shp3.InsertPoint(pnt, ref idx8);

            int shpAddedIdx3 = shpfile1.NumShapes;
            shpfile1.EditInsertShape(shp3, ref shpAddedIdx3);

            axMap1.AddLayer(shpfile1, true);
            MapWinGIS.LinePattern pattern = new MapWinGIS.LinePattern();
            pattern.AddLine(util1.ColorByName(MapWinGIS.tkMapColor.Black), 1.0f, MapWinGIS.tkDashStyle.dsSolid);
            MapWinGIS.ShapefileCategory cat1;
            // Two categories are added, and cat1 ends up holding the second one, "Direction" at
            // index 1. Only that category gets the black pattern, and the loop below moves every
            // shape into category 1 so that this pattern is what gets drawn.
            cat1 = shpfile1.Categories.Add("Railroad");
            cat1 = shpfile1.Categories.Add("Direction");
            cat1.DrawingOptions.LinePattern = pattern;
            cat1.DrawingOptions.UseLinePattern = true;

            //set the routing between point
            for (int i = 0; i < shpfile1.NumShapes; i++)
                shpfile1.set_ShapeCategory(i, 1);
            axMap1.Redraw();
            // With this set, dragging a box on the map raises SelectBoxFinal, which
            // axMap1_SelectBoxFinal handles.
            axMap1.SendSelectBoxFinal = true;
            axMap1.MapUnits = MapWinGIS.tkUnitsOfMeasure.umMeters;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, not during finalization;
            // the base call then disposes the form and its child controls.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.button5 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importSolutionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.goFrom3To33ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.legend1 = new LegendControl.Legend();
            this.axMap1 = new AxMapWinGIS.AxMap();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axMap1)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.checkBox1);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.numericUpDown1);
            this.splitContainer1.Panel1.Controls.Add(this.button5);
            this.splitContainer1.Panel1.Controls.Add(this.button4);
            this.splitContainer1.Panel1.Controls.Add(this.button3);
            this.splitContainer1.Panel1.Controls.Add(this.button2);
            this.splitContainer1.Panel1.Controls.Add(this.button1);
            this.splitContainer1.Panel1.Controls.Add(this.menuStrip1);
            this.splitContainer1.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel1_Paint);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel2_Paint);
            this.splitContainer1.Size = new System.Drawing.Size(981, 595);
            this.splitContainer1.SplitterDistance = 75;
            this.splitContainer1.TabIndex = 1;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.Location = new System.Drawing.Point(880, 38);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(86, 21);
            this.checkBox1.TabIndex = 9;
            this.checkBox1.Text = "weighted";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(670, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 17);
            this.label1.TabIndex = 8;
            this.label1.Text = "amount of polygons";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new System.Drawing.Point(808, 40);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(61, 22);
            this.numericUpDown1.TabIndex = 7;
            this.numericUpDown1.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(551, 33);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(117, 29);
            this.button5.TabIndex = 5;
            this.button5.Text = "MIP formulation";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(410, 33);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(135, 29);
            this.button4.TabIndex = 4;
            this.button4.Text = "Pos under 2 hours";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(256, 33);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(148, 29);
            this.button3.TabIndex = 2;
            this.button3.Text = "Formulate by edges";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(89, 33);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(161, 29);
            this.button2.TabIndex = 1;
            this.button2.Text = "Formulate by positions";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(8, 31);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 31);
            this.button1.TabIndex = 0;
            this.button1.Text = "Zoom all";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.actionToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(981, 29);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importSolutionToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(48, 25);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // importSolutionToolStripMenuItem
            // 
            this.importSolutionToolStripMenuItem.Name = "importSolutionToolStripMenuItem";
            this.importSolutionToolStripMenuItem.Size = new System.Drawing.Size(193, 26);
            this.importSolutionToolStripMenuItem.Text = "Import solution";
            this.importSolutionToolStripMenuItem.Click += new System.EventHandler(this.importSolutionToolStripMenuItem_Click);
            // 
            // actionToolStripMenuItem
            // 
            this.actionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.goFrom3To33ToolStripMenuItem});
            this.actionToolStripMenuItem.Name = "actionToolStripMenuItem";
            this.actionToolStripMenuItem.Size = new System.Drawing.Size(69, 25);
            this.actionToolStripMenuItem.Text = "Action";
            // 
            // goFrom3To33ToolStripMenuItem
            // 
            this.goFrom3To33ToolStripMenuItem.Name = "goFrom3To33ToolStripMenuItem";
            this.goFrom3To33ToolStripMenuItem.Size = new System.Drawing.Size(196, 26);
            this.goFrom3To33ToolStripMenuItem.Text = "Go from 3 to 33";
            this.goFrom3To33ToolStripMenuItem.Click += new System.EventHandler(this.goFrom3To33ToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(79, 25);
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(140, 26);
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(55, 25);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.legend1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.axMap1);
            this.splitContainer2.Size = new System.Drawing.Size(981, 516);
            this.splitContainer2.SplitterDistance = 165;
            this.splitContainer2.TabIndex = 3;
            // 
            // legend1
            // 
            this.legend1.BackColor = System.Drawing.Color.White;
            this.legend1.DisplayTilesGroup = false;
            this.legend1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.legend1.Location = new System.Drawing.Point(0, 0);
            this.legend1.Map = null;
            this.legend1.Name = "legend1";
            this.legend1.SelectedColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.legend1.SelectedLayer = -1;
            this.legend1.ShowGroupFolders = true;
            this.legend1.ShowLabels = false;
            this.legend1.Size = new System.Drawing.Size(165, 516);
            this.legend1.TabIndex = 2;
            // 
            // axMap1
            // 
            this.axMap1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axMap1.Enabled = true;
            this.axMap1.Location = new System.Drawing.Point(0, 0);
            this.axMap1.Name = "axMap1";
            this.axMap1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMap1.OcxState")));
            this.axMap1.Size = new System.Drawing.Size(812, 516);
            this.axMap1.TabIndex = 3;
            this.axMap1.SelectBoxFinal += new AxMapWinGIS._DMapEvents_SelectBoxFinalEventHandler(this.axMap1_SelectBoxFinal);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(981, 595);
            this.Controls.Add(this.splitContainer1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "Route Optimizer";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axMap1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code

        /// <summary>
        /// A shape index in layer 1, not a HUG_ID value; it stays 0 unless set elsewhere.
        /// </summary>
        public int SelectedShapeIndex;

        /// <summary>
        /// Zooms the map to the extent of layer 0, the polygon layer.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            axMap1.ZoomToLayer(0);
        }

        /// <summary>
        /// Empty handler wired to the lower panel's Paint event in InitializeComponent.
        /// </summary>
        private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Empty handler wired to the upper panel's Paint event.
        /// </summary>
        private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Selects every polygon in the bottom layer that touches the dragged box. It changes only
        /// what is highlighted; SelectedShapeIndex, which the TSP handlers read, is left alone.
        /// </summary>
        private void axMap1_SelectBoxFinal(object sender, AxMapWinGIS._DMapEvents_SelectBoxFinalEvent e)
        {
            // get_Shapefile takes a layer handle, so the bottom position 0 is first turned into
            // its handle.
            int layerHandle = axMap1.get_LayerHandle(0);
            MapWinGIS.Shapefile shpfile = axMap1.get_Shapefile(layerHandle);

            if (shpfile != null)
            {
                double left = 0;
                double top = 0;
                double right = 0;
                double bottom = 0;

                // Screen y grows downward, so the top pixel edge maps to the larger projected y.
                axMap1.PixelToProj(e.left, e.top, ref left, ref top);
                // The outputs land crosswise: the projected x of the right edge goes into bottom
                // and the projected y of the bottom edge goes into right. SetBounds takes xMin,
                // yMin, zMin, xMax, yMax, zMax, so the call below gets xMin = left, yMin = the
                // bottom edge's y, xMax = the right edge's x and yMax = top, which is a correctly
                // ordered box despite the variable names.
                axMap1.PixelToProj(e.right, e.bottom, ref bottom, ref right);

                object result = null;
                MapWinGIS.Extents box = new MapWinGIS.Extents();
                box.SetBounds(left, right, 0.0, bottom, top, 0.0);
                // Clearing first makes each new box replace the previous selection instead of
                // adding to it.
                shpfile.SelectNone();
                // INTERSECTION picks shapes that touch the box, not only those wholly inside it,
                // with zero tolerance. On success, result holds the matching shape indices as an
                // int array.
                if (shpfile.SelectShapes(box, 0.0, MapWinGIS.SelectMode.INTERSECTION, ref result))
                {
                    // The returned indices are marked one by one, because SelectShapes only
                    // reports matches and does not highlight them.
                    int[] selectedShapes = result as int[];
                    for (int i = 0; i < selectedShapes.Length; i++)
                    {
                        shpfile.set_ShapeSelected(selectedShapes[i], true);
                    }
                }
                axMap1.Redraw();
            }
        }

        /// <summary>
        /// Builds a Euclidean TSP over a start centroid plus every centroid whose field 11 is "9",
        /// solves it with concorde, draws the tour and shows its length.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            //here we will formulate the mathematics
            //based on the selected polygon
            MapWinGIS.Shapefile shpfile = axMap1.get_Shapefile(1);
            // The start point is the first vertex (index 0) of the shape at SelectedShapeIndex in
            // the centroid layer.
            MapWinGIS.Shape shpie = shpfile.get_Shape(SelectedShapeIndex);
            int neworder = 0;
            polyglist.Clear();
            Poly p1 = new Poly();
            p1.HUG_ID = Convert.ToInt32(shpfile.get_CellValue(2, 0));
            // ORDER_ID numbers the entries 0, 1, 2 and so on in the order they are added. This is
            // the order in which nodes are written to the TSP file, and solver node numbers are
            // matched back through it.
            p1.ORDER_ID = neworder;
            neworder++;
            double d1, d2;
            d1 = 0;
            d2 = 0;
            shpie.get_XY(0, ref d1, ref d2);
            p1.x = d1;
            p1.y = d2;
            polyglist.Add(p1);
            // The attribute value is compared as text, so only a field whose string form is
            // exactly "9" qualifies.
            for (int i = 0; i < shpfile.NumShapes; i++)
            {
                //if the pasture is free
                if (shpfile.get_CellValue(11, i).ToString() == "9")
                {
                    MapWinGIS.Shape shpie1 = shpfile.get_Shape(i);
                    Poly p2 = new Poly();
                    p2.HUG_ID = Convert.ToInt32(shpfile.get_CellValue(2, i));

                    p2.ORDER_ID = neworder;
                    neworder++;

                    d1 = 0;
                    d2 = 0;
                    shpie1.get_XY(0, ref d1, ref d2);
                    p2.x = d1;
                    p2.y = d2;
                    polyglist.Add(p2);
                }
            }
            //here its time to do the mathematic bitch
            StreamWriter file = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.tsp");
            // TSPLIB header for a problem given by coordinates. DIMENSION must equal the number of
            // node lines written below, which is polyglist.Count.
            file.WriteLine("NAME : blabla");
            file.WriteLine("TYPE : TSP");
            file.WriteLine("DIMENSION : " + polyglist.Count);
            file.WriteLine("EDGE_WEIGHT_TYPE : EUC_2D");
            file.WriteLine("NODE_COORD_SECTION");
            foreach (Poly p in polyglist)
            {
                // Each node line is labelled with its HUG_ID, but the solution is later read as
                // zero-based positions in file order, which ORDER_ID mirrors. Coordinates are
                // printed with the current culture's number format.
                file.WriteLine(p.HUG_ID + "\t" + p.x + "\t" + p.y);
            }
            file.WriteLine("EOF");
            file.Close();

            //first issue solution files, then execute concorde then read 
            //the solution file

            Process pr1 = Process.Start("concorde.exe", " -o \"" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.sol\"" + " -x -f \"" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.tsp\"");
            // Blocks the UI thread until the solver exits, so the solution file is complete before
            // it is read.
            pr1.WaitForExit();

            // Removes earlier drawings by passing each layer number from the top down to 2.
            // Numbers 0 and 1, the polygons and the centroids, are never passed; counting down
            // keeps the higher numbers valid while layers go.
            if (axMap1.NumLayers > 2)
            {
                for (int i = axMap1.NumLayers - 1; i >= 2; i--)
                    axMap1.RemoveLayer(i);
            }

            axMap1.Redraw();
            //then read the solution file 
            List<int> solorder = new List<int>();
            double distance = 0;
            StreamReader route = new StreamReader(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.sol");
            // The first line is skipped. Every later line must split into at least three fields:
            // the first is taken as an ORDER_ID and the third as a length added to distance.
            // Example: "0 3 412" records node 0 and adds 412.
            route.ReadLine();
            while (!route.EndOfStream)
            {
                string line = route.ReadLine();

                // Each separator character splits on its own, so two spaces in a row would produce
                // an empty field and shift the length out of values[2].
                string[] values = line.Split(' ', ':', '\t');

                int neworderp = Convert.ToInt32(values[0]);
                double dis = Convert.ToDouble(values[2]);
                distance += dis;
                solorder.Add(neworderp);
            }
            route.Close();
            //then read the polyglist and transform in Poly again and
            //look for the sequence that uses the orders in solorder

                //then at last run through the polyglist with the values and generate the polyline layer
                MapWinGIS.Shapefile shpfilex = new MapWinGIS.Shapefile();
                // Unsaved in-memory polyline layer in which each tour step becomes its own
                // two-point shape.
                shpfilex.CreateNew("", MapWinGIS.ShpfileType.SHP_POLYLINE);

                for (int i = 1; i < solorder.Count; i++)
                {
                MapWinGIS.Shape shpx = new MapWinGIS.Shape();

                shpx.Create(MapWinGIS.ShpfileType.SHP_POLYLINE);

                    int idx1 = 0;
                int idx2 = 0;
                // Linear search for the entries whose ORDER_ID matches each end of the step. An ID
                // with no match leaves the index at 0, the start.
                for (int l = 0; l < polyglist.Count; l++)
                {
                    if (polyglist[l].ORDER_ID == solorder[i - 1]) idx2 = l;
                    if (polyglist[l].ORDER_ID == solorder[i]) idx1 = l;
                }
                    MapWinGIS.Point pnt = new MapWinGIS.Point();
                    pnt.x = polyglist[idx2].x;
                    pnt.y = polyglist[idx2].y;
                    int idx = shpx.numPoints;
                    shpx.InsertPoint(pnt, ref idx);

                    pnt = new MapWinGIS.Point();
                    pnt.x = polyglist[idx1].x;
                    pnt.y = polyglist[idx1].y;
                    int idx3 = shpx.numPoints;
                    shpx.InsertPoint(pnt, ref idx3);

                    //Add it to the shapefile in edit mode
                    int shpAddedIdx = shpfilex.NumShapes;

                    shpfilex.EditInsertShape(shpx, ref shpAddedIdx);
                }

                // This handler adds its route through the legend; button3 and button4 call
                // axMap1.AddLayer directly.
                legend1.Layers.Add(shpfilex, true);
                MapWinGIS.Utils util1 = new MapWinGIS.Utils();
                MapWinGIS.LinePattern pattern = new MapWinGIS.LinePattern();
                // An 8-wide gray line under a 7-wide yellow one draws a bordered stroke, with
                // orange arrow markers of size 10 repeated at an interval of 32 along it.
                pattern.AddLine(util1.ColorByName(MapWinGIS.tkMapColor.Gray), 8.0f, MapWinGIS.tkDashStyle.dsSolid);
                pattern.AddLine(util1.ColorByName(MapWinGIS.tkMapColor.Yellow), 7.0f, MapWinGIS.tkDashStyle.dsSolid);
                MapWinGIS.LineSegment seg = pattern.AddMarker(MapWinGIS.tkDefaultPointSymbol.dpsArrowDown);
                seg.Color = util1.ColorByName(MapWinGIS.tkMapColor.Orange);
                seg.MarkerSize = 10f;
                seg.MarkerInterval = 32f;
                MapWinGIS.ShapefileCategory cat2;
                // As in Form1_Load, cat2 ends up holding the second category, "Direction" at index
                // 1, which is the only one styled and the one each shape is assigned to below.
                cat2 = shpfilex.Categories.Add("Railroad");
                cat2 = shpfilex.Categories.Add("Direction");
                cat2.DrawingOptions.LinePattern = pattern;
                cat2.DrawingOptions.UseLinePattern = true;

                //set the routing between point
                for (int i = 0; i < shpfilex.NumShapes; i++)
                    shpfilex.set_ShapeCategory(i, 1);
                // Shows the summed third fields of the solution lines as a plain number.
                MessageBox.Show(Convert.ToString(distance));
               

        }

        /// <summary>
        /// Like button2, but the weights are shortest distances over the arcs in AdjList.prn and
        /// Distances.prn between every pair of chosen centroids, written as an explicit full matrix
        /// for concorde. The tour is still drawn as straight segments between centroids.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            //here we will formulate the mathematics
            //based on the selected polygon
            List<AAdjacency> parentadjList = new List<AAdjacency>();
            // The two files are read in lockstep: line k of Distances.prn holds the lengths of the
            // arcs listed on line k of AdjList.prn, position for position.
            StreamReader adjFile = new StreamReader ("data/AdjList.prn");
            StreamReader distFile = new StreamReader("data/Distances.prn");
            polyglist.Clear();
            

            while (!adjFile.EndOfStream)
            {
                //line parent adjacents 
                string adjLine = adjFile.ReadLine();
                // The last field is never used, so each line must end with a separator. Example:
                // "5,7,9," splits into 5, 7, 9 and an empty field, giving arcs 5->7 and 5->9 with
                // the distances at positions 1 and 2 of the distance line.
                string[] adjValues = adjLine.Split(' ', ':',',','\t');

                //line with distances
                string distLine = distFile.ReadLine();
                string[] distValues = distLine.Split(' ', ':', ',', '\t');

                int parent = Convert.ToInt32(adjValues[0]);
                //after the first because it is parent id
                for (int i = 1; i < adjValues.Count() - 1; i++)
                {
                    int adj = Convert.ToInt32(adjValues[i]);
                    double dis = Convert.ToDouble(distValues[i]);
                    AAdjacency aa1 = new AAdjacency();
                    aa1.Current = parent;
                    aa1.Adjacent = adj;
                    aa1.Distance = dis;
                    parentadjList.Add(aa1);
                }
            }
            adjFile.Close();
            distFile.Close();
            //here we generate the solution
            MapWinGIS.Shapefile shpfile = axMap1.get_Shapefile(1);
            // The start here is always shape 0 of the centroid layer; SelectedShapeIndex is not
            // read.
            MapWinGIS.Shape shpie = shpfile.get_Shape(0);
            int neworder = 0;
            Poly p1 = new Poly();
            p1.HUG_ID = Convert.ToInt32(shpfile.get_CellValue(2, 0));
            p1.ORDER_ID = neworder;
            neworder++;
            double d1, d2;
            d1 = 0;
            d2 = 0;
            shpie.get_XY(0, ref d1, ref d2);
            p1.x = d1;
            p1.y = d2;
            polyglist.Add(p1);
            for (int i = 0; i < shpfile.NumShapes; i++)
            {
                //if the pasture is free
                if (shpfile.get_CellValue(11, i).ToString() == "9")
                {
                    MapWinGIS.Shape shpie1 = shpfile.get_Shape(i);
                    Poly p2 = new Poly();
                    p2.HUG_ID = Convert.ToInt32(shpfile.get_CellValue(2, i));

                    p2.ORDER_ID = neworder;
                    neworder++;

                    d1 = 0;
                    d2 = 0;
                    shpie1.get_XY(0, ref d1, ref d2);
                    p2.x = d1;
                    p2.y = d2;
                    polyglist.Add(p2);
                }
            }

            // One tab-separated matrix row per chosen centroid, in polyglist order; row w holds
            // the distances from entry w.
            List<String> matrixRows = new List<String>();

            for(int w = 0; w < polyglist.Count; w++)
            {
                // The search state is rebuilt from every shape of layer 1 for each source, so
                // centroids that were not chosen still serve as stops along the way.
                List<CCenters> listCen = new List<CCenters>();
                for (int i = 0; i < shpfile.NumShapes; i++)
                {
                    CCenters cen1 = new CCenters();
                    cen1.HUG_ID = Convert.ToInt32(shpfile.get_CellValue(2, i));
                    cen1.visited = false;
                    cen1.NeighborOrder = 0;
                    listCen.Add(cen1);
                }
                int sourceIndex=0;
                for (int k = 0; k < listCen.Count; k++)
                {
                    // If several shapes share the HUG_ID the last one wins; if none matches, shape
                    // 0 becomes the source.
                    if (listCen[k].HUG_ID == polyglist[w].HUG_ID) sourceIndex = k;
                }
                listCen[sourceIndex].visited = true;
                listCen[sourceIndex].NeighborOrder = 1;
                listCen[sourceIndex].Route = listCen[sourceIndex].HUG_ID.ToString();
                // Round-based relaxation. Round j expands every node whose NeighborOrder is j; a
                // node first reached or improved gets order j+1 and is expanded in the next round.
                // Rounds stop at 99, so nodes more than 98 hops from the source stay unreached.
                // Example: with A->B 3, A->C 10 and B->C 4, round 1 sets B=3 and C=10, and round 2
                // from B lowers C to 7 and queues it for round 3.
                for (int j = 1; j < 100; j++)
                {
                    foreach (CCenters ccent in listCen)
                    {
                        // The order is tested as each node is met, so a node moved to j+1 earlier
                        // in the same pass waits for the next round.
                        if (ccent.NeighborOrder == j)
                        {
                            foreach (AAdjacency Adj in parentadjList)
                            {
                                if (Adj.Current == ccent.HUG_ID)
                                {
                                    foreach (CCenters ccent2 in listCen)
                                    {
                                        if (ccent2.HUG_ID == Adj.Adjacent)
                                        {
                                            if (!ccent2.visited)
                                            {
                                                ccent2.visited = true;
                                                ccent2.NeighborOrder = j + 1;
                                                ccent2.Route = ccent.Route + "," + ccent2.HUG_ID;
                                                ccent2.Distance = ccent.Distance + Adj.Distance;
                                            }
                                            else
                                            {
                                                // A reached node is overwritten only by a strictly
                                                // shorter distance, so ties keep the first route
                                                // found. With non-negative lengths the source, at 0,
                                                // is never overwritten.
                                                if (ccent2.Distance > ccent.Distance + Adj.Distance)
                                                {
                                                    ccent2.visited = true;
                                                    ccent2.NeighborOrder = j + 1;
                                                    ccent2.Route = ccent.Route + "," + ccent2.HUG_ID;
                                                    ccent2.Distance = ccent.Distance + Adj.Distance;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
            // Each entry is truncated to an int before it is appended, so 412.9 becomes 412.
            // Unreached nodes keep Distance 0, and the diagonal entry is 0.
            string dist = "";
                for (int i = 0; i < polyglist.Count; i++)
                {
                    for (int j = 0; j < listCen.Count; j++)
                    {
                        if (listCen[j].HUG_ID == polyglist[i].HUG_ID)
                        {
                            // The string plus the int gives a string, and the char then appends a
                            // tab, so every row ends with a trailing tab.
                            dist = dist + (int)listCen[j].Distance + '\t';

                        }

                }

            }
                matrixRows.Add(dist);


                // Written to the current directory and overwritten for each source, so after the
                // loop it holds the search table of the last chosen centroid.
                StreamWriter fl1 = new StreamWriter("shortestpath.txt");
                foreach (CCenters cc1 in listCen)
                {
                    fl1.WriteLine(cc1.HUG_ID + "\t" + cc1.visited + "\t" + cc1.NeighborOrder + "\t" + cc1.Route + "\t" + cc1.Distance);
                }
                fl1.Close();

                // The problem file is rewritten on every pass with the rows gathered so far. Only
                // the file from the final pass, with all polyglist.Count rows, reaches the solver.
                StreamWriter file1 = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.tsp");
                file1.WriteLine("NAME : blabla");
                file1.WriteLine("TYPE : TSP");
                file1.WriteLine("DIMENSION : " + polyglist.Count);
                // In FULL_MATRIX form, row i, column j is the distance from entry i to entry j,
                // which need not equal the distance back.
                file1.WriteLine("EDGE_WEIGHT_TYPE : EXPLICIT");
                file1.WriteLine("EDGE_WEIGHT_FORMAT : FULL_MATRIX");
                file1.WriteLine("EDGE_WEIGHT_SECTION");
                foreach (string row in matrixRows)
                {
                    file1.WriteLine(row);
                }
                file1.WriteLine("EOF");
                file1.Close();
            }

                // Same file names as button2, so each run overwrites the previous problem and
                // solution.
                Process pr = Process.Start("concorde.exe", " -o \"" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.sol\"" + " -x -f \"" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.tsp\"");
                pr.WaitForExit();

                if (axMap1.NumLayers > 2)
                {
                    for (int i = axMap1.NumLayers - 1; i >= 2; i--)
                        axMap1.RemoveLayer(i);
                }

                axMap1.Redraw();
                //then read the solution file 
                List<int> solorder = new List<int>();
                double distance = 0;
                StreamReader route = new StreamReader(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.sol");
                route.ReadLine();
                while (!route.EndOfStream)
                {
                    string line = route.ReadLine();

                    string[] values = line.Split(' ', ':', '\t');

                    int neworderp = Convert.ToInt32(values[0]);
                    double dis = Convert.ToDouble(values[2]);
                    distance += dis;
                    solorder.Add(neworderp);
                }
                route.Close();
                //then read the polyglist and transform in Poly again and
                //look for the sequence that uses the orders in solorder

                //then at last run through the polyglist with the values and generate the polyline layer
                MapWinGIS.Shapefile shpfilex = new MapWinGIS.Shapefile();
                shpfilex.CreateNew("", MapWinGIS.ShpfileType.SHP_POLYLINE);

                // Segments run straight between centroid coordinates, not along the arc paths
                // behind the matrix values.
                for (int i = 1; i < solorder.Count; i++)
                {
                    MapWinGIS.Shape shpx = new MapWinGIS.Shape();

                    shpx.Create(MapWinGIS.ShpfileType.SHP_POLYLINE);

                    int idx1 = 0;
                    int idx2 = 0;
                    for (int l = 0; l < polyglist.Count; l++)
                    {
                        if (polyglist[l].ORDER_ID == solorder[i - 1]) idx2 = l;
                        if (polyglist[l].ORDER_ID == solorder[i]) idx1 = l;
                    }
                    MapWinGIS.Point pnt = new MapWinGIS.Point();
                    pnt.x = polyglist[idx2].x;
                    pnt.y = polyglist[idx2].y;
                    int idxm = shpx.numPoints;
                    shpx.InsertPoint(pnt, ref idxm);

                    pnt = new MapWinGIS.Point();
                    pnt.x = polyglist[idx1].x;
                    pnt.y = polyglist[idx1].y;
                    int idx3m = shpx.numPoints;
                    shpx.InsertPoint(pnt, ref idx3m);

                    //Add it to the shapefile in edit mode
                    int shpAddedIdx = shpfilex.NumShapes;

                    shpfilex.EditInsertShape(shpx, ref shpAddedIdx);
                }

                // The route layer goes straight onto the map above the two base layers.
                axMap1.AddLayer(shpfilex, true);
                MapWinGIS.Utils util1 = new MapWinGIS.Utils();
                MapWinGIS.LinePattern pattern = new MapWinGIS.LinePattern();
                pattern.AddLine(util1.ColorByName(MapWinGIS.tkMapColor.Gray), 8.0f, MapWinGIS.tkDashStyle.dsSolid);
                pattern.AddLine(util1.ColorByName(MapWinGIS.tkMapColor.Yellow), 7.0f, MapWinGIS.tkDashStyle.dsSolid);
                MapWinGIS.LineSegment seg = pattern.AddMarker(MapWinGIS.tkDefaultPointSymbol.dpsArrowDown);
                seg.Color = util1.ColorByName(MapWinGIS.tkMapColor.Orange);
                seg.MarkerSize = 10f;
                seg.MarkerInterval = 32f;
                MapWinGIS.ShapefileCategory cat2;
                cat2 = shpfilex.Categories.Add("Railroad");
                cat2 = shpfilex.Categories.Add("Direction");
                cat2.DrawingOptions.LinePattern = pattern;
                cat2.DrawingOptions.UseLinePattern = true;

                //set the routing between point
                for (int i = 0; i < shpfilex.NumShapes; i++)
                    shpfilex.set_ShapeCategory(i, 1);
                // The total is the sum of the solution lines' third fields.
                MessageBox.Show(Convert.ToString(distance));
        }
        /// <summary>
        /// Runs the button2 tour again once for each chosen centroid other than the start, leaving
        /// that one out, and shows each tour's length in turn.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            //here we will formulate the mathematics
            //based on the selected polygon
            MapWinGIS.Shapefile shpfile = axMap1.get_Shapefile(1);
            MapWinGIS.Shape shpie = shpfile.get_Shape(SelectedShapeIndex);
            int neworder = 0;
            polyglist.Clear();
            Poly p1 = new Poly();
            p1.HUG_ID = Convert.ToInt32(shpfile.get_CellValue(2, 0));
            p1.ORDER_ID = neworder;
            neworder++;
            double d1, d2;
            d1 = 0;
            d2 = 0;
            shpie.get_XY(0, ref d1, ref d2);
            p1.x = d1;
            p1.y = d2;
            polyglist.Add(p1);
            for (int i = 0; i < shpfile.NumShapes; i++)
            {
                //if the pasture is free
                if (shpfile.get_CellValue(11, i).ToString() == "9")
                {
                    MapWinGIS.Shape shpie1 = shpfile.get_Shape(i);
                    Poly p2 = new Poly();
                    p2.HUG_ID = Convert.ToInt32(shpfile.get_CellValue(2, i));

                    p2.ORDER_ID = neworder;
                    neworder++;

                    d1 = 0;
                    d2 = 0;
                    shpie1.get_XY(0, ref d1, ref d2);
                    p2.x = d1;
                    p2.y = d2;
                    polyglist.Add(p2);
                }
            }
            //here its time to do the mathematic bitch

            for (int dropped = 1; dropped < polyglist.Count; dropped++)
            {
                // Index dropped is left out; index 0, the start, is never dropped. There is one
                // solver run and one message per dropped polygon, and each pass replaces the drawn
                // route.
                List<Poly> worklist = new List<Poly>();
                // Copies every entry except the one at index dropped; the start at index 0 is
                // always kept.
                for (int j = 0; j < polyglist.Count; j++)
                {
                    if (j != dropped)
                        worklist.Add(polyglist[j]);
                }

                // worklist holds the same Poly objects as polyglist, so this renumbering rewrites
                // their shared ORDER_ID. Every member is renumbered 0..n-2 before writing, keeping
                // node positions and ORDER_ID in step. Example: with four entries and dropped = 2,
                // entries 0, 1 and 3 get 0, 1 and 2.
                for (int n = 0; n < worklist.Count; n++)
                {
                    worklist[n].ORDER_ID = n;
                }
                StreamWriter file11 = new StreamWriter(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.tsp");
                file11.WriteLine("NAME : blabla");
                file11.WriteLine("TYPE : TSP");
                // The dimension and node lines come from worklist, one fewer than polyglist.Count.
                file11.WriteLine("DIMENSION : " + worklist.Count);
                file11.WriteLine("EDGE_WEIGHT_TYPE : EUC_2D");
                file11.WriteLine("NODE_COORD_SECTION");
                foreach (Poly p in worklist)
                {
                    file11.WriteLine(p.HUG_ID + "\t" + p.x + "\t" + p.y);
                }
                file11.WriteLine("EOF");
                file11.Close();

                //first issue solution files, then execute concorde then read 
                //the solution file

                Process pr = Process.Start("concorde.exe", " -o \"" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.sol\"" + " -x -f \"" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.tsp\"");
                // Each pass waits for its own solver run before reading the shared solution file.
                pr.WaitForExit();

                // Each pass removes the previous pass's route, so only the latest one stays drawn.
                if (axMap1.NumLayers > 2)
                {
                    for (int i = axMap1.NumLayers - 1; i >= 2; i--)
                        axMap1.RemoveLayer(i);
                }

                axMap1.Redraw();
                //then read the solution file 
                List<int> solorder = new List<int>();
                double distance = 0;
                StreamReader route = new StreamReader(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/pito.sol");
                route.ReadLine();
                while (!route.EndOfStream)
                {
                    string line = route.ReadLine();

                    string[] values = line.Split(' ', ':', '\t');

                    int neworderp = Convert.ToInt32(values[0]);
                    double dis = Convert.ToDouble(values[2]);
                    distance += dis;
                    solorder.Add(neworderp);
                }
                route.Close();
                //then read the polyglist and transform in Poly again and
                //look for the sequence that uses the orders in solorder

                //then at last run through the polyglist with the values and generate the polyline layer
                MapWinGIS.Shapefile shpfilex = new MapWinGIS.Shapefile();
                shpfilex.CreateNew("", MapWinGIS.ShpfileType.SHP_POLYLINE);

                for (int i = 1; i < solorder.Count; i++)
                {
                    MapWinGIS.Shape shpx = new MapWinGIS.Shape();

                    shpx.Create(MapWinGIS.ShpfileType.SHP_POLYLINE);

                    int idx1 = 0;
                    int idx2 = 0;
                    // Matching is done against worklist, whose ORDER_IDs were just renumbered for
                    // this pass.
                    for (int l = 0; l < worklist.Count; l++)
                    {
                        if (worklist[l].ORDER_ID == solorder[i - 1]) idx2 = l;
                        if (worklist[l].ORDER_ID == solorder[i]) idx1 = l;
                    }
                    MapWinGIS.Point pnt = new MapWinGIS.Point();
                    pnt.x = worklist[idx2].x;
                    pnt.y = worklist[idx2].y;
                    int idx11 = shpx.numPoints;
                    shpx.InsertPoint(pnt, ref idx11);

                    pnt = new MapWinGIS.Point();
                    pnt.x = worklist[idx1].x;
                    pnt.y = worklist[idx1].y;
                    int idx31 = shpx.numPoints;
                    shpx.InsertPoint(pnt, ref idx31);

                    //Add it to the shapefile in edit mode
                    int shpAddedIdx = shpfilex.NumShapes;

                    shpfilex.EditInsertShape(shpx, ref shpAddedIdx);
                }

                axMap1.AddLayer(shpfilex, true);
                MapWinGIS.Utils util1 = new MapWinGIS.Utils();
                MapWinGIS.LinePattern pattern = new MapWinGIS.LinePattern();
                pattern.AddLine(util1.ColorByName(MapWinGIS.tkMapColor.Gray), 8.0f, MapWinGIS.tkDashStyle.dsSolid);
                pattern.AddLine(util1.ColorByName(MapWinGIS.tkMapColor.Yellow), 7.0f, MapWinGIS.tkDashStyle.dsSolid);
                MapWinGIS.LineSegment seg = pattern.AddMarker(MapWinGIS.tkDefaultPointSymbol.dpsArrowDown);
                seg.Color = util1.ColorByName(MapWinGIS.tkMapColor.Orange);
                seg.MarkerSize = 10f;
                seg.MarkerInterval = 32f;
                MapWinGIS.ShapefileCategory cat2;
                cat2 = shpfilex.Categories.Add("Railroad");
                cat2 = shpfilex.Categories.Add("Direction");
                cat2.DrawingOptions.LinePattern = pattern;
                cat2.DrawingOptions.UseLinePattern = true;

                //set the routing between point
                for (int i = 0; i < shpfilex.NumShapes; i++)
                    shpfilex.set_ShapeCategory(i, 1);
                // MessageBox.Show is modal, so the next solver run starts only after this message
                // is closed.
                MessageBox.Show(Convert.ToString(distance));
            }
        }

        /// <summary>
        /// Solves the LP model for exactly the number of polygons set in numericUpDown1, with
        /// weighting taken from checkBox1, and reports the result in a message.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            int StartFrom = Convert.ToInt32(numericUpDown1.Value);
            bool weight = checkBox1.Checked;
            RunAshiFromTo(StartFrom,StartFrom,true,weight);
        }

        /// <summary>
        /// For each Number from startAmount to endAmount, writes an LP model that selects exactly
        /// Number polygons including the start, links them by a directed route with order
        /// variables, caps the route length and maximizes their value. It then runs Gurobi, reads
        /// back the order variables and draws the route, and reports time and pleasure either by
        /// message or by appending to outputTotal.txt.
        /// </summary>
        public void RunAshiFromTo(int startAmount, int endAmount, Boolean ShowMessage, bool weighted)
        {
            // The summary file is emptied on every call, including message-only runs that never
            // write to it.
            File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/outputTotal.txt", string.Empty);

            for (int Number = startAmount; Number <= endAmount; Number++)
            {
                // The start polygon's id comes from application settings, and it must match the
                // ids used in Values.prn and AdjList.prn.
                int MaxId = Properties.Settings.Default.startID;

                Boolean WithDiagram = true;
                // speed scales the route-length cap: the TimeLimit row allows speed * 5000.
                double speed = 1;

                DataSet ds;
                if (WithDiagram)
                {
                    // Values.prn rows are split on commas: column 0 is the polygon id, and columns
                    // 1 and 2 feed the objective.
                    ds = TextToDataSet.Convert("data/Values.prn", "MyNewTable", ",");
                }
                else
                {
                    ds = TextToDataSet.Convert("c:\\temp\\mywork\\optimizerC#\\Optimizer\\data\\NegativeValues.prn", "MyNewTable", ",");
                }
                // The text is built in LP file format: an objective section, then Subject to rows,
                // then Binaries and END.
                string newconstraint = "Maximize" + Environment.NewLine;

                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    // Example: row 7,3,4 gives "12  x7" when weighted and "3  x7" otherwise.
                    // Numbers are parsed and printed with the current culture.
                    double n1 = Convert.ToDouble(dr[2].ToString());
                    double n2 = Convert.ToDouble(dr[1].ToString());
                    if(weighted)
                    newconstraint = newconstraint + n2 * n1 + "  x" + dr[0].ToString() + " + ";
                    else
                        newconstraint = newconstraint + n2  + "  x" + dr[0].ToString() + " + ";
                }
                // Drops the trailing " + " (three characters) left by the loop.
                newconstraint = newconstraint.Remove(newconstraint.Length - 3);
                newconstraint = newconstraint + Environment.NewLine +"Subject to" + Environment.NewLine;
                // Named rows start at R101, and constr is raised after each one so that row names
                // stay unique.
                int constr = 101;
                // The start is forced into the selection with visit order 1.
                newconstraint = newconstraint + "R" + Convert.ToString(constr) + ":  U_" + Convert.ToString(MaxId)+" = 1" + Environment.NewLine;
                constr++;

                newconstraint = newconstraint + "R" + Convert.ToString(constr) + ":  x" + Convert.ToString(MaxId) + " = 1" + Environment.NewLine;
                constr++;

                //first constraint
                newconstraint = newconstraint + "R" + Convert.ToString(constr) + ":  ";
                // Cardinality row: the x variables of all Values.prn rows sum to Number, for
                // example x1 + x2 + ... = 20.
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    newconstraint = newconstraint + " x" + dr[0].ToString() + " + ";
                }
                newconstraint = newconstraint.Remove(newconstraint.Length - 3);
                newconstraint = newconstraint + " =  " + Convert.ToString(Number)+ Environment.NewLine; 
                constr++;
                //file in which we store the variables
                string adjPath = "data/AdjList.prn";
                string distPath = "data/Distances.prn";
                // conlist collects each out-arc variable Y{line id}_{neighbour} and conlist1 the
                // reverse arc; both end up in the Binaries section.
                List<string> conlist = new List<string>();
                List<string> conlist1 = new List<string>();
                // Read in lockstep with the adjacency file, position for position.
                StreamReader distReader = new StreamReader(distPath);
                String adj="";
                using (StreamReader adjReader = new StreamReader(adjPath))
                {
                    String line;
                    while ((line = adjReader.ReadLine()) != null)
                    {
                        String line1 = distReader.ReadLine();
                        // The last character of each line is dropped before splitting on commas,
                        // so lines must end with one separator. Example: "5,7,9," gives 5, 7 and
                        // 9.
                        line = line.Remove(line.Length - 1);
                        line1 = line1.Remove(line1.Length - 1);
                        string[] spl = line.Split(',');
                        string[] spl1 = line1.Split(',');
                        string outArcs = "",inArcs="",pairRow="",orderRow="";
                        for (int i = 1; i <= spl.Count()-1;i++)
                        {
                            string m = "Y" + spl[0] + "_" + spl[i];
                            conlist.Add(m);
                            string m1 = "Y" + spl[i] + "_" + spl[0];
                            conlist1.Add(m1);
                            outArcs = outArcs + m + " + ";
                            inArcs = inArcs + m1 + " + ";
                            // At most one direction of each neighbouring pair can be used.
                            pairRow = m + " + " + m1 + " <= 1";
                            newconstraint = newconstraint + "R" + Convert.ToString(constr) + ":  " + pairRow + Environment.NewLine;
                            constr++;

                            // The time sum weights each out-arc by the matching Distances.prn
                            // text, copied exactly as written.
                            adj = adj + spl1[i] + " " + m + " + ";

                            // Order rows in Miller-Tucker-Zemlin form. If arc p->q is used, U_q >=
                            // U_p + 1; if it is unused, the row only limits U_p - U_q to Number -
                            // 1. Example with Number 20: U_5 - U_7 + 20 Y5_7 <= 19. Arcs into the
                            // start get no such row, which lets the route close back at order 1.
                            // When the neighbour is the start, the row is written instead for the
                            // arc from the start into this line's polygon.
                            if (spl[i] == Convert.ToString(MaxId))
                            {
                                orderRow = "U_" + spl[i] + " - U_" + spl[0] + " + " + Convert.ToString(Number)+" "+m1+" <= " + Convert.ToString(Number-1);
                                newconstraint = newconstraint + "R" + Convert.ToString(constr) + ":  " + orderRow + Environment.NewLine;
                                constr++;
                            }
                            else
                            {
                                orderRow = "U_" + spl[0] + " - U_" + spl[i] + " + " + Convert.ToString(Number) + " " + m + " <= " + Convert.ToString(Number - 1);
                                newconstraint = newconstraint + "R" + Convert.ToString(constr) + ":  " + orderRow + Environment.NewLine;
                                constr++;
                            }

                        }
                        outArcs = outArcs.Remove(outArcs.Length - 3);
                        inArcs = inArcs.Remove(inArcs.Length - 3);

                        // Degree rows: a selected polygon has exactly one used out-arc and one
                        // used in-arc, and an unselected one has none.
                        newconstraint = newconstraint + "R" + Convert.ToString(constr) + ":  " + outArcs + " - x" + spl[0] + " = 0 " + Environment.NewLine;
                        constr++;
                        newconstraint = newconstraint + "R" + Convert.ToString(constr) + ":  " + inArcs + " - x" + spl[0] + " = 0 " + Environment.NewLine;
                        constr++;
                    }
                }
                distReader.Close();

                //constraint for distance (minutes) from first to last nodes

                adj = adj.Remove(adj.Length - 3);

                // Route-length cap: the sum of distance times out-arc variable over every listed
                // arc is at most speed * 5000, the same 5000 that divides the reported time.
                newconstraint = newconstraint + "TimeLimit:  " + adj + " <= " + Convert.ToString(speed * 5000) + Environment.NewLine;


                // Per polygon: U is at most Number, and U - Number x <= 0 forces U to 0 when x is
                // 0. LP format reads > as >=, so the middle row allows 0. The constr++ at the top
                // skips one name before each group.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    constr++;
                    newconstraint = newconstraint + "R" + Convert.ToString(constr) + ": U_" + dr[0].ToString() + " <= " + Convert.ToString(Number) + " \t" + Environment.NewLine;
                    constr++;
                    newconstraint = newconstraint + "R" + Convert.ToString(constr) + ": U_" + dr[0].ToString() + " > 0  \t" + Environment.NewLine;
                    constr++;
                    newconstraint = newconstraint + "R" + Convert.ToString(constr) + ": U_" + dr[0].ToString() + " - " + Convert.ToString(Number) + " x" + dr[0].ToString() + " <= 0  \t" + Environment.NewLine;
                    //like that variable goes with 0 value when x is negative value
                }



                // Unnamed rows give each out-arc an upper bound of 1.
                foreach (string aa in conlist)
                {
                    newconstraint = newconstraint + aa + " <= 1" + Environment.NewLine;
                }
                // x, the out-arc Y and the in-arc Y variables are binary; U stays continuous with
                // the default lower bound of 0.
                newconstraint = newconstraint + "Binaries" + Environment.NewLine;



                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    newconstraint = newconstraint + "x" + dr[0].ToString() + " \t";
                }
                foreach (string aa in conlist)
                {
                    newconstraint = newconstraint + aa + "\t";
                }
                foreach (string aa in conlist1)
                {
                    newconstraint = newconstraint + aa + "\t";
                }
                // Removes the final tab before the section ends.
                newconstraint = newconstraint.Remove(newconstraint.Length - 1);
                newconstraint = newconstraint + Environment.NewLine;
                newconstraint = newconstraint + "END";

                // Every Number overwrites the same model file, while results go to a riesko file
                // of their own per Number.
                File.WriteAllText(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/dzig.lp", newconstraint);


                // The solver path and thread count come from settings; the command line passes the
                // Threads and ResultFile parameters followed by the model file.
                string parameters = Properties.Settings.Default.Gurobi;
                Process pr = Process.Start(parameters, "Threads=" + Properties.Settings.Default.Cores.ToString() + " ResultFile=\"" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/riesko" + Number + ".sol\" \"" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/dzig.lp\"");
                pr.WaitForExit();

                if (axMap1.NumLayers > 2)
                {
                    for (int i = axMap1.NumLayers - 1; i >= 2; i--)
                        axMap1.RemoveLayer(i);
                }

                axMap1.Redraw();


                // The first line is skipped as a header, and each later line is read as a name
                // followed by a value.
                StreamReader route = new StreamReader(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper//riesko"+ Number + ".sol");
                route.ReadLine();
                List<Poly> setOrder = new List<Poly>();

                while (!route.EndOfStream)
                {
                    string line = route.ReadLine();

                    string[] values = line.Split(' ', ':', '\t');
                    // Only order variables whose value is not written exactly as "0" are kept, so
                    // a value printed as 1e-10 would pass and round to order 0.
                    if (values[0][0] == 'U' && values[1] != "0")
                    {
                        // Takes the three characters after "U_", so ids must appear there with at
                        // least three digits: "U_045" gives 45, and a longer id is cut to its
                        // first three digits.
                        string poly = values[0].Substring(2, 3);// remove letters
                        int HUGP_ID = Convert.ToInt32(poly);
                        double number = Convert.ToDouble(values[1]);
                        // Rounding absorbs solver values that sit just off an integer, so
                        // 2.9999998 becomes order 3.
                        int order = (int) Math.Round(number);
                    Poly p = new Poly();
                    p.HUG_ID = HUGP_ID;
                    p.ORDER_ID = order;
                        setOrder.Add(p);
                    }
                }
                route.Close();

                //open the original hugs
                MapWinGIS.Shapefile shpfile = axMap1.get_Shapefile(1);
                // Refilled from every shape of layer 1, including paisagem (field 11) and area
                // (field 6), only to lend coordinates and scores to the solution entries.
                polyglist.Clear();
                for (int i = 0; i < shpfile.NumShapes; i++)
                {
                    MapWinGIS.Shape shpie1 = shpfile.get_Shape(i);
                    Poly p2 = new Poly();
                    p2.HUG_ID = Convert.ToInt32(shpfile.get_CellValue(2, i));
                    p2.ORDER_ID = 0;
                    p2.paisagem = Convert.ToInt32(shpfile.get_CellValue(11, i));
                    p2.area = Convert.ToDouble ( shpfile.get_CellValue(6, i));
                    double d1, d2;
                    d1 = 0;
                    d2 = 0;
                    shpie1.get_XY(0, ref d1, ref d2);
                    p2.x = d1;
                    p2.y = d2;
                    polyglist.Add(p2);
                }

                // Copies position and scores onto each solution entry by HUG_ID; an id not on the
                // map keeps x, y, paisagem and area at 0.
                for (int j = 0; j < setOrder.Count; j++)
                {
                    foreach (Poly ps in polyglist)
                    {
                        if (ps.HUG_ID == setOrder[j].HUG_ID)
                        {
                            setOrder[j].x = ps.x;
                            setOrder[j].y = ps.y;
                        setOrder[j].paisagem = ps.paisagem;
                        setOrder[j].area = ps.area;
                        }
                    }
                }

                //then at last run through the polyglist with the values and generate the polyline layer
                MapWinGIS.Shapefile shpfilex = new MapWinGIS.Shapefile();
                // Unsaved in-memory layer that will hold one two-point shape per step of the
                // route.
                shpfilex.CreateNew("", MapWinGIS.ShpfileType.SHP_POLYLINE);

            // Sorted by visit order, so setOrder[0] is the lowest order, normally the start with U
            // = 1.
            setOrder = setOrder.OrderBy(x => x.ORDER_ID).ToList();
                double distance = 0;
            // Accumulates paisagem times area over the visited polygons after the start.
            double plea = 0;
            #region Distances

            // Rebuilds the directed arcs the same way button3_Click does, skipping the last field
            // of each line; they are used only to total the route length.
            List<AAdjacency> parentadjList = new List<AAdjacency>();
            StreamReader adjFile = new StreamReader("data/AdjList.prn");
            StreamReader distFile = new StreamReader("data/Distances.prn");
            // polyglist is emptied here after its data has been copied, so it is empty when this
            // method returns.
            polyglist.Clear();

            while (!adjFile.EndOfStream)
            {
                //line parent adjacents 
                string adjLine = adjFile.ReadLine();
                string[] adjValues = adjLine.Split(' ', ':', ',', '\t');

                //line with distances
                string distLine = distFile.ReadLine();
                string[] distValues = distLine.Split(' ', ':', ',', '\t');

                int parent = Convert.ToInt32(adjValues[0]);
                //after the first because it is parent id
                for (int i = 1; i < adjValues.Count() - 1; i++)
                {
                    int adjacent = Convert.ToInt32(adjValues[i]);
                    double dis = Convert.ToDouble(distValues[i]);
                    AAdjacency aa1 = new AAdjacency();
                    aa1.Current = parent;
                    aa1.Adjacent = adjacent;
                    aa1.Distance = dis;
                    parentadjList.Add(aa1);
                }
            }
            adjFile.Close();
            distFile.Close();
            
            #endregion
            // Walks visit orders 1 to Count: step i joins the entries whose ORDER_ID is i and i+1,
            // matched by value, not by list position. With orders 1 to 5 that gives four segments,
            // 1-2 through 4-5, and no closing leg.
            for (int i = 1; i < setOrder.Count; i++)
                {
                    MapWinGIS.Shape shpx = new MapWinGIS.Shape();

                    shpx.Create(MapWinGIS.ShpfileType.SHP_POLYLINE);
                // Sorted positions 1 onward are counted, so the entry at position 0 never adds to
                // pleasure. Example: paisagem 9 and area 2.5 add 22.5.
                plea = plea + (setOrder[i].paisagem*setOrder[i].area);

               // If no entry has one of these orders, the step gets fewer than two points and its
               // arc lookup uses id 0.
               int order1 = i;
                int order2 = i + 1;
            int fromId = 0;
            int toId = 0;
            MapWinGIS.Point pnt = new MapWinGIS.Point();
            MapWinGIS.Point pnt1 = new MapWinGIS.Point();
            for (int l = 0; l < setOrder.Count; l++)
            {
                if (setOrder[l].ORDER_ID == order1)
                {
                    pnt.x = setOrder[l].x;
                    pnt.y = setOrder[l].y;
                    int ix = shpx.numPoints;
                    shpx.InsertPoint(pnt, ref ix);
                    fromId = setOrder[l].HUG_ID;
                }
                if (setOrder[l].ORDER_ID == order2)
                {
                    pnt1.x = setOrder[l].x;
                    pnt1.y = setOrder[l].y;
                    int ix1 = shpx.numPoints;
                    shpx.InsertPoint(pnt1, ref ix1);
                    toId = setOrder[l].HUG_ID;
                }
            }

            // Counts only a directed entry from fromId to toId in AdjList.prn. A pair with no entry
            // in that direction adds 0 to the time.
            foreach (AAdjacency arc in parentadjList)
            {
                if (arc.Current == fromId && arc.Adjacent == toId)
                {
                    distance = distance + arc.Distance;
                }
            }

            //Add it to the shapefile in edit mode
            int shpAddedIdx = shpfilex.NumShapes;

                shpfilex.EditInsertShape(shpx, ref shpAddedIdx);
            }
        // The finished route layer goes straight onto the map above the base layers.
        axMap1.AddLayer(shpfilex, true);
            MapWinGIS.Utils util1 = new MapWinGIS.Utils();
            MapWinGIS.LinePattern pattern = new MapWinGIS.LinePattern();
            pattern.AddLine(util1.ColorByName(MapWinGIS.tkMapColor.Gray), 8.0f, MapWinGIS.tkDashStyle.dsSolid);
            pattern.AddLine(util1.ColorByName(MapWinGIS.tkMapColor.Yellow), 7.0f, MapWinGIS.tkDashStyle.dsSolid);
            MapWinGIS.LineSegment seg = pattern.AddMarker(MapWinGIS.tkDefaultPointSymbol.dpsArrowDown);
            seg.Color = util1.ColorByName(MapWinGIS.tkMapColor.Orange);
            seg.MarkerSize = 10f;
            seg.MarkerInterval = 32f;
            MapWinGIS.ShapefileCategory cat2;
            cat2 = shpfilex.Categories.Add("Railroad");
            cat2 = shpfilex.Categories.Add("Direction");
            cat2.DrawingOptions.LinePattern = pattern;
            cat2.DrawingOptions.UseLinePattern = true;

            //set the routing between point
            for (int r = 0; r < shpfilex.NumShapes; r++)
                shpfilex.set_ShapeCategory(r, 1);
            
            // Time is the summed arc distance divided by the constant used in the TimeLimit row.
            // Example: 7500 gives 1.50.
            if (ShowMessage) MessageBox.Show("Time: " + string.Format("{0:0.00}", (distance / 5000)) + ", pleasure: "+plea.ToString());
            else
            {
                // Batch line format: Number, time with two decimals and pleasure, separated by
                // tabs, for example "20 \t 1.50 \t 212.5".
                string resultStr = Number + " \t " + string.Format("{0:0.00}", (distance / 5000)) + " \t " + plea.ToString() + Environment.NewLine;
                File.AppendAllText(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/RouteMapper/outputTotal.txt", resultStr);
            }
            }
        }

        /// <summary>
        /// Shows the Settings dialog modally and disposes it on close; RunAshiFromTo reads startID,
        /// Gurobi and Cores from Properties.Settings.Default.
        /// </summary>
        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (Settings frm2 = new Settings())
            {
                frm2.ShowDialog(this);
            }

        }

        /// <summary>
        /// Empty handler wired to the menu strip's ItemClicked event.
        /// </summary>
        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// Runs the LP for every Number from 3 through 50 inclusive, which is 48 solver runs, and
        /// appends one line per Number to outputTotal.txt instead of showing messages.
        /// </summary>
        private void goFrom3To33ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool weight = checkBox1.Checked;
            RunAshiFromTo(3, 50, false,weight);
        }

        /// <summary>
        /// Reads a solution file chosen in the dialog, in the same name-value format that
        /// RunAshiFromTo reads back from Gurobi, then draws and scores it the same way and always
        /// reports by message.
        /// </summary>
        private void importSolutionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Clears earlier drawings down to layer 2 before reading the file, as the other
                // handlers do.
                if (axMap1.NumLayers > 2)
                {
                    for (int i = axMap1.NumLayers - 1; i >= 2; i--)
                        axMap1.RemoveLayer(i);


                }

                axMap1.Redraw();
                // The first line of the chosen file is skipped as a header.
                StreamReader route = new StreamReader(openFileDialog1.FileName);
                route.ReadLine();
                List<Poly> setOrder = new List<Poly>();

                while (!route.EndOfStream)
                {
                    string line = route.ReadLine();

                    string[] values = line.Split(' ', ':', '\t');
                    // Same filter and three-digit id rule as RunAshiFromTo: only names starting
                    // with U and values not written exactly "0".
                    if (values[0][0] == 'U' && values[1] != "0")
                    {
                        string poly = values[0].Substring(2, 3);// remove letters
                        int HUGP_ID = Convert.ToInt32(poly);
                        double number = Convert.ToDouble(values[1]);
                        int order = (int)Math.Round(number);
                        Poly p = new Poly();
                        p.HUG_ID = HUGP_ID;
                        p.ORDER_ID = order;
                        setOrder.Add(p);
                    }
                }
                route.Close();

                //open the original hugs
                MapWinGIS.Shapefile shpfile = axMap1.get_Shapefile(1);
                // Refilled from every centroid only to supply coordinates, paisagem and area by
                // HUG_ID.
                polyglist.Clear();
                for (int i = 0; i < shpfile.NumShapes; i++)
                {
                    MapWinGIS.Shape shpie1 = shpfile.get_Shape(i);
                    Poly p2 = new Poly();
                    p2.HUG_ID = Convert.ToInt32(shpfile.get_CellValue(2, i));
                    p2.ORDER_ID = 0;
                    p2.paisagem = Convert.ToInt32(shpfile.get_CellValue(11, i));
                    p2.area = Convert.ToDouble(shpfile.get_CellValue(6, i));
                    double d1, d2;
                    d1 = 0;
                    d2 = 0;
                    shpie1.get_XY(0, ref d1, ref d2);
                    p2.x = d1;
                    p2.y = d2;
                    polyglist.Add(p2);
                }

                for (int j = 0; j < setOrder.Count; j++)
                {
                    foreach (Poly ps in polyglist)
                    {
                        if (ps.HUG_ID == setOrder[j].HUG_ID)
                        {
                            setOrder[j].x = ps.x;
                            setOrder[j].y = ps.y;
                            setOrder[j].paisagem = ps.paisagem;
                            setOrder[j].area = ps.area;
                        }
                    }
                }

                //then at last run through the polyglist with the values and generate the polyline layer
                MapWinGIS.Shapefile shpfilex = new MapWinGIS.Shapefile();
                shpfilex.CreateNew("", MapWinGIS.ShpfileType.SHP_POLYLINE);

                // After sorting, position 0 holds the lowest visit order and is left out of the
                // pleasure sum.
                setOrder = setOrder.OrderBy(x => x.ORDER_ID).ToList();
                double distance = 0;
                double plea = 0;
                #region Distances
                List<AAdjacency> parentadjList = new List<AAdjacency>();
                StreamReader adjFile = new StreamReader("data/AdjList.prn");
                StreamReader distFile = new StreamReader("data/Distances.prn");
                // Emptied after its data was copied, so the shared list is empty when this handler
                // ends.
                polyglist.Clear();

                while (!adjFile.EndOfStream)
                {
                    //line parent adjacents 
                    string adjLine = adjFile.ReadLine();
                    string[] adjValues = adjLine.Split(' ', ':', ',', '\t');

                    //line with distances
                    string distLine = distFile.ReadLine();
                    string[] distValues = distLine.Split(' ', ':', ',', '\t');

                    int parent = Convert.ToInt32(adjValues[0]);
                    //after the first because it is parent id
                    for (int pi = 1; pi < adjValues.Count() - 1; pi++)
                    {
                        int adj = Convert.ToInt32(adjValues[pi]);
                        double dis = Convert.ToDouble(distValues[pi]);
                        AAdjacency aa1 = new AAdjacency();
                        aa1.Current = parent;
                        aa1.Adjacent = adj;
                        aa1.Distance = dis;
                        parentadjList.Add(aa1);
                    }
                }
                adjFile.Close();
                distFile.Close();
                #endregion
                // Same walk as RunAshiFromTo: step i joins ORDER_ID i to i+1, and no closing leg
                // is drawn.
                for (int i = 1; i < setOrder.Count; i++)
                {
                    MapWinGIS.Shape shpx = new MapWinGIS.Shape();

                    shpx.Create(MapWinGIS.ShpfileType.SHP_POLYLINE);
                    plea = plea + (setOrder[i].paisagem * setOrder[i].area);

                    int order1 = i;
                    int order2 = i + 1;
                    int fromId = 0;
                    int toId = 0;
                    MapWinGIS.Point pnt = new MapWinGIS.Point();
                    MapWinGIS.Point pnt1 = new MapWinGIS.Point();
                    for (int l = 0; l < setOrder.Count; l++)
                    {
                        if (setOrder[l].ORDER_ID == order1)
                        {
                            pnt.x = setOrder[l].x;
                            pnt.y = setOrder[l].y;
                            int ix = shpx.numPoints;
                            shpx.InsertPoint(pnt, ref ix);
                            fromId = setOrder[l].HUG_ID;
                        }
                        if (setOrder[l].ORDER_ID == order2)
                        {
                            pnt1.x = setOrder[l].x;
                            pnt1.y = setOrder[l].y;
                            int ix1 = shpx.numPoints;
                            shpx.InsertPoint(pnt1, ref ix1);
                            toId = setOrder[l].HUG_ID;
                        }
                    }
                    // Adds only an arc listed from fromId to toId in that direction; a pair
                    // without one adds nothing to the time.
                    foreach (AAdjacency arc in parentadjList)
                    {
                        if (arc.Current == fromId && arc.Adjacent == toId)
                        {
                            distance = distance + arc.Distance;
                        }
                    }

                    //Add it to the shapefile in edit mode
                    int shpAddedIdx = shpfilex.NumShapes;

                    shpfilex.EditInsertShape(shpx, ref shpAddedIdx);
                }
                // The imported route is added straight onto the map above the base layers.
                axMap1.AddLayer(shpfilex, true);
                MapWinGIS.Utils util1 = new MapWinGIS.Utils();
                MapWinGIS.LinePattern pattern = new MapWinGIS.LinePattern();
                pattern.AddLine(util1.ColorByName(MapWinGIS.tkMapColor.Gray), 8.0f, MapWinGIS.tkDashStyle.dsSolid);
                pattern.AddLine(util1.ColorByName(MapWinGIS.tkMapColor.Yellow), 7.0f, MapWinGIS.tkDashStyle.dsSolid);
                MapWinGIS.LineSegment seg = pattern.AddMarker(MapWinGIS.tkDefaultPointSymbol.dpsArrowDown);
                seg.Color = util1.ColorByName(MapWinGIS.tkMapColor.Orange);
                seg.MarkerSize = 10f;
                seg.MarkerInterval = 32f;
                MapWinGIS.ShapefileCategory cat2;
                cat2 = shpfilex.Categories.Add("Railroad");
                cat2 = shpfilex.Categories.Add("Direction");
                cat2.DrawingOptions.LinePattern = pattern;
                cat2.DrawingOptions.UseLinePattern = true;

                //set the routing between point
                for (int r = 0; r < shpfilex.NumShapes; r++)
                    shpfilex.set_ShapeCategory(r, 1);

                 // Time divides the summed arc lengths by 5000, as RunAshiFromTo does, so 7500
                 // shows as 1.50.
                 MessageBox.Show("Time: " + string.Format("{0:0.00}", (distance / 5000)) + ", pleasure: " + plea.ToString());
             }
        }
    }
}
