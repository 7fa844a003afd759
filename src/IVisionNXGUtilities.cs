/*
 * COM-visible contract for scripting a VI from a recipe and reading the plugin's file version.
 */
using System.Runtime.InteropServices;


namespace NationalInstruments.VisionCOMPlugin.Interfaces
{
    [Guid(VisionNXGUtilities.InterfaceId)]
    [ComVisible(true)]
    public interface IVisionNXGUtilities
    {
        void ScriptGvi(string codegenRecipe, bool waitUntilDone);
        /// <summary>
        /// Same as ScriptGvi, but the recipe arrives as bytes, which the implementation decodes as
        /// UTF-8.
        /// </summary>
        void ScriptGvi2(byte[] codegenRecipe, bool waitUntilDone);
        string GetVersion();
    }
}
