/*
 * Runs a modal dialog that gathers settings for converting the Vietnamese code table of AutoCAD
 * TEXT and MTEXT entities. It collects source and destination table indexes, an optional text
 * style, a case change and the picked entities. The constructor fills the combo boxes from the
 * static arrays and from the drawing's text styles, and the control event handlers keep the
 * private fields in step with the controls. btSelect adds entity ids to objCol, and btOK checks
 * them before closing with OK. The caller then reads everything at once through the data property
 * as a DataChangeCode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using acadApp = Autodesk.AutoCAD.ApplicationServices.Application;

namespace Acad_command
{
    public class AcadForm : Form
    {
        /// <summary>
        /// Order matters: an item's position becomes the Source index passed out, so index 5 is the
        /// unknown source and the constructor's default.
        /// </summary>
        public static string[] FontArr = new[] {"Unicode", "VNI-Windows", "TCVN3(ABC)", "Unicode tổ hợp", "UTF-8","unKnown"};
        /// <summary>
        /// Matches FontArr by position except the last slot, so a Dest index of 5 means NoSign
        /// rather than unknown.
        /// </summary>
        public static string[] FontArrDes = new[] { "Unicode", "VNI-Windows", "TCVN3(ABC)", "Unicode tổ hợp", "UTF-8", "NoSign" };
        private int Dest_id;
        private IContainer components;
        private Button btOK;
        private Button btCancel;
        private GroupBox groupBox1;
        private ComboBox cboDest;
        private ComboBox cboSource;
        private Label label2;
        private Label label1;
        private GroupBox groupBox2;
        private RadioButton radioStyle2;
        private RadioButton radioStyle1;
        private ComboBox cboStyle;
        private GroupBox groupBox3;
        private RadioButton radioCase3;
        private RadioButton radioCase2;
        private RadioButton radioCase1;
        private Button btSelect;
        private Button btHelp;
        /// <summary>
        /// Starts at 5 to match the source combo's default, which btOK_Click exempts from the
        /// same-table check.
        /// </summary>
        private int Source_id = 5;
        private string Style_Name = string.Empty;
        private string ChangeCase = "Normal";
        /// <summary>
        /// Grows across every btSelect click and is handed by reference to DataChangeCode.
        /// </summary>
        private ObjectIdCollection objCol = new ObjectIdCollection();

        /// <summary>
        /// Setting SelectedIndex here raises the SelectedIndexChanged handlers wired in
        /// InitializeComponent, so Source_id and Dest_id take 5 and 0 from the controls before the
        /// user touches them.
        /// </summary>
        public AcadForm()
        {
            InitializeComponent();
            cboSource.Items.AddRange(FontArr);
            //Định nghĩa mặc định là unKnown
            cboSource.SelectedIndex = 5;
            cboDest.Items.AddRange(FontArrDes);
            //Định nghĩa mặc định là mã Unicode
            cboDest.SelectedIndex = 0;

            // Add style name vào combobox
            Document doc = acadApp.DocumentManager.MdiActiveDocument;
            List<string> styleName = Cad_CMD.GetTextStyleInDwg(doc.Database);
            foreach (var name in styleName)
            {
                cboStyle.Items.Add(name);
            }
            //Thuật toán xách định style name
            cboStyle.Text = Cad_CMD.GetCurrentTextStyle(doc.Database);
            // Stays disabled until radioStyle2 is checked; until then Style_Name stays empty, meaning
            // keep the style.
            cboStyle.Enabled = false;
        }

        //Thuật toán xử lý khi nhấn nút OK
        private void btOK_Click(object sender, EventArgs e)
        {
            // Check objCol ko rỗng mới thực hiện OK
            if (objCol.Count <= 0)
            {
                MessageBox.Show("Hãy chọn Text cần chuyển bảng mã !", "Thông báo");
                btSelect.Focus();
                // DialogResult stays None, which keeps the dialog open.
                this.DialogResult = DialogResult.None;
                return;
            }
            //Check mã nguồn khác mã đích
            if (Source_id != 5 && Dest_id == Source_id)
            {
                // Reached for, say, source 1 and dest 1; source 5 with dest 5 (unknown to NoSign)
                // never gets here, because source 5 skips the comparison.
                acadApp.ShowAlertDialog("Phải chọn mã đích khác mã nguồn !");
                cboDest.Focus();
                this.DialogResult = DialogResult.None;
                return;
            }
            // btOK sets DialogResult.OK only here, once the checks pass: a button that carries it
            // closes the dialog under Mono before its Click handler can keep it open.
            this.DialogResult = DialogResult.OK;

        }
        //Thực hiện Cancel Form
        private void btCancel_Click(object sender, EventArgs e)
        {
            // btCancel also carries DialogResult.Cancel and is the form's CancelButton, so
            // pressing Escape ends here too.
            Close();
        }

        // set mã nguồn
        private void cboSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            Source_id = cboSource.SelectedIndex;
        }

        // set mã đích
        private void cboDest_SelectedIndexChanged(object sender, EventArgs e)
        {
            Dest_id = cboDest.SelectedIndex;
        }

        //Lọc kiểu chữ trong combobox
        private void cboStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null if no item is selected, which would throw here. Selecting the
            // current style in the constructor raises this too, so only "Thay đổi" takes the name.
            if (radioStyle2.Checked)
                Style_Name = cboStyle.SelectedItem.ToString();
        }

        //Lọc đối tượng Text
        private void btSelect_Click(object sender, EventArgs e)
        {
            
            var ed = acadApp.DocumentManager.MdiActiveDocument.Editor;

            var pso = new PromptSelectionOptions();
            pso.MessageForAdding = "\nChọn Text cần chuyển bảng mã : ";
            // DXF group code 0 filters by entity type, and the comma list matches either TEXT or
            // MTEXT.
            var typval = new TypedValue[1]
            {
                new TypedValue(0, "TEXT,MTEXT")
            };
            var filter = new SelectionFilter(typval);
            PromptSelectionResult selt;
            // Hides the modal dialog while the user picks in the drawing, and shows it again after.
            using (ed.StartUserInteraction(this))
                selt = ed.GetSelection(pso, filter);

            // A cancelled or empty pick leaves objCol unchanged, so earlier selections are kept.
            if (selt.Status == PromptStatus.OK)
            {
                var collection = selt.Value;
                foreach (var id in collection.GetObjectIds())
                {
                    // Skips ids already collected, so text picked in two separate selections is
                    // stored only once.
                    if (!objCol.Contains(id))
                    {
                        objCol.Add(id);
                    }
                }
            }
        }


        public DataChangeCode data
        {
            get
            {
                // Builds a new object on each read, but it holds this form's own objCol rather
                // than a copy.
                return new DataChangeCode(this.objCol,Source_id,Dest_id,Style_Name,ChangeCase);
            }

        }


        // Xác định có thay đổi stylename hay ko
        private void radioStyle1_CheckedChanged(object sender, EventArgs e)
        {
            // Runs when "Không đổi" becomes checked and resets Style_Name to empty, undoing any
            // name taken while "Thay đổi" was on.
            if (radioStyle1.Checked == true)
            {
                Style_Name = string.Empty;
                cboStyle.Enabled = false;
            }
        }

        private void radioStyle2_CheckedChanged(object sender, EventArgs e)
        {
            if (radioStyle2.Checked == true)
            {
                //Thuật toán chọn kiểu dáng
                Style_Name = cboStyle.SelectedItem.ToString();
                cboStyle.Enabled = true;
            }
        }

        //Check Radio như 1 button
        private void radioCase1_CheckedChanged(object sender, EventArgs e)
        {
            if (radioCase1.Checked == true)
            {
                // ChangeCase holds one of three literal strings, Normal, UpperCase or LowerCase,
                // and passes unchanged into DataChangeCode.ChCase.
                ChangeCase = "Normal";
            }
        }

        private void radioCase2_CheckedChanged(object sender, EventArgs e)
        {
            if (radioCase2.Checked == true)
            {
                ChangeCase = "UpperCase";
            }
        }

        private void radioCase3_CheckedChanged(object sender, EventArgs e)
        {
            if (radioCase3.Checked == true)
            {
                ChangeCase = "LowerCase";
            }
        }

        private void AcadForm_KeyDown(object sender, KeyEventArgs e)
        {
        }

        //Hiển thị thông báo help
        private void btHelp_Click(object sender, EventArgs e)
        {
            acadApp.ShowAlertDialog("Phần Help đang thực hiện.\nCám ơn bạn đã sử dụng công cụ này!");
            // Returns focus to the dialog after the alert closes.
            this.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes components only on an explicit Dispose, not on the finalizer path where
            // disposing is false.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Because AcceptButton is btOK, pressing Enter also goes through btOK_Click's checks
        /// before the dialog can close with OK.
        /// </summary>
        private void InitializeComponent()
        {
            btOK = new Button();
            btCancel = new Button();
            groupBox1 = new GroupBox();
            cboDest = new ComboBox();
            cboSource = new ComboBox();
            label2 = new Label();
            label1 = new Label();
            groupBox2 = new GroupBox();
            cboStyle = new ComboBox();
            radioStyle2 = new RadioButton();
            radioStyle1 = new RadioButton();
            groupBox3 = new GroupBox();
            radioCase3 = new RadioButton();
            radioCase2 = new RadioButton();
            radioCase1 = new RadioButton();
            btSelect = new Button();
            btHelp = new Button();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            SuspendLayout();
            // 
            // btOK
            // 
            btOK.Location = new Point(34, 168);
            btOK.Name = "btOK";
            btOK.Size = new Size(65, 22);
            btOK.TabIndex = 0;
            btOK.Text = "Convert";
            btOK.UseVisualStyleBackColor = true;
            btOK.Click += btOK_Click;
            // 
            // btCancel
            // 
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Location = new Point(126, 168);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(58, 22);
            btCancel.TabIndex = 1;
            btCancel.Text = "Cancel";
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Click += btCancel_Click;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(cboDest);
            groupBox1.Controls.Add(cboSource);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new Point(5, 6);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(185, 75);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "Bảng mã";
            // 
            // cboDest
            // 
            cboDest.DropDownStyle = ComboBoxStyle.DropDownList;
            cboDest.FormattingEnabled = true;
            cboDest.Location = new Point(87, 47);
            cboDest.Name = "cboDest";
            cboDest.Size = new Size(90, 21);
            cboDest.TabIndex = 3;
            cboDest.SelectedIndexChanged += cboDest_SelectedIndexChanged;
            // 
            // cboSource
            // 
            cboSource.DropDownStyle = ComboBoxStyle.DropDownList;
            cboSource.FormattingEnabled = true;
            cboSource.Location = new Point(88, 19);
            cboSource.Name = "cboSource";
            cboSource.Size = new Size(90, 21);
            cboSource.TabIndex = 2;
            cboSource.SelectedIndexChanged += cboSource_SelectedIndexChanged;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(12, 46);
            label2.Name = "label2";
            label2.Size = new Size(48, 13);
            label2.TabIndex = 1;
            label2.Text = "Mã đích";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(10, 19);
            label1.Name = "label1";
            label1.Size = new Size(55, 13);
            label1.TabIndex = 0;
            label1.Text = "Mã nguồn";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(cboStyle);
            groupBox2.Controls.Add(radioStyle2);
            groupBox2.Controls.Add(radioStyle1);
            groupBox2.Location = new Point(5, 82);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(185, 70);
            groupBox2.TabIndex = 3;
            groupBox2.TabStop = false;
            groupBox2.Text = "Kiểu chữ";
            // 
            // cboStyle
            // 
            cboStyle.DropDownStyle = ComboBoxStyle.DropDownList;
            cboStyle.FormattingEnabled = true;
            cboStyle.Location = new Point(89, 44);
            cboStyle.Name = "cboStyle";
            cboStyle.Size = new Size(90, 21);
            cboStyle.TabIndex = 2;
            cboStyle.SelectedIndexChanged += cboStyle_SelectedIndexChanged;
            // 
            // radioStyle2
            // 
            radioStyle2.AutoSize = true;
            radioStyle2.Location = new Point(6, 45);
            radioStyle2.Name = "radioStyle2";
            radioStyle2.Size = new Size(67, 17);
            radioStyle2.TabIndex = 1;
            radioStyle2.Text = "Thay đổi";
            radioStyle2.UseVisualStyleBackColor = true;
            radioStyle2.CheckedChanged += radioStyle2_CheckedChanged;
            // 
            // radioStyle1
            // 
            radioStyle1.AutoSize = true;
            radioStyle1.Checked = true;
            radioStyle1.Location = new Point(6, 17);
            radioStyle1.Name = "radioStyle1";
            radioStyle1.Size = new Size(74, 17);
            radioStyle1.TabIndex = 0;
            radioStyle1.TabStop = true;
            radioStyle1.Text = "Không đổi";
            radioStyle1.UseVisualStyleBackColor = true;
            radioStyle1.CheckedChanged += radioStyle1_CheckedChanged;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(radioCase3);
            groupBox3.Controls.Add(radioCase2);
            groupBox3.Controls.Add(radioCase1);
            groupBox3.Location = new Point(199, 6);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(93, 75);
            groupBox3.TabIndex = 4;
            groupBox3.TabStop = false;
            groupBox3.Text = "Change case";
            // 
            // radioCase3
            // 
            radioCase3.AutoSize = true;
            radioCase3.Location = new Point(6, 54);
            radioCase3.Name = "radioCase3";
            radioCase3.Size = new Size(80, 17);
            radioCase3.TabIndex = 2;
            radioCase3.Text = "Chữ thường";
            radioCase3.UseVisualStyleBackColor = true;
            radioCase3.CheckedChanged += radioCase3_CheckedChanged;
            // 
            // radioCase2
            // 
            radioCase2.AutoSize = true;
            radioCase2.Location = new Point(6, 36);
            radioCase2.Name = "radioCase2";
            radioCase2.Size = new Size(76, 17);
            radioCase2.TabIndex = 1;
            radioCase2.Text = "Chữ in hoa";
            radioCase2.UseVisualStyleBackColor = true;
            radioCase2.CheckedChanged += radioCase2_CheckedChanged;
            // 
            // radioCase1
            // 
            radioCase1.AutoSize = true;
            radioCase1.Checked = true;
            radioCase1.Location = new Point(6, 18);
            radioCase1.Name = "radioCase1";
            radioCase1.Size = new Size(74, 17);
            radioCase1.TabIndex = 0;
            radioCase1.TabStop = true;
            radioCase1.Text = "Không đổi";
            radioCase1.UseVisualStyleBackColor = true;
            radioCase1.CheckedChanged += radioCase1_CheckedChanged;
            // 
            // btSelect
            // 
            btSelect.Location = new Point(199, 87);
            btSelect.Name = "btSelect";
            btSelect.Size = new Size(93, 65);
            btSelect.TabIndex = 5;
            btSelect.Text = "Chọn Text, Mtext";
            btSelect.UseVisualStyleBackColor = true;
            btSelect.Click += btSelect_Click;
            // 
            // btHelp
            // 
            btHelp.Location = new Point(209, 168);
            btHelp.Name = "btHelp";
            btHelp.Size = new Size(68, 22);
            btHelp.TabIndex = 6;
            btHelp.Text = "Help";
            btHelp.UseVisualStyleBackColor = true;
            btHelp.Click += btHelp_Click;
            // 
            // AcadForm
            // 
            AcceptButton = btOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btCancel;
            ClientSize = new Size(301, 202);
            Controls.Add(btHelp);
            Controls.Add(btSelect);
            Controls.Add(groupBox3);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            Controls.Add(btCancel);
            Controls.Add(btOK);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AcadForm";
            Text = "Chuyển bảng mã tiếng Việt";
            KeyDown += AcadForm_KeyDown;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ResumeLayout(false);

        }
    }
}
