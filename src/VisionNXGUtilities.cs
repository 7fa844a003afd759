using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using NationalInstruments.GTemplateScripting;

namespace NationalInstruments.VisionCOMPlugin.Interfaces
{
    /// <summary>
    /// Shared makes the container hand every importer the same instance. ClassInterfaceType.None
    /// exposes only IVisionNXGUtilities to COM clients.
    /// </summary>
    [Export(typeof(IVisionNXGUtilities))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(ClassId)]
    [ComVisible(true)]
    public sealed class VisionNXGUtilities : IVisionNXGUtilities
    {
        /// <summary>
        /// The unique ID for the coclass.
        /// </summary>
        internal const string ClassId = "A40662B2-C5E3-4BE7-8700-02FDD2812018";

        /// <summary>
        /// The unique ID for the IVisionNXGUtilities interface defined on the COCLASS.
        /// </summary>
        internal const string InterfaceId = "8132389F-46D5-4BA4-8A4F-ED95D9A8C1C3";

        /// <summary>
        /// Gets the property used to access the scripting engine for LabVIEW.
        /// </summary>
        [Import(typeof(IMocScriptor))]
        internal IMocScriptor ScriptingEngine { get; set; }

        public void ScriptGvi(string codegenRecipe, bool waitUntilDone)
        {
            try
            {
                // When not waiting, errors raised after the call returns never reach the caller.
                if (waitUntilDone)
                {
                    //Script the VI from the passed in recipe, and wait for the command to finish executing.
                    ScriptingEngine.ScriptVIAsync(codegenRecipe).Wait();
                }
                else
                {
                    //Script the VI from the passed in recipe, but don't wait for the command to finish before returning.
                    ScriptingEngine.ScriptVIAsync(codegenRecipe);
                }
            }
            catch (AggregateException ae)
            {
                // Wait wraps task failures in AggregateException. GetBaseException surfaces the
                // innermost cause's message.
                throw new InvalidOperationException($"Error thrown in {MethodBase.GetCurrentMethod().Name} - {ae.GetBaseException().Message}", ae);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // A bare throw keeps the original stack trace for the COM caller.
                throw;
            }
        }

        public void ScriptGvi2(byte[] codegenRecipe, bool waitUntilDone)
        {
            try
            {
                // A null array throws here and is rethrown by the general handler. An empty array
                // becomes an empty recipe. Invalid UTF-8 sequences decode to U+FFFD rather than
                // failing.
                string recipe_string = System.Text.Encoding.UTF8.GetString(codegenRecipe);
                if (waitUntilDone)
                {
                    //Script the VI from the passed in recipe, and wait for the command to finish executing.
                    ScriptingEngine.ScriptVIAsync(recipe_string).Wait();
                }
                else
                {
                    //Script the VI from the passed in recipe, but don't wait for the command to finish before returning.
                    ScriptingEngine.ScriptVIAsync(recipe_string);
                }
            }
            catch (AggregateException ae)
            {
                throw new InvalidOperationException($"Error thrown in {MethodBase.GetCurrentMethod().Name} - {ae.GetBaseException().Message}", ae);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        public string GetVersion()
        {
            Assembly executing_assembly = Assembly.GetExecutingAssembly();
            // This reads the file version resource of the loaded assembly's file, not the assembly
            // version.
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(executing_assembly.Location);
            return fileVersionInfo.FileVersion;
        }
    }
}
