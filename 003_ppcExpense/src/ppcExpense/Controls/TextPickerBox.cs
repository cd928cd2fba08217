using System;
using System.Drawing;
using System.Windows.Forms;

namespace ppcExpense.Controls
{
    /// <summary>
    /// A small panel on its owner form that asks for a line of text. It stays hidden until Show.
    /// </summary>
    public class TextPickerBox : Panel
    {
        private Label lblCaption = new Label();
        // Created with the field initializers, so Text works while the base constructor runs.
        private TextBox tbText = new TextBox();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        public event EventHandler OnOk;
        public event EventHandler OnCancel;

        public TextPickerBox(Form owner)
        {
            // Designer coordinates are in 96-dpi units, scaled like the forms' layouts.
            int w = (int)FormUtils.ScaleFactor.Width;
            int h = (int)FormUtils.ScaleFactor.Height;

            lblCaption.Font = new Font("Tahoma", 9F, FontStyle.Bold);
            lblCaption.Location = new Point(4 * w, 4 * h);
            lblCaption.Size = new Size(190 * w, 20 * h);

            tbText.Location = new Point(4 * w, 28 * h);
            tbText.Size = new Size(190 * w, 21 * h);

            btnOk.Location = new Point(20 * w, 56 * h);
            btnOk.Size = new Size(72 * w, 28 * h);
            btnOk.Text = "Ok";
            btnOk.Click += new EventHandler(btnOk_Click);

            btnCancel.Location = new Point(106 * w, 56 * h);
            btnCancel.Size = new Size(72 * w, 28 * h);
            btnCancel.Text = "Cancel";
            btnCancel.Click += new EventHandler(btnCancel_Click);

            this.BackColor = SystemColors.Info;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Size = new Size(200 * w, 92 * h);
            this.Controls.Add(lblCaption);
            this.Controls.Add(tbText);
            this.Controls.Add(btnOk);
            this.Controls.Add(btnCancel);
            this.Visible = false;
            owner.Controls.Add(this);
        }

        /// <summary>
        /// Gets or sets the text typed into the box
        /// </summary>
        public override string Text
        {
            get { return tbText.Text; }
            set { tbText.Text = value; }
        }

        /// <summary>
        /// Shows the box over the other controls of the form
        /// </summary>
        /// <param name="caption">What to ask for</param>
        /// <param name="text">The text to edit</param>
        public void Show(string caption, string text)
        {
            lblCaption.Text = caption;
            tbText.Text = text;
            this.Visible = true;
            this.BringToFront();
            tbText.Focus();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Visible = false;
            if (OnOk != null)
                OnOk(this, EventArgs.Empty);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Visible = false;
            if (OnCancel != null)
                OnCancel(this, EventArgs.Empty);
        }
    }
}
