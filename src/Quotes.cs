/*
 * Stores a list of quotes, picks one at random, and converts the list to and from
 * newline-separated text for editing in the inspector.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[CreateAssetMenu]
public class Quotes : ScriptableObject {
    public List<string> quotes;
    [Multiline]
    public string textDump;

    public string RandomQuote() {
        // Returns null when no quotes exist, instead of picking an index.
        if (quotes == null || quotes.Count == 0)
            return null;
        return quotes[Random.Range(0, quotes.Count)];
    }

    [ContextMenu("To String")]
    public void DumpToString() {
        var builder = new StringBuilder();
        for (int i = 0; i < quotes.Count; ++i) {
            if (i > 0)
                builder.Append("\n");
            builder.Append(quotes[i]);
        }
        textDump = builder.ToString();
    }

    [ContextMenu("From String")]
    public void GrabFromString() {
        // Splitting on newlines with empty entries removed drops blank lines, and a quote
        // containing a newline becomes two quotes.
        quotes = new List<string>(textDump.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries));
    }

}
