using System;
using System.Text.RegularExpressions;


namespace IniParser.Model.Configuration
{
    /// <summary>
    /// INI document generation and parsing configuration
    /// </summary>
    /// <remarks>
    /// By modifying the different properties you can greatly configure how
    /// a INI document should be read and parsed.
    /// In this way, it can read a variety of INI files with different
    /// rules for special characters, allowing/denying of certain
    /// constructs, types of comments, special names and general flexibility.
    /// </remarks>
    public interface IIniParserConfiguration : ICloneable
    {
        /// <summary>
        /// Specifies if keys that are not inside any section are allowed.
        /// </summary>
        bool AllowKeysWithoutSection { get; set; }
        /// <summary>
        /// Specifies the behaviours to apply when a duplicate section is found
        /// in a INI document. Default = AllowAndMergeDuplicateSections
        /// </summary>
        bool AllowDuplicateSections { get; set; }


        /// <summary>
        /// Specifies the behaviours to apply when a duplicate key is found
        /// in a INI sections. Default = OverwriteDuplicateKey
        /// </summary>
        bool AllowDuplicateKeys { get; set; }


        /// <summary>
        /// Specifies if key/value pairs that cannot be parsed 
        /// should be skipped/ignored instead of throwing an exception
        /// </summary>
        bool SkipInvalidLines { get; set; }
        /// <summary>
        /// Char used for comments.
        /// Exists for compatibility purposes.
        /// Will be removed in a later release.
        /// Use <code>CommentString</code> instead.
        /// </summary>
        [Obsolete( "Please use the CommentString property" )]
        char CommentChar { get; set; }
        /// <summary>
        /// String used for starting comments.
        /// </summary>
        string CommentString { get; set; }

        /// <summary>
        /// Specified the delimiter used in the assignment of values in a key
        /// </summary>
        string AssigmentSpacer { get; set; }

        /// <summary>
        /// Character used for the start of a section declaration
        /// Default: '['
        /// </summary>
        char SectionStartChar { get; set; }


        /// <summary>
        /// Character used for the end of a section declaration
        /// Default: ']'
        /// </summary>
        char SectionEndChar { get; set; }


        /// <summary>
        /// Character used to assign the value of a key ("key = value")
        /// Always will be as padded with a whitespace in the resultant file.
        /// Default: '='
        /// </summary>
        char KeyValueAssigmentChar { get; set; }


        /// <summary>
        /// Allow to declare several keys with the same name in a section.
        /// When this option is true, all except the first apperances are ignored.
        /// Example: self.key= value1 self.key= value2
        /// Default: false
        /// </summary>
        bool OverrideDuplicateKeys { get; set; }


        /// <summary>
        /// Regex used to parse comments in the file.
        /// </summary>
        Regex CommentRegex { get; set; }

        /// <summary>
        /// Regex used to parse sections in the file.
        /// </summary>
        Regex SectionRegex { get; set; }

        /// <summary>
        /// Throw exceptions on errors
        /// false means no exceptions will be thrown, errors will be
        /// ignored instead.
        /// Default: true
        /// </summary>
        bool ThrowExceptionsOnError { get; set; }

        /// <summary>
        /// Performs a deep clone of the current Configuration. Clone objects of
        /// inner objects are generated too.
        /// </summary>
        /// <returns>A typed IIniParserConfiguration object with all values 
        /// copied from the source object.
        /// </returns>
        IIniParserConfiguration Clone();
    }
}
