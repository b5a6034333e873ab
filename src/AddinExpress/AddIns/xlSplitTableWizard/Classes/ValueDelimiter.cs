/*
 * Immutable pairing of a delimiter string with its display text and a sort position; ToString
 * returns the text, so a list control shows the text rather than the delimiter.
 */
using System.Runtime.InteropServices;

namespace AddinExpress.AddIns.xlSplitTableWizard.Classes
{
    [ComVisible(false)]
    public class ValueDelimiter
    {
        public string Text { get; private set; }
        public string Delimiter { get; private set; }
        public int OrderIndex { get; private set; }

        public ValueDelimiter(string delimiter, string text, int orderIndex)
        {
            Delimiter = delimiter;
            Text = text;
            OrderIndex = orderIndex;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
