// A stand-in for the host program's scripting engine, which can't be had here: it scripts nothing
// and writes each recipe it is given to standard output.
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace NationalInstruments.GTemplateScripting
{
    /// <summary>
    /// Exported as IMocScriptor, so that a host's container imports it into the plug-in.
    /// </summary>
    [Export(typeof(IMocScriptor))]
    public sealed class MocScriptor : IMocScriptor
    {
        public async Task ScriptVIAsync(string codegenRecipe)
        {
            // The work runs after the call returns, as the host's engine does.
            await Task.Yield();
            if (string.IsNullOrEmpty(codegenRecipe))
            {
                throw new ArgumentException("The codegen recipe is empty: there is nothing to script.");
            }
            Console.WriteLine(codegenRecipe);
        }
    }
}
