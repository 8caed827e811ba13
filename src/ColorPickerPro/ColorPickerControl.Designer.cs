using System.Windows.Forms;

namespace ColorPickerPro {
	partial class ColorPickerControl : UserControlBase, IValueHolder<RgbColor>, IBindable<RgbColor>, IBounded<RgbColor> {
		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">true 如果应释放托管资源；otherwise, false。</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region 组件设计器生成的代码

		/// <summary> 
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent() {
			this.color_preview = new System.Windows.Forms.PictureBox();
			this.third_channel_unit_label = new System.Windows.Forms.Label();
			this.second_channel_unit_label = new System.Windows.Forms.Label();
			this.first_channel_unit_label = new System.Windows.Forms.Label();
			this.copy_button = new System.Windows.Forms.Button();
			this.second_channel_value_label = new System.Windows.Forms.Label();
			this.third_channel_value_label = new System.Windows.Forms.Label();
			this.first_channel_value_label = new System.Windows.Forms.Label();
			this.third_channel_prefix_label = new System.Windows.Forms.Label();
			this.second_channel_prefix_label = new System.Windows.Forms.Label();
			this.output_text_box = new System.Windows.Forms.TextBox();
			this.third_channel_swatch = new System.Windows.Forms.Label();
			this.second_channel_swatch = new System.Windows.Forms.Label();
			this.first_channel_swatch = new System.Windows.Forms.Label();
			this.first_channel_prefix_label = new System.Windows.Forms.Label();
			this.first_channel_numeric = new System.Windows.Forms.NumericUpDown();
			this.second_channel_numeric = new System.Windows.Forms.NumericUpDown();
			this.third_channel_numeric = new System.Windows.Forms.NumericUpDown();
			this.ckv = new System.Windows.Forms.ComboBox();
			this.color_model_combo = new FlagChoiceList();
			((System.ComponentModel.ISupportInitialize)(this.color_preview)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.first_channel_numeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.second_channel_numeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.third_channel_numeric)).BeginInit();
			this.SuspendLayout();
			// 
			// color_preview
			// 
			this.color_preview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.color_preview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.color_preview.Location = new System.Drawing.Point(140, 39);
			this.color_preview.Name = "";
			this.color_preview.Size = new System.Drawing.Size(108, 108);
			this.color_preview.TabIndex = 39;
			this.color_preview.TabStop = false;
			// 
			// third_channel_unit_label
			// 
			this.third_channel_unit_label.Location = new System.Drawing.Point(89, 125);
			this.third_channel_unit_label.Name = "";
			this.third_channel_unit_label.Size = new System.Drawing.Size(42, 19);
			this.third_channel_unit_label.TabIndex = 50;
			this.third_channel_unit_label.Text = "r";
			// 
			// second_channel_unit_label
			// 
			this.second_channel_unit_label.Location = new System.Drawing.Point(89, 85);
			this.second_channel_unit_label.Name = "";
			this.second_channel_unit_label.Size = new System.Drawing.Size(42, 20);
			this.second_channel_unit_label.TabIndex = 49;
			this.second_channel_unit_label.Text = "r";
			// 
			// first_channel_unit_label
			// 
			this.first_channel_unit_label.Location = new System.Drawing.Point(89, 46);
			this.first_channel_unit_label.Name = "";
			this.first_channel_unit_label.Size = new System.Drawing.Size(42, 20);
			this.first_channel_unit_label.TabIndex = 48;
			this.first_channel_unit_label.Text = "r";
			// 
			// copy_button
			// 
			this.copy_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.copy_button.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.copy_button.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
			this.copy_button.Location = new System.Drawing.Point(222, 185);
			this.copy_button.Name = "";
			this.copy_button.Size = new System.Drawing.Size(26, 25);
			this.copy_button.TabIndex = 47;
			this.copy_button.Text = "\uE16F";
			// 
			// second_channel_value_label
			// 
			this.second_channel_value_label.Location = new System.Drawing.Point(59, 85);
			this.second_channel_value_label.Name = "";
			this.second_channel_value_label.Size = new System.Drawing.Size(32, 20);
			this.second_channel_value_label.TabIndex = 46;
			this.second_channel_value_label.Text = "r";
			// 
			// third_channel_value_label
			// 
			this.third_channel_value_label.Location = new System.Drawing.Point(59, 125);
			this.third_channel_value_label.Name = "";
			this.third_channel_value_label.Size = new System.Drawing.Size(32, 19);
			this.third_channel_value_label.TabIndex = 45;
			this.third_channel_value_label.Text = "r";
			// 
			// first_channel_value_label
			// 
			this.first_channel_value_label.Location = new System.Drawing.Point(59, 46);
			this.first_channel_value_label.Name = "";
			this.first_channel_value_label.Size = new System.Drawing.Size(32, 20);
			this.first_channel_value_label.TabIndex = 44;
			this.first_channel_value_label.Text = "r";
			// 
			// third_channel_prefix_label
			// 
			this.third_channel_prefix_label.Location = new System.Drawing.Point(0, 125);
			this.third_channel_prefix_label.Name = "";
			this.third_channel_prefix_label.Size = new System.Drawing.Size(28, 19);
			this.third_channel_prefix_label.TabIndex = 43;
			this.third_channel_prefix_label.Text = "B:";
			this.third_channel_prefix_label.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.third_channel_prefix_label.Visible = false;
			// 
			// second_channel_prefix_label
			// 
			this.second_channel_prefix_label.Location = new System.Drawing.Point(0, 85);
			this.second_channel_prefix_label.Name = "";
			this.second_channel_prefix_label.Size = new System.Drawing.Size(28, 20);
			this.second_channel_prefix_label.TabIndex = 42;
			this.second_channel_prefix_label.Text = "G:";
			this.second_channel_prefix_label.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.second_channel_prefix_label.Visible = false;
			// 
			// output_text_box
			// 
			this.output_text_box.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.output_text_box.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.output_text_box.HideSelection = false;
			this.output_text_box.Location = new System.Drawing.Point(9, 185);
			this.output_text_box.Name = "";
			this.output_text_box.Size = new System.Drawing.Size(207, 23);
			this.output_text_box.TabIndex = 40;
			// 
			// third_channel_swatch
			// 
			this.third_channel_swatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.third_channel_swatch.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
			this.third_channel_swatch.Location = new System.Drawing.Point(10, 118);
			this.third_channel_swatch.Name = "";
			this.third_channel_swatch.Size = new System.Drawing.Size(30, 30);
			this.third_channel_swatch.TabIndex = 38;
			this.third_channel_swatch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// second_channel_swatch
			// 
			this.second_channel_swatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.second_channel_swatch.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
			this.second_channel_swatch.Location = new System.Drawing.Point(10, 78);
			this.second_channel_swatch.Name = "";
			this.second_channel_swatch.Size = new System.Drawing.Size(30, 30);
			this.second_channel_swatch.TabIndex = 37;
			this.second_channel_swatch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// first_channel_swatch
			// 
			this.first_channel_swatch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.first_channel_swatch.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
			this.first_channel_swatch.Location = new System.Drawing.Point(10, 39);
			this.first_channel_swatch.Name = "";
			this.first_channel_swatch.Size = new System.Drawing.Size(30, 30);
			this.first_channel_swatch.TabIndex = 36;
			this.first_channel_swatch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// first_channel_prefix_label
			// 
			this.first_channel_prefix_label.Location = new System.Drawing.Point(0, 46);
			this.first_channel_prefix_label.Name = "";
			this.first_channel_prefix_label.Size = new System.Drawing.Size(28, 20);
			this.first_channel_prefix_label.TabIndex = 41;
			this.first_channel_prefix_label.Text = "R:";
			this.first_channel_prefix_label.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.first_channel_prefix_label.Visible = false;
			// 
			// first_channel_numeric
			// 
			this.first_channel_numeric.Location = new System.Drawing.Point(46, 43);
			this.first_channel_numeric.Name = "";
			this.first_channel_numeric.Size = new System.Drawing.Size(85, 23);
			this.first_channel_numeric.TabIndex = 51;
			this.first_channel_numeric.Visible = false;
			// 
			// second_channel_numeric
			// 
			this.second_channel_numeric.Location = new System.Drawing.Point(46, 82);
			this.second_channel_numeric.Name = "";
			this.second_channel_numeric.Size = new System.Drawing.Size(85, 23);
			this.second_channel_numeric.TabIndex = 52;
			this.second_channel_numeric.Visible = false;
			// 
			// third_channel_numeric
			// 
			this.third_channel_numeric.Location = new System.Drawing.Point(46, 121);
			this.third_channel_numeric.Name = "";
			this.third_channel_numeric.Size = new System.Drawing.Size(85, 23);
			this.third_channel_numeric.TabIndex = 53;
			this.third_channel_numeric.Visible = false;
			// 
			// ckv
			// 
			this.ckv.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.ckv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ckv.Location = new System.Drawing.Point(9, 156);
			this.ckv.Name = "";
			this.ckv.Size = new System.Drawing.Size(239, 23);
			this.ckv.TabIndex = 54;
			// 
			// color_model_combo
			// 
			this.color_model_combo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.color_model_combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.color_model_combo.Location = new System.Drawing.Point(9, 7);
			this.color_model_combo.Name = "";
			this.color_model_combo.Size = new System.Drawing.Size(239, 23);
			this.color_model_combo.TabIndex = 55;
			// 
			// ColorPickerControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.color_model_combo);
			this.Controls.Add(this.ckv);
			this.Controls.Add(this.color_preview);
			this.Controls.Add(this.third_channel_unit_label);
			this.Controls.Add(this.second_channel_unit_label);
			this.Controls.Add(this.first_channel_unit_label);
			this.Controls.Add(this.copy_button);
			this.Controls.Add(this.second_channel_value_label);
			this.Controls.Add(this.third_channel_value_label);
			this.Controls.Add(this.first_channel_value_label);
			this.Controls.Add(this.third_channel_prefix_label);
			this.Controls.Add(this.second_channel_prefix_label);
			this.Controls.Add(this.output_text_box);
			this.Controls.Add(this.third_channel_swatch);
			this.Controls.Add(this.second_channel_swatch);
			this.Controls.Add(this.first_channel_swatch);
			this.Controls.Add(this.first_channel_prefix_label);
			this.Controls.Add(this.third_channel_numeric);
			this.Controls.Add(this.second_channel_numeric);
			this.Controls.Add(this.first_channel_numeric);
			this.Name = "";
			this.ContainerSize = new System.Drawing.Size(256, 216);
			((System.ComponentModel.ISupportInitialize)(this.color_preview)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.first_channel_numeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.second_channel_numeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.third_channel_numeric)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox color_preview;
		private System.Windows.Forms.Label third_channel_unit_label;
		private System.Windows.Forms.Label second_channel_unit_label;
		private System.Windows.Forms.Label first_channel_unit_label;
		private System.Windows.Forms.Button copy_button;
		private System.Windows.Forms.Label second_channel_value_label;
		private System.Windows.Forms.Label third_channel_value_label;
		private System.Windows.Forms.Label first_channel_value_label;
		private System.Windows.Forms.Label third_channel_prefix_label;
		private System.Windows.Forms.Label second_channel_prefix_label;
		private System.Windows.Forms.TextBox output_text_box;
		private System.Windows.Forms.Label third_channel_swatch;
		private System.Windows.Forms.Label second_channel_swatch;
		private System.Windows.Forms.Label first_channel_swatch;
		private System.Windows.Forms.Label first_channel_prefix_label;
		private System.Windows.Forms.NumericUpDown first_channel_numeric;
		private System.Windows.Forms.NumericUpDown second_channel_numeric;
		private System.Windows.Forms.NumericUpDown third_channel_numeric;
		private System.Windows.Forms.ComboBox ckv;
		private FlagChoiceList color_model_combo;
	}
}
