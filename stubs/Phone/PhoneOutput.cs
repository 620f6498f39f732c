// Stand-in for the phone (stubs/Phone): the phone's output, kept for the screen and the tests.
using System;
using System.IO;
using System.Text;

namespace Phone
{
    /// <summary>
    /// The phone's output: everything written goes to the given writer (if any) and is also kept,
    /// so that each command can return what it printed.
    /// </summary>
    public sealed class PhoneOutput : TextWriter
    {
        readonly object gate = new object();
        readonly StringBuilder kept = new StringBuilder();
        readonly TextWriter target;

        public PhoneOutput(TextWriter target)
        {
            this.target = target;
            CoreNewLine = new[] { '\n' };
        }

        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
            lock (gate)
            {
                kept.Append(value);
                target?.Write(value);
            }
        }

        public override void Write(string value)
        {
            lock (gate)
            {
                kept.Append(value);
                target?.Write(value);
            }
        }

        public override void Write(char[] buffer, int index, int count)
        {
            lock (gate)
            {
                kept.Append(buffer, index, count);
                target?.Write(buffer, index, count);
            }
        }

        public override void WriteLine(string value)
        {
            lock (gate)
            {
                kept.Append(value).Append('\n');
                target?.Write(value + "\n");
                target?.Flush();
            }
        }

        public override void Flush()
        {
            lock (gate)
                target?.Flush();
        }

        /// <summary>What was written since the last call.</summary>
        public string Take()
        {
            lock (gate)
            {
                string s = kept.ToString();
                kept.Clear();
                return s;
            }
        }
    }
}
