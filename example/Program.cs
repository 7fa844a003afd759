using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using NationalInstruments.GTemplateScripting;
using NationalInstruments.VisionCOMPlugin.Interfaces;

namespace NationalInstruments.VisionCOMPlugin.Example
{
    /// <summary>
    /// Does the host's part: composes the plug-in with the stand-in scripting engine, then makes one
    /// call as a COM client would: GetVersion, or ScriptGvi or ScriptGvi2 FILE [nowait].
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var catalog = new AggregateCatalog(
                new AssemblyCatalog(typeof(VisionNXGUtilities).Assembly),
                new AssemblyCatalog(typeof(IMocScriptor).Assembly));
            using var container = new CompositionContainer(catalog);
            IVisionNXGUtilities utilities = container.GetExportedValue<IVisionNXGUtilities>();
            bool waitUntilDone = !(args.Length > 2 && args[2] == "nowait");
            switch (args[0])
            {
                case "GetVersion":
                    Console.WriteLine(utilities.GetVersion());
                    break;
                case "ScriptGvi":
                    utilities.ScriptGvi(File.ReadAllText(args[1]), waitUntilDone);
                    break;
                case "ScriptGvi2":
                    utilities.ScriptGvi2(File.ReadAllBytes(args[1]), waitUntilDone);
                    break;
            }
            if (!waitUntilDone)
            {
                // The host stays up while its engine works.
                Console.ReadLine();
            }
        }
    }
}
