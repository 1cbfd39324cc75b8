/*
 * Renders any runtime value as readable text: Format takes a builder from Serializer.Text, fills
 * it through the recursive Write and returns the text through Serializer.Text.ToString. Write
 * chooses a shape by type and recurses into every element, so nested collections print nested,
 * while WriteArray and WriteArrayDimension walk each array dimension between its own bounds.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using static ETModel.Serializer;

namespace ETModel
{
    /// <summary>
    /// used for REPL environment to print any variable that defined in the runtime, especially a IEnumerable or Array.
    /// </summary>
    public class PrettyPrinter
    {
        public static string Format(object value)
        {
            // A null root returns at once, so no builder is taken for it.
            if (value is null) return "null";
            var builder = Serializer.Text.Take();
            Write(builder, value);
            return Serializer.Text.ToString(ref builder);
        }

        private static void Write(StringBuilder builder, object value)
        {
            // Case order matters: arrays, strings and dictionaries are all IEnumerable too, so
            // they must match before the IEnumerable case, or a string would print as a list of
            // characters.
            switch (value)
            {
                case null:
                    builder.Append("null");
                    break;
                case Array arr:
                {
                    WriteArray(builder, arr);
                    break;
                }
                case bool boolean:
                    builder.Append(boolean ? "true" : "false");
                    break;
                case string str:
                    builder.Append($"\"{EscapeString(str)}\"");
                    break;
                case IDictionary dict:
                {
                    // count marks the last pair, so no separator follows it; a map a→1, b→2 prints
                    // as { { "a", 1 }, { "b", 2 } }, and an empty map prints as two braces with
                    // two spaces between them.
                    var count = dict.Count;
                    var done = 0;
                    builder.Append("{ ");
                    var enumerator = dict.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        done++;
                        builder.Append("{ ");
                        Write(builder, enumerator.Key);
                        builder.Append(", ");
                        Write(builder, enumerator.Value);
                        if (done != count)
                            builder.Append(" }, ");
                        else builder.Append(" }");
                    }
                    builder.Append(" }");
                    break;
                }
                case IEnumerable enumerable:
                {
                    int count = 0;
                    builder.Append('[');
                    foreach (var elem in enumerable)
                    {
                        // The post-increment lets only the first element skip the leading
                        // separator.
                        if (count++ != 0)
                            builder.Append(", ");
                        Write(builder, elem);
                    }
                    builder.Append(']');
                    break;
                }
                default:
                    builder.Append(value.ToString());
                    break;
            }
        }

        /// <summary>
        /// Multi-dimensional arrays print as nested lists; a non-zero lower bound is honoured, so
        /// bounds 1..3 print three items.
        /// </summary>
        private static void WriteArray(StringBuilder builder, Array arr)
        {
            if (arr.Rank > 1)
            {
                // One indices array is shared across the recursion and filled one dimension at a
                // time; a 2x2 array {{1,2},{3,4}} prints [[1, 2], [3, 4]].
                WriteArrayDimension(builder, arr, new int[arr.Rank], 0);
                return;
            }
            var last = arr.GetUpperBound(0);
            builder.Append('[');
            for (int i = arr.GetLowerBound(0); i <= last; i++)
            {
                Write(builder, arr.GetValue(i));
                if (i != last)
                    builder.Append(", ");
            }
            builder.Append(']');
        }

        private static void WriteArrayDimension(StringBuilder builder, Array arr, int[] indices, int dim)
        {
            // For an empty dimension the upper bound is below the lower bound, so the loop is
            // skipped and [] is written.
            var last = arr.GetUpperBound(dim);
            builder.Append('[');
            for (int i = arr.GetLowerBound(dim); i <= last; i++)
            {
                indices[dim] = i;
                // The indices are complete only at the last dimension, so only there is an element
                // read; earlier dimensions recurse one level deeper.
                if (dim == arr.Rank - 1)
                    Write(builder, arr.GetValue(indices));
                else
                    WriteArrayDimension(builder, arr, indices, dim + 1);
                if (i != last)
                    builder.Append(", ");
            }
            builder.Append(']');
        }

        private static string EscapeString(string s)
        {
            // Only double quotes get a backslash in front of them; every other character is kept
            // as it is.
            return s.Replace("\"", "\\\"");
        }
    }
}
