using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZENDARO.Common.Remoting
{
    /// <summary>
    /// Command-line option parser of the remote console. Options are added as
    /// { prototype, description, action }: the prototype lists the names separated by '|' ("h|H|Help"),
    /// ending in '=' when the option needs a value or ':' when the value is optional. An argument
    /// "-name", "--name" or "/name" runs the action of that option: with the value after '=' or ':'
    /// (or the next argument for a required value), with the name for an option without value, or
    /// with null for "-name-" ("-name+" counts as set).
    /// </summary>
    public class Options : IEnumerable
    {
        private sealed class Option
        {
            internal string[] Names;
            internal string Description;
            internal OptionValue Value;
            internal Action<string> Action;
        }

        private readonly List<Option> _options = new List<Option>();
        private readonly Dictionary<string, Option> _byName = new Dictionary<string, Option>();

        public void Add(string prototype, string description, Action<string> action)
        {
            var value = OptionValue.None;
            if (prototype.EndsWith("="))
                value = OptionValue.Required;
            else if (prototype.EndsWith(":"))
                value = OptionValue.Optional;
            var names = (value == OptionValue.None ? prototype : prototype.Substring(0, prototype.Length - 1)).Split('|');
            var option = new Option { Names = names, Description = description, Value = value, Action = action };
            foreach (var name in names)
                _byName.Add(name, option);
            _options.Add(option);
        }

        /// <summary>
        /// Runs the actions of the options among the arguments, in order, and returns the arguments
        /// that name no option.
        /// </summary>
        public List<string> Parse(IEnumerable<string> arguments)
        {
            var unknown = new List<string>();
            Option pending = null;
            foreach (var argument in arguments)
            {
                if (pending != null)
                {
                    pending.Action(argument);
                    pending = null;
                    continue;
                }
                string name, value;
                var option = Find(argument, out name, out value);
                if (option == null)
                {
                    unknown.Add(argument);
                    continue;
                }
                if (option.Value == OptionValue.None)
                    option.Action(value == "-" ? null : name);
                else if (value != null)
                    option.Action(value);
                else if (option.Value == OptionValue.Required)
                    pending = option;
                else
                    option.Action(null);
            }
            if (pending != null)
                throw new ArgumentException("Missing value for option -" + pending.Names[0]);
            return unknown;
        }

        /// <summary>
        /// The option an argument names: "-t", "--Help", "/h", "-w=text", "-w:text", "-t+", "-t-".
        /// For an option without value, value is "+" or "-" when the argument ends in one of them.
        /// </summary>
        private Option Find(string argument, out string name, out string value)
        {
            name = value = null;
            string body;
            if (argument.StartsWith("--"))
                body = argument.Substring(2);
            else if (argument.StartsWith("-") || argument.StartsWith("/"))
                body = argument.Substring(1);
            else
                return null;
            var separator = body.IndexOfAny(new[] { '=', ':' });
            name = separator < 0 ? body : body.Substring(0, separator);
            Option option;
            if (_byName.TryGetValue(name, out option))
            {
                if (separator >= 0)
                    value = body.Substring(separator + 1);
                return option;
            }
            if (separator < 0 && name.Length > 1 && (name.EndsWith("+") || name.EndsWith("-"))
                && _byName.TryGetValue(name.Substring(0, name.Length - 1), out option) && option.Value == OptionValue.None)
            {
                value = name.Substring(name.Length - 1);
                name = name.Substring(0, name.Length - 1);
                return option;
            }
            return null;
        }

        /// <summary>
        /// Writes one line per option: its names ("-h, -H, --Help") and its description.
        /// </summary>
        public void WriteOptionDescriptions(TextWriter writer)
        {
            foreach (var option in _options)
            {
                var line = new StringBuilder("  ");
                for (var i = 0; i < option.Names.Length; i++)
                {
                    if (i > 0)
                        line.Append(", ");
                    line.Append(option.Names[i].Length == 1 ? "-" : "--").Append(option.Names[i]);
                }
                if (option.Value == OptionValue.Required)
                    line.Append("=VALUE");
                else if (option.Value == OptionValue.Optional)
                    line.Append("[=VALUE]");
                line.Append(' ', Math.Max(1, 29 - line.Length));
                line.Append(option.Description);
                writer.WriteLine(line.ToString());
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _options.GetEnumerator();
        }
    }
}
