using System.Threading.Tasks;

namespace NationalInstruments.GTemplateScripting
{
    /// <summary>
    /// The host program's scripting engine, as the plug-in calls it.
    /// </summary>
    public interface IMocScriptor
    {
        Task ScriptVIAsync(string codegenRecipe);
    }
}
