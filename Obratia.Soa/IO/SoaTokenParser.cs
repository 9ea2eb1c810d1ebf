/*
 * Builds a string from a tokens document by walking its tokens in order and appending each one's
 * text: the supplied base name, literal values, the current date or time formatted by the format
 * string attached to the token's selected format, bound variable values taken from the context's
 * conditions, or text returned by an optional callback for any other token type. Any exception
 * thrown while walking is rewrapped as a SoaTokenParserError that names the base name. When the
 * result is meant as a filename, it is then checked with Path.IsValidFilename. The parser is
 * reached only through a lazily created shared instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Obratia.Soa.Vocabulary;
using Obratia.Soa.Vocabulary.Tokens;

namespace Obratia.Soa.IO
{
    [Serializable]
    public class SoaTokenParserError : ApplicationException
    {
        public SoaTokenParserError()
        { }

        public SoaTokenParserError(string message) : base(message)
        {}

    }

    public class SoaTokenParser
    {
        private static SoaTokenParser instance = null;

        /// <summary>
        /// Created on first access and returned on every later access; the constructor is private,
        /// so this property is the only way to get a parser.
        /// </summary>
        public static SoaTokenParser Instance
        {
            get
            {
                if(instance != null)
                    return instance;

                instance = new SoaTokenParser();

                return instance;
            }
        }

        private SoaTokenParser()
        { }

        private string GetFormatSpecifierString(Token token)
        {
            string format = String.Empty;

            if (token.SelectedFormat != null)
            {
                //Retrieve the tag value for this nested inside the TokenFormat object that was selected by the token on it's creation. 
                TokenFormat fmt = token.SelectedFormat.Format;
                // Finds the enum member named by the selected format by reflection and reads its
                // TokenFormatStringAttribute. With no selected format or no attribute the result
                // stays empty, and DateTime.ToString treats an empty format like the general "G"
                // format.
                var fieldInfo = typeof(TokenFormat).GetField(Enum.GetName(typeof(TokenFormat), fmt));
                var attrArray = fieldInfo.GetCustomAttributes(typeof(TokenFormatStringAttribute), false);

                if (attrArray != null && attrArray.Length > 0)
                    format = (attrArray[0] as TokenFormatStringAttribute).FormatString;
            }

            return format;           
        }


        public string Parse(TokensDocument document, Context context)
        {
            // Passes isFilename as false, so the result skips the filename check; FilenameBase
            // tokens add nothing because the base name is empty.
            return Parse(String.Empty, document, context, false);
        }

        public string Parse(TokensDocument document, Context context,
            TokenParserCallbackType tokenParserCallback, CustomVariablehandlerType customVariableHandler = null)
        {
            return Parse(String.Empty, document, context, false, tokenParserCallback, customVariableHandler);
        }

        /// <summary>
        /// isFilename defaults to true here, so callers that supply a base name get the filename
        /// check unless they pass false.
        /// </summary>
        public string Parse(string baseName, TokensDocument document, Context context, bool isFilename = true,
            TokenParserCallbackType tokenParserCallback = null, CustomVariablehandlerType customVariableHandler = null)
        {
            StringBuilder stringBuilder = new StringBuilder();
            string parsedFilename = String.Empty;

            // Parse our document
            try
            {
                foreach (Token token in document.Tokens)
                {
                    string formatSpecifier = GetFormatSpecifierString(token);

                    if (token is FilenameBase)
                    {
                        stringBuilder.Append(baseName);
                    }
                    else if (token is Literal)
                    {
                        stringBuilder.Append(token.Value);
                    }
                    else if (token is Date)
                    {
                        // DateTime.Today is the local date at midnight; the invariant culture
                        // keeps the output from varying with the thread's culture.
                        stringBuilder.Append(DateTime.Today.ToString(formatSpecifier, System.Globalization.DateTimeFormatInfo.InvariantInfo));
                    }
                    else if (token is Time)
                    {
                        // Only the Zone format uses DateTimeOffset, so offset specifiers render
                        // the local offset; every other format uses DateTime.Now.
                        if(token.SelectedFormat.Format == TokenFormat.Zone)
                            stringBuilder.Append(DateTimeOffset.Now.ToString(formatSpecifier, System.Globalization.DateTimeFormatInfo.InvariantInfo));
                        else
                            stringBuilder.Append(DateTime.Now.ToString(formatSpecifier, System.Globalization.DateTimeFormatInfo.InvariantInfo));
                    }
                    else if (token is Variable)
                    {
                        // Variables are the tough ones, since they're bound to an external entity
                        
                        // Make sure this token is bound properly
                        IBindableValue bindable = token as IBindableValue;
                        // A Variable token that does not implement IBindableValue adds nothing to
                        // the output.
                        if (bindable != null)
                        {                            
                            // Replace the variable with it's value
                            string s = token.Value;

                            Condition condition = context.Conditions[bindable.Condition.Value];
                            // When the looked-up condition is null, the token's own value is
                            // appended unchanged.
                            if (!(condition == null))
                            {
                                // Check to see if we have a custom variable handler
                                if (customVariableHandler != null)
                                {
                                    // The handler's return value replaces the condition's
                                    // ValueString entirely.
                                    s = customVariableHandler(condition);                                    
                                }
                                else
                                {
                                    s = condition.ValueString;
                                }
                            }
                            stringBuilder.Append(s);
                        }
                    }
                    else
                    {
                        // We may have a custom token                      
                        if (tokenParserCallback != null)
                        {
                            // Tokens of any other type are dropped silently when no callback is
                            // supplied.
                            var innerString = tokenParserCallback(token);
                            stringBuilder.Append(innerString);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The new exception carries only the base name in its message, not the original
                // exception.
                throw new SoaTokenParserError("A problem occurred during the processing of the tokens document associated with the input: " + baseName);
            }

            // The string is built and checked outside the try block, so the invalid-filename error
            // below reaches the caller with its own message instead of being rewrapped.
            parsedFilename = stringBuilder.ToString();

            // Check for illegal chars
            if (isFilename && !Path.IsValidFilename(parsedFilename))
                throw new SoaTokenParserError("The contents of the token replacement process has yielded the string: " + parsedFilename + " ; this string contains one or more characters that are not valid for a filename.");

            return parsedFilename;
        }
    }
}
