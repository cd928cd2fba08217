/*
 * Builds the main screen's grid of type buttons from the nine button settings in Logic.Cache, so
 * Program.LoadCache has to run before this form is constructed. A tap hands the button's caption
 * to the shared expense form and switches to it through FormUtils.NextForm, so that form's Back
 * can return here. Each resize splits the client area into a three-by-three grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Entities;
using Logic;

namespace ppcExpense
{
    /// <summary>
    /// The main form: one button for each type, which opens a new entry of that type.
    /// </summary>
    public class FrmMain : System.Windows.Forms.Form
    {
        private Button[] typeButtons;

        public FrmMain()
        {
            // The array order fixes each button's slot: index i lands in column i % 3 and row i /
            // 3. All nine cache entries must be set, since the loop reads each one's Id.
            CustomButton[] customButtons = new CustomButton[] {
                Cache.Instance.CustomButton1, Cache.Instance.CustomButton2, Cache.Instance.CustomButton3,
                Cache.Instance.CustomButton4, Cache.Instance.CustomButton5, Cache.Instance.CustomButton6,
                Cache.Instance.CustomButton7, Cache.Instance.CustomButton8, Cache.Instance.CustomButton9 };

            this.SuspendLayout();
            typeButtons = new Button[customButtons.Length];
            for (int i = 0; i < customButtons.Length; i++)
            {
                typeButtons[i] = new Button();
                // The name carries the settings id, not the array index, so a search for btnType2
                // finds the button with id 2.
                typeButtons[i].Name = "btnType" + customButtons[i].Id;
                typeButtons[i].Text = customButtons[i].Name;
                typeButtons[i].Enabled = customButtons[i].Enabled;
                typeButtons[i].Click += new System.EventHandler(this.btnType_Click);
                this.Controls.Add(typeButtons[i]);
            }

            // No button gets bounds here: Resize places them once the form has its real size.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Name = "FrmMain";
            this.Text = "Expenses";
            this.Resize += new System.EventHandler(this.FrmMain_Resize);
            this.ResumeLayout(false);
        }

        private void btnType_Click(object sender, System.EventArgs e)
        {
            // The caption, not the id, is passed on as the entry's type.
            FormUtils.ExpenseForm.ResetFormAndFocus(((Button)sender).Text);
            FormUtils.NextForm(this, FormUtils.ExpenseForm);
        }

        private void FrmMain_Resize(object sender, System.EventArgs e)
        {
            // Three rows of three buttons fill the client area, so the grid follows the screen in
            // portrait, landscape and square alike.
            int cellWidth = this.ClientSize.Width / 3;
            // A 240 by 268 client area gives 80 by 89 cells, since integer division drops the
            // remainder. Index 4 is column 1 and row 1, so its bounds are (83, 92) with size 74 by
            // 83, which leaves a 3-pixel margin inside each cell.
            int cellHeight = this.ClientSize.Height / 3;
            for (int i = 0; i < typeButtons.Length; i++)
            {
                typeButtons[i].Bounds = new Rectangle((i % 3) * cellWidth + 3, (i / 3) * cellHeight + 3,
                                                      cellWidth - 6, cellHeight - 6);
            }
        }
    }
}
