using IniParser.Model.Configuration;

namespace IniParser.Model.Formatting
{
    /// <summary>
    /// Parser Data Formatter base implementation
    /// </summary>
    public interface IIniDataFormatter
    {
        /// <summary>
        /// Creates a string representation of the IniData class),
        /// so it can be exported to a file or an equivalent
        /// stream.
        /// With the current settings, generate a compatible INI file.
        /// </summary>
        /// <param name="iniData">IniData object containing information about
        /// the INI file (comments, sections, keys) to be exported.</param>
        /// <returns>A string representation of the INI file</returns>
        string IniDataToString(IniData iniData);
        
        /// <summary>
        /// Get or Set a customized parser configuration instance
        /// </summary>
        IIniParserConfiguration Configuration { get; set; }
    }
}
