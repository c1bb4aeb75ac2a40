namespace Mapper
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Shows and saves the user settings the optimiser runs read: the Gurobi program and the
    /// number of cores it may use.
    /// </summary>
    public partial class Settings : Form
    {
        public Settings()
        {
            InitializeComponent();
        }

        private void Settings_Load(object sender, EventArgs e)
        {
            textBox1.Text = Properties.Settings.Default.Gurobi;
            numericUpDown1.Value = Properties.Settings.Default.Cores;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.Gurobi = textBox1.Text;
            Properties.Settings.Default.Cores = Convert.ToInt32(numericUpDown1.Value);
            Properties.Settings.Default.Save();
        }
    }
}
