/*
 * Tests for the two-key dictionary, the change set and swap list, the state-chained linked list,
 * wildcard string matching, XML attributes written and read by path, and CSV and XML export of a
 * DataTable. Each test builds its own data and checks results only through public calls. The
 * export test switches the thread culture and restores it in a finally block, and it writes inside
 * a TempFolder held in a using block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Xunit;

namespace CALBETO.Visual.Components.Util.Tests
{
    public class CollectionsTests
    {
        /// <summary>
        /// Builds a table from flat triples of key1, key2 and value, so ("a", 1, "x", "b", 1, "z")
        /// adds two entries. The argument count must be a multiple of three, or the reads at i + 1
        /// and i + 2 run past the array.
        /// </summary>
        private static DblKeyDictionary<string, int, string> Table(params object[] entries)
        {
            var table = new DblKeyDictionary<string, int, string>();
            for (int i = 0; i < entries.Length; i += 3)
                table.Add((string)entries[i], (int)entries[i + 1], (string)entries[i + 2]);
            return table;
        }

        [Fact]
        public void TwoKeyTable()
        {
            DblKeyDictionary<string, int, string> table = Table("a", 1, "x", "a", 2, "y", "b", 1, "z");
            Assert.Equal("y", table["a", 2]);
            // A missing key pair reads as null instead of throwing.
            Assert.Null(table["c", 1]);
            // Add on an existing pair replaces its value.
            table.Add("a", 2, "w");
            Assert.Equal("w", table["a", 2]);
            // Insert leaves an existing pair's value unchanged and only adds pairs that are new.
            table.Insert("a", 2, "v");
            Assert.Equal("w", table["a", 2]);
            table.Insert("c", 3, "v");
            Assert.True(table.Contains("c", 3));
            // Entries are enumerated as shown, which here is both insertion and key order. An
            // entry's ToString joins keys and value with " - ".
            Assert.Equal(new[] { "a1x", "a2w", "b1z", "c3v" }, table.Select(e => e.Key1 + e.Key2 + e.Value));
            Assert.Equal("a - 1 - x", table.First().ToString());

            // Removing the last second key under "c" also removes "c" from the first keys.
            Assert.True(table.Remove("c", 3));
            Assert.False(table.Contains("c"));
            // Remove with a single key drops every entry under that key, here "b" with 1.
            table.Remove("b");
            Assert.Equal(new[] { "a" }, table.FirstKeys);

            // Equality ignores entry order but needs the same pairs with the same values. The
            // following lines check a reordering, a missing entry on either side, swapped values
            // and a different first key.
            Assert.True(Table("a", 1, "x", "a", 2, "y").Equals(Table("a", 2, "y", "a", 1, "x")));
            Assert.False(Table("a", 1, "x").Equals(Table("a", 1, "x", "a", 2, "y")));
            Assert.False(Table("a", 1, "x", "a", 2, "y").Equals(Table("a", 1, "x")));
            Assert.False(Table("a", 1, "x", "a", 2, "y").Equals(Table("a", 1, "y", "a", 2, "x")));
            Assert.False(Table("a", 1, "x").Equals(Table("b", 1, "x")));
        }

        [Fact]
        public void DictionaryChangesAndQSList()
        {
            var changes = new DictionaryEntryChanges<string, int>();
            Assert.True(changes.IsEmpty());
            // Filling only Removed is enough to make the change set non-empty.
            changes.Removed.Add(new KeyValuePair<string, int>("a", 1));
            Assert.False(changes.IsEmpty());

            var list = new QSList<int> { 1, 2 };
            list.Append(3);
            list.Append(new[] { 4, 5 });
            // Swap exchanges the first and last of five items. Index 5 is one past the end and
            // throws.
            list.Swap(0, 4);
            Assert.Equal(new[] { 5, 2, 3, 4, 1 }, list);
            Assert.Throws<ArgumentOutOfRangeException>(() => list.Swap(0, 5));
        }

        [Fact]
        public void StatusLinkedListKeepsOneChainPerState()
        {
            // The list is made with two states, 0 and 1. Nodes created without a state land in
            // state 0, as a does here.
            var list = new StatusLinkedList<string>("root", 2);
            LinkedListObject<string> a = list.CreateNode(list.RootContainer, "a");
            list.CreateNode(list.RootContainer, "b", 1);
            LinkedListContainer<string> c = list.CreateContainer(list.RootContainer, "c");
            LinkedListObject<string> d = list.CreateNode(c, "d");
            list.CreateNode(c, "e", 1);
            Func<IEnumerable<LinkedListItem<string>>, string> text = items => string.Join(",", items.Select(i => i.Data));

            // A container appears twice in a walk, where it opens and where it closes. GetItems
            // with a state keeps the containers plus only the items of that state.
            Assert.Equal("root,a,b,c,d,e,c,root", text(list.GetItems()));
            Assert.Equal("root,a,c,d,c,root", text(list.GetItems(0)));
            Assert.Equal("root,b,c,e,c,root", text(list.GetItems(1)));
            // Walking from a container covers just its own subtree.
            Assert.Equal("c,d,e,c", text(list.GetItems(c)));
            Assert.Same(c, list.FindContainer("c"));

            // Switching a to state 1 takes it out of chain 0 and places it after b in chain 1.
            list.SwitchStatus(a, 1);
            Assert.Equal("root,c,d,c,root", text(list.GetItems(0)));
            Assert.Equal("root,b,a,c,e,c,root", text(list.GetItems(1)));

            list.RemoveItem(d);
            // After d is removed, moving a into c places it after e at the end of c and makes c
            // its parent.
            list.MoveItem(c, a);
            Assert.Equal("root,b,c,e,a,c,root", text(list.GetItems(1)));
            Assert.Same(c, a.Parent);
            // Removing a container also removes the items inside it, a and e, leaving only root
            // and b.
            list.RemoveItem(c);
            Assert.Equal("root,b,root", text(list.GetItems()));
            Assert.False(list.IsExistContainer("c"));
        }

        [Fact]
        public void WildcardMatching()
        {
            // '*' matches any run of characters and '?' exactly one. The bool is case sensitivity,
            // so "ABC" matches "a*c" only when it is false.
            Assert.True("abc".RecursiveMatch("a*", true));
            Assert.True("abc".RecursiveMatch("a?c", true));
            Assert.True("ABC".RecursiveMatch("a*c", false));
            Assert.False("ABC".RecursiveMatch("a*c", true));
            // '?' needs a character, so "ab" is one short of "a?c".
            Assert.False("ab".RecursiveMatch("a?c", true));
            // '|' separates alternative patterns, and matching any one of them is enough.
            Assert.True("bx".RecursiveMultiMatch("a*|b?", true));
            Assert.False("cx".RecursiveMultiMatch("a*|b?", true));

            var found = new List<string>();
            // The string is split on '|' too, and every key that matches a part is collected into
            // found in key order. "Beam" matches neither part.
            Assert.True("Wall|Slab".MatchesKey(new[] { "W*", "Beam", "Slab" }, true, found));
            Assert.Equal(new[] { "W*", "Slab" }, found);
            // A wildcard may also sit in the string rather than the key, and null is accepted for
            // the found list.
            Assert.True("W?ll".MatchesKey(new[] { "Beam", "Wall" }, true, null));
            Assert.False("Wall".MatchesKey(new[] { "wall" }, false, null));
            // An empty key list never matches.
            Assert.False("Wall".MatchesKey(new string[0], true, null));
        }

        [Fact]
        public void XmlAttributesByPath()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<settings/>");
            // WriteNode creates the child under the parent path with one attribute and returns the
            // element.
            Assert.NotNull(doc.WriteNode("/settings", "view", "zoom", "2"));
            // Writing the same child again updates its attributes in place. zoom becomes 3, mode
            // is added, and no second view element appears.
            doc.WriteNode("/settings", "view", new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("zoom", "3"), new KeyValuePair<string, string>("mode", "3d") });
            // The two-argument form adds a child element with no attributes.
            doc.WriteNode("/settings/view", "grid");
            Assert.Equal("3", doc.ReadAttribute("/settings/view", "zoom"));
            Assert.Equal("3d", doc.ReadAttribute("/settings/view", "mode"));
            Assert.Single(doc.SelectNodes("/settings/view"));
            Assert.NotNull(doc.SelectSingleNode("/settings/view/grid"));
            // Reading under a missing path gives an empty string, while writing under a missing
            // parent returns null.
            Assert.Equal(string.Empty, doc.ReadAttribute("/settings/none", "zoom"));
            Assert.Null(doc.WriteNode("/missing", "view"));
        }

        [Fact]
        public void ExportDataTableToCsvAndXml()
        {
            var table = new DataTable("Parts");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Count", typeof(int));
            table.Columns.Add("Length", typeof(double));
            table.Rows.Add("say \"hi\"", 3, 2.5);

            // Number text in both exports depends on the thread culture. The invariant culture
            // pins the decimal point so Length reads "2.5", and the finally block puts the old
            // culture back.
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            using (var dir = new TempFolder())
            {
                try
                {
                    string file = Path.Combine(dir.Path, "parts");
                    // Given a path without an extension, ExportCSV adds ".csv". A header row comes
                    // first, and a field containing quotes is wrapped in quotes with each inner
                    // quote doubled.
                    Assert.True(ExportUtility.ExportCSV(table, file, ";", null));
                    Assert.Equal(new[] { "Name;Count;Length", "\"say \"\"hi\"\"\";3;2.5" }, File.ReadAllLines(file + ".csv"));

                    // The XML export writes a Table element carrying the table name, with one Row
                    // per data row and the columns as attributes.
                    Assert.True(ExportUtility.ExportXML(table, file + ".xml", null));
                    var doc = new XmlDocument();
                    doc.Load(file + ".xml");
                    XmlElement row = (XmlElement)doc.SelectSingleNode("/Table[@TableName='Parts']/Row");
                    Assert.Equal("say \"hi\"", row.GetAttribute("Name"));
                    Assert.Equal("2.5", row.GetAttribute("Length"));
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = old;
                }
            }
        }
    }
}
