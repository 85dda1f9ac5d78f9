// Stands in for LumenWorks.Framework.IO.Csv.CsvReader: a forward-only reader of delimited records
// with that library's default rules: lines starting with '#' are comments, empty lines are
// skipped, fields may be quoted with '"' (a doubled quote inside is one quote), unquoted fields
// are trimmed, and every record must have as many fields as the first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
    /// <summary>
    /// Splits delimited text into records: ReadRecord reads one line, or several when a quoted
    /// field holds line breaks, FieldCount fixes the width from the first record, and
    /// ReadNextRecord checks each record against that width.
    /// </summary>
    public class MalformedCsvException : Exception
    {
        public MalformedCsvException(string message)
            : base(message)
        {
        }
    }

    public class MissingFieldCsvException : MalformedCsvException
    {
        public MissingFieldCsvException(string message)
            : base(message)
        {
        }
    }

    public class CsvReader : IDisposable
    {
        private const char Quote = '"';
        private const char Comment = '#';

        private readonly TextReader _reader;
        private readonly bool _hasHeaders;
        private readonly char _delimiter;
        private string[] _fields;
        private string[] _pending;
        private int _fieldCount = -1;
        private long _lineNumber;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            _reader = reader;
            _hasHeaders = hasHeaders;
            _delimiter = delimiter;
        }

        /// <summary>
        /// The number of fields of each record, taken from the first record (or the header line),
        /// which is read for it and still returned by the first ReadNextRecord.
        /// </summary>
        public int FieldCount
        {
            get
            {
                if (_fieldCount < 0)
                {
                    _pending = ReadRecord();
                    _fieldCount = _pending == null ? 0 : _pending.Length;
                    if (_hasHeaders)
                        _pending = null;
                }
                return _fieldCount;
            }
        }

        public string this[int field]
        {
            get
            {
                if (_fields == null)
                    throw new InvalidOperationException("No current record.");
                if (field < 0 || field >= _fields.Length)
                    throw new ArgumentOutOfRangeException("field");
                return _fields[field];
            }
        }

        public bool ReadNextRecord()
        {
            var count = FieldCount;
            var record = _pending ?? ReadRecord();
            _pending = null;
            _fields = record;
            if (record == null)
                return false;
            if (record.Length < count)
                throw new MissingFieldCsvException(string.Format("Record at line {0} has {1} fields, {2} expected.", _lineNumber, record.Length, count));
            if (record.Length > count)
                throw new MalformedCsvException(string.Format("Record at line {0} has {1} fields, {2} expected.", _lineNumber, record.Length, count));
            return true;
        }

        public void Dispose()
        {
            _reader.Dispose();
        }

        /// <summary>
        /// The fields of the next record, or null at the end. A quoted field may span lines.
        /// </summary>
        private string[] ReadRecord()
        {
            string line;
            do
            {
                line = _reader.ReadLine();
                _lineNumber++;
                if (line == null)
                    return null;
            }
            while (line.Length == 0 || line[0] == Comment);

            var fields = new List<string>();
            var field = new StringBuilder();
            var quoted = false;
            var inQuotes = false;
            var i = 0;
            while (true)
            {
                if (i == line.Length)
                {
                    if (!inQuotes)
                        break;
                    line = _reader.ReadLine();
                    _lineNumber++;
                    if (line == null)
                        throw new MalformedCsvException(string.Format("Unterminated quoted field at line {0}.", _lineNumber));
                    // A line break inside a quoted field becomes a single '\n' in this stub,
                    // whatever the file held, unlike LumenWorks, which keeps the break characters
                    // as read.
                    field.Append('\n');
                    i = 0;
                    continue;
                }
                var c = line[i++];
                if (inQuotes)
                {
                    if (c != Quote)
                        field.Append(c);
                    else if (i < line.Length && line[i] == Quote)
                        field.Append(line[i++]);
                    else
                        inQuotes = false;
                }
                else if (c == _delimiter)
                {
                    fields.Add(Value(field, quoted));
                    field.Length = 0;
                    quoted = false;
                }
                else if (c == Quote && field.ToString().Trim().Length == 0)
                {
                    field.Length = 0;
                    quoted = inQuotes = true;
                }
                else if (!(quoted && char.IsWhiteSpace(c)))
                {
                    // Text other than whitespace after a closing quote is appended to the field
                    // here, so "ab"cd reads as abcd; LumenWorks by default raises a
                    // MalformedCsvException for it.
                    field.Append(c);
                }
            }
            fields.Add(Value(field, quoted));
            return fields.ToArray();
        }

        private static string Value(StringBuilder field, bool quoted)
        {
            return quoted ? field.ToString() : field.ToString().Trim();
        }
    }
}
