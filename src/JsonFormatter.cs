/*
 * Re-indents JSON text in one pass, tracking the nesting depth and whether the current character
 * is inside a string literal. String contents are copied unchanged. Whitespace outside strings is
 * dropped and replaced by the layout: a break after each opening bracket and comma, a break before
 * each closing bracket, and a space after each colon. NewLine writes the break plus depth copies
 * of Indent.
 */
using System.Text;

/// <summary>
/// Indents compact JSON text: one member or element a line, four spaces a level.
/// </summary>
public static class JsonFormatter
{
    const string Indent = "    ";

    /// <summary>
    /// For {"a":[1,2],"b":{}} the lines come out as {, then "a": [ at four spaces, then 1, and 2 at
    /// eight, then ], at four, then "b": {} at four, and } at none.
    /// </summary>
    public static string PrettyPrint(string input)
    {
        StringBuilder output = new StringBuilder(input.Length * 2);
        int depth = 0;
        bool inString = false;
        for (int i = 0; i < input.Length; i++)
        {
            char ch = input[i];
            if (inString)
            {
                output.Append(ch);
                // The character after a backslash is copied without examination, so an escaped
                // quote does not end the string.
                if (ch == '\\' && i + 1 < input.Length)
                {
                    output.Append(input[++i]);
                }
                else if (ch == '"')
                {
                    inString = false;
                }
                continue;
            }
            switch (ch)
            {
                case '"':
                    inString = true;
                    output.Append(ch);
                    break;
                case '{':
                case '[':
                    output.Append(ch);
                    // An empty object or array stays on one line.
                    if (i + 1 < input.Length && (input[i + 1] == '}' || input[i + 1] == ']'))
                    {
                        // Only the very next character is checked, so { } with a space inside
                        // still opens a level and comes out as two lines.
                        output.Append(input[++i]);
                        break;
                    }
                    depth++;
                    NewLine(output, depth);
                    break;
                case '}':
                case ']':
                    depth--;
                    NewLine(output, depth);
                    output.Append(ch);
                    break;
                case ',':
                    output.Append(ch);
                    NewLine(output, depth);
                    break;
                case ':':
                    output.Append(": ");
                    break;
                default:
                    if (!char.IsWhiteSpace(ch))
                    {
                        output.Append(ch);
                    }
                    break;
            }
        }
        return output.ToString();
    }

    static void NewLine(StringBuilder output, int depth)
    {
        output.Append('\n');
        for (int i = 0; i < depth; i++)
        {
            output.Append(Indent);
        }
    }
}
