namespace PIC_PGM
    {
    partial class picProg
        {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(picProg));
            this.ConsoleTB = new System.Windows.Forms.TextBox();
            this.PortCB = new System.Windows.Forms.ComboBox();
            this.OpenBTN = new System.Windows.Forms.Button();
            this.ScanBTN = new System.Windows.Forms.Button();
            this.CheckBTN = new System.Windows.Forms.Button();
            this.CodeTB = new System.Windows.Forms.TextBox();
            this.EepromTB = new System.Windows.Forms.TextBox();
            this.ModelCB = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.IdBTN = new System.Windows.Forms.Button();
            this.ReadBTN = new System.Windows.Forms.Button();
            this.Conf1TB = new System.Windows.Forms.TextBox();
            this.Conf2TB = new System.Windows.Forms.TextBox();
            this.Conf3TB = new System.Windows.Forms.TextBox();
            this.Conf6TB = new System.Windows.Forms.TextBox();
            this.Conf5TB = new System.Windows.Forms.TextBox();
            this.Conf4TB = new System.Windows.Forms.TextBox();
            this.Conf7TB = new System.Windows.Forms.TextBox();
            this.Oscal1TB = new System.Windows.Forms.TextBox();
            this.Oscal2TB = new System.Windows.Forms.TextBox();
            this.Oscal3TB = new System.Windows.Forms.TextBox();
            this.ChipIdTB = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.LoadBTN = new System.Windows.Forms.Button();
            this.SaveBTN = new System.Windows.Forms.Button();
            this.WriteBTN = new System.Windows.Forms.Button();
            this.EraseBTN = new System.Windows.Forms.Button();
            this.VerifyBTN = new System.Windows.Forms.Button();
            this.RdConfBTN = new System.Windows.Forms.Button();
            this.WrConfBTN = new System.Windows.Forms.Button();
            this.RdOscBTN = new System.Windows.Forms.Button();
            this.WrOscBTN = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ConsoleTB
            // 
            this.ConsoleTB.Location = new System.Drawing.Point(461, 512);
            this.ConsoleTB.Multiline = true;
            this.ConsoleTB.Name = "ConsoleTB";
            this.ConsoleTB.Size = new System.Drawing.Size(192, 56);
            this.ConsoleTB.TabIndex = 0;
            // 
            // PortCB
            // 
            this.PortCB.FormattingEnabled = true;
            this.PortCB.Location = new System.Drawing.Point(574, 17);
            this.PortCB.Name = "PortCB";
            this.PortCB.Size = new System.Drawing.Size(73, 24);
            this.PortCB.TabIndex = 1;
            // 
            // OpenBTN
            // 
            this.OpenBTN.Location = new System.Drawing.Point(495, 49);
            this.OpenBTN.Name = "OpenBTN";
            this.OpenBTN.Size = new System.Drawing.Size(73, 29);
            this.OpenBTN.TabIndex = 2;
            this.OpenBTN.Text = "Open";
            this.OpenBTN.UseVisualStyleBackColor = true;
            this.OpenBTN.Click += new System.EventHandler(this.OpenBTN_Click);
            // 
            // ScanBTN
            // 
            this.ScanBTN.Location = new System.Drawing.Point(495, 14);
            this.ScanBTN.Name = "ScanBTN";
            this.ScanBTN.Size = new System.Drawing.Size(73, 29);
            this.ScanBTN.TabIndex = 3;
            this.ScanBTN.Text = "Scan";
            this.ScanBTN.UseVisualStyleBackColor = true;
            this.ScanBTN.Click += new System.EventHandler(this.ScanBTN_Click);
            // 
            // CheckBTN
            // 
            this.CheckBTN.Location = new System.Drawing.Point(574, 49);
            this.CheckBTN.Name = "CheckBTN";
            this.CheckBTN.Size = new System.Drawing.Size(73, 29);
            this.CheckBTN.TabIndex = 4;
            this.CheckBTN.Text = "Check";
            this.CheckBTN.UseVisualStyleBackColor = true;
            this.CheckBTN.Click += new System.EventHandler(this.CheckBTN_Click);
            // 
            // CodeTB
            // 
            this.CodeTB.Font = new System.Drawing.Font("Consolas", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.CodeTB.Location = new System.Drawing.Point(2, 8);
            this.CodeTB.Multiline = true;
            this.CodeTB.Name = "CodeTB";
            this.CodeTB.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.CodeTB.Size = new System.Drawing.Size(414, 371);
            this.CodeTB.TabIndex = 5;
            // 
            // EepromTB
            // 
            this.EepromTB.Font = new System.Drawing.Font("Consolas", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.EepromTB.Location = new System.Drawing.Point(2, 385);
            this.EepromTB.Multiline = true;
            this.EepromTB.Name = "EepromTB";
            this.EepromTB.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.EepromTB.Size = new System.Drawing.Size(414, 190);
            this.EepromTB.TabIndex = 6;
            // 
            // ModelCB
            // 
            this.ModelCB.FormattingEnabled = true;
            this.ModelCB.Location = new System.Drawing.Point(524, 112);
            this.ModelCB.Name = "ModelCB";
            this.ModelCB.Size = new System.Drawing.Size(123, 24);
            this.ModelCB.TabIndex = 7;
            this.ModelCB.SelectedIndexChanged += new System.EventHandler(this.ModelCB_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(576, 91);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 16);
            this.label1.TabIndex = 8;
            this.label1.Text = "Device";
            // 
            // IdBTN
            // 
            this.IdBTN.Location = new System.Drawing.Point(433, 466);
            this.IdBTN.Name = "IdBTN";
            this.IdBTN.Size = new System.Drawing.Size(73, 29);
            this.IdBTN.TabIndex = 9;
            this.IdBTN.Text = "Get ID";
            this.IdBTN.UseVisualStyleBackColor = true;
            this.IdBTN.Click += new System.EventHandler(this.IdBTN_Click);
            // 
            // ReadBTN
            // 
            this.ReadBTN.Location = new System.Drawing.Point(433, 92);
            this.ReadBTN.Name = "ReadBTN";
            this.ReadBTN.Size = new System.Drawing.Size(73, 29);
            this.ReadBTN.TabIndex = 10;
            this.ReadBTN.Text = "Read";
            this.ReadBTN.UseVisualStyleBackColor = true;
            this.ReadBTN.Click += new System.EventHandler(this.ReadBTN_Click);
            // 
            // Conf1TB
            // 
            this.Conf1TB.Location = new System.Drawing.Point(579, 156);
            this.Conf1TB.Name = "Conf1TB";
            this.Conf1TB.Size = new System.Drawing.Size(68, 22);
            this.Conf1TB.TabIndex = 11;
            this.Conf1TB.Text = "FFFF";
            // 
            // Conf2TB
            // 
            this.Conf2TB.Location = new System.Drawing.Point(579, 184);
            this.Conf2TB.Name = "Conf2TB";
            this.Conf2TB.Size = new System.Drawing.Size(68, 22);
            this.Conf2TB.TabIndex = 12;
            this.Conf2TB.Text = "FFFF";
            // 
            // Conf3TB
            // 
            this.Conf3TB.Location = new System.Drawing.Point(579, 212);
            this.Conf3TB.Name = "Conf3TB";
            this.Conf3TB.Size = new System.Drawing.Size(68, 22);
            this.Conf3TB.TabIndex = 13;
            this.Conf3TB.Text = "FFFF";
            // 
            // Conf6TB
            // 
            this.Conf6TB.Location = new System.Drawing.Point(579, 296);
            this.Conf6TB.Name = "Conf6TB";
            this.Conf6TB.Size = new System.Drawing.Size(68, 22);
            this.Conf6TB.TabIndex = 16;
            this.Conf6TB.Text = "FFFF";
            // 
            // Conf5TB
            // 
            this.Conf5TB.Location = new System.Drawing.Point(579, 268);
            this.Conf5TB.Name = "Conf5TB";
            this.Conf5TB.Size = new System.Drawing.Size(68, 22);
            this.Conf5TB.TabIndex = 15;
            this.Conf5TB.Text = "FFFF";
            // 
            // Conf4TB
            // 
            this.Conf4TB.Location = new System.Drawing.Point(579, 240);
            this.Conf4TB.Name = "Conf4TB";
            this.Conf4TB.Size = new System.Drawing.Size(68, 22);
            this.Conf4TB.TabIndex = 14;
            this.Conf4TB.Text = "FFFF";
            // 
            // Conf7TB
            // 
            this.Conf7TB.Location = new System.Drawing.Point(579, 324);
            this.Conf7TB.Name = "Conf7TB";
            this.Conf7TB.Size = new System.Drawing.Size(68, 22);
            this.Conf7TB.TabIndex = 17;
            this.Conf7TB.Text = "FFFF";
            // 
            // Oscal1TB
            // 
            this.Oscal1TB.Location = new System.Drawing.Point(579, 369);
            this.Oscal1TB.Name = "Oscal1TB";
            this.Oscal1TB.Size = new System.Drawing.Size(68, 22);
            this.Oscal1TB.TabIndex = 18;
            this.Oscal1TB.Text = "FFFF";
            // 
            // Oscal2TB
            // 
            this.Oscal2TB.Location = new System.Drawing.Point(579, 397);
            this.Oscal2TB.Name = "Oscal2TB";
            this.Oscal2TB.Size = new System.Drawing.Size(68, 22);
            this.Oscal2TB.TabIndex = 19;
            this.Oscal2TB.Text = "FFFF";
            // 
            // Oscal3TB
            // 
            this.Oscal3TB.Location = new System.Drawing.Point(579, 425);
            this.Oscal3TB.Name = "Oscal3TB";
            this.Oscal3TB.Size = new System.Drawing.Size(68, 22);
            this.Oscal3TB.TabIndex = 20;
            this.Oscal3TB.Text = "FFFF";
            // 
            // ChipIdTB
            // 
            this.ChipIdTB.Location = new System.Drawing.Point(579, 469);
            this.ChipIdTB.Name = "ChipIdTB";
            this.ChipIdTB.Size = new System.Drawing.Size(68, 22);
            this.ChipIdTB.TabIndex = 21;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(521, 159);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 16);
            this.label2.TabIndex = 22;
            this.label2.Text = "Config1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(521, 187);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(52, 16);
            this.label3.TabIndex = 23;
            this.label3.Text = "Config2";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(521, 215);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 16);
            this.label4.TabIndex = 24;
            this.label4.Text = "Config3";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(521, 243);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(52, 16);
            this.label5.TabIndex = 25;
            this.label5.Text = "Config4";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(521, 271);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(52, 16);
            this.label6.TabIndex = 26;
            this.label6.Text = "Config5";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(521, 299);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(52, 16);
            this.label7.TabIndex = 27;
            this.label7.Text = "Config6";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(521, 327);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(52, 16);
            this.label8.TabIndex = 28;
            this.label8.Text = "Config7";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(521, 372);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(49, 16);
            this.label9.TabIndex = 29;
            this.label9.Text = "Oscal1";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(521, 400);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(49, 16);
            this.label10.TabIndex = 30;
            this.label10.Text = "Oscal2";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(521, 428);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(49, 16);
            this.label11.TabIndex = 31;
            this.label11.Text = "Oscal3";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(553, 472);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(20, 16);
            this.label12.TabIndex = 32;
            this.label12.Text = "ID";
            // 
            // LoadBTN
            // 
            this.LoadBTN.Location = new System.Drawing.Point(433, 390);
            this.LoadBTN.Name = "LoadBTN";
            this.LoadBTN.Size = new System.Drawing.Size(73, 29);
            this.LoadBTN.TabIndex = 33;
            this.LoadBTN.Text = "Load";
            this.LoadBTN.UseVisualStyleBackColor = true;
            this.LoadBTN.Click += new System.EventHandler(this.LoadBTN_Click);
            // 
            // SaveBTN
            // 
            this.SaveBTN.Location = new System.Drawing.Point(433, 425);
            this.SaveBTN.Name = "SaveBTN";
            this.SaveBTN.Size = new System.Drawing.Size(73, 29);
            this.SaveBTN.TabIndex = 34;
            this.SaveBTN.Text = "Save";
            this.SaveBTN.UseVisualStyleBackColor = true;
            this.SaveBTN.Click += new System.EventHandler(this.SaveBTN_Click);
            // 
            // WriteBTN
            // 
            this.WriteBTN.Location = new System.Drawing.Point(433, 126);
            this.WriteBTN.Name = "WriteBTN";
            this.WriteBTN.Size = new System.Drawing.Size(73, 29);
            this.WriteBTN.TabIndex = 35;
            this.WriteBTN.Text = "Write";
            this.WriteBTN.UseVisualStyleBackColor = true;
            this.WriteBTN.Click += new System.EventHandler(this.WriteBTN_Click);
            // 
            // EraseBTN
            // 
            this.EraseBTN.Location = new System.Drawing.Point(433, 161);
            this.EraseBTN.Name = "EraseBTN";
            this.EraseBTN.Size = new System.Drawing.Size(73, 29);
            this.EraseBTN.TabIndex = 36;
            this.EraseBTN.Text = "Erase";
            this.EraseBTN.UseVisualStyleBackColor = true;
            this.EraseBTN.Click += new System.EventHandler(this.EraseBTN_Click);
            // 
            // VerifyBTN
            // 
            this.VerifyBTN.Location = new System.Drawing.Point(433, 196);
            this.VerifyBTN.Name = "VerifyBTN";
            this.VerifyBTN.Size = new System.Drawing.Size(73, 29);
            this.VerifyBTN.TabIndex = 37;
            this.VerifyBTN.Text = "Verify";
            this.VerifyBTN.UseVisualStyleBackColor = true;
            this.VerifyBTN.Click += new System.EventHandler(this.VerifyBTN_Click);
            // 
            // RdConfBTN
            // 
            this.RdConfBTN.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.RdConfBTN.Location = new System.Drawing.Point(433, 240);
            this.RdConfBTN.Name = "RdConfBTN";
            this.RdConfBTN.Size = new System.Drawing.Size(73, 29);
            this.RdConfBTN.TabIndex = 38;
            this.RdConfBTN.Text = "RD Cfg";
            this.RdConfBTN.UseVisualStyleBackColor = true;
            this.RdConfBTN.Click += new System.EventHandler(this.RdConfBTN_Click);
            // 
            // WrConfBTN
            // 
            this.WrConfBTN.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.WrConfBTN.Location = new System.Drawing.Point(433, 275);
            this.WrConfBTN.Name = "WrConfBTN";
            this.WrConfBTN.Size = new System.Drawing.Size(73, 29);
            this.WrConfBTN.TabIndex = 39;
            this.WrConfBTN.Text = "WR Cfg";
            this.WrConfBTN.UseVisualStyleBackColor = true;
            this.WrConfBTN.Click += new System.EventHandler(this.WrConfBTN_Click);
            // 
            // RdOscBTN
            // 
            this.RdOscBTN.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.RdOscBTN.Location = new System.Drawing.Point(433, 310);
            this.RdOscBTN.Name = "RdOscBTN";
            this.RdOscBTN.Size = new System.Drawing.Size(73, 29);
            this.RdOscBTN.TabIndex = 40;
            this.RdOscBTN.Text = "RD Osc";
            this.RdOscBTN.UseVisualStyleBackColor = true;
            this.RdOscBTN.Click += new System.EventHandler(this.RdOscBTN_Click);
            // 
            // WrOscBTN
            // 
            this.WrOscBTN.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.WrOscBTN.Location = new System.Drawing.Point(433, 345);
            this.WrOscBTN.Name = "WrOscBTN";
            this.WrOscBTN.Size = new System.Drawing.Size(73, 29);
            this.WrOscBTN.TabIndex = 41;
            this.WrOscBTN.Text = "WR Osc";
            this.WrOscBTN.UseVisualStyleBackColor = true;
            this.WrOscBTN.Click += new System.EventHandler(this.WrOscBTN_Click);
            // 
            // picProg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(658, 580);
            this.Controls.Add(this.WrOscBTN);
            this.Controls.Add(this.RdOscBTN);
            this.Controls.Add(this.WrConfBTN);
            this.Controls.Add(this.RdConfBTN);
            this.Controls.Add(this.VerifyBTN);
            this.Controls.Add(this.EraseBTN);
            this.Controls.Add(this.WriteBTN);
            this.Controls.Add(this.SaveBTN);
            this.Controls.Add(this.LoadBTN);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ChipIdTB);
            this.Controls.Add(this.Oscal3TB);
            this.Controls.Add(this.Oscal2TB);
            this.Controls.Add(this.Oscal1TB);
            this.Controls.Add(this.Conf7TB);
            this.Controls.Add(this.Conf6TB);
            this.Controls.Add(this.Conf5TB);
            this.Controls.Add(this.Conf4TB);
            this.Controls.Add(this.Conf3TB);
            this.Controls.Add(this.Conf2TB);
            this.Controls.Add(this.Conf1TB);
            this.Controls.Add(this.ReadBTN);
            this.Controls.Add(this.IdBTN);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ModelCB);
            this.Controls.Add(this.EepromTB);
            this.Controls.Add(this.CodeTB);
            this.Controls.Add(this.CheckBTN);
            this.Controls.Add(this.ScanBTN);
            this.Controls.Add(this.OpenBTN);
            this.Controls.Add(this.PortCB);
            this.Controls.Add(this.ConsoleTB);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "picProg";
            this.Text = "Pic Prog";
            this.ResumeLayout(false);
            this.PerformLayout();

            }

        private System.Windows.Forms.TextBox ConsoleTB;
        private System.Windows.Forms.ComboBox PortCB;
        private System.Windows.Forms.Button OpenBTN;
        private System.Windows.Forms.Button ScanBTN;
        private System.Windows.Forms.Button CheckBTN;
        private System.Windows.Forms.TextBox CodeTB;
        private System.Windows.Forms.TextBox EepromTB;
        private System.Windows.Forms.ComboBox ModelCB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button IdBTN;
        private System.Windows.Forms.Button ReadBTN;
        private System.Windows.Forms.TextBox Conf1TB;
        private System.Windows.Forms.TextBox Conf2TB;
        private System.Windows.Forms.TextBox Conf3TB;
        private System.Windows.Forms.TextBox Conf6TB;
        private System.Windows.Forms.TextBox Conf5TB;
        private System.Windows.Forms.TextBox Conf4TB;
        private System.Windows.Forms.TextBox Conf7TB;
        private System.Windows.Forms.TextBox Oscal1TB;
        private System.Windows.Forms.TextBox Oscal2TB;
        private System.Windows.Forms.TextBox Oscal3TB;
        private System.Windows.Forms.TextBox ChipIdTB;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button LoadBTN;
        private System.Windows.Forms.Button SaveBTN;
        private System.Windows.Forms.Button WriteBTN;
        private System.Windows.Forms.Button EraseBTN;
        private System.Windows.Forms.Button VerifyBTN;
        private System.Windows.Forms.Button RdConfBTN;
        private System.Windows.Forms.Button WrConfBTN;
        private System.Windows.Forms.Button RdOscBTN;
        private System.Windows.Forms.Button WrOscBTN;
        }
    }
