/*
 * Streams a CSV through a fixed buffer one record at a time. Each record's raw bytes, line ending
 * included, are copied to a caller's stream, while the reader tracks the quote state, a leading
 * UTF-8 BOM and whether the bytes seen so far are valid UTF-8. ReadRecord drives everything: it
 * calls Fill when the buffer runs dry and CheckUtf8 on every byte, so the encoding flags are final
 * only once the input has been read to the end.
 */
using System.IO;

namespace CsvWakeru.Services
{
    // CSVをExcelと同じ行（レコード）単位でバイトのまま読む。
    // 行はダブルクォートの外の LF（CRLF も）で終わる。UTF-8・Shift_JIS のマルチバイト文字に CR・LF・" は現れない。
    internal sealed class CsvRecordReader
    {
        public static readonly byte[] Utf8Bom = { 0xEF, 0xBB, 0xBF };

        private readonly Stream _input;
        private readonly byte[] _buffer = new byte[81920];
        private int _offset;
        private int _count;
        private long _bufferStart;
        private bool _started;
        /// <summary>
        /// Continuation bytes still expected for the current multi-byte sequence; a nonzero value
        /// at end of input marks a truncated sequence.
        /// </summary>
        private int _utf8Pending;

        public CsvRecordReader(Stream input)
        {
            _input = input;
            IsUtf8 = true;
        }

        public bool HasUtf8Bom { get; private set; }

        // ここまで読んだバイトが UTF-8 として正しいか（BOM は除く）
        public bool IsUtf8 { get; private set; }

        /// <summary>
        /// Absolute byte offset in the stream, BOM included, because _bufferStart adds up every
        /// earlier read's count.
        /// </summary>
        public long Position
        {
            get { return _bufferStart + _offset; }
        }

        // 次の行を行末ごと output へ写す。入力の終わりでは false。
        public bool ReadRecord(Stream output)
        {
            bool inQuotes = false;
            bool hasBytes = false;
            while (_offset < _count || Fill())
            {
                int start = _offset;
                while (_offset < _count)
                {
                    byte value = _buffer[_offset++];
                    CheckUtf8(value);
                    // Each quote flips the state, so an escaped "" flips it twice and leaves it
                    // unchanged.
                    if (value == (byte)'"')
                    {
                        inQuotes = !inQuotes;
                    }
                    else if (value == (byte)'\n' && !inQuotes)
                    {
                        output.Write(_buffer, start, _offset - start);
                        return true;
                    }
                }

                // The buffer ran out mid-record: flush what was scanned and keep inQuotes across
                // the refill. A last record with no trailing LF still returns true.
                output.Write(_buffer, start, _offset - start);
                hasBytes = true;
            }

            return hasBytes;
        }

        private bool Fill()
        {
            _bufferStart += _count;
            _offset = 0;
            _count = _input.Read(_buffer, 0, _buffer.Length);
            if (!_started)
            {
                _started = true;
                HasUtf8Bom = _count >= Utf8Bom.Length && _buffer[0] == Utf8Bom[0] && _buffer[1] == Utf8Bom[1] && _buffer[2] == Utf8Bom[2];
                // The BOM is skipped, so it never reaches output or CheckUtf8.
                _offset = HasUtf8Bom ? Utf8Bom.Length : 0;
            }

            if (_count == 0 && _utf8Pending > 0)
            {
                IsUtf8 = false;
            }

            return _offset < _count;
        }

        private void CheckUtf8(byte value)
        {
            if (!IsUtf8)
            {
                return;
            }

            if (_utf8Pending > 0)
            {
                _utf8Pending--;
                IsUtf8 = (value & 0xC0) == 0x80;
            }
            else if (value >= 0xC2 && value <= 0xDF)
            {
                _utf8Pending = 1;
            }
            else if (value >= 0xE0 && value <= 0xEF)
            {
                _utf8Pending = 2;
            }
            else if (value >= 0xF0 && value <= 0xF4)
            {
                _utf8Pending = 3;
            }
            else
            {
                // Bytes 0x80–0xC1 and 0xF5–0xFF cannot start a sequence; once IsUtf8 is false, the
                // early return keeps it false.
                IsUtf8 = value < 0x80;
            }
        }
    }
}
