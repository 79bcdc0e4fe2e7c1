// Pack formats read by DataPacker (agreed with the packs under src/Resources/Bytes).
//
// Both packs are UTF-8 text (a byte order mark is allowed); lines end in "\n" or "\r\n".
//
// Table pack (PublicTableData, ClientTableData, LanguageTableData, updatetable):
//   #table <name>          starts the table <name>, e.g. "#table audio"
//   <cell>\t<cell>\t...    every following non-empty line up to the next "#table" line is one row;
//                          cells are separated by TAB; there is no header row, row 0 is the first
//                          data row (TableSerializer takes the column count from row 0)
//   Lines before the first "#table" line are ignored. Each distinct cell string is stored once in
//   StringCache, and a row is the list of StringCache indexes (ushort) of its cells, so a pack
//   holds at most 65536 distinct cell strings.
//
// Config pack (AllConfigData, ShellAllConfigData, updateconfig):
//   #config <name>         starts the entry <name>, e.g. "#config client"
//   <json lines>           the lines up to the next "#config" line or the end are its JSON text
//   Lines before the first "#config" line are ignored.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DataPacker
{
    /// <summary>
    /// Splits pack text into lines.
    /// </summary>
    internal static class PackText
    {
        public static List<string> ReadLines(Stream stream)
        {
            var lines = new List<string>();
            using (var reader = new StreamReader(stream, Encoding.UTF8, true))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lines.Add(line);
                }
            }
            return lines;
        }

        public static bool IsHead(string line, string tag, out string name)
        {
            name = null;
            if (!line.StartsWith(tag, StringComparison.Ordinal))
            {
                return false;
            }
            name = line.Substring(tag.Length).Trim();
            return true;
        }
    }

    /// <summary>
    /// Reads a table pack: TableNames[i] is the i-th table, TableContents[i] its rows.
    /// </summary>
    public class TableUnPacker
    {
        private const string TableTag = "#table ";

        private readonly Stream _stream;

        private readonly Dictionary<string, ushort> _stringIndexes = new Dictionary<string, ushort>();

        public readonly List<string> TableNames = new List<string>();

        public readonly List<List<List<ushort>>> TableContents = new List<List<List<ushort>>>();

        public readonly List<string> StringCache = new List<string>();

        public TableUnPacker(Stream stream)
        {
            _stream = stream;
        }

        public TableUnPacker(byte[] bytes)
            : this(new MemoryStream(bytes))
        {
        }

        public int TableCount
        {
            get { return TableNames.Count; }
        }

        public void UnpackAll()
        {
            TableNames.Clear();
            TableContents.Clear();
            StringCache.Clear();
            _stringIndexes.Clear();

            List<List<ushort>> rows = null;
            foreach (string line in PackText.ReadLines(_stream))
            {
                string tableName;
                if (PackText.IsHead(line, TableTag, out tableName))
                {
                    rows = new List<List<ushort>>();
                    TableNames.Add(tableName);
                    TableContents.Add(rows);
                    continue;
                }
                if (rows == null || line.Length == 0)
                {
                    continue;
                }
                string[] cells = line.Split('\t');
                var row = new List<ushort>(cells.Length);
                foreach (string cell in cells)
                {
                    row.Add(Intern(cell));
                }
                rows.Add(row);
            }
        }

        private ushort Intern(string cell)
        {
            ushort index;
            if (_stringIndexes.TryGetValue(cell, out index))
            {
                return index;
            }
            if (StringCache.Count > ushort.MaxValue)
            {
                throw new InvalidDataException("table pack holds more than 65536 distinct strings");
            }
            index = (ushort)StringCache.Count;
            StringCache.Add(cell);
            _stringIndexes.Add(cell, index);
            return index;
        }
    }

    /// <summary>
    /// Reads a config pack one entry at a time: UnpackHead, then UnPackSingleConfig until it
    /// returns false.
    /// </summary>
    public class ConfigUnPacker
    {
        private const string ConfigTag = "#config ";

        private readonly Stream _stream;

        private List<string> _lines;

        private int _lineIndex;

        public ConfigUnPacker(Stream stream)
        {
            _stream = stream;
        }

        public ConfigUnPacker(byte[] bytes)
            : this(new MemoryStream(bytes))
        {
        }

        /// <summary>
        /// Reads the pack and moves to its first entry.
        /// </summary>
        public void UnpackHead()
        {
            _lines = PackText.ReadLines(_stream);
            _lineIndex = 0;
            string name;
            while (_lineIndex < _lines.Count && !PackText.IsHead(_lines[_lineIndex], ConfigTag, out name))
            {
                _lineIndex++;
            }
        }

        /// <summary>
        /// Gives the next entry's name and JSON text; false when no entry is left.
        /// </summary>
        public bool UnPackSingleConfig(ref string name, ref string json)
        {
            if (_lines == null || _lineIndex >= _lines.Count)
            {
                return false;
            }
            PackText.IsHead(_lines[_lineIndex], ConfigTag, out name);
            _lineIndex++;

            var text = new StringBuilder();
            string nextName;
            while (_lineIndex < _lines.Count && !PackText.IsHead(_lines[_lineIndex], ConfigTag, out nextName))
            {
                text.Append(_lines[_lineIndex]).Append('\n');
                _lineIndex++;
            }
            json = text.ToString();
            return true;
        }
    }
}
