// STAND-IN for eflash.exe, the outside firmware download tool that the Update form starts as
//   eflash.exe -i IP -m MAC "file"   (MAC as six hex bytes joined by '.')
// It checks the arguments, reads the firmware file and reports what it would download where, on the
// console and in eflash.log beside itself. It sends nothing anywhere.
using System;
using System.IO;
using System.Linq;
using System.Net;

static class Program
{
    static int Main(string[] args)
    {
        string report;
        int result = 1;
        byte b;
        IPAddress ip;
        if (args.Length != 5 || args[0] != "-i" || args[2] != "-m" || !IPAddress.TryParse(args[1], out ip)
            || args[3].Split('.').Length != 6
            || !args[3].Split('.').All(x => byte.TryParse(x, System.Globalization.NumberStyles.HexNumber, null, out b)))
            report = "usage: eflash -i IP -m MAC \"file\"";
        else if (!File.Exists(args[4]))
            report = "firmware file not found: " + args[4];
        else
        {
            report = "would download " + File.ReadAllBytes(args[4]).Length + " bytes of " + args[4] + " to " + args[1] + " (MAC " + args[3] + ")";
            result = 0;
        }
        Console.WriteLine(report);
        // Update starts it as "<folder>\\eflash.exe": under mono that backslash is part of the name
        string here = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar));
        File.AppendAllText(Path.Combine(here, "eflash.log"), report + Environment.NewLine);
        return result;
    }
}
