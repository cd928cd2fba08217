using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ppcExpense
{
    public static class FormUtils
    {
        private static SizeF scaleFactor = SizeF.Empty;
        private static FrmExpense expenseForm = null;
        private static FrmReport reportForm = null;
        private static FrmStatistics statisticsForm = null;
        private static Dictionary<Form, Form> previousForms = new Dictionary<Form, Form>();

        /// <summary>
        /// The screen's dots per inch over 96, in each direction. The forms are laid out for 96 dpi.
        /// </summary>
        public static SizeF ScaleFactor
        {
            get
            {
                // Read once on first access and cached.
                if (scaleFactor.IsEmpty)
                {
                    using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                    {
                        scaleFactor = new SizeF(g.DpiX / 96F, g.DpiY / 96F);
                    }
                }

                return scaleFactor;
            }
        }

        /// <summary>
        /// Each form is created on first use, after the start has filled Logic.Cache, and kept for
        /// the program's life.
        /// </summary>
        public static FrmExpense ExpenseForm
        {
            get
            {
                if (expenseForm == null)
                    expenseForm = new FrmExpense();

                return expenseForm;
            }
        }

        public static FrmReport ReportForm
        {
            get
            {
                if (reportForm == null)
                    reportForm = new FrmReport();

                return reportForm;
            }
        }

        public static FrmStatistics StatisticsForm
        {
            get
            {
                if (statisticsForm == null)
                    statisticsForm = new FrmStatistics();

                return statisticsForm;
            }
        }

        /// <summary>
        /// Shows next and hides current; PreviousForm(next) returns to current.
        /// </summary>
        public static void NextForm(Form current, Form next)
        {
            previousForms[next] = current;
            next.Show();
            current.Hide();
        }

        /// <summary>
        /// Shows the form that opened current and hides current.
        /// </summary>
        public static void PreviousForm(Form current)
        {
            previousForms[current].Show();
            current.Hide();
        }

        /// <summary>
        /// Drops the list of the combo box down.
        /// </summary>
        public static void OpenComboBox(ComboBox comboBox)
        {
            comboBox.DroppedDown = true;
        }

        /// <summary>
        /// Opens the calendar of the picker: the F4 key drops it down. The key is handed to the
        /// picker's own key handling, since Mono's SendKeys sends F4 as the letter S.
        /// </summary>
        public static void OpenDateTimePicker(DateTimePicker picker)
        {
            picker.Focus();
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(picker, new object[] { new KeyEventArgs(Keys.F4) });
        }
    }
}
