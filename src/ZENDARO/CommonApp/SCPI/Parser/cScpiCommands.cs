using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ZENDARO.CommonApp.SCPI.Parser
{
    /// <summary>
    /// Holds one unkeyed command table and, when a key is given, a second keyed one. Lookup tries
    /// them in the order they were added, so the unkeyed table always wins when both contain the
    /// same command.
    /// </summary>
    public class cScpiCommands : IScpiCommands
    {
        #region Members

        private bool _commandTreeBuilt;
        private readonly cScannerCommandKeywords _commandKeywordsScanner; // Used to scan through each command string to get the command and its keywords.

        private readonly List<CommandTable> _commandTables;

        /// <summary>
        /// Maps an obsolete mnemonic (colon-prefixed) to its current form. Lookup accepts either
        /// spelling and tries the other one when the first is not registered.
        /// </summary>
        private Dictionary<string,string> _supportedObsoletedSyntax = new Dictionary<string,string>(1)
            {
                    {":TYP", ":TYPE"}
            };

        #endregion

        #region .Ctor

        public cScpiCommands()
        {
            _commandTables = new List<CommandTable>();
            _commandKeywordsScanner = new cScannerCommandKeywords();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs at most once per instance, because later calls return at once. If it throws before
        /// the end, the flag stays false but the tables already added remain in the list.
        /// </summary>
        public void BuildCommandTree<T>(string commandFunctionDllName, string key) where T : Attribute, ICommandStringAttribute
        {
            if (_commandTreeBuilt)
                return;

	        // The unkeyed table is added first so Lookup searches it before the keyed one.
	        CommandTable commandTable = AddCommandTable(); // Default command table which has no key.
	        CommandTable keyedTable = null;
	        if (!String.IsNullOrEmpty(key))
		        keyedTable = AddCommandTable(); // Command table with key, other key modes are DEFAULT,*RST,PRESET


            // A null name throws NullReferenceException here, not ArgumentException.
            if (commandFunctionDllName.Length == 0)
                throw new ArgumentException("Invalid device function dll name.");

            string assemblyPath = Assembly.GetExecutingAssembly().GetName().CodeBase; // Get the location where this DLL is located.
            if (assemblyPath.StartsWith("file:///"))
                assemblyPath = new Uri(assemblyPath).LocalPath;

            string dllDirectory = System.IO.Path.GetDirectoryName(assemblyPath);
            string dllPath = dllDirectory + "\\" + commandFunctionDllName;

            if (!System.IO.File.Exists(dllPath))
                throw new ArgumentException(commandFunctionDllName + " doesn't exist.");

            Assembly dll = null;
            dll = Assembly.LoadFrom(dllPath);

            var typeArray = dll.GetTypes();
            if (typeArray.Length <= 0)
                return;

            foreach (var type in typeArray)
            {
                // Get all the methods within current type class.
                var methodInfoArray = type.GetMethods(BindingFlags.Instance | BindingFlags.Public);

                // Filter out the methods which are tagged with the command function attribute.
                var methodList = methodInfoArray.Where(MethodInfoObjectFilter<T>).ToList();

                object obj = null;

                // Only create the instance of this type, if at least one function is registered as a command function.
                if( methodList.Count > 0)
                    obj = Activator.CreateInstance(type); // CAUTION: This type has to have a default constructor.

                foreach (var commandFunction in methodList)
                {
                    var attributeInstance = default(T);

                    if (!cCommandStringAttribute.HasAttribute(commandFunction, ref attributeInstance))
                        continue;

	                // A keyed attribute is dropped entirely when no key was passed, and also when
	                // its Keys do not include this key. It never goes into the unkeyed table.
	                if (attributeInstance.HasKey) {
		                // The attribute instance has both command and key
		                if (keyedTable != null && attributeInstance.Keys.Contains(key)) {
			                var keywords = _commandKeywordsScanner.GetCommandKeywords(attributeInstance.CommandString);
			                AddCommand(keywords, obj, commandFunction, keyedTable);
		                }
	                }
	                else
	                {
		                // The attribute instance don't have key at all, and belongs to default command table
		                var keywords = _commandKeywordsScanner.GetCommandKeywords(attributeInstance.CommandString);
		                AddCommand(keywords, obj, commandFunction, commandTable);
	                }
                }

            }
            _commandTreeBuilt = true;
        }

        private bool MethodInfoObjectFilter<T>(MethodInfo method) where T : Attribute
        {
            bool isMethodWithAttributeClass = false;

            object[] all = method.GetCustomAttributes(typeof(T), false);
            if (all.Length > 0)
                isMethodWithAttributeClass = true;

            return isMethodWithAttributeClass;
        }

        private CommandTable AddCommandTable()
        {
            var newTable = new CommandTable
                {
                    CommandTree = new Dictionary<string, cScannerCommandKeywords.CommandKeywordStruct>(),
                    ExecutionTable = new Dictionary<string, Func<object[], cParser.eStatus>>()
                };
            _commandTables.Add(newTable);
            return newTable;
        }

        /// <summary>
        /// Registers each keyword under its short and long forms, with "#" variants for suffixed
        /// keywords. It then adds one execution entry per short-form path combination. Adding a
        /// path that is already registered throws ArgumentException from Dictionary.Add.
        /// </summary>
        private void AddCommand(List<cScannerCommandKeywords.CommandKeywordStruct> keywords, object obj,
                                MethodInfo commandFunction, CommandTable commandTable)
        {
            if (commandTable == null)
                return;

            var commandTree = commandTable.CommandTree;
            var executeTable = commandTable.ExecutionTable;

			
			// Add the root keywords individually to the tree.
			foreach (var keyword in keywords)
			{
				string key = keyword.ShortForm;
				// Keywords shared between commands are stored once, and the first struct
				// registered wins.
				if (!commandTree.ContainsKey(key))
					commandTree.Add(key, keyword);

				key = keyword.LongForm;
				if (!commandTree.ContainsKey(key))
					commandTree.Add(key, keyword);

				// For a mnemonic has numeric suffix,the mnemonic also can be used without numeric suffix
				if (keyword.HasNumericSuffix)
				{
					key = keyword.ShortForm + "#";
					if (!commandTree.ContainsKey(key))
						commandTree.Add(key, keyword);

					key = keyword.LongForm + "#";
					if (!commandTree.ContainsKey(key))
						commandTree.Add(key, keyword);
				}
			}


			/*  NOTE: THIS CODE GENERATES ALL POSSIBLE COMBINATIONS OF SHORT-FORM AND LONG-FORM COMMANDS. */

			// add all the execution functions with key which can be executed according to the commands
	        string keywordString;
            int loopStart, loopEnd;

			// GENERATE COMMAND TREE SYNTAX
			List<string> commandKeys = new List<string> { "" };
			foreach (var element in keywords)
			{
				// Remember the original (without optional or numeric suffix) count of of keys.
				keywordString = element.ShortForm;
				// The loops below must read only the entries that existed before this keyword.
				// Entries appended inside the loop would otherwise be extended again.
				int originalKeysCount = commandKeys.Count;
				if (!element.Optional)
				{
					// Non-Optional
					if (element.HasNumericSuffix)
					{
						// double command token list to include original (non-optional) form & form with suffix
						keywordString = element.ShortForm + "#";
						// Required keyword with a suffix: each existing path is copied with "KW#"
						// appended, then the originals get "KW" below, so the count doubles.
						for (loopStart = 0; loopStart < originalKeysCount; loopStart++)
							commandKeys.Add(commandKeys[loopStart] + ":" + keywordString);
					}
					// we want to do the next statement regardless of if we had numeric suffix or not to assure the command that doesn't have a suffix gets modified too.
					keywordString = element.ShortForm; // reset the keywordString
					for (loopStart = 0; loopStart < originalKeysCount; loopStart++)
						commandKeys[loopStart] = commandKeys[loopStart] + ":" + keywordString;
				}
				else
				{
					// Optional - the non-optional command is the single command, thus, we do not have add any more tokens.
					// Keys needed to add the optional and optional form token.
					if (element.HasNumericSuffix)
					{
						// Optional keyword: the originals stay unchanged (keyword omitted) and
						// copies are appended. With a suffix, two copies are added, "KW#" and
						// "KW", so the count triples.
						keywordString = element.ShortForm + "#";
						for (loopStart = 0; loopStart < originalKeysCount; loopStart++)
							commandKeys.Add(commandKeys[loopStart] + ":" + keywordString);
						keywordString = element.ShortForm;
						for (loopStart = 0; loopStart < originalKeysCount; loopStart++)
							commandKeys.Add(commandKeys[loopStart] + ":" + keywordString);
					}
					else
					{
						for (loopStart = 0; loopStart < originalKeysCount; loopStart++)
							commandKeys.Add(commandKeys[loopStart] + ":" + keywordString);
					}
				}
			}

	        // The delegate captures this method's obj and commandFunction, so every generated path
	        // invokes the same handler. The handler must return cParser.eStatus or the cast
	        // throws.
	        Func<object[], cParser.eStatus> getResult = arguments =>
		        {
			        return (cParser.eStatus)commandFunction.Invoke(obj, arguments);
		        };

	        foreach (string keymap in commandKeys)
	        {
		        executeTable.Add(keymap, getResult);
	        }
        }

		/// <summary>
		/// Returns null when no table resolves the header to a registered path.
		/// </summary>
		public Func<object[], cParser.eStatus> Lookup(List<cMnemonic> programHeaderList)
		{
			foreach( var commandTable in _commandTables)
			{
				string exeKey = GetExeKey(programHeaderList, commandTable.CommandTree);
				// An empty key means some mnemonic was unknown to this table, so the next table is
				// tried.
				if (exeKey != string.Empty)
				{
					if (commandTable.ExecutionTable.ContainsKey(exeKey))
					{
						return commandTable.ExecutionTable[exeKey];
					}
					//try to find command for obsoleted syntax for compatible purpose
					if (SupportOldCommands(exeKey))
					{
						string newExeKey = GetAlternativeKey(exeKey);
						if (commandTable.ExecutionTable.ContainsKey(newExeKey))
						{
							return commandTable.ExecutionTable[newExeKey];
						}
					}
				}				
			}
			return null;

		}

		/// <summary>
		/// Builds the canonical path, for example ":FREQ#:STAR" from long forms, using short forms
		/// and "#" for suffixed mnemonics. Any unresolvable mnemonic makes the whole result empty.
		/// </summary>
		private string GetExeKey(IEnumerable<cMnemonic> programHeaderList, Dictionary<string, cScannerCommandKeywords.CommandKeywordStruct> commandTree)
		{
			string tempString = string.Empty;

			foreach (var element in programHeaderList)
			{
				string mnemonicKey;
				if (element.HasNumericSuffix)
					mnemonicKey = element.String + "#";
				else
					mnemonicKey = element.String;
				if (!commandTree.ContainsKey(mnemonicKey))
				{
					//try to find obsoleted syntax for compatible purpose
					mnemonicKey = ":" + mnemonicKey;
					// Swaps an obsolete mnemonic for its current form, or the current form for the
					// obsolete one, then strips the added colon before retrying.
					if (_supportedObsoletedSyntax.ContainsKey(mnemonicKey))
					{
						mnemonicKey = _supportedObsoletedSyntax[mnemonicKey];
					}
					else if (_supportedObsoletedSyntax.ContainsValue(mnemonicKey))
					{
						mnemonicKey = _supportedObsoletedSyntax.FirstOrDefault(x => x.Value == mnemonicKey).Key;
					}
					mnemonicKey = mnemonicKey.Remove(0,1);
					if( !commandTree.ContainsKey(mnemonicKey) )
					{
						tempString = string.Empty;
						break;
					}
				}

				var lookupKeywordStruct = commandTree[mnemonicKey];
				string shortForm = lookupKeywordStruct.ShortForm;
				if (element.HasNumericSuffix)
					shortForm += "#";
				tempString += (":" + shortForm);
			}
			return tempString;
		}

		private bool SupportOldCommands(string key)
		{
			foreach (var synatx in _supportedObsoletedSyntax)
			{
				// Plain substring tests, so a mapping can also match inside a longer mnemonic, for
				// example ":TYP" inside ":TYPE".
				if (key.Contains(synatx.Value) || key.Contains(synatx.Key))
				{
					return true;
				}
			}
			return false;
		}

		private string GetAlternativeKey(string key)
		{
			foreach (var synatx in _supportedObsoletedSyntax)
			{
				// The current form is checked before the obsolete one, because ":TYP" is a
				// substring of ":TYPE" and would otherwise rewrite ":TYPE" into ":TYPEE".
				if (key.Contains(synatx.Value))
				{
					return key.Replace(synatx.Value, synatx.Key);
				}
				if (key.Contains(synatx.Key))
				{
					return key.Replace(synatx.Key, synatx.Value);
				}
			}
			return "";
		}

	    /// <summary>
	    /// CommandTree resolves short, long and "#" mnemonics to their keyword. ExecutionTable maps
	    /// full short-form paths to handlers.
	    /// </summary>
	    internal class CommandTable 
	    {
		    internal Dictionary<string, cScannerCommandKeywords.CommandKeywordStruct> CommandTree { get; set; }
		    internal Dictionary<string, Func<object[], cParser.eStatus>> ExecutionTable { get; set; }
	    }

        #endregion
    }
}
