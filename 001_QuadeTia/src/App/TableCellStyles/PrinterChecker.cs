/*
 * Returns the name of the default printer by checking each installed printer in turn. It returns
 * null when no printer is installed or none is the default.
 */
namespace App.TableCellStyles
{
    static class PrinterChecker
    {
        public static string FindDefaultPrinterName()
        {
            foreach (string printer in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                // A fresh settings object per name keeps each IsDefaultPrinter check tied to that
                // printer.
                var settings = new System.Drawing.Printing.PrinterSettings();
                settings.PrinterName = printer;
                if (settings.IsDefaultPrinter)
                    return printer;
            }
            return null;
        }
    }
}
