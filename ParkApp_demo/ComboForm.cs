/*
 * A list-picker dialog: the caller fills the list through Items, shows the form, and reads
 * Selected after it closes. The ok button stores the highlighted string and the cancel button
 * stores null.
 */
namespace ParkApp_demo
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	public class ComboForm : Form
	{
		private System.ComponentModel.IContainer components;
		private ListBox listBox1;
		private Button button1;
		private Button button2;
		public string Selected;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Items.Add("1");
			this.listBox1.Items.Add("2");
			this.listBox1.Location = new System.Drawing.Point(26, 13);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(271, 142);
			this.listBox1.TabIndex = 0;
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(26, 164);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(111, 44);
			this.button1.TabIndex = 1;
			this.button1.Text = "ok";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(176, 163);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(121, 44);
			this.button2.TabIndex = 2;
			this.button2.Text = "cancel";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// ComboForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(313, 215);
			this.ControlBox = false;
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.listBox1);
			this.MinimizeBox = false;
			this.Name = "ComboForm";
			this.Text = "Select";
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		public ComboForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Replaces every existing row, including the two placeholder rows added in
		/// InitializeComponent.
		/// </summary>
		public List<string> Items {
			set {
				listBox1.Items.Clear();
				foreach(string i in value)
					listBox1.Items.Add(i);
			}
		}

		private void button2_Click(object sender, EventArgs e)
		{
			Selected = null;
			Close();
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// If no row is highlighted, SelectedItem is null, so Selected is also null.
			Selected = listBox1.SelectedItem as string;
			Close();
		}
	}
}
