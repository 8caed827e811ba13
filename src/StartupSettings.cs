/*
 * Constructor-only options object that sets startup defaults inherited from WinFormsOptions, such
 * as DPI-unaware mode, automatic start, the CliApplication assembly in wgn.whi and several
 * log-level values.
 */
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

public class StartupSettings : WinFormsOptions
{
    public StartupSettings()
    {
        wgn.whc = false;
        wgn.whb = aox.Default;
        wgn.whe = true;
        // Only the assembly that contains CliApplication is listed. The collection expression
        // builds a new array for each instance.
        wgn.whi = [typeof(CliApplication).Assembly];
        HighDpi = HighDpiMode.DpiUnaware;
        UseDefaults = true;
        AutoStart = true;
        wgt = true;
        wgo = new gh
        {
            wih = true,
            wii = true,
            wig = hx.Roaming,
        };
        wgq.whz = new hc(LogLevel.Error, LogLevel.None, LogLevel.None);
        wgq.wid = new hc(LogLevel.Warning, LogLevel.None, LogLevel.None);
        wgq.whw = LogLevel.Error;
    }
}
