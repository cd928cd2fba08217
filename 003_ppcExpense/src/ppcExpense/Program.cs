using System;
using System.Windows.Forms;
using Entities;
using Logic;

namespace ppcExpense
{
    public static class Program
    {
        /// <summary>
        /// The main entry point of the program.
        /// </summary>
        [STAThread]
        static void Main()
        {
            LoadCache();
            Application.Run(new FrmMain());
        }

        /// <summary>
        /// Fills Logic.Cache from the settings file; the forms read it from their constructors on.
        /// </summary>
        public static void LoadCache()
        {
            Cache cache = Cache.Instance;
            cache.SubTypes = IO.GetSubTypes();
            cache.Currencies = IO.GetCurrencies();
            cache.BaseCurrency = IO.GetBaseCurrency();

            // Each type element of the file is one button; its id gives its place.
            foreach (CustomButton button in IO.GetCustomButtons())
            {
                switch (button.Id)
                {
                    case 1: cache.CustomButton1 = button; break;
                    case 2: cache.CustomButton2 = button; break;
                    case 3: cache.CustomButton3 = button; break;
                    case 4: cache.CustomButton4 = button; break;
                    case 5: cache.CustomButton5 = button; break;
                    case 6: cache.CustomButton6 = button; break;
                    case 7: cache.CustomButton7 = button; break;
                    case 8: cache.CustomButton8 = button; break;
                    case 9: cache.CustomButton9 = button; break;
                }
            }
        }
    }
}
