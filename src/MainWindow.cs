/*
 * Builds the main window, which hosts an OpenGL view and the controls that steer a 2D flow
 * visualization. Opening data reads a grid file and then a data file into a FlowData object. From
 * that data it builds a background color texture, Euler and Runge-Kutta integrators, evenly spaced
 * and regular streamline placers, and an arrow plot, and hands references to all of them to the GL
 * control. After that, each control handler writes one setting into one of these shared objects
 * and calls Invalidate so the GL control repaints with it. The tab control stays disabled until
 * loading completes, because nearly every handler dereferences objects that only exist after a
 * successful load.
 */
namespace Flow_Visualization
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class MainWindow : System.Windows.Forms.Form 
	{
		/// <summary>
		/// Holds the evenly spaced placer; both integrators and the GL control keep a reference to
		/// this same instance, so changes made here show up everywhere.
		/// </summary>
		private EvenlySpacedStreamlines m_evenlyStreamLines;
		private FlowVisGL glControl = new FlowVisGL();
		private RegularStreamlines regularStreamlines;
		private ArrowPlot arrowPlot;
		private ColorTexture colorTexture;
		/// <summary>
		/// Both integrators exist together so that the Euler and Runge-Kutta radio buttons can swap
		/// between them without rebuilding anything; step size, period and glyph size are always
		/// written to both, so they stay in step.
		/// </summary>
		private Integration eulerIntegration;
		private Integration rkIntegration;

		private System.Windows.Forms.Panel OpenGLPanel;
		private System.Windows.Forms.OpenFileDialog openGridFileDialog;
		private System.Windows.Forms.OpenFileDialog openDatFileDialog;
		private System.Windows.Forms.Button openDataButton;
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TrackBar trackbarDSep;
		private System.Windows.Forms.Label labelDSep;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelDTest;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TrackBar trackBarDTest;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.RadioButton radioButtonEuler;
		private System.Windows.Forms.RadioButton radioButtonRungeKutta;
		private System.Windows.Forms.CheckBox checkBoxGlyphs;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton radioButtonEvenlySpaced;
		private System.Windows.Forms.RadioButton radioButtonManual;
		private System.Windows.Forms.CheckBox checkBoxTaper;
		private System.Windows.Forms.CheckBox checkBoxTexturing;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox checkBoxArrows;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.CheckBox checkBoxBackground;
		private System.Windows.Forms.RadioButton arrowsSizeConstant;
		private System.Windows.Forms.RadioButton arrowsSizePressure;
		private System.Windows.Forms.RadioButton arrowsSizeVelocity;
		private System.Windows.Forms.TrackBar arrowsSizeScale;
		private System.Windows.Forms.RadioButton arrowsColorConstant;
		private System.Windows.Forms.RadioButton arrowsColorVelocity;
		private System.Windows.Forms.RadioButton arrowsColorPressure;
		private System.Windows.Forms.RadioButton backgroundVelocity;
		private System.Windows.Forms.RadioButton backgroundPressure;
		private System.Windows.Forms.RadioButton backgroundVorticity;
		private ColorControl backgroundColorControl;
		private ColorControl arrowsColorControl;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.RadioButton arrowsSizeVorticity;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TrackBar arrowDistance;
		private System.Windows.Forms.RadioButton arrowsColorVorticity;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox checkBoxStreamlines;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.CheckBox checkBoxSmoothTexture;
		private System.Windows.Forms.RadioButton radioButtonGrid;
		private System.Windows.Forms.Label lineWidthLabel;
		private System.Windows.Forms.Label labelPeriod;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox textBoxStepSize;
		private System.Windows.Forms.VScrollBar vScrollBarStepSize;
		private System.Windows.Forms.TrackBar trackBarRegularGrid;
		private System.Windows.Forms.TrackBar trackBarTapering;
		private System.Windows.Forms.TrackBar trackBarPeriod;
		private System.Windows.Forms.Button buttonClearManual;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TrackBar trackBarGlyphSize;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MainWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The GL control fills the panel but stays hidden until data has loaded, leaving the
			// panel's dim gray background visible.
			glControl.Location = new System.Drawing.Point( 0, 0 );
			glControl.Dock = DockStyle.Fill;
			glControl.Size = new Size( 512,512 );
			glControl.Visible = false;
			OpenGLPanel.Controls.Add( glControl );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.openDataButton = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.lineWidthLabel = new System.Windows.Forms.Label();
			this.labelPeriod = new System.Windows.Forms.Label();
			this.checkBoxTexturing = new System.Windows.Forms.CheckBox();
			this.checkBoxGlyphs = new System.Windows.Forms.CheckBox();
			this.checkBoxSmoothTexture = new System.Windows.Forms.CheckBox();
			this.trackBarTapering = new System.Windows.Forms.TrackBar();
			this.trackBarPeriod = new System.Windows.Forms.TrackBar();
			this.checkBoxTaper = new System.Windows.Forms.CheckBox();
			this.trackBarGlyphSize = new System.Windows.Forms.TrackBar();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.buttonClearManual = new System.Windows.Forms.Button();
			this.radioButtonManual = new System.Windows.Forms.RadioButton();
			this.trackBarRegularGrid = new System.Windows.Forms.TrackBar();
			this.radioButtonGrid = new System.Windows.Forms.RadioButton();
			this.radioButtonEvenlySpaced = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.trackBarDTest = new System.Windows.Forms.TrackBar();
			this.label3 = new System.Windows.Forms.Label();
			this.labelDSep = new System.Windows.Forms.Label();
			this.labelDTest = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.trackbarDSep = new System.Windows.Forms.TrackBar();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.textBoxStepSize = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.radioButtonEuler = new System.Windows.Forms.RadioButton();
			this.radioButtonRungeKutta = new System.Windows.Forms.RadioButton();
			this.vScrollBarStepSize = new System.Windows.Forms.VScrollBar();
			this.checkBoxStreamlines = new System.Windows.Forms.CheckBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.arrowsSizeConstant = new System.Windows.Forms.RadioButton();
			this.arrowsSizePressure = new System.Windows.Forms.RadioButton();
			this.arrowsSizeVelocity = new System.Windows.Forms.RadioButton();
			this.arrowsSizeVorticity = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.arrowDistance = new System.Windows.Forms.TrackBar();
			this.arrowsSizeScale = new System.Windows.Forms.TrackBar();
			this.checkBoxArrows = new System.Windows.Forms.CheckBox();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.arrowsColorControl = new ColorControl();
			this.arrowsColorConstant = new System.Windows.Forms.RadioButton();
			this.arrowsColorVelocity = new System.Windows.Forms.RadioButton();
			this.arrowsColorPressure = new System.Windows.Forms.RadioButton();
			this.arrowsColorVorticity = new System.Windows.Forms.RadioButton();
			this.label5 = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.checkBoxBackground = new System.Windows.Forms.CheckBox();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.backgroundColorControl = new ColorControl();
			this.backgroundVelocity = new System.Windows.Forms.RadioButton();
			this.backgroundPressure = new System.Windows.Forms.RadioButton();
			this.backgroundVorticity = new System.Windows.Forms.RadioButton();
			this.OpenGLPanel = new System.Windows.Forms.Panel();
			this.openGridFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.openDatFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.tabControl.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarTapering)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarPeriod)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarGlyphSize)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarRegularGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarDTest)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackbarDSep)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.arrowDistance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.arrowsSizeScale)).BeginInit();
			this.groupBox6.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.SuspendLayout();
			// 
			// openDataButton
			// 
			this.openDataButton.Location = new System.Drawing.Point(8, 8);
			this.openDataButton.Name = "openDataButton";
			this.openDataButton.Size = new System.Drawing.Size(88, 23);
			this.openDataButton.TabIndex = 2;
			this.openDataButton.Text = "Open Data";
			this.openDataButton.Click += new System.EventHandler(this.openDataButton_Click);
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(104, 8);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(900, 24);
			this.progressBar.TabIndex = 4;
			// 
			// tabControl
			// 
			this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Left;
			this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.tabControl.Controls.Add(this.tabPage1);
			this.tabControl.Controls.Add(this.tabPage2);
			this.tabControl.Controls.Add(this.tabPage3);
			this.tabControl.Enabled = false;
			this.tabControl.HotTrack = true;
			this.tabControl.Location = new System.Drawing.Point(0, 40);
			this.tabControl.Multiline = true;
			this.tabControl.Name = "tabControl";
			this.tabControl.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(256, 670);
			this.tabControl.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Controls.Add(this.checkBoxStreamlines);
			this.tabPage1.Location = new System.Drawing.Point(23, 4);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(229, 662);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Streamlines";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.groupBox4);
			this.groupBox1.Controls.Add(this.groupBox3);
			this.groupBox1.Controls.Add(this.groupBox2);
			this.groupBox1.Enabled = false;
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(216, 560);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.label10);
			this.groupBox4.Controls.Add(this.lineWidthLabel);
			this.groupBox4.Controls.Add(this.labelPeriod);
			this.groupBox4.Controls.Add(this.checkBoxTexturing);
			this.groupBox4.Controls.Add(this.checkBoxGlyphs);
			this.groupBox4.Controls.Add(this.checkBoxSmoothTexture);
			this.groupBox4.Controls.Add(this.trackBarTapering);
			this.groupBox4.Controls.Add(this.trackBarPeriod);
			this.groupBox4.Controls.Add(this.checkBoxTaper);
			this.groupBox4.Controls.Add(this.trackBarGlyphSize);
			this.groupBox4.Location = new System.Drawing.Point(8, 328);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(200, 216);
			this.groupBox4.TabIndex = 11;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Advanced options";
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label10.Location = new System.Drawing.Point(120, 32);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(64, 16);
			this.label10.TabIndex = 12;
			this.label10.Text = "glyph size";
			this.label10.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// lineWidthLabel
			// 
			this.lineWidthLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lineWidthLabel.Location = new System.Drawing.Point(120, 64);
			this.lineWidthLabel.Name = "lineWidthLabel";
			this.lineWidthLabel.Size = new System.Drawing.Size(64, 16);
			this.lineWidthLabel.TabIndex = 7;
			this.lineWidthLabel.Text = "line width";
			this.lineWidthLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// labelPeriod
			// 
			this.labelPeriod.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelPeriod.Location = new System.Drawing.Point(104, 160);
			this.labelPeriod.Name = "labelPeriod";
			this.labelPeriod.Size = new System.Drawing.Size(80, 16);
			this.labelPeriod.TabIndex = 10;
			this.labelPeriod.Text = "length of period";
			this.labelPeriod.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// checkBoxTexturing
			// 
			this.checkBoxTexturing.Location = new System.Drawing.Point(8, 112);
			this.checkBoxTexturing.Name = "checkBoxTexturing";
			this.checkBoxTexturing.Size = new System.Drawing.Size(168, 24);
			this.checkBoxTexturing.TabIndex = 1;
			this.checkBoxTexturing.Text = "texture generation";
			this.checkBoxTexturing.CheckedChanged += new System.EventHandler(this.checkBoxTexturing_CheckedChanged);
			// 
			// checkBoxGlyphs
			// 
			this.checkBoxGlyphs.Location = new System.Drawing.Point(8, 24);
			this.checkBoxGlyphs.Name = "checkBoxGlyphs";
			this.checkBoxGlyphs.Size = new System.Drawing.Size(168, 24);
			this.checkBoxGlyphs.TabIndex = 1;
			this.checkBoxGlyphs.Text = "glyph mapping";
			this.checkBoxGlyphs.CheckedChanged += new System.EventHandler(this.checkBoxGlyphs_CheckedChanged);
			// 
			// checkBoxSmoothTexture
			// 
			this.checkBoxSmoothTexture.Enabled = false;
			this.checkBoxSmoothTexture.Location = new System.Drawing.Point(24, 144);
			this.checkBoxSmoothTexture.Name = "checkBoxSmoothTexture";
			this.checkBoxSmoothTexture.Size = new System.Drawing.Size(168, 16);
			this.checkBoxSmoothTexture.TabIndex = 1;
			this.checkBoxSmoothTexture.Text = "smooth texturing";
			this.checkBoxSmoothTexture.CheckedChanged += new System.EventHandler(this.checkBoxSmoothTexture_CheckedChanged);
			// 
			// trackBarTapering
			// 
			this.trackBarTapering.Location = new System.Drawing.Point(72, 80);
			this.trackBarTapering.Minimum = 1;
			this.trackBarTapering.Name = "trackBarTapering";
			this.trackBarTapering.Size = new System.Drawing.Size(120, 42);
			this.trackBarTapering.TabIndex = 8;
			this.trackBarTapering.TickFrequency = 10;
			this.trackBarTapering.TickStyle = TickStyle.None;
			this.trackBarTapering.Value = 3;
			this.trackBarTapering.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarTapering_MouseUp);
			// 
			// trackBarPeriod
			// 
			this.trackBarPeriod.Location = new System.Drawing.Point(16, 176);
			this.trackBarPeriod.Maximum = 500;
			this.trackBarPeriod.Minimum = 50;
			this.trackBarPeriod.Name = "trackBarPeriod";
			this.trackBarPeriod.Size = new System.Drawing.Size(176, 42);
			this.trackBarPeriod.TabIndex = 9;
			this.trackBarPeriod.TickFrequency = 10;
			this.trackBarPeriod.TickStyle = TickStyle.None;
			this.trackBarPeriod.Value = 100;
			this.trackBarPeriod.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarPeriod_MouseUp);
			// 
			// checkBoxTaper
			// 
			this.checkBoxTaper.Location = new System.Drawing.Point(8, 80);
			this.checkBoxTaper.Name = "checkBoxTaper";
			this.checkBoxTaper.Size = new System.Drawing.Size(168, 24);
			this.checkBoxTaper.TabIndex = 1;
			this.checkBoxTaper.Text = "tapering";
			this.checkBoxTaper.CheckedChanged += new System.EventHandler(this.checkBoxTaper_CheckedChanged);
			// 
			// trackBarGlyphSize
			// 
			this.trackBarGlyphSize.Location = new System.Drawing.Point(16, 48);
			this.trackBarGlyphSize.Maximum = 100;
			this.trackBarGlyphSize.Minimum = 1;
			this.trackBarGlyphSize.Name = "trackBarGlyphSize";
			this.trackBarGlyphSize.Size = new System.Drawing.Size(176, 42);
			this.trackBarGlyphSize.TabIndex = 11;
			this.trackBarGlyphSize.TickFrequency = 10;
			this.trackBarGlyphSize.TickStyle = TickStyle.None;
			this.trackBarGlyphSize.Value = 30;
			this.trackBarGlyphSize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarGlyphSize_MouseUp);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label9);
			this.groupBox3.Controls.Add(this.buttonClearManual);
			this.groupBox3.Controls.Add(this.radioButtonManual);
			this.groupBox3.Controls.Add(this.trackBarRegularGrid);
			this.groupBox3.Controls.Add(this.radioButtonGrid);
			this.groupBox3.Controls.Add(this.radioButtonEvenlySpaced);
			this.groupBox3.Controls.Add(this.label1);
			this.groupBox3.Controls.Add(this.trackBarDTest);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.labelDSep);
			this.groupBox3.Controls.Add(this.labelDTest);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.label7);
			this.groupBox3.Controls.Add(this.trackbarDSep);
			this.groupBox3.Location = new System.Drawing.Point(8, 104);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(200, 208);
			this.groupBox3.TabIndex = 10;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Placement";
			// 
			// label9
			// 
			this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label9.Location = new System.Drawing.Point(160, 136);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(24, 16);
			this.label9.TabIndex = 12;
			this.label9.Text = "size";
			this.label9.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// buttonClearManual
			// 
			this.buttonClearManual.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.buttonClearManual.Location = new System.Drawing.Point(144, 184);
			this.buttonClearManual.Name = "buttonClearManual";
			this.buttonClearManual.Size = new System.Drawing.Size(40, 16);
			this.buttonClearManual.TabIndex = 11;
			this.buttonClearManual.Text = "clear";
			this.buttonClearManual.Click += new System.EventHandler(this.buttonClearManual_Click);
			// 
			// radioButtonManual
			// 
			this.radioButtonManual.Location = new System.Drawing.Point(16, 176);
			this.radioButtonManual.Name = "radioButtonManual";
			this.radioButtonManual.TabIndex = 8;
			this.radioButtonManual.Text = "manually";
			this.radioButtonManual.CheckedChanged += new System.EventHandler(this.radioButtonManual_CheckedChanged);
			// 
			// trackBarRegularGrid
			// 
			this.trackBarRegularGrid.Location = new System.Drawing.Point(16, 152);
			this.trackBarRegularGrid.Maximum = 50;
			this.trackBarRegularGrid.Minimum = 1;
			this.trackBarRegularGrid.Name = "trackBarRegularGrid";
			this.trackBarRegularGrid.Size = new System.Drawing.Size(182, 42);
			this.trackBarRegularGrid.TabIndex = 10;
			this.trackBarRegularGrid.TickFrequency = 10;
			this.trackBarRegularGrid.TickStyle = TickStyle.None;
			this.trackBarRegularGrid.Value = 25;
			this.trackBarRegularGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarRegularGrid_MouseUp);
			// 
			// radioButtonGrid
			// 
			this.radioButtonGrid.Location = new System.Drawing.Point(16, 128);
			this.radioButtonGrid.Name = "radioButtonGrid";
			this.radioButtonGrid.Size = new System.Drawing.Size(168, 24);
			this.radioButtonGrid.TabIndex = 9;
			this.radioButtonGrid.Text = "regular grid";
			this.radioButtonGrid.CheckedChanged += new System.EventHandler(this.radioButtonGrid_CheckedChanged);
			// 
			// radioButtonEvenlySpaced
			// 
			this.radioButtonEvenlySpaced.Checked = true;
			this.radioButtonEvenlySpaced.Location = new System.Drawing.Point(16, 16);
			this.radioButtonEvenlySpaced.Name = "radioButtonEvenlySpaced";
			this.radioButtonEvenlySpaced.TabIndex = 8;
			this.radioButtonEvenlySpaced.TabStop = true;
			this.radioButtonEvenlySpaced.Text = "evenly spaced";
			this.radioButtonEvenlySpaced.CheckedChanged += new System.EventHandler(this.radioButtonEvenlySpaced_CheckedChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 16);
			this.label1.TabIndex = 4;
			this.label1.Text = "dSep:";
			// 
			// trackBarDTest
			// 
			this.trackBarDTest.Location = new System.Drawing.Point(16, 96);
			this.trackBarDTest.Maximum = 100;
			this.trackBarDTest.Minimum = 1;
			this.trackBarDTest.Name = "trackBarDTest";
			this.trackBarDTest.Size = new System.Drawing.Size(182, 42);
			this.trackBarDTest.TabIndex = 5;
			this.trackBarDTest.TickFrequency = 10;
			this.trackBarDTest.TickStyle = TickStyle.None;
			this.trackBarDTest.Value = 50;
			this.trackBarDTest.KeyUp += new System.Windows.Forms.KeyEventHandler(this.trackBarDTest_KeyUp);
			this.trackBarDTest.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarDTest_MouseUp);
			this.trackBarDTest.Scroll += new System.EventHandler(this.trackBarDTest_Scroll);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(24, 80);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(32, 17);
			this.label3.TabIndex = 7;
			this.label3.Text = "dTest:";
			// 
			// labelDSep
			// 
			this.labelDSep.Location = new System.Drawing.Point(56, 40);
			this.labelDSep.Name = "labelDSep";
			this.labelDSep.Size = new System.Drawing.Size(40, 16);
			this.labelDSep.TabIndex = 3;
			this.labelDSep.Text = "3.0 %";
			this.labelDSep.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelDTest
			// 
			this.labelDTest.Location = new System.Drawing.Point(40, 80);
			this.labelDTest.Name = "labelDTest";
			this.labelDTest.Size = new System.Drawing.Size(48, 17);
			this.labelDTest.TabIndex = 6;
			this.labelDTest.Text = "50 %";
			this.labelDTest.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(104, 40);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 23);
			this.label6.TabIndex = 1;
			this.label6.Text = "(of screen size)";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(96, 80);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(100, 16);
			this.label7.TabIndex = 1;
			this.label7.Text = "(of dSep)";
			// 
			// trackbarDSep
			// 
			this.trackbarDSep.Location = new System.Drawing.Point(16, 56);
			this.trackbarDSep.Maximum = 100;
			this.trackbarDSep.Minimum = 1;
			this.trackbarDSep.Name = "trackbarDSep";
			this.trackbarDSep.Size = new System.Drawing.Size(182, 42);
			this.trackbarDSep.TabIndex = 2;
			this.trackbarDSep.TickFrequency = 10;
			this.trackbarDSep.TickStyle = TickStyle.None;
			this.trackbarDSep.Value = 30;
			this.trackbarDSep.KeyUp += new System.Windows.Forms.KeyEventHandler(this.trackbarDSep_KeyUp);
			this.trackbarDSep.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackbarDSep_MouseUp);
			this.trackbarDSep.Scroll += new System.EventHandler(this.trackbarDSep_Scroll);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.textBoxStepSize);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.radioButtonEuler);
			this.groupBox2.Controls.Add(this.radioButtonRungeKutta);
			this.groupBox2.Controls.Add(this.vScrollBarStepSize);
			this.groupBox2.Location = new System.Drawing.Point(8, 16);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(200, 72);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Integration method";
			// 
			// textBoxStepSize
			// 
			this.textBoxStepSize.Location = new System.Drawing.Point(136, 35);
			this.textBoxStepSize.Name = "textBoxStepSize";
			this.textBoxStepSize.Size = new System.Drawing.Size(40, 20);
			this.textBoxStepSize.TabIndex = 8;
			this.textBoxStepSize.Text = "0,50";
			this.textBoxStepSize.TextAlign = HorizontalAlignment.Right;
			this.textBoxStepSize.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxStepSize_KeyDown);
			this.textBoxStepSize.Leave += new System.EventHandler(this.textBoxStepSize_Leave);
			// 
			// label8
			// 
			this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label8.Location = new System.Drawing.Point(120, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(72, 16);
			this.label8.TabIndex = 5;
			this.label8.Text = "step size (dt):";
			this.label8.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// radioButtonEuler
			// 
			this.radioButtonEuler.Checked = true;
			this.radioButtonEuler.Location = new System.Drawing.Point(16, 24);
			this.radioButtonEuler.Name = "radioButtonEuler";
			this.radioButtonEuler.Size = new System.Drawing.Size(104, 16);
			this.radioButtonEuler.TabIndex = 0;
			this.radioButtonEuler.TabStop = true;
			this.radioButtonEuler.Text = "Euler";
			this.radioButtonEuler.CheckedChanged += new System.EventHandler(this.radioButtonEuler_CheckedChanged);
			// 
			// radioButtonRungeKutta
			// 
			this.radioButtonRungeKutta.Location = new System.Drawing.Point(16, 48);
			this.radioButtonRungeKutta.Name = "radioButtonRungeKutta";
			this.radioButtonRungeKutta.Size = new System.Drawing.Size(104, 16);
			this.radioButtonRungeKutta.TabIndex = 0;
			this.radioButtonRungeKutta.Text = "Runge-Kutta";
			this.radioButtonRungeKutta.CheckedChanged += new System.EventHandler(this.radioButtonRungeKutta_CheckedChanged);
			// 
			// vScrollBarStepSize
			// 
			this.vScrollBarStepSize.LargeChange = 1;
			this.vScrollBarStepSize.Location = new System.Drawing.Point(176, 35);
			this.vScrollBarStepSize.Maximum = 99;
			this.vScrollBarStepSize.Name = "vScrollBarStepSize";
			this.vScrollBarStepSize.Size = new System.Drawing.Size(15, 19);
			this.vScrollBarStepSize.TabIndex = 12;
			this.vScrollBarStepSize.Value = 50;
			this.vScrollBarStepSize.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBarStepSize_Scroll);
			// 
			// checkBoxStreamlines
			// 
			this.checkBoxStreamlines.Location = new System.Drawing.Point(24, 16);
			this.checkBoxStreamlines.Name = "checkBoxStreamlines";
			this.checkBoxStreamlines.Size = new System.Drawing.Size(176, 24);
			this.checkBoxStreamlines.TabIndex = 0;
			this.checkBoxStreamlines.Text = "show streamlines";
			this.checkBoxStreamlines.CheckedChanged += new System.EventHandler(this.checkBoxStreamlines_CheckedChanged);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBox5);
			this.tabPage2.Controls.Add(this.checkBoxArrows);
			this.tabPage2.Controls.Add(this.groupBox6);
			this.tabPage2.Location = new System.Drawing.Point(23, 4);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(229, 662);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Arrows";
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.label2);
			this.groupBox5.Controls.Add(this.arrowsSizeConstant);
			this.groupBox5.Controls.Add(this.arrowsSizePressure);
			this.groupBox5.Controls.Add(this.arrowsSizeVelocity);
			this.groupBox5.Controls.Add(this.arrowsSizeVorticity);
			this.groupBox5.Controls.Add(this.label4);
			this.groupBox5.Controls.Add(this.arrowDistance);
			this.groupBox5.Controls.Add(this.arrowsSizeScale);
			this.groupBox5.Enabled = false;
			this.groupBox5.Location = new System.Drawing.Point(8, 48);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(216, 234);
			this.groupBox5.TabIndex = 1;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Size";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 128);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.TabIndex = 1;
			this.label2.Text = "arrow scale";
			// 
			// arrowsSizeConstant
			// 
			this.arrowsSizeConstant.Location = new System.Drawing.Point(16, 24);
			this.arrowsSizeConstant.Name = "arrowsSizeConstant";
			this.arrowsSizeConstant.TabIndex = 0;
			this.arrowsSizeConstant.Text = "constant";
			this.arrowsSizeConstant.CheckedChanged += new System.EventHandler(this.arrowsSizeConstant_CheckedChanged);
			// 
			// arrowsSizePressure
			// 
			this.arrowsSizePressure.Location = new System.Drawing.Point(16, 48);
			this.arrowsSizePressure.Name = "arrowsSizePressure";
			this.arrowsSizePressure.TabIndex = 0;
			this.arrowsSizePressure.Text = "pressure";
			this.arrowsSizePressure.CheckedChanged += new System.EventHandler(this.arrowsSizePressure_CheckedChanged);
			// 
			// arrowsSizeVelocity
			// 
			this.arrowsSizeVelocity.Checked = true;
			this.arrowsSizeVelocity.Location = new System.Drawing.Point(16, 72);
			this.arrowsSizeVelocity.Name = "arrowsSizeVelocity";
			this.arrowsSizeVelocity.TabIndex = 0;
			this.arrowsSizeVelocity.TabStop = true;
			this.arrowsSizeVelocity.Text = "velocity";
			this.arrowsSizeVelocity.CheckedChanged += new System.EventHandler(this.arrowsSizeVelocity_CheckedChanged);
			// 
			// arrowsSizeVorticity
			// 
			this.arrowsSizeVorticity.Location = new System.Drawing.Point(16, 96);
			this.arrowsSizeVorticity.Name = "arrowsSizeVorticity";
			this.arrowsSizeVorticity.TabIndex = 0;
			this.arrowsSizeVorticity.Text = "vorticity";
			this.arrowsSizeVorticity.CheckedChanged += new System.EventHandler(this.arrowsSizeVorticity_CheckedChanged);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 176);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 16);
			this.label4.TabIndex = 1;
			this.label4.Text = "arrow distance";
			// 
			// arrowDistance
			// 
			this.arrowDistance.Location = new System.Drawing.Point(8, 192);
			this.arrowDistance.Maximum = 100;
			this.arrowDistance.Minimum = 1;
			this.arrowDistance.Name = "arrowDistance";
			this.arrowDistance.Size = new System.Drawing.Size(200, 42);
			this.arrowDistance.TabIndex = 2;
			this.arrowDistance.TickStyle = TickStyle.None;
			this.arrowDistance.Value = 50;
			this.arrowDistance.MouseUp += new System.Windows.Forms.MouseEventHandler(this.arrowDistance_MouseUp);
			this.arrowDistance.Scroll += new System.EventHandler(this.arrowDistance_Scroll);
			// 
			// arrowsSizeScale
			// 
			this.arrowsSizeScale.Location = new System.Drawing.Point(8, 144);
			this.arrowsSizeScale.Maximum = 100;
			this.arrowsSizeScale.Name = "arrowsSizeScale";
			this.arrowsSizeScale.Size = new System.Drawing.Size(200, 42);
			this.arrowsSizeScale.TabIndex = 2;
			this.arrowsSizeScale.TickStyle = TickStyle.None;
			this.arrowsSizeScale.Value = 40;
			this.arrowsSizeScale.MouseUp += new System.Windows.Forms.MouseEventHandler(this.arrowsSizeScale_MouseUp);
			this.arrowsSizeScale.Scroll += new System.EventHandler(this.arrowsSizeScale_Scroll);
			// 
			// checkBoxArrows
			// 
			this.checkBoxArrows.Location = new System.Drawing.Point(16, 16);
			this.checkBoxArrows.Name = "checkBoxArrows";
			this.checkBoxArrows.TabIndex = 0;
			this.checkBoxArrows.Text = "show arrows";
			this.checkBoxArrows.CheckedChanged += new System.EventHandler(this.checkBoxArrows_CheckedChanged);
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.arrowsColorControl);
			this.groupBox6.Controls.Add(this.arrowsColorConstant);
			this.groupBox6.Controls.Add(this.arrowsColorVelocity);
			this.groupBox6.Controls.Add(this.arrowsColorPressure);
			this.groupBox6.Controls.Add(this.arrowsColorVorticity);
			this.groupBox6.Controls.Add(this.label5);
			this.groupBox6.Enabled = false;
			this.groupBox6.Location = new System.Drawing.Point(8, 288);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(216, 192);
			this.groupBox6.TabIndex = 1;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Color";
			// 
			// arrowsColorControl
			// 
			this.arrowsColorControl.Location = new System.Drawing.Point(8, 136);
			this.arrowsColorControl.Name = "arrowsColorControl";
			this.arrowsColorControl.Size = new System.Drawing.Size(200, 40);
			this.arrowsColorControl.TabIndex = 1;
			// 
			// arrowsColorConstant
			// 
			this.arrowsColorConstant.Location = new System.Drawing.Point(16, 16);
			this.arrowsColorConstant.Name = "arrowsColorConstant";
			this.arrowsColorConstant.TabIndex = 0;
			this.arrowsColorConstant.Text = "constant";
			this.arrowsColorConstant.CheckedChanged += new System.EventHandler(this.arrowsColorConstant_CheckedChanged);
			// 
			// arrowsColorVelocity
			// 
			this.arrowsColorVelocity.Checked = true;
			this.arrowsColorVelocity.Location = new System.Drawing.Point(16, 64);
			this.arrowsColorVelocity.Name = "arrowsColorVelocity";
			this.arrowsColorVelocity.TabIndex = 0;
			this.arrowsColorVelocity.TabStop = true;
			this.arrowsColorVelocity.Text = "velocity";
			this.arrowsColorVelocity.CheckedChanged += new System.EventHandler(this.arrowsColorVelocity_CheckedChanged);
			// 
			// arrowsColorPressure
			// 
			this.arrowsColorPressure.Location = new System.Drawing.Point(16, 40);
			this.arrowsColorPressure.Name = "arrowsColorPressure";
			this.arrowsColorPressure.TabIndex = 0;
			this.arrowsColorPressure.Text = "pressure";
			this.arrowsColorPressure.CheckedChanged += new System.EventHandler(this.arrowsColorPressure_CheckedChanged);
			// 
			// arrowsColorVorticity
			// 
			this.arrowsColorVorticity.Location = new System.Drawing.Point(16, 88);
			this.arrowsColorVorticity.Name = "arrowsColorVorticity";
			this.arrowsColorVorticity.TabIndex = 0;
			this.arrowsColorVorticity.Text = "vorticity";
			this.arrowsColorVorticity.CheckedChanged += new System.EventHandler(this.arrowsColorVorticity_CheckedChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(64, 120);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(88, 23);
			this.label5.TabIndex = 2;
			this.label5.Text = "color mapping";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.checkBoxBackground);
			this.tabPage3.Controls.Add(this.groupBox7);
			this.tabPage3.Location = new System.Drawing.Point(23, 4);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Size = new System.Drawing.Size(229, 662);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Background";
			// 
			// checkBoxBackground
			// 
			this.checkBoxBackground.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxBackground.Checked = true;
			this.checkBoxBackground.Location = new System.Drawing.Point(8, 16);
			this.checkBoxBackground.Name = "checkBoxBackground";
			this.checkBoxBackground.Size = new System.Drawing.Size(128, 24);
			this.checkBoxBackground.TabIndex = 1;
			this.checkBoxBackground.Text = "show background";
			this.checkBoxBackground.CheckedChanged += new System.EventHandler(this.checkBoxBackground_CheckedChanged);
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.backgroundColorControl);
			this.groupBox7.Controls.Add(this.backgroundVelocity);
			this.groupBox7.Controls.Add(this.backgroundPressure);
			this.groupBox7.Controls.Add(this.backgroundVorticity);
			this.groupBox7.Location = new System.Drawing.Point(8, 48);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(216, 152);
			this.groupBox7.TabIndex = 0;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "color coding";
			// 
			// backgroundColorControl
			// 
			this.backgroundColorControl.Location = new System.Drawing.Point(8, 104);
			this.backgroundColorControl.Name = "backgroundColorControl";
			this.backgroundColorControl.Size = new System.Drawing.Size(200, 40);
			this.backgroundColorControl.TabIndex = 1;
			// 
			// backgroundVelocity
			// 
			this.backgroundVelocity.Checked = true;
			this.backgroundVelocity.Location = new System.Drawing.Point(16, 24);
			this.backgroundVelocity.Name = "backgroundVelocity";
			this.backgroundVelocity.TabIndex = 0;
			this.backgroundVelocity.TabStop = true;
			this.backgroundVelocity.Text = "velocity";
			this.backgroundVelocity.CheckedChanged += new System.EventHandler(this.backgroundVelocity_CheckedChanged);
			// 
			// backgroundPressure
			// 
			this.backgroundPressure.Location = new System.Drawing.Point(16, 48);
			this.backgroundPressure.Name = "backgroundPressure";
			this.backgroundPressure.TabIndex = 0;
			this.backgroundPressure.Text = "pressure";
			this.backgroundPressure.CheckedChanged += new System.EventHandler(this.backgroundPressure_CheckedChanged);
			// 
			// backgroundVorticity
			// 
			this.backgroundVorticity.Location = new System.Drawing.Point(16, 72);
			this.backgroundVorticity.Name = "backgroundVorticity";
			this.backgroundVorticity.TabIndex = 0;
			this.backgroundVorticity.Text = "vorticity";
			this.backgroundVorticity.CheckedChanged += new System.EventHandler(this.backgroundVorticity_CheckedChanged);
			// 
			// OpenGLPanel
			// 
			this.OpenGLPanel.AccessibleDescription = "";
			this.OpenGLPanel.AccessibleName = "";
			this.OpenGLPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.OpenGLPanel.BackColor = System.Drawing.Color.DimGray;
			this.OpenGLPanel.Location = new System.Drawing.Point(264, 40);
			this.OpenGLPanel.Name = "OpenGLPanel";
			this.OpenGLPanel.Size = new System.Drawing.Size(740, 670);
			this.OpenGLPanel.TabIndex = 0;
			// 
			// openGridFileDialog
			// 
			this.openGridFileDialog.DefaultExt = "gri";
			this.openGridFileDialog.Filter = "Grid Files|*.gri";
			this.openGridFileDialog.Title = "Open Grid File...";
			// 
			// openDatFileDialog
			// 
			this.openDatFileDialog.DefaultExt = "dat";
			this.openDatFileDialog.Filter = "Data Files|*.dat|All files (*.*)|*.*";
			this.openDatFileDialog.Title = "Open Data File...";
			// 
			// MainWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1008, 718);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.openDataButton);
			this.Controls.Add(this.tabControl);
			this.Controls.Add(this.OpenGLPanel);
			this.Name = "MainWindow";
			this.Text = "Flow Visualization";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainWindow_Closing);
			this.Load += new System.EventHandler(this.MainWindow_Load);
			this.tabControl.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trackBarTapering)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarPeriod)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarGlyphSize)).EndInit();
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trackBarRegularGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBarDTest)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackbarDSep)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.arrowDistance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.arrowsSizeScale)).EndInit();
			this.groupBox6.ResumeLayout(false);
			this.tabPage3.ResumeLayout(false);
			this.groupBox7.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// STAThread on Main is needed because Windows Forms and the common file dialogs
			// require a single-threaded apartment.
			Application.Run(new MainWindow());
		}

		private void MainWindow_Load(object sender, System.EventArgs e)
		{
		}

		private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		/// <summary>
		/// Loading needs two files in order: the grid is read first, and a failed read ends the
		/// click with a message. Cancelling either dialog leaves the previous objects and UI state
		/// unchanged.
		/// </summary>
		private void openDataButton_Click(object sender, System.EventArgs e)
		{
			if( openGridFileDialog.ShowDialog() == DialogResult.OK )
			{
				FlowData flow = new FlowData();
				// Progress is reported through the window's progress bar while the files are read.
				ShowProgress progress = new ShowProgress( progressBar );
				flow.progress = progress;

				if( !flow.readGridFile( openGridFileDialog.FileName ) )
				{
					MessageBox.Show( openGridFileDialog.FileName + " is not a grid file.", "Open Grid File..." );
					return;
				}

				if( openDatFileDialog.ShowDialog() == DialogResult.OK )
				{
					// Everything below is rebuilt from the hard-coded defaults, not from the
					// current control positions. Those defaults match the controls' initial
					// values: step 0.5 matches scroll value 50, glyph size 30 matches its track
					// bar, dSep 0.03 matches track value 30, dTest 0.5 matches 50, and the regular
					// dSep 0.25 matches 25.
					flow.readDataFile( openDatFileDialog.FileName );
					// The view rectangle spans the grid dimensions and is shared by the texture,
					// both streamline placers, the arrow plot and the GL control.
					Rectangle viewRect = new Rectangle( 0,0,flow.xDim,flow.yDim );
					colorTexture = new ColorTexture( flow, viewRect, backgroundColorControl );

					glControl.Visible = true;
					glControl.colorTexture = colorTexture;
					eulerIntegration = new EulerIntegration( flow, 0.5f, 100 );
					rkIntegration = new RungeKuttaIntegration( flow, 0.5f, 100 );
					eulerIntegration.glyphSize = 30;
					rkIntegration.glyphSize = 30;
					m_evenlyStreamLines = new EvenlySpacedStreamlines( flow, viewRect );
					m_evenlyStreamLines.dSep = 0.03f;
					m_evenlyStreamLines.dTest = 0.5f;
					m_evenlyStreamLines.integration = eulerIntegration;
					m_evenlyStreamLines.lineThickness = 3.0f;
					regularStreamlines = new RegularStreamlines( flow, viewRect );
					regularStreamlines.integration = eulerIntegration;
					regularStreamlines.dSep = 0.25f;
					glControl.regularStreamlines = regularStreamlines;
					arrowsColorControl.glControl = glControl;
					backgroundColorControl.glControl = glControl;
					arrowPlot = new ArrowPlot( flow, viewRect, arrowsColorControl );
					glControl.arrowPlot = arrowPlot;
					eulerIntegration.evenlyStreamlines = m_evenlyStreamLines;
					rkIntegration.evenlyStreamlines = m_evenlyStreamLines;

					glControl.evenlyStreamlines = m_evenlyStreamLines;
					glControl.flow = flow;
					glControl.viewRect = viewRect;
					// The GL control receives the track bars themselves, not their values, so it
					// can read the current positions on its own.
					glControl.dSep = trackbarDSep;
					glControl.dTest = trackBarDTest;
					glControl.dSepRegular = trackBarRegularGrid;
					// Enabling the tabs only at this point keeps handlers from running before the
					// objects they use exist.
					tabControl.Enabled = true;
					glControl.Invalidate();
				}
			}
		}

		/// <summary>
		/// The label shows the track value as a percentage of screen size, so 30 displays as "3.0
		/// %". The placer itself only changes on mouse or key release.
		/// </summary>
		private void trackbarDSep_Scroll(object sender, System.EventArgs e)
		{
			labelDSep.Text = String.Format("{0:#0.0}",trackbarDSep.Value * 0.1f) + " %";
		}

		/// <summary>
		/// Converts the track value to a fraction by value × 0.001, so 30 gives 0.03, matching the
		/// label's 3.0 %. dTest is applied again here as well, from its own track bar as a fraction
		/// of dSep.
		/// </summary>
		private void trackbarDSep_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_evenlyStreamLines.dSep = trackbarDSep.Value * 0.001f;
			m_evenlyStreamLines.dTest = trackBarDTest.Value * 0.01f;
			glControl.Invalidate();
		}

		private void trackbarDSep_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			m_evenlyStreamLines.dSep = trackbarDSep.Value * 0.001f;
			m_evenlyStreamLines.dTest = trackBarDTest.Value * 0.01f;
			glControl.Invalidate();
		}

		/// <summary>
		/// Only the label updates while dragging; the value is applied on release.
		/// </summary>
		private void trackBarDTest_Scroll(object sender, System.EventArgs e)
		{
			labelDTest.Text = trackBarDTest.Value.ToString() + " %";
		}

		private void trackBarDTest_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Converts the track value to a fraction of dSep, so 50 gives 0.5.
			m_evenlyStreamLines.dTest = trackBarDTest.Value * 0.01f;
			glControl.Invalidate();
		}

		private void trackBarDTest_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			m_evenlyStreamLines.dTest = trackBarDTest.Value * 0.01f;
			glControl.Invalidate();
		}

		/// <summary>
		/// Both arrow option groups follow the checkbox, so size and color settings can only be
		/// changed while arrows are shown.
		/// </summary>
		private void checkBoxArrows_CheckedChanged(object sender, System.EventArgs e)
		{
			groupBox5.Enabled = checkBoxArrows.Checked;
			groupBox6.Enabled = checkBoxArrows.Checked;
			glControl.showArrows = checkBoxArrows.Checked;
			glControl.Invalidate();
		}

		private void checkBoxStreamlines_CheckedChanged(object sender, System.EventArgs e)
		{
			glControl.showStreamlines = checkBoxStreamlines.Checked;
			groupBox1.Enabled = checkBoxStreamlines.Checked;
			glControl.Invalidate();
		}

		private void checkBoxBackground_CheckedChanged(object sender, System.EventArgs e)
		{
			glControl.showBackground = checkBoxBackground.Checked;
			groupBox7.Enabled = checkBoxBackground.Checked;
			glControl.Invalidate();
		}

		/// <summary>
		/// CheckedChanged fires when a radio button is checked and also when it is cleared. These
		/// mode handlers do not test Checked, so each one runs on both transitions.
		/// </summary>
		private void arrowsSizeConstant_CheckedChanged(object sender, System.EventArgs e)
		{
			arrowPlot.lengthMode = ArrowPlot.Mode.Constant;
			glControl.Invalidate();
		}

		private void arrowsSizePressure_CheckedChanged(object sender, System.EventArgs e)
		{
			arrowPlot.lengthMode = ArrowPlot.Mode.Pressure;
			glControl.Invalidate();
		}

		private void arrowsSizeVelocity_CheckedChanged(object sender, System.EventArgs e)
		{
			arrowPlot.lengthMode = ArrowPlot.Mode.Velocity;
			glControl.Invalidate();
		}

		private void arrowsSizeVorticity_CheckedChanged(object sender, System.EventArgs e)
		{
			arrowPlot.lengthMode = ArrowPlot.Mode.Vorticity;
			glControl.Invalidate();
		}

		private void arrowsColorConstant_CheckedChanged(object sender, System.EventArgs e)
		{
			arrowPlot.colorMode = ArrowPlot.Mode.Constant;
			glControl.Invalidate();
		}

		private void arrowsColorPressure_CheckedChanged(object sender, System.EventArgs e)
		{
			arrowPlot.colorMode = ArrowPlot.Mode.Pressure;
			glControl.Invalidate();
		}

		private void arrowsColorVelocity_CheckedChanged(object sender, System.EventArgs e)
		{
			arrowPlot.colorMode = ArrowPlot.Mode.Velocity;
			glControl.Invalidate();
		}

		private void arrowsColorVorticity_CheckedChanged(object sender, System.EventArgs e)
		{
			arrowPlot.colorMode = ArrowPlot.Mode.Vorticity;
			glControl.Invalidate();
		}

		/// <summary>
		/// Scrolling stores the scale right away but does not repaint. The repaint happens in the
		/// MouseUp handler further down.
		/// </summary>
		private void arrowsSizeScale_Scroll(object sender, System.EventArgs e)
		{
			arrowPlot.arrowScale = arrowsSizeScale.Value;
		}

		private void arrowDistance_Scroll(object sender, System.EventArgs e)
		{
			arrowPlot.arrowDistance = arrowDistance.Value;
		}

		private void radioButtonEuler_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the evenly spaced placer switches integrator here; the regular placer keeps the
			// Euler integrator it was given at load time.
			m_evenlyStreamLines.integration = eulerIntegration;
			glControl.Invalidate();
		}

		private void radioButtonRungeKutta_CheckedChanged(object sender, System.EventArgs e)
		{
			m_evenlyStreamLines.integration = rkIntegration;
			glControl.Invalidate();
		}

		private void backgroundVelocity_CheckedChanged(object sender, System.EventArgs e)
		{
			colorTexture.colorMode = ColorTexture.Mode.Velocity;
			glControl.Invalidate();
		}

		private void backgroundPressure_CheckedChanged(object sender, System.EventArgs e)
		{
			colorTexture.colorMode = ColorTexture.Mode.Pressure;
			glControl.Invalidate();
		}

		private void backgroundVorticity_CheckedChanged(object sender, System.EventArgs e)
		{
			colorTexture.colorMode = ColorTexture.Mode.Vorticity;
			glControl.Invalidate();
		}

		private void arrowsSizeScale_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			glControl.Invalidate();
		}

		private void arrowDistance_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			glControl.Invalidate();
		}

		/// <summary>
		/// Smooth texturing can only be toggled while texturing is on. Its own checked state is
		/// kept when texturing is switched off.
		/// </summary>
		private void checkBoxTexturing_CheckedChanged(object sender, System.EventArgs e)
		{
			m_evenlyStreamLines.textured = checkBoxTexturing.Checked;
			regularStreamlines.textured = checkBoxTexturing.Checked;
			checkBoxSmoothTexture.Enabled = checkBoxTexturing.Checked;
			glControl.Invalidate();
		}

		private void checkBoxGlyphs_CheckedChanged(object sender, System.EventArgs e)
		{
			m_evenlyStreamLines.glyphsEnabled = checkBoxGlyphs.Checked;
			regularStreamlines.glyphsEnabled = checkBoxGlyphs.Checked;
			glControl.Invalidate();
		}

		private void checkBoxSmoothTexture_CheckedChanged(object sender, System.EventArgs e)
		{
			m_evenlyStreamLines.smoothTextured = checkBoxSmoothTexture.Checked;
			regularStreamlines.smoothTextured= checkBoxSmoothTexture.Checked;
			glControl.Invalidate();	
		}

		/// <summary>
		/// The scroll bar is inverted: step = 1 − value × 0.01. Value 0 gives 1.00, value 50 gives
		/// 0.50, and the maximum of 99 gives 0.01, so moving down shrinks the step.
		/// </summary>
		private void vScrollBarStepSize_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			float stepSize = 1.0f - vScrollBarStepSize.Value * 0.01f;
			textBoxStepSize.Text = String.Format("{0:#0.00}",stepSize);
			eulerIntegration.stepSize = stepSize;
			rkIntegration.stepSize = stepSize;
			glControl.Invalidate();
		}

		private void textBoxStepSize_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only Enter commits the text. Any other key still triggers a repaint through the
			// Invalidate call below.
			if( e.KeyCode == Keys.Enter )
			{
				try
				{
					// The parsed value is capped at 1.0 and mapped back onto the scroll bar as
					// round(100 − 100 × step), so 0.25 gives 75. Parsing and formatting follow the
					// current culture's decimal separator.
					float stepSize = Math.Min( float.Parse(textBoxStepSize.Text),1.0f );
					vScrollBarStepSize.Value = (int)Math.Round(100.0f - 100.0f*stepSize);
					// The integrators are updated only after the scroll bar accepts the value. If
					// parsing fails, or the value maps outside 0..99 (for example a step of 0 or
					// below), the exception skips these lines and the old step stays in effect.
					eulerIntegration.stepSize = stepSize;
					rkIntegration.stepSize = stepSize;
					textBoxStepSize.SelectAll();
				}
				catch(Exception)
				{
				}
				finally
				{
					// The text is always rewritten from the scroll bar, so after bad input it
					// reverts to the step that is still in effect.
					textBoxStepSize.Text = String.Format("{0:#0.00}",1.0 - vScrollBarStepSize.Value * 0.01);
				}

			}
			glControl.Invalidate();
		}

		private void textBoxStepSize_Leave(object sender, System.EventArgs e)
		{
			try
			{
				// Leaving the box applies the same parse, cap and scroll-bar mapping as pressing
				// Enter.
				float stepSize = Math.Min( float.Parse(textBoxStepSize.Text),1.0f );
				vScrollBarStepSize.Value = (int)Math.Round(100.0f - 100.0f*stepSize);
				eulerIntegration.stepSize = stepSize;
				rkIntegration.stepSize = stepSize;
			}
			catch(Exception)
			{
			}
			finally
			{
				textBoxStepSize.Text = String.Format("{0:#0.00}",1.0 - vScrollBarStepSize.Value * 0.01);
			}

			glControl.Invalidate();
		}

		private void trackBarRegularGrid_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Converts the track value by value × 0.01, so the default 25 gives 0.25, the same
			// spacing set at load.
			regularStreamlines.dSep = trackBarRegularGrid.Value * 0.01f;
			glControl.Invalidate();		
		}

		private void trackBarPeriod_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Period comes straight from the track bar, which ranges from 50 to 500 with 100 as
			// its default.
			eulerIntegration.period = trackBarPeriod.Value;
			rkIntegration.period = trackBarPeriod.Value;
			glControl.Invalidate();		
		}

		private void buttonClearManual_Click(object sender, System.EventArgs e)
		{
			// Clears the lines held by the regular placer, which the "manually" placement option
			// uses.
			regularStreamlines.clear();
			glControl.Invalidate();
		}

		private void radioButtonGrid_CheckedChanged(object sender, System.EventArgs e)
		{
			// Which placement the GL control draws is decided by its mode, not by which placer
			// objects exist; every placer is built at load time.
			glControl.mode = FlowVisGL.StreamlineMode.Regular;
			glControl.Invalidate();
		}

		private void radioButtonManual_CheckedChanged(object sender, System.EventArgs e)
		{
			glControl.mode = FlowVisGL.StreamlineMode.Manual;
			glControl.Invalidate();
		}

		private void radioButtonEvenlySpaced_CheckedChanged(object sender, System.EventArgs e)
		{
			glControl.mode = FlowVisGL.StreamlineMode.Evenly;
			glControl.Invalidate();
		}

		private void trackBarGlyphSize_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Glyph size goes to the integrators, not to the placers, so evenly spaced and regular
			// lines share it.
			rkIntegration.glyphSize = trackBarGlyphSize.Value;
			eulerIntegration.glyphSize = trackBarGlyphSize.Value;
			glControl.Invalidate();		
		}

		private void trackBarTapering_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The "line width" track bar sets thickness only on the evenly spaced placer. Its
			// default of 3 matches the 3.0 set at load.
			m_evenlyStreamLines.lineThickness  = trackBarTapering.Value;
			glControl.Invalidate();					
		}

		private void checkBoxTaper_CheckedChanged(object sender, System.EventArgs e)
		{
			// Tapering is a flag on the GL control, separate from the line thickness stored in the
			// placer.
			glControl.renderTapering = checkBoxTaper.Checked;
			glControl.Invalidate();					
		}
	}
}
