/*
 * Windows Forms window that drives a log conversion: the user picks an input and an output path,
 * ticks the fields to emit and picks a delimiter. CONVERT builds a Process from these settings and
 * starts it. A timer polls that Process for progress, completion and abort. The Converting flag
 * ties the handlers together: it gates CONVERT and CANCEL and tells the timer whether there is
 * anything to poll.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;

namespace ChameleonBAG
{
	/// <summary>
	/// This class defines the layout of the user interface
	/// called on by the Chameleon application.
	/// </summary>
	public class Main : Form
	{
		/// <summary>
		/// Set only after Start succeeds and cleared by the timer once the Process reports
		/// Complete, so it is true exactly while p is worth polling.
		/// </summary>
		bool Converting;

		/// <summary>
		/// The current conversion; it is replaced on each CONVERT and read only while Converting is
		/// true.
		/// </summary>
		Process	p;

		private System.ComponentModel.IContainer components;

		private Button btnBrowseIn;
		private Button btnBrowseOut;
        private TextBox tbInFile;
        private TextBox tbOutFile;
		private OpenFileDialog openFileDialog;
		private SaveFileDialog saveFileDialog;
		private Label label1;
		private Label label2;
		private Timer timer1;
		private GroupBox gbDelimiter;
		private RadioButton rbSemicolon;
		private RadioButton rbSpace;
		private RadioButton rbComma;
		private RadioButton rbTab;
		private GroupBox gbConversion;
		private Label label4;
		private Label label3;
        private GroupBox gbFields;
        private CheckBox cbRefLvl;
        private CheckBox cbResBW;
        private CheckBox cbSpectrum;
        private Button btnConvert;
        private ProgressBarPlus pbpProgress;
        private CheckBox cbLongitude;
        private CheckBox cbLatitude;
        private CheckBox cbGPSTime;
        private CheckBox cbGPSDate;
        private Button btnCancel;
        private CheckBox cbSingle;
        private CheckBox cbPacket;
        private CheckBox cbHeader;
        private TextBox tbTotalBytes;
        private TextBox tbBytesRead;
        private Label label5;
        private CheckBox cbSingleMultipath;

		public Main()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Handles event when the Browse button is pressed.
		/// Prompts the user to select a file
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnBrowseIn_Click(object sender, EventArgs e)
		{
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				tbInFile.Text = openFileDialog.FileName;
				// Drops the last four characters on the assumption of a dot and a three-letter
				// extension, e.g. "C:\log.bag" becomes "C:\log", which yields "C:\log.out".
				string output = tbInFile.Text.Substring(0,tbInFile.Text.Length-4);
				tbOutFile.Text = output + ".out";
				FileInfo fi = new FileInfo(tbInFile.Text);
				// The file size is shown before any run starts; during a run the timer overwrites
				// it with the Process's own TotalBytes.
				tbTotalBytes.Text = fi.Length.ToString();
			}
		}

		/// <summary>
		/// Handles events when the Browse button for the output file is
		/// pressed. Prompts the user to select a file location
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnBrowseOut_Click(object sender, EventArgs e)
		{
			if(saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				tbOutFile.Text = saveFileDialog.FileName;
			}
		}


		
		/// <summary>
		/// Handles events when the Convert button has been pressed.  Here we
		/// set up and begin the conversion process.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnConvert_Click(object sender, EventArgs e)
		{
			// A run still going keeps the output file; CANCEL stops it first.
			if (Converting)
				return;
			// Reset so a previous run's 100 does not linger while the new run starts.
			pbpProgress.Value = 0;						
			p = new Process(tbInFile.Text,tbOutFile.Text);
			p.Delimiter = GetDelimiter();
			p.SelectionKey = MakeSelectionKey();
			// Start opens both files, so a missing input or an output that can't be made is
			// reported here and no run begins.
			try
			{
				p.Start();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}
			// Set only after a successful Start, so a failed Start leaves the timer idle.
			Converting = true;
		}

		/// <summary>
		/// Handles the CANCEL button: stops a running conversion, which the timer then reports
		/// as aborted.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (Converting)
				p.Cancel();
		}

		/// <summary>
		/// Polls the running conversion, updating the progress display and
		/// reporting when the conversion has finished or been aborted.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timer1_Tick(object sender, EventArgs e)
		{
			if (Converting)
			{
				// Completion is checked before progress, so the final tick shows a result message
				// rather than a partial percentage.
				if (p.Complete())
				{
					// Cleared before the message box is shown, so timer ticks that arrive while
					// the box is open do not report the same finish a second time.
					Converting = false;

					if (p.Abend())
					{
						MessageBox.Show("Conversion Aborted");
						return;
					}
					else
					{
						// Forced to 100 because the last polled value may have been lower when the
						// run finished.
						pbpProgress.Value = 100;
						MessageBox.Show("Conversion Complete");
						return;
					}
				}
				else
				{
					// The bar's Min is 0 and its Max is 100, so the Process's percentage maps onto
					// it directly.
					pbpProgress.Value = p.GetPercentComplete();
					tbBytesRead.Text = p.BytesRead.ToString();
					tbTotalBytes.Text = p.TotalBytes.ToString();
				}
			}
		}

		
		
		/// <summary>
		/// This function creates a selection key to be passed on
		/// to the parser.  The key is a bit-encoded variable that selects the 
		/// fields to include in the conversion process.
		/// </summary>
		/// <returns></returns>
		private uint MakeSelectionKey()
		{
			// Each box adds its own bit, so the sum equals a bitwise OR.
			uint k=0;
			if (cbHeader.Checked) k+=BAG.SK_HEADER;
			if (cbRefLvl.Checked) k+=BAG.SK_REFLEVEL;
			if (cbResBW.Checked) k+=BAG.SK_RESBW;

			if (cbGPSDate.Checked) k+=BAG.SK_GPSDATE;
			if (cbGPSTime.Checked) k+=BAG.SK_GPSTIME;
			if (cbLatitude.Checked) k+=BAG.SK_LATITUDE;
			if (cbLongitude.Checked) k+=BAG.SK_LONGITUDE;

			if (cbSpectrum.Checked) k+=BAG.SK_SPECTRUM;
			if (cbPacket.Checked) k+=BAG.SK_PACKET;
			if (cbSingle.Checked) k+=BAG.SK_SINGLE;
            if (cbSingleMultipath.Checked) k += BAG.SK_SINGLE_MP;

			// With no box checked, k stays 0 and is passed to the Process as is.
			return k;
		}

		
		/// <summary>
		/// This function reads the radio buttons in the delimiter group box
		/// to determine the field delimiter
		/// </summary>
		/// <returns></returns>
		private string GetDelimiter()
		{
			// The first checked button wins. Tab is checked by default, and comma is returned when
			// no other choice is checked.
			if (rbTab.Checked) return "\t";
			if (rbSpace.Checked) return " ";
			if (rbSemicolon.Checked) return ";";
			return ",";
		}

        #region Windows generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
            this.btnBrowseIn = new System.Windows.Forms.Button();
            this.btnBrowseOut = new System.Windows.Forms.Button();
            this.tbInFile = new System.Windows.Forms.TextBox();
            this.tbOutFile = new System.Windows.Forms.TextBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.gbDelimiter = new System.Windows.Forms.GroupBox();
            this.rbSemicolon = new System.Windows.Forms.RadioButton();
            this.rbSpace = new System.Windows.Forms.RadioButton();
            this.rbComma = new System.Windows.Forms.RadioButton();
            this.rbTab = new System.Windows.Forms.RadioButton();
            this.gbConversion = new System.Windows.Forms.GroupBox();
            this.tbTotalBytes = new System.Windows.Forms.TextBox();
            this.tbBytesRead = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pbpProgress = new ChameleonBAG.ProgressBarPlus();
            this.btnConvert = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.gbFields = new System.Windows.Forms.GroupBox();
            this.cbSingleMultipath = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cbSingle = new System.Windows.Forms.CheckBox();
            this.cbPacket = new System.Windows.Forms.CheckBox();
            this.cbLongitude = new System.Windows.Forms.CheckBox();
            this.cbLatitude = new System.Windows.Forms.CheckBox();
            this.cbGPSTime = new System.Windows.Forms.CheckBox();
            this.cbGPSDate = new System.Windows.Forms.CheckBox();
            this.cbSpectrum = new System.Windows.Forms.CheckBox();
            this.cbRefLvl = new System.Windows.Forms.CheckBox();
            this.cbResBW = new System.Windows.Forms.CheckBox();
            this.cbHeader = new System.Windows.Forms.CheckBox();
            this.gbDelimiter.SuspendLayout();
            this.gbConversion.SuspendLayout();
            this.gbFields.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBrowseIn
            // 
            this.btnBrowseIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowseIn.Location = new System.Drawing.Point(402, 9);
            this.btnBrowseIn.Name = "btnBrowseIn";
            this.btnBrowseIn.Size = new System.Drawing.Size(75, 20);
            this.btnBrowseIn.TabIndex = 0;
            this.btnBrowseIn.Text = "Browse";
            this.btnBrowseIn.UseVisualStyleBackColor = true;
            this.btnBrowseIn.Click += new System.EventHandler(this.btnBrowseIn_Click);
            // 
            // btnBrowseOut
            // 
            this.btnBrowseOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowseOut.Location = new System.Drawing.Point(402, 31);
            this.btnBrowseOut.Name = "btnBrowseOut";
            this.btnBrowseOut.Size = new System.Drawing.Size(75, 20);
            this.btnBrowseOut.TabIndex = 1;
            this.btnBrowseOut.Text = "Browse";
            this.btnBrowseOut.UseVisualStyleBackColor = true;
            this.btnBrowseOut.Click += new System.EventHandler(this.btnBrowseOut_Click);
            // 
            // tbInFile
            // 
            this.tbInFile.Location = new System.Drawing.Point(94, 9);
            this.tbInFile.Name = "tbInFile";
            this.tbInFile.Size = new System.Drawing.Size(302, 20);
            this.tbInFile.TabIndex = 3;
            // 
            // tbOutFile
            // 
            this.tbOutFile.Location = new System.Drawing.Point(94, 31);
            this.tbOutFile.Name = "tbOutFile";
            this.tbOutFile.Size = new System.Drawing.Size(302, 20);
            this.tbOutFile.TabIndex = 4;
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "bag";
            this.openFileDialog.FileName = "log.bag";
            this.openFileDialog.Filter = "BAG files|*.bag|All files|*.*";
            this.openFileDialog.Title = "Open BAG Log File";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Input File";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Output File";
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // gbDelimiter
            // 
            this.gbDelimiter.Controls.Add(this.rbSemicolon);
            this.gbDelimiter.Controls.Add(this.rbSpace);
            this.gbDelimiter.Controls.Add(this.rbComma);
            this.gbDelimiter.Controls.Add(this.rbTab);
            this.gbDelimiter.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbDelimiter.Location = new System.Drawing.Point(462, 273);
            this.gbDelimiter.Name = "gbDelimiter";
            this.gbDelimiter.Size = new System.Drawing.Size(203, 73);
            this.gbDelimiter.TabIndex = 9;
            this.gbDelimiter.TabStop = false;
            this.gbDelimiter.Text = "Field Delimiter";
            // 
            // rbSemicolon
            // 
            this.rbSemicolon.AutoSize = true;
            this.rbSemicolon.Location = new System.Drawing.Point(103, 42);
            this.rbSemicolon.Name = "rbSemicolon";
            this.rbSemicolon.Size = new System.Drawing.Size(83, 17);
            this.rbSemicolon.TabIndex = 3;
            this.rbSemicolon.Text = "Semicolon";
            this.rbSemicolon.UseVisualStyleBackColor = true;
            // 
            // rbSpace
            // 
            this.rbSpace.AutoSize = true;
            this.rbSpace.Location = new System.Drawing.Point(103, 19);
            this.rbSpace.Name = "rbSpace";
            this.rbSpace.Size = new System.Drawing.Size(61, 17);
            this.rbSpace.TabIndex = 2;
            this.rbSpace.Text = "Space";
            this.rbSpace.UseVisualStyleBackColor = true;
            // 
            // rbComma
            // 
            this.rbComma.AutoSize = true;
            this.rbComma.Location = new System.Drawing.Point(12, 42);
            this.rbComma.Name = "rbComma";
            this.rbComma.Size = new System.Drawing.Size(65, 17);
            this.rbComma.TabIndex = 1;
            this.rbComma.Text = "Comma";
            this.rbComma.UseVisualStyleBackColor = true;
            // 
            // rbTab
            // 
            this.rbTab.AutoSize = true;
            this.rbTab.Checked = true;
            this.rbTab.Location = new System.Drawing.Point(12, 19);
            this.rbTab.Name = "rbTab";
            this.rbTab.Size = new System.Drawing.Size(47, 17);
            this.rbTab.TabIndex = 0;
            this.rbTab.TabStop = true;
            this.rbTab.Text = "Tab\r\n";
            this.rbTab.UseVisualStyleBackColor = true;
            // 
            // gbConversion
            // 
            this.gbConversion.Controls.Add(this.tbTotalBytes);
            this.gbConversion.Controls.Add(this.tbBytesRead);
            this.gbConversion.Controls.Add(this.btnCancel);
            this.gbConversion.Controls.Add(this.pbpProgress);
            this.gbConversion.Controls.Add(this.btnConvert);
            this.gbConversion.Controls.Add(this.label4);
            this.gbConversion.Controls.Add(this.label3);
            this.gbConversion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbConversion.Location = new System.Drawing.Point(15, 273);
            this.gbConversion.Name = "gbConversion";
            this.gbConversion.Size = new System.Drawing.Size(441, 182);
            this.gbConversion.TabIndex = 10;
            this.gbConversion.TabStop = false;
            this.gbConversion.Text = "Conversion Data";
            // 
            // tbTotalBytes
            // 
            this.tbTotalBytes.Location = new System.Drawing.Point(147, 43);
            this.tbTotalBytes.Name = "tbTotalBytes";
            this.tbTotalBytes.Size = new System.Drawing.Size(145, 20);
            this.tbTotalBytes.TabIndex = 16;
            this.tbTotalBytes.Text = "0";
            this.tbTotalBytes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tbBytesRead
            // 
            this.tbBytesRead.Location = new System.Drawing.Point(147, 23);
            this.tbBytesRead.Name = "tbBytesRead";
            this.tbBytesRead.Size = new System.Drawing.Size(145, 20);
            this.tbBytesRead.TabIndex = 15;
            this.tbBytesRead.Text = "0";
            this.tbBytesRead.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(99, 150);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 26);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "CANCEL";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pbpProgress
            // 
            this.pbpProgress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbpProgress.Location = new System.Drawing.Point(10, 112);
            this.pbpProgress.Max = 100;
            this.pbpProgress.Min = 0;
            this.pbpProgress.Name = "pbpProgress";
            this.pbpProgress.Size = new System.Drawing.Size(416, 32);
            this.pbpProgress.TabIndex = 13;
            this.pbpProgress.Value = 0;
            // 
            // btnConvert
            // 
            this.btnConvert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConvert.Location = new System.Drawing.Point(10, 150);
            this.btnConvert.Name = "btnConvert";
            this.btnConvert.Size = new System.Drawing.Size(81, 26);
            this.btnConvert.TabIndex = 12;
            this.btnConvert.Text = "CONVERT";
            this.btnConvert.UseVisualStyleBackColor = true;
            this.btnConvert.Click += new System.EventHandler(this.btnConvert_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 46);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(71, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Total Bytes";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Bytes Read";
            // 
            // gbFields
            // 
            this.gbFields.Controls.Add(this.cbSingleMultipath);
            this.gbFields.Controls.Add(this.label5);
            this.gbFields.Controls.Add(this.cbSingle);
            this.gbFields.Controls.Add(this.cbPacket);
            this.gbFields.Controls.Add(this.cbLongitude);
            this.gbFields.Controls.Add(this.cbLatitude);
            this.gbFields.Controls.Add(this.cbGPSTime);
            this.gbFields.Controls.Add(this.cbGPSDate);
            this.gbFields.Controls.Add(this.cbSpectrum);
            this.gbFields.Controls.Add(this.cbRefLvl);
            this.gbFields.Controls.Add(this.cbResBW);
            this.gbFields.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbFields.Location = new System.Drawing.Point(15, 68);
            this.gbFields.Name = "gbFields";
            this.gbFields.Size = new System.Drawing.Size(758, 199);
            this.gbFields.TabIndex = 11;
            this.gbFields.TabStop = false;
            this.gbFields.Text = "Field Selection";
            // 
            // cbSingleMultipath
            // 
            this.cbSingleMultipath.AutoSize = true;
            this.cbSingleMultipath.Location = new System.Drawing.Point(244, 88);
            this.cbSingleMultipath.Name = "cbSingleMultipath";
            this.cbSingleMultipath.Size = new System.Drawing.Size(372, 17);
            this.cbSingleMultipath.TabIndex = 10;
            this.cbSingleMultipath.Text = "Single MAC w/Multipath (MAC,Channel,SSID,RSSI,Multipath)";
            this.cbSingleMultipath.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(252, 137);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(389, 39);
            this.label5.TabIndex = 9;
            this.label5.Text = "NOTE: User must log using firmware version 1.2.0 to generate valid signal/noise r" +
                "atios (SNR).";
            // 
            // cbSingle
            // 
            this.cbSingle.AutoSize = true;
            this.cbSingle.Location = new System.Drawing.Point(244, 65);
            this.cbSingle.Name = "cbSingle";
            this.cbSingle.Size = new System.Drawing.Size(421, 17);
            this.cbSingle.TabIndex = 8;
            this.cbSingle.Text = "Single MAC Data (MAC,Channel,SSID,Manufacturer,RSSI,Privacy,AP)";
            this.cbSingle.UseVisualStyleBackColor = true;
            // 
            // cbPacket
            // 
            this.cbPacket.AutoSize = true;
            this.cbPacket.Location = new System.Drawing.Point(244, 42);
            this.cbPacket.Name = "cbPacket";
            this.cbPacket.Size = new System.Drawing.Size(426, 17);
            this.cbPacket.TabIndex = 7;
            this.cbPacket.Text = "Packet Data (MAC,Channel,SSID,Manufacturer,RSSI,SNR,Privacy,AP)";
            this.cbPacket.UseVisualStyleBackColor = true;
            // 
            // cbLongitude
            // 
            this.cbLongitude.AutoSize = true;
            this.cbLongitude.Location = new System.Drawing.Point(18, 87);
            this.cbLongitude.Name = "cbLongitude";
            this.cbLongitude.Size = new System.Drawing.Size(219, 17);
            this.cbLongitude.TabIndex = 6;
            this.cbLongitude.Text = "GPS Longitude (Decimal Degrees)";
            this.cbLongitude.UseVisualStyleBackColor = true;
            // 
            // cbLatitude
            // 
            this.cbLatitude.AutoSize = true;
            this.cbLatitude.Location = new System.Drawing.Point(18, 65);
            this.cbLatitude.Name = "cbLatitude";
            this.cbLatitude.Size = new System.Drawing.Size(209, 17);
            this.cbLatitude.TabIndex = 5;
            this.cbLatitude.Text = "GPS Latitude (Decimal Degrees)";
            this.cbLatitude.UseVisualStyleBackColor = true;
            // 
            // cbGPSTime
            // 
            this.cbGPSTime.AutoSize = true;
            this.cbGPSTime.Location = new System.Drawing.Point(18, 42);
            this.cbGPSTime.Name = "cbGPSTime";
            this.cbGPSTime.Size = new System.Drawing.Size(156, 17);
            this.cbGPSTime.TabIndex = 4;
            this.cbGPSTime.Text = "GPS Time (HH:MM:SS)";
            this.cbGPSTime.UseVisualStyleBackColor = true;
            // 
            // cbGPSDate
            // 
            this.cbGPSDate.AutoSize = true;
            this.cbGPSDate.Location = new System.Drawing.Point(18, 19);
            this.cbGPSDate.Name = "cbGPSDate";
            this.cbGPSDate.Size = new System.Drawing.Size(176, 17);
            this.cbGPSDate.TabIndex = 3;
            this.cbGPSDate.Text = "GPS Date (MM/DD/YYYY)";
            this.cbGPSDate.UseVisualStyleBackColor = true;
            // 
            // cbSpectrum
            // 
            this.cbSpectrum.AutoSize = true;
            this.cbSpectrum.Location = new System.Drawing.Point(244, 19);
            this.cbSpectrum.Name = "cbSpectrum";
            this.cbSpectrum.Size = new System.Drawing.Size(386, 17);
            this.cbSpectrum.TabIndex = 2;
            this.cbSpectrum.Text = "Spectrum Data (Center,Span,Start,Count,Step,RSSI(1)..RSSI(n)";
            this.cbSpectrum.UseVisualStyleBackColor = true;
            // 
            // cbRefLvl
            // 
            this.cbRefLvl.AutoSize = true;
            this.cbRefLvl.Location = new System.Drawing.Point(18, 133);
            this.cbRefLvl.Name = "cbRefLvl";
            this.cbRefLvl.Size = new System.Drawing.Size(120, 17);
            this.cbRefLvl.TabIndex = 1;
            this.cbRefLvl.Text = "Reference Level";
            this.cbRefLvl.UseVisualStyleBackColor = true;
            // 
            // cbResBW
            // 
            this.cbResBW.AutoSize = true;
            this.cbResBW.Location = new System.Drawing.Point(18, 110);
            this.cbResBW.Name = "cbResBW";
            this.cbResBW.Size = new System.Drawing.Size(149, 17);
            this.cbResBW.TabIndex = 0;
            this.cbResBW.Text = "Resolution Bandwidth";
            this.cbResBW.UseVisualStyleBackColor = true;
            // 
            // cbHeader
            // 
            this.cbHeader.AutoSize = true;
            this.cbHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbHeader.Location = new System.Drawing.Point(462, 352);
            this.cbHeader.Name = "cbHeader";
            this.cbHeader.Size = new System.Drawing.Size(144, 17);
            this.cbHeader.TabIndex = 12;
            this.cbHeader.Text = "Include Field Header";
            this.cbHeader.UseVisualStyleBackColor = true;
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(785, 461);
            this.Controls.Add(this.cbHeader);
            this.Controls.Add(this.gbFields);
            this.Controls.Add(this.gbConversion);
            this.Controls.Add(this.gbDelimiter);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbOutFile);
            this.Controls.Add(this.tbInFile);
            this.Controls.Add(this.btnBrowseOut);
            this.Controls.Add(this.btnBrowseIn);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Chameleon (YellowJacket BAG Edition) 1.20";
            this.gbDelimiter.ResumeLayout(false);
            this.gbDelimiter.PerformLayout();
            this.gbConversion.ResumeLayout(false);
            this.gbConversion.PerformLayout();
            this.gbFields.ResumeLayout(false);
            this.gbFields.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        #endregion
    }
}
